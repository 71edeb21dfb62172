/// <summary>A room of the lobby's list: the values RoomInfo reads from the server, with the seats its game has.</summary>
public class ItemRoomInfo : RoomInfo
{
    public ItemRoomInfo(int _level, int _roomId, long _bet, long _chipRequire, int _playerCurrent, int _gid, bool _isPass, string _host)
    {
        roomId = _roomId;
        bettingMoney = _bet;
        require = _chipRequire;
        playerNumber = _playerCurrent;
        isPass = _isPass;
        host = _host;
        PlayerMax = _gid == (int)GameID.Xam_Tho ? 5 : 4;
    }

    public int ID { get { return roomId; } }
    public long Bet { get { return bettingMoney; } }
    public long ChipRequire { get { return require; } }
    public int PlayerCurrent { get { return playerNumber; } }
    public bool IsPass { get { return isPass; } }
    public string Host { get { return host; } }
    /// <summary>Seats at the table: five at Xi To, four at the other games.</summary>
    public int PlayerMax { get; private set; }
}
