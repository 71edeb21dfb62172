/// <summary>The server's game ids.</summary>
public enum GameID
{
    Xam_Tho = 1,
    Mau_Binh = 2,
    TaiXiu = 3,
    Phom = 4,
    TLMN = 5,
    TLDL = 6,
    LIENG = 7,
    VQMM = 8,
    Slot = 9,
    HU = 10,
    BauCua = 11
}

/// <summary>The server's game ids, as the lobby and rooms name them: the same members and values as GameID.</summary>
public enum GAMEID
{
    Xam_Tho = GameID.Xam_Tho,
    Mau_Binh = GameID.Mau_Binh,
    TaiXiu = GameID.TaiXiu,
    Phom = GameID.Phom,
    TLMN = GameID.TLMN,
    TLDL = GameID.TLDL,
    LIENG = GameID.LIENG,
    VQMM = GameID.VQMM,
    Slot = GameID.Slot,
    HU = GameID.HU,
    BauCua = GameID.BauCua
}
