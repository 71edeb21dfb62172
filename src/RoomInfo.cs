/// <summary>
/// Room record built from a '#'-separated string in the order id, bet, require, player count, pass
/// flag ("1" is true), host; the protected constructor lets subclasses fill fields themselves.
/// </summary>
public class RoomInfo
{
		public int roomId;
		public long bettingMoney;
		public long require;
		public int playerNumber;
		public bool isPass;
		public string host;

		protected RoomInfo ()
		{
		}

		public RoomInfo (string strRoomData)
		{
				string[] data = strRoomData.Split ('#');
				roomId = int.Parse (data [0]);
				bettingMoney = long.Parse (data [1]);
				require = long.Parse (data [2]);
				playerNumber = int.Parse (data [3]);
				isPass = data [4].Equals ("1");
				host = data [5];
		}
}
