/*
 * Drives a lottery screen with two views: the list of today's bets and the drawn numbers for one
 * of six days. SetBetResult reads the bet packet into one of two dictionaries and sets StateBet,
 * and CheckOnPanelResult uses that state to build the bet rows. ShowModulesResult builds one row
 * per prize and records each number's Text in DicTextResult. It also keeps the trimmed numbers in
 * the Giai and Array fields. TimSoTrung and its helpers search those fields for a bet number and
 * color the matched digits through the dictionary. ShowPanelResult must run first because it
 * creates DicTextResult, and a day must be drawn before any search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultLotteryManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until a component has awoken and then returns the one that
    /// awoke last.
    /// </summary>
    private static ResultLotteryManager instance;
    [SerializeField]
    private GameObject PanelResultManager;
    [SerializeField]
    private GameObject PanelBetToDay;

    [SerializeField]
    private GameObject List_BetToDay;
    [SerializeField]
    private Transform Parent_BetToDay;
    [SerializeField]
    private GameObject ImgBetTitle;
    [SerializeField]
    private GameObject BetToDayModule;
    /// <summary>
    /// Created and filled only in SetBetResult, for bets the server reports without outcomes; until
    /// the first call it is null, which is why ClearDicData checks it.
    /// </summary>
    private Dictionary<int, DataBetBeforResult> DicBetBeforResult;
    /// <summary>
    /// Bets with their outcomes, keyed by position in the server array; SetBetResult replaces the
    /// whole dictionary and BackUpInit redraws from it.
    /// </summary>
    private Dictionary<int, DataBetAfterResult> DicBetAfterResult = new Dictionary<int, DataBetAfterResult>();

    /// <summary>
    /// 0 means no bets, 1 bets awaiting results, 2 bets with outcomes; CheckOnPanelResult treats
    /// any value other than 0 or 1 like 2.
    /// </summary>
    private int StateBet;

    [SerializeField]
    private GameObject PanelResultInfo;
    [SerializeField]
    private Button BtnWatchResult6Day;

    #region MyRegion
    [SerializeField]
    private GameObject List_Result;
    [SerializeField]
    private Transform Parent_Result;
    [SerializeField]
    private Text ResultTitle;

    [SerializeField]
    private Button BtnRight;
    [SerializeField]
    private Button BtnLeft;

    [SerializeField]
    private GameObject Border;

    [SerializeField]
    private GameObject DacBietModule;
    [SerializeField]
    private GameObject GiaiNhatModule;
    [SerializeField]
    private GameObject GiaiNhiModule;
    [SerializeField]
    private GameObject GiaiBaModule;
    [SerializeField]
    private GameObject GiaiTuModule;
    [SerializeField]
    private GameObject GiaiSauModule;


    /// <summary>
    /// Maps cell keys to number Texts: "db", "1", "2_1".."2_2", "3_1".."3_6", "4_1".."4_4",
    /// "5_1".."5_6", "6_1".."6_3" and "7_1".."7_4", 27 entries for one day. Entries go in with
    /// Dictionary.Add, which throws on a duplicate key, so every redraw clears the dictionary
    /// first.
    /// </summary>
    private Dictionary<string, Text> DicTextResult;

    /// <summary>
    /// Raw prize strings of the day on screen, kept so ResetLookingWinNumber can rebuild the rows
    /// without reading the day's data again.
    /// </summary>
    private string _DacBiet = string.Empty;
    private string _Nhat = string.Empty;
    private string _Nhi = string.Empty;
    private string _Ba = string.Empty;
    private string _Tu = string.Empty;
    private string _Nam = string.Empty;
    private string _Sau = string.Empty;
    private string _Bay = string.Empty;

    /// <summary>
    /// Trimmed numbers of the day on screen, written by ShowModulesResult and read by the search
    /// methods; they are null until the first day is drawn.
    /// </summary>
    private string GiaiDacBiet;
    private string GiaiNhat;
    private string[] ArrayNhi;
    private string[] ArrayBa;
    private string[] ArrayTu;
    private string[] ArrayNam;
    private string[] ArraySau;
    private string[] ArrayBay;

    /// <summary>
    /// Day offset being shown, from 0 to 5; GetResultToDay sets it to 0 and each step of
    /// ShowDayBeforResult adds one.
    /// </summary>
    private int Pase_Result = 0;
    #endregion

    [SerializeField]
    private PopupLotteryManager LotteryManager;

    public static ResultLotteryManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void ShowPanelResult()
    {
        // The static Panel value and the request go out before any view is built, so the packet
        // handling can run while the panel is opening.
        PopupLotteryManager.Panel = "KetQua";
        SendBetResultRequest();
        LotteryManager.BtnBet.gameObject.SetActive(true);
        // A fresh dictionary drops Text references left from an earlier opening, whose rows belong
        // to a previous draw.
        DicTextResult = new Dictionary<string, Text>();
        PanelResultManager.SetActive(true);
        ImgBetTitle.SetActive(true);
        // Removing listeners first keeps repeated openings from stacking the same handler, which
        // would otherwise run once per opening on a single click.
        BtnWatchResult6Day.onClick.RemoveAllListeners();
        BtnWatchResult6Day.onClick.AddListener(BtnWatchResult6DayOnClick);
    }

    public void BackUpInit()
    {
        // Clearing lets the next redraw add its keys again; this relies on ShowPanelResult having
        // created the dictionary.
        if (DicTextResult.Count > 0)
            DicTextResult.Clear();
        PanelResultManager.SetActive(false);
        List_Result.SetActive(true);
        // Reopens the bet list in its outcome view, built from whatever DicBetAfterResult
        // currently holds.
        OnPanelBetResult(true, true);
    }

    #region Process Logic

    public void SendBetResultRequest()
    {
        // The packet carries only the command id "1507" and goes out as a room request through
        // SFS.Instance; nothing here waits for an answer.
        GamePacket gp = new GamePacket("1507");
        SFS.Instance.SendRoomRequest(gp);    
    }

    public void BtnExit_1()
    {
        LotteryManager.BtnBackOnClick();
    }

    private void GetResultToDay()
    {
        string ThuThotNgay = LotteryManager.GetStringDateResult(0);
        // Resetting the offset restarts paging, so after this call ShowDayBeforResult moves to
        // offset 1 and ShowDayAfterResult does nothing.
        Pase_Result = 0;
        ResultTitle.text = ThuThotNgay;
        DataResultLottery ResultData = LotteryManager.GetDataResultByDateIndex(0);
        _DacBiet = ResultData.DacBiet;
        _Nhat = ResultData.GiaiNhat;
        _Nhi = ResultData.GiaiNhi;
        _Ba = ResultData.GiaiBa;
        _Tu = ResultData.GiaiTu;
        _Nam = ResultData.GiaiNam;
        _Sau = ResultData.GiaiSau;
        _Bay = ResultData.GiaiBay;
    }

    public void ShowResultDefault()
    {
        // Gray marks the left button as exhausted because offset 0 is the lower bound; right turns
        // white because offset 1 is reachable.
        BtnLeft.gameObject.GetComponent<Image>().color = Color.gray;
        BtnRight.gameObject.GetComponent<Image>().color = Color.white;
        DicTextResult.Clear();
        // Unity's Destroy removes objects at the end of the frame, so childCount and GetChild(i)
        // stay stable during this loop, and the new rows are added while the old ones still exist.
        for (int i = 0; i < Parent_Result.childCount; i++)
            Destroy(Parent_Result.GetChild(i).gameObject);

        GetResultToDay();
        ShowModulesResult(_DacBiet, _Nhat, _Nhi, _Ba, _Tu, _Nam, _Sau, _Bay);
    }

    public void ShowDayBeforResult()
    {
        // The bound of 5 gives six days, offsets 0 to 5; at 5 the call does nothing at all, not
        // even the click sound.
        if (Pase_Result < 5)
        {
            SoundManager.PlaySound("Sounds/Common/Click");

            Pase_Result++;

            // Example: from offset 4 a click moves to 5 and grays the right button, while left
            // turns white since stepping back is possible again.
            if (Pase_Result == 5)
            {
                BtnRight.gameObject.GetComponent<Image>().color = Color.gray;
            }

            BtnLeft.gameObject.GetComponent<Image>().color = Color.white;

            string ThuThotTruoc = LotteryManager.GetStringDateResult(Pase_Result);
            ResultTitle.text = ThuThotTruoc;
            // Cleared before the new rows register their keys, otherwise Add would throw on "db"
            // from the previous day.
            DicTextResult.Clear();
            for (int i = 0; i < Parent_Result.childCount; i++)
                Destroy(Parent_Result.GetChild(i).gameObject);

            DataResultLottery ResultData = LotteryManager.GetDataResultByDateIndex(Pase_Result);
            _DacBiet = ResultData.DacBiet;
            _Nhat = ResultData.GiaiNhat;
            _Nhi = ResultData.GiaiNhi;
            _Ba = ResultData.GiaiBa;
            _Tu = ResultData.GiaiTu;
            _Nam = ResultData.GiaiNam;
            _Sau = ResultData.GiaiSau;
            _Bay = ResultData.GiaiBay;

            ShowModulesResult(_DacBiet, _Nhat, _Nhi, _Ba, _Tu, _Nam, _Sau, _Bay);
        }
    }

    public void ShowDayAfterResult()
    {
        // Mirrors ShowDayBeforResult with the lower bound 0. For example, from offset 1 a click
        // reaches 0 and grays the left button.
        if (Pase_Result > 0)
        {
            SoundManager.PlaySound("Sounds/Common/Click");

            Pase_Result--;

            if (Pase_Result == 0)
            {
                BtnLeft.gameObject.GetComponent<Image>().color = Color.gray;
            }

            BtnRight.gameObject.GetComponent<Image>().color = Color.white;

            string ThuThotSau = LotteryManager.GetStringDateResult(Pase_Result);
            ResultTitle.text = ThuThotSau;
            DicTextResult.Clear();
            for (int i = 0; i < Parent_Result.childCount; i++)
                Destroy(Parent_Result.GetChild(i).gameObject);

            DataResultLottery ResultData = LotteryManager.GetDataResultByDateIndex(Pase_Result);
            _DacBiet = ResultData.DacBiet;
            _Nhat = ResultData.GiaiNhat;
            _Nhi = ResultData.GiaiNhi;
            _Ba = ResultData.GiaiBa;
            _Tu = ResultData.GiaiTu;
            _Nam = ResultData.GiaiNam;
            _Sau = ResultData.GiaiSau;
            _Bay = ResultData.GiaiBay;

            ShowModulesResult(_DacBiet, _Nhat, _Nhi, _Ba, _Tu, _Nam, _Sau, _Bay);
        }
    }

    public void ShowModulesResult(string dacbiet, string nhat, string nhi, string ba, string tu, string nam, string sau, string bay)
    {
        // Index gives each prize row its sibling position, so rows appear in prize order: special
        // 0, first 1, second 2, third 3, fourth 4, fifth 5, sixth 6, seventh 7.
        int Index = 0;

        GiaiDacBiet = dacbiet.Trim();
        ShowModuleDacBiet(Index, "Đặc Biệt", GiaiDacBiet);

        GiaiNhat = nhat.Trim();
        ShowModuleDacBiet(++Index, "Giải Nhất", GiaiNhat, false);

        // Each multi-number prize is a '|'-separated string. The code needs at least 2 fields for
        // nhi, 6 for ba and nam, 4 for tu and bay, and 3 for sau; fewer fields throw
        // IndexOutOfRangeException. The trimmed values are written back into the array so the
        // search compares clean strings, e.g. "12345 | 67890" becomes "12345" and "67890".
        ArrayNhi = nhi.Split('|');
        string num1_nhi = ArrayNhi[0].Trim();
        string num2_nhi = ArrayNhi[1].Trim();
        ArrayNhi[0] = num1_nhi;
        ArrayNhi[1] = num2_nhi;
        ShowModuleNhi(++Index, "Giải Nhì", num1_nhi, num2_nhi);

        // Fields beyond the count read here stay in the array untrimmed and get no Text key, but
        // the search loops still walk them.
        ArrayBa = ba.Split('|');
        string num1_ba = ArrayBa[0].Trim();
        string num2_ba = ArrayBa[1].Trim();
        string num3_ba = ArrayBa[2].Trim();
        string num4_ba = ArrayBa[3].Trim();
        string num5_ba = ArrayBa[4].Trim();
        string num6_ba = ArrayBa[5].Trim();
        ArrayBa[0] = num1_ba;
        ArrayBa[1] = num2_ba;
        ArrayBa[2] = num3_ba;
        ArrayBa[3] = num4_ba;
        ArrayBa[4] = num5_ba;
        ArrayBa[5] = num6_ba;

        ShowModuleBa(++Index, "Giải Ba", num1_ba, num2_ba, num3_ba, num4_ba, num5_ba, num6_ba);

        ArrayTu = tu.Split('|');
        string num1_tu = ArrayTu[0].Trim();
        string num2_tu = ArrayTu[1].Trim();
        string num3_tu = ArrayTu[2].Trim();
        string num4_tu = ArrayTu[3].Trim();
        ArrayTu[0] = num1_tu;
        ArrayTu[1] = num2_tu;
        ArrayTu[2] = num3_tu;
        ArrayTu[3] = num4_tu;
        ShowModuleTu(++Index, "Giải Tư", num1_tu, num2_tu, num3_tu, num4_tu);

        ArrayNam = nam.Split('|');
        string num1_nam = ArrayNam[0].Trim();
        string num2_nam = ArrayNam[1].Trim();
        string num3_nam = ArrayNam[2].Trim();
        string num4_nam = ArrayNam[3].Trim();
        string num5_nam = ArrayNam[4].Trim();
        string num6_nam = ArrayNam[5].Trim();
        ArrayNam[0] = num1_nam;
        ArrayNam[1] = num2_nam;
        ArrayNam[2] = num3_nam;
        ArrayNam[3] = num4_nam;
        ArrayNam[4] = num5_nam;
        ArrayNam[5] = num6_nam;

        // The fifth prize reuses the six-number row with giaiBa false, which builds the
        // GiaiBaModule prefab but registers keys "5_1".."5_6".
        ShowModuleBa(++Index, "Giải Năm", num1_nam, num2_nam, num3_nam, num4_nam, num5_nam, num6_nam, false);

        ArraySau = sau.Split('|');
        string num1_sau = ArraySau[0].Trim();
        string num2_sau = ArraySau[1].Trim();
        string num3_sau = ArraySau[2].Trim();
        ArraySau[0] = num1_sau;
        ArraySau[1] = num2_sau;
        ArraySau[2] = num3_sau;
        ShowModuleSau(++Index, "Giải Sáu", num1_sau, num2_sau, num3_sau);

        ArrayBay = bay.Split('|');
        string num1_bay = ArrayBay[0].Trim();
        string num2_bay = ArrayBay[1].Trim();
        string num3_bay = ArrayBay[2].Trim();
        string num4_bay = ArrayBay[3].Trim();
        ArrayBay[0] = num1_bay;
        ArrayBay[1] = num2_bay;
        ArrayBay[2] = num3_bay;
        ArrayBay[3] = num4_bay;
        // The seventh prize likewise reuses the four-number row, built from GiaiTuModule, with
        // keys "7_1".."7_4".
        ShowModuleTu(++Index, "Giải Bảy", num1_bay, num2_bay, num3_bay, num4_bay, false);
    }

    /// <summary>
    /// Builds a single-number row from DacBietModule or, when giaiDacBiet is false, from
    /// GiaiNhatModule, and registers its Text under "db" or "1".
    /// </summary>
    private void ShowModuleDacBiet(int index, string type, string number, bool giaiDacBiet = true)
    {
        KetQuaType KQ;
        GameObject GOD;
        if (giaiDacBiet)
        {
            GOD = Instantiate(DacBietModule);
        }
        else
        {
            GOD = Instantiate(GiaiNhatModule);
        }
        DataItemResult DataResult = new DataItemResult();
        // SetParent keeps the world transform by default, which can change the row's scale under a
        // scaled parent, hence the reset to one right after.
        GOD.transform.SetParent(Parent_Result);
        GOD.transform.SetSiblingIndex(index);
        GOD.transform.localScale = Vector3.one;
        GOD.transform.position = Vector3.zero;
        KQ = GOD.GetComponent<KetQuaType>();
        // Each row gets a new, empty DataItemResult before Show fills its label and number; slots
        // this row does not use receive empty strings.
        KQ.Init(DataResult);
        KQ.Show(type, number, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        //Find Text
        Text NumBer_1 = KQ.Number_1_Txt;
        string Type = string.Empty;
        if (giaiDacBiet)
        {
            Type = "db";
        }
        else
        {
            Type = "1";
        }
        // Only Number_1_Txt is registered, so HienThiSoTrung can color the special or first prize
        // under keys "db" and "1" alone.
        DicTextResult.Add(Type, NumBer_1);
    }

    /// <summary>
    /// Two-number row for the second prize; its Texts go under "2_1" and "2_2" in the order of the
    /// split string.
    /// </summary>
    private void ShowModuleNhi(int index, string type, string number, string number_2)
    {
        KetQuaType KQ;
        GameObject GOD = Instantiate(GiaiNhiModule);
        DataItemResult DataResult = new DataItemResult();
        GOD.transform.SetParent(Parent_Result);
        GOD.transform.SetSiblingIndex(index);
        GOD.transform.localScale = Vector3.one;
        GOD.transform.position = Vector3.zero;
        KQ = GOD.GetComponent<KetQuaType>();
        KQ.Init(DataResult);
        KQ.Show(type, number, number_2, string.Empty, string.Empty,
            string.Empty, string.Empty);
        //Find Text
        Text NumBer_1 = KQ.Number_1_Txt;
        Text NumBer_2 = KQ.Number_2_Txt;

        DicTextResult.Add("2_1", NumBer_1);
        DicTextResult.Add("2_2", NumBer_2);
    }

    /// <summary>
    /// Six-number row shared by the third prize (keys "3_n") and, with giaiBa false, the fifth
    /// prize (keys "5_n"). n runs 1 to 6 in split order, matching the i + 1 that TimTrenCacLo
    /// builds its keys from.
    /// </summary>
    private void ShowModuleBa(int index, string type, string number, string number_2, string number_3, string number_4, string number_5, string number_6, bool giaiBa = true)
    {
        KetQuaType KQ;
        GameObject GOD = Instantiate(GiaiBaModule);
        DataItemResult DataResult = new DataItemResult();
        GOD.transform.SetParent(Parent_Result);
        GOD.transform.SetSiblingIndex(index);
        GOD.transform.localScale = Vector3.one;
        GOD.transform.position = Vector3.zero;
        KQ = GOD.GetComponent<KetQuaType>();
        KQ.Init(DataResult);
        KQ.Show(type, number, number_2, number_3, number_4, number_5, number_6);
        //Find Text
        Text NumBer_1 = KQ.Number_1_Txt;
        Text NumBer_2 = KQ.Number_2_Txt;
        Text NumBer_3 = KQ.Number_3_Txt;
        Text NumBer_4 = KQ.Number_4_Txt;
        Text NumBer_5 = KQ.Number_5_Txt;
        Text NumBer_6 = KQ.Number_6_Txt;
        string Type_1;
        string Type_2;
        string Type_3;
        string Type_4;
        string Type_5;
        string Type_6;
        if (giaiBa)
        {
            Type_1 = "3_1";
            Type_2 = "3_2";
            Type_3 = "3_3";
            Type_4 = "3_4";
            Type_5 = "3_5";
            Type_6 = "3_6";
        }
        else
        {
            Type_1 = "5_1";
            Type_2 = "5_2";
            Type_3 = "5_3";
            Type_4 = "5_4";
            Type_5 = "5_5";
            Type_6 = "5_6";
        }
        DicTextResult.Add(Type_1, NumBer_1);
        DicTextResult.Add(Type_2, NumBer_2);
        DicTextResult.Add(Type_3, NumBer_3);
        DicTextResult.Add(Type_4, NumBer_4);
        DicTextResult.Add(Type_5, NumBer_5);
        DicTextResult.Add(Type_6, NumBer_6);
    }

    /// <summary>
    /// Four-number row shared by the fourth prize ("4_n") and, with giaiTu false, the seventh
    /// ("7_n"); the last two Show slots are passed empty.
    /// </summary>
    private void ShowModuleTu(int index, string type, string number, string number_2, string number_3, string number_4, bool giaiTu = true)
    {
        KetQuaType KQ;
        GameObject GOD = Instantiate(GiaiTuModule);
        DataItemResult DataResult = new DataItemResult();
        GOD.transform.SetParent(Parent_Result);
        GOD.transform.SetSiblingIndex(index);
        GOD.transform.localScale = Vector3.one;
        GOD.transform.position = Vector3.zero;
        KQ = GOD.GetComponent<KetQuaType>();
        KQ.Init(DataResult);
        KQ.Show(type, number, number_2, number_3, number_4, string.Empty,
            string.Empty);
        //Find Text
        Text NumBer_1 = KQ.Number_1_Txt;
        Text NumBer_2 = KQ.Number_2_Txt;
        Text NumBer_3 = KQ.Number_3_Txt;
        Text NumBer_4 = KQ.Number_4_Txt;
        string Type_1;
        string Type_2;
        string Type_3;
        string Type_4;
        if (giaiTu)
        {
            Type_1 = "4_1";
            Type_2 = "4_2";
            Type_3 = "4_3";
            Type_4 = "4_4";
        }
        else
        {
            Type_1 = "7_1";
            Type_2 = "7_2";
            Type_3 = "7_3";
            Type_4 = "7_4";
        }
        DicTextResult.Add(Type_1, NumBer_1);
        DicTextResult.Add(Type_2, NumBer_2);
        DicTextResult.Add(Type_3, NumBer_3);
        DicTextResult.Add(Type_4, NumBer_4);
    }

    /// <summary>
    /// Three-number row for the sixth prize, registering keys "6_1".."6_3".
    /// </summary>
    private void ShowModuleSau(int index, string type, string number, string number_2, string number_3)
    {
        KetQuaType KQ;
        GameObject GOD = Instantiate(GiaiSauModule);
        DataItemResult DataResult = new DataItemResult();
        GOD.transform.SetParent(Parent_Result);
        GOD.transform.SetSiblingIndex(index);
        GOD.transform.localScale = Vector3.one;
        GOD.transform.position = Vector3.zero;
        KQ = GOD.GetComponent<KetQuaType>();
        KQ.Init(DataResult);
        KQ.Show(type, number, number_2, number_3, string.Empty, string.Empty,
            string.Empty);
        //Find Text
        Text NumBer_1 = KQ.Number_1_Txt;
        Text NumBer_2 = KQ.Number_2_Txt;
        Text NumBer_3 = KQ.Number_3_Txt;
        string Type_1 = "6_1";
        string Type_2 = "6_2";
        string Type_3 = "6_3";
        DicTextResult.Add(Type_1, NumBer_1);
        DicTextResult.Add(Type_2, NumBer_2);
        DicTextResult.Add(Type_3, NumBer_3);
    }

    //Xu lý goi kqua cay cu~
    public void SetBetResult(GamePacket gp)
    {
        // Both dictionaries are replaced on every call, so bets from an earlier packet never mix
        // with the new ones.
        DicBetAfterResult = new Dictionary<int, DataBetAfterResult>();
        DicBetBeforResult = new Dictionary<int, DataBetBeforResult>();

        int IndexState = gp.GetInt("ResultIndex");
        Debug.Log("Vo ham nhan cua Resuslt "+ IndexState);
        // ResultIndex 0 means no bets, 1 bets without outcomes, 2 bets with outcomes. Any other
        // value leaves StateBet as an earlier call set it, and CheckOnPanelResult then draws from
        // the freshly emptied dictionaries.
        if (IndexState == 0)
        {
            StateBet = 0;
        }
        else if (IndexState == 1)
        {
            //Do ket qua trong ngay
            var ArraySFS = gp.GetSFSArray("ResultBet");
            Debug.Log(ArraySFS.ToJson());
            for (int i = 0; i < ArraySFS.Size(); i++)
            {
                var Item = ArraySFS.GetSFSObject(i);

                // Type is a bet-kind code turned into a display label by GetStringTypeByIndex; an
                // unknown code gets the label for code 0.
                int Type = Item.GetInt("Type");
                string Text_Type = GetStringTypeByIndex(Type);
                string BetNumber = Item.GetUtfString("BetNumber");
                long BetMoney = Item.GetLong("BetMoney");

                DataBetBeforResult Data = new DataBetBeforResult();
                Data.index = i;
                Data.SoDanh = BetNumber;
                Data.LoaiDe = Text_Type;
                Data.TienCuoc = BetMoney.ToString();

                // The array position serves as both key and index, and the index later sets the
                // row's sibling position, so rows keep the server's order.
                DicBetBeforResult.Add(i, Data);
            }

            StateBet = 1;
        }
        else if (IndexState == 2)
        {
            //Da coi ket qua
            Debug.Log("ĐÃ CÓ KẾT QUẢ");
            var ArraySFS = gp.GetSFSArray("ResultBet");

            for (int i = 0; i < ArraySFS.Size(); i++)
            {
                var Item = ArraySFS.GetSFSObject(i);

                bool isWin = Item.GetBool("isWin");
                int Type = Item.GetInt("Type");
                string Text_Type = GetStringTypeByIndex(Type);
                string BetNumber = Item.GetUtfString("BetNumber");
                long BetMoney = Item.GetLong("BetMoney");
                long BetMoneyResult = Item.GetLong("BetMoneyResult");
                int Count = Item.GetInt("Count");

                DataBetAfterResult Data = new DataBetAfterResult();
                Data.index = i;
                Data.iwin = isWin;
                Data.SoDanh = BetNumber;
                Data.LoaiDe = Text_Type;
                Data.TienCuoc = BetMoney.ToString();
                // Amounts are stored as text through long.ToString, e.g. 50000 becomes "50000";
                // Count likewise becomes SolanXuatHien.
                Data.TienThang = BetMoneyResult.ToString();
                Data.SolanXuatHien = Count.ToString();

                DicBetAfterResult.Add(i, Data);
            }
            StateBet = 2;
        }

        CheckOnPanelResult();
    }

    public void CheckOnPanelResult()
    {
        if (StateBet == 0)
        {
            OnPanelBetResult(false);
        }
        else if (StateBet == 1)
        {
            OnPanelBetResult(true);
        }
        else
        {
            OnPanelBetResult(true, true);
        }
    }

    public void OnPanelBetResult(bool IsBet, bool IsHaveResult = false)
    {
        // OnThangThua is a static flag on PopupLotteryManager. It is true while the bet list is
        // shown, and OffPanelBetResult and BtnWatchResult6DayOnClick set it false.
        PopupLotteryManager.OnThangThua = true;
        ImgBetTitle.SetActive(true);
        PanelResultInfo.SetActive(false);
        Border.SetActive(false);
        PanelBetToDay.SetActive(true);

        List_BetToDay.SetActive(true);
        // List_BetToDay needs at least four children: 0 and 1 are shown when there are bets and 3
        // when there are none, and child 3's first child must carry a Text. Child 2 is never
        // touched here.
        List_BetToDay.transform.GetChild(0).gameObject.SetActive(true);
        List_BetToDay.transform.GetChild(1).gameObject.SetActive(true);
        List_BetToDay.transform.GetChild(3).gameObject.SetActive(false);
        if (!IsBet)
        {
            List_BetToDay.transform.GetChild(0).gameObject.SetActive(false);
            List_BetToDay.transform.GetChild(1).gameObject.SetActive(false);
            List_BetToDay.transform.GetChild(3).gameObject.SetActive(true);
            var Txt_Title_Error = List_BetToDay.transform.GetChild(3).gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
            Txt_Title_Error.text = "HÔM NAY BẠN CHƯA ĐẶT CƯỢC";
        }
        else
        {
            // Old bet rows are destroyed first; as with Parent_Result, Destroy is deferred, so the
            // loop index stays valid.
            for (int i = 0; i < Parent_BetToDay.childCount; i++)
                Destroy(Parent_BetToDay.GetChild(i).gameObject);

            // With IsBet true, IsHaveResult picks which dictionary feeds the rows;
            // DicBetBeforResult exists only after a SetBetResult call.
            if (!IsHaveResult)
            {
                foreach (var item in DicBetBeforResult)
                {
                    int Index = item.Value.index;
                    string SoDanh = item.Value.SoDanh;
                    string LoaiDe = item.Value.LoaiDe;
                    string Tiencuoc = item.Value.TienCuoc;

                    ShowModuleBetResultBeforHaveResult(Index, SoDanh, LoaiDe, Tiencuoc);
                }
            }
            else
            {
                foreach (var item in DicBetAfterResult)
                {
                    int Index = item.Value.index;
                    bool isWin = item.Value.iwin;
                    string SoDanh = item.Value.SoDanh;
                    string LoaiDe = item.Value.LoaiDe;
                    string Tiencuoc = item.Value.TienCuoc;
                    string TienThang = item.Value.TienThang;
                    string SolanXuatHien = item.Value.SolanXuatHien;

                    ShowModuleBetResultAfterHaveResult(Index, isWin, SoDanh, LoaiDe, Tiencuoc, TienThang, SolanXuatHien);
                }
            }
        }
    }

    public void OffPanelBetResult()
    {
        // Reverses OnPanelBetResult, showing the draw view's panel and border and clearing the
        // static flag.
        PopupLotteryManager.OnThangThua = false;
        PanelBetToDay.SetActive(false);
        PanelResultInfo.SetActive(true);
        Border.SetActive(true);
        ImgBetTitle.SetActive(false);
    }

    private void ShowModuleBetResultAfterHaveResult(int index, bool win, string number, string type, string money, string winmoney, string count)
    {
        ThangThuaModule thangThua;
        GameObject GODetToDay = Instantiate(BetToDayModule);
        DataItemBetToDay Data = new DataItemBetToDay();
        GODetToDay.transform.SetParent(Parent_BetToDay);
        // The stored index sets the row position, so a bet that was third in the server array
        // becomes the third row.
        GODetToDay.transform.SetSiblingIndex(index);
        GODetToDay.transform.localScale = Vector3.one;
        GODetToDay.transform.position = Vector3.zero;
        thangThua = GODetToDay.GetComponent<ThangThuaModule>();
        thangThua.Init(Data);
        thangThua.ShowAfterHaveResult(win, number, type, money, winmoney, count);
    }

    private void ShowModuleBetResultBeforHaveResult(int index, string number, string type, string money)
    {
        ThangThuaModule thangThua;
        GameObject GODetToDay = Instantiate(BetToDayModule);
        DataItemBetToDay Data = new DataItemBetToDay();
        GODetToDay.transform.SetParent(Parent_BetToDay);
        // Same row layout as the outcome version, but ShowBeforHaveResult fills only number, kind
        // and stake.
        GODetToDay.transform.SetSiblingIndex(index);
        GODetToDay.transform.localScale = Vector3.one;
        GODetToDay.transform.position = Vector3.zero;
        thangThua = GODetToDay.GetComponent<ThangThuaModule>();
        thangThua.Init(Data);
        thangThua.ShowBeforHaveResult(number, type, money);
    }

    public void ClearDicData()
    {
        // Null checks matter here because DicBetBeforResult is only created by SetBetResult, while
        // DicBetAfterResult starts out created.
        if (DicBetBeforResult != null)
            DicBetBeforResult.Clear();

        if (DicBetAfterResult != null)
            DicBetAfterResult.Clear();
    }
    #endregion

    #region PROCESS LOOKING WIN BALL
    //Tim so trung trung thuong
    public void TimSoTrung(string SoDanh, int Type)
    {
        // Codes 0, 1 and 3 search across the prizes, and every other code goes to the
        // special-prize search, which only acts on 2, 4, 5 and 6, so other codes highlight
        // nothing. The arrays and DicTextResult come from the last ShowModulesResult, so a day
        // must be drawn first.
        if (Type == 0 || Type == 1 || Type == 3)
        {
            TimTrenCacLo(SoDanh, Type);
        }
        else
        {
            TimTrenGiaiDacBiet(SoDanh, Type);
        }
    }

    // Tìm kết quả loto dùng cho lô 2 số, lô 3 số, đề đầu
    public void TimTrenCacLo(string SoDanh, int Type)
    {
        // The three blocks are separate ifs, but their codes exclude each other, so one call runs
        // exactly one. Matches are not cut short: equal digits in several prizes all get colored.
        // Code 3 compares whole seventh-prize numbers and colors their last two characters.
        if (Type == 3)
        {
            for (int i = 0; i < ArrayBay.Length; i++)
            {
                string _SoTrung = ArrayBay[i];

                if (SoDanh == _SoTrung)
                {
                    int Index = i + 1;
                    HienThiSoTrung("7_" + Index.ToString(), "2");
                }
            }
        }
        if (Type == 1)
        {
            // Substring(2, 3) is the last three characters of a five-character number, e.g.
            // "12345" gives "345". The fourth and fifth prizes use Substring(1, 3), the last three
            // of four characters, e.g. "1234" gives "234". The sixth prize is compared whole. A
            // shorter number makes Substring throw ArgumentOutOfRangeException. The seventh prize
            // is not searched for code 1.
            string ThreeNum_Db = GiaiDacBiet.Substring(2, 3);

            if (SoDanh == ThreeNum_Db)
            {
                HienThiSoTrung("db", "3");
            }

            string ThreeNum_1 = GiaiNhat.Substring(2, 3);

            if (SoDanh == ThreeNum_1)
            {
                HienThiSoTrung("1", "3");
            }

            for (int i = 0; i < ArrayNhi.Length; i++)
            {
                string ThreeNum = ArrayNhi[i].Substring(2, 3);

                if (SoDanh == ThreeNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("2_" + Index.ToString(), "3");
                }
            }

            for (int i = 0; i < ArrayBa.Length; i++)
            {
                string ThreeNum = ArrayBa[i].Substring(2, 3);

                if (SoDanh == ThreeNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("3_" + Index.ToString(), "3");
                }
            }

            for (int i = 0; i < ArrayTu.Length; i++)
            {
                string ThreeNum = ArrayTu[i].Substring(1, 3);

                if (SoDanh == ThreeNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("4_" + Index.ToString(), "3");
                }
            }

            for (int i = 0; i < ArrayNam.Length; i++)
            {
                string ThreeNum = ArrayNam[i].Substring(1, 3);

                if (SoDanh == ThreeNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("5_" + Index.ToString(), "3");
                }
            }

            for (int i = 0; i < ArraySau.Length; i++)
            {
                string _SoTrung = ArraySau[i];

                if (SoDanh == _SoTrung)
                {
                    int Index = i + 1;
                    HienThiSoTrung("6_" + Index.ToString(), "3");
                }
            }
        }
        if (Type == 0)
        {
            // Two-digit search: the last two characters come from offset 3 in five-character
            // numbers ("12345" gives "45"), offset 2 in four ("1234" gives "34") and offset 1 in
            // three ("123" gives "23"). Seventh-prize numbers are compared whole, and every match
            // colors the last two characters through type "2".
            string LastTwoNum_Db = GiaiDacBiet.Substring(3, 2);
            if (SoDanh == LastTwoNum_Db)
            {
                HienThiSoTrung("db", "2");
            }

            string LastTwoNum_1 = GiaiNhat.Substring(3, 2);
            if (SoDanh == LastTwoNum_1)
            {
                HienThiSoTrung("1", "2");
            }

            for (int i = 0; i < ArrayNhi.Length; i++)
            {
                string LastTwoNum = ArrayNhi[i].Substring(3, 2);
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("2_" + Index.ToString(), "2");
                }
            }

            for (int i = 0; i < ArrayBa.Length; i++)
            {
                string LastTwoNum = ArrayBa[i].Substring(3, 2);
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("3_" + Index.ToString(), "2");
                }
            }

            for (int i = 0; i < ArrayTu.Length; i++)
            {
                string LastTwoNum = ArrayTu[i].Substring(2, 2);
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("4_" + Index.ToString(), "2");
                }
            }

            for (int i = 0; i < ArrayNam.Length; i++)
            {
                string LastTwoNum = ArrayNam[i].Substring(2, 2);
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("5_" + Index.ToString(), "2");
                }
            }

            for (int i = 0; i < ArraySau.Length; i++)
            {
                string LastTwoNum = ArraySau[i].Substring(1, 2);
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("6_" + Index.ToString(), "2");
                }
            }

            for (int i = 0; i < ArrayBay.Length; i++)
            {
                string LastTwoNum = ArrayBay[i];
                if (SoDanh == LastTwoNum)
                {
                    int Index = i + 1;
                    HienThiSoTrung("7_" + Index.ToString(), "2");
                }
            }
        }
    }

    public void TimTrenGiaiDacBiet(string SoDanh, int Type)
    {
        // Only the special prize is searched. For "12345", code 2 compares "345", code 4 "45",
        // code 5 the fourth character "4" and code 6 the fifth "5". Codes 5 and 6 color just that
        // single character.
        string NumBer = string.Empty;

        //Ba cang lay 3 so cuoi cung
        if (Type == 2)
        {
            NumBer = GiaiDacBiet.Substring(2, 3);
            if (SoDanh == NumBer)
            {
                HienThiSoTrung("db", "3");
            }
        }
        //De dac biet lay 2 so cuoi cung
        else if (Type == 4)
        {
            NumBer = GiaiDacBiet.Substring(3, 2);
            if (SoDanh == NumBer)
            {
                HienThiSoTrung("db", "2");
            }
        }
        //Đầu lấy số hàng chục
        else if (Type == 5)
        {
            NumBer = GiaiDacBiet.Substring(3, 1);
            if (SoDanh == NumBer)
            {
                HienThiSoTrung("db", "dau");
            }
        }
        //Đuôi lâý số cuối
        else if (Type == 6)
        {
            NumBer = GiaiDacBiet.Substring(4, 1);
            if (SoDanh == NumBer)
            {
                HienThiSoTrung("db", "duoi");
            }
        }
    }

    /// <summary>
    /// Finds the Text by a linear scan over the keys; since keys are unique, at most one Text
    /// changes. Setting a Text's text does not alter the dictionary itself, so the enumeration
    /// stays valid.
    /// </summary>
    private void HienThiSoTrung(string key, string type)
    {
        foreach (var item in DicTextResult)
        {
            if (key == item.Key)
            {
                // OldStr is the number without any color tags, so every position computed below is
                // a plain-text position.
                string OldStr = item.Value.text.Replace("<color=#A500ECFF>", "").Replace("</color>", "");
                string NewStr = string.Empty;
                string chuoitrung = string.Empty;

                bool _chuoitrung = false;

                // Types "2" and "3" color the last two or three characters, and a number no longer
                // than that is colored whole, e.g. "45" under type "2". "dau" colors the fourth
                // character and "duoi" the fifth, which needs at least four or five characters.
                if (type == "2")
                {
                    if (OldStr.Length > 2)
                    {
                        chuoitrung = OldStr.Substring(OldStr.Length - 2, 2);
                        NewStr = OldStr.Substring(0, OldStr.Length - chuoitrung.Length);
                    }
                    else
                    {
                        _chuoitrung = true;
                    }
                }
                else if (type == "3")
                {
                    if (OldStr.Length > 3)
                    {
                        chuoitrung = OldStr.Substring(OldStr.Length - 3, 3);
                        NewStr = OldStr.Substring(0, OldStr.Length - chuoitrung.Length);
                    }
                    else
                    {
                        _chuoitrung = true;
                    }
                }
                else if(type == "dau")
                {
                    NewStr = OldStr.Substring(0, 3);
                    chuoitrung = OldStr.Substring(3, 1);
                }
                else if (type == "duoi")
                {
                    NewStr = OldStr.Substring(0, 4);
                    chuoitrung = OldStr.Substring(4, 1);
                }

                if (_chuoitrung)
                {
                    chuoitrung = OldStr;
                }

                // A mark already on the number stays: the marks on one number overlap or touch, so they join into one.
                int From = NewStr.Length, To = From + chuoitrung.Length;
                // Text before the opening tag holds no tags, so its index is also a plain
                // position, and the closing tag's index minus the 17-character opening tag is the
                // plain end. Example: "123<color=#A500ECFF>4</color>5" after a "dau" mark, then a
                // type "2" match, gives From 3 and To 5 against the old range 3 to 4.
                int OldFrom = item.Value.text.IndexOf("<color=#A500ECFF>");
                if (OldFrom >= 0)
                {
                    From = Math.Min(From, OldFrom);
                    To = Math.Max(To, item.Value.text.IndexOf("</color>") - "<color=#A500ECFF>".Length);
                }
                // Rebuilt from the plain string, so the text always holds exactly one color span;
                // the example above ends as "123<color=#A500ECFF>45</color>".
                item.Value.text = OldStr.Substring(0, From) + "<color=#A500ECFF>" + OldStr.Substring(From, To - From) + "</color>" + OldStr.Substring(To);
            }
        }
    }
    #endregion

    #region ham_Test
    private void ResetLookingWinNumber()
    {
        // Redraws the day on screen from the kept raw strings, which drops every highlight while
        // leaving the offset and title unchanged.
        for (int i = 0; i < Parent_Result.childCount; i++)
            Destroy(Parent_Result.GetChild(i).gameObject);
        DicTextResult.Clear();
        ShowModulesResult(_DacBiet, _Nhat, _Nhi, _Ba, _Tu, _Nam, _Sau, _Bay);
    }

    public void voiTestTimSoTrung()
    {
        ResetLookingWinNumber();
    }
    #endregion

    #region Btn_CallBack
    public void BtnWatchResult6DayOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        // Switches from the bet list to the draw view and always starts at offset 0 through
        // ShowResultDefault.
        PopupLotteryManager.OnThangThua = false;
        PanelBetToDay.SetActive(false);
        ImgBetTitle.SetActive(false);
        Border.SetActive(true);
        PanelResultInfo.SetActive(true);
        List_Result.SetActive(true);
        ShowResultDefault();
    }
    public void OnBtnBackClick()
    {
        // Hides the three panels but leaves Pase_Result, DicTextResult and the bet dictionaries as
        // they are, so reopening shows the same data.
        Border.SetActive(false);
        PanelResultInfo.SetActive(false);
        PanelBetToDay.SetActive(false);
    }
    #endregion

    #region Logic_Process

    public string GetStringTypeByIndex(int index)
    {
        // Code 0 and any code not listed below keep this first label.
        string Text_Type = "LÔ 2 SỐ";
        if (index == 1)
        {
            Text_Type = "LÔ 3 SỐ";
        }
        else if (index == 2)
        {
            Text_Type = "3 CÀNG";
        }
        else if (index == 3)
        {
            Text_Type = "ĐỀ ĐẦU";
        }
        else if (index == 4)
        {
            Text_Type = "ĐỀ ĐẶC BIỆT";
        }
        else if (index == 5)
        {
            Text_Type = "ĐÁNH ĐẦU";
        }
        else if (index == 6)
        {
            Text_Type = "ĐÁNH ĐUÔI";
        }

        return Text_Type;
    }

    private int GetIndexByStringType(string Type)
    {
        // Matching is exact and case-sensitive, and any string other than the six listed ones
        // yields 0.
        int Index = 0;
        if (Type == "LO 3 SO")
        {
            Index = 1;
        }
        else if (Type == "3 CANG")
        {
            Index = 2;
        }
        else if (Type == "DE DAU")
        {
            Index = 3;
        }
        else if (Type == "DE DAC BIET")
        {
            Index = 4;
        }
        else if (Type == "DANH DAU")
        {
            Index = 5;
        }
        else if (Type == "DANH DUOI")
        {
            Index = 6;
        }

        return Index;
    }
    #endregion
}
