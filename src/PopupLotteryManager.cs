using System;
using System.Collections.Generic;
using System.Globalization;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lottery popup, opened once the lottery room is joined. It asks the server for the results of the last six
/// days ("1506") and shows the results tab, whose panel asks for today's bets ("1507"). Once the results and
/// today's bets after the draw are in, today's results show with the user's numbers marked.
/// </summary>
public class PopupLotteryManager : MonoBehaviour
{
    /// <summary>The tab showing: "KetQua" is the results.</summary>
    public static string Panel;
    /// <summary>Whether today's bets (won or lost) are showing.</summary>
    public static bool OnThangThua;

    private static readonly string[] weekdays = { "Chủ Nhật", "Thứ Hai", "Thứ Ba", "Thứ Tư", "Thứ Năm", "Thứ Sáu", "Thứ Bảy" };

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Button btnBack;
    [SerializeField]
    private ResultLotteryManager resultLottery;

    public Button BtnBet;

    // The last six days, the latest first.
    private List<DateTime> dates = new List<DateTime>();
    private List<DataResultLottery> results = new List<DataResultLottery>();
    // Today's bets once the draw is out: number and bet type.
    private List<KeyValuePair<string, int>> betsToDay = new List<KeyValuePair<string, int>>();

    public void Init()
    {
        btnBack.onClick.RemoveAllListeners();
        btnBack.onClick.AddListener(BtnBackOnClick);
        panel.SetActive(true);
        SFS.Instance.SendRoomRequest(new GamePacket("1506"));
        resultLottery.ShowPanelResult();
    }

    public void BtnBackOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        panel.SetActive(false);
    }

    public string GetStringDateResult(int _day)
    {
        return weekdays[(int)dates[_day].DayOfWeek] + ", " + dates[_day].ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    public DataResultLottery GetDataResultByDateIndex(int _day)
    {
        return results[_day];
    }

    /// <summary>The lottery room's answers: "1506" the results, "1507" today's bets.</summary>
    public void OnSFSResponse(GamePacket gp)
    {
        if (gp.cmd == "1506")
            SetResults(gp);
        else
        {
            resultLottery.SetBetResult(gp);
            SetBetsToDay(gp);
        }
        ShowBetsInResult();
    }

    private void SetResults(GamePacket gp)
    {
        dates.Clear();
        results.Clear();
        ISFSArray days = gp.GetSFSArray("Results");
        for (int i = 0; i < days.Size(); i++)
        {
            ISFSObject day = days.GetSFSObject(i);
            dates.Add(DateTime.ParseExact(day.GetUtfString("Date"), "yyyy-MM-dd", CultureInfo.InvariantCulture));
            DataResultLottery data = new DataResultLottery();
            data.DacBiet = day.GetUtfString("DacBiet");
            data.GiaiNhat = day.GetUtfString("GiaiNhat");
            data.GiaiNhi = day.GetUtfString("GiaiNhi");
            data.GiaiBa = day.GetUtfString("GiaiBa");
            data.GiaiTu = day.GetUtfString("GiaiTu");
            data.GiaiNam = day.GetUtfString("GiaiNam");
            data.GiaiSau = day.GetUtfString("GiaiSau");
            data.GiaiBay = day.GetUtfString("GiaiBay");
            results.Add(data);
        }
    }

    private void SetBetsToDay(GamePacket gp)
    {
        betsToDay.Clear();
        if (gp.GetInt("ResultIndex") != 2)
            return;
        ISFSArray bets = gp.GetSFSArray("ResultBet");
        for (int i = 0; i < bets.Size(); i++)
        {
            ISFSObject bet = bets.GetSFSObject(i);
            betsToDay.Add(new KeyValuePair<string, int>(bet.GetUtfString("BetNumber"), bet.GetInt("Type")));
        }
    }

    // Today's results, rebuilt so that no earlier mark stays, with each bet's number marked where it came.
    private void ShowBetsInResult()
    {
        if (results.Count == 0 || betsToDay.Count == 0)
            return;
        resultLottery.ShowResultDefault();
        foreach (KeyValuePair<string, int> bet in betsToDay)
            resultLottery.TimSoTrung(bet.Key, bet.Value);
    }
}
