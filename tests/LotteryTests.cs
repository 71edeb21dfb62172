/*
 * Tests the lottery popup, which is opened by spawning its manager and calling Init. Server
 * answers are then passed straight to OnSFSResponse: cmd 1506 carries the six days' results, and
 * cmd 1507 carries today's bets with a ResultIndex stage. Dumps show the prize rows, the bet rows
 * and the colour tags that mark a won bet's digits in the newest day's results.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The lottery popup: the last six days' results, today's bets and the user's numbers marked in the results.
/// The answers go to PopupLotteryManager.OnSFSResponse as Home forwards them (Home is not in the scene table yet).
/// </summary>
public class LotteryTests
{
    const string Open = "spawn PopupLotteryManager\ncall PopupLotteryManager.Init\n";
    /// <summary>
    /// The opening tag wrapped around marked digits; counting it checks how many spans were marked.
    /// </summary>
    const string Mark = "<color=#A500ECFF>";

    static string Answer(string json) { return "call PopupLotteryManager.OnSFSResponse " + json + "\n"; }

    // Six days, 20/05/2024 back to 15/05; the second prizes come with spaces around '|'.
    static readonly string Results = Answer("{\"cmd\":\"1506\",\"Results\":[" + string.Join(",", Enumerable.Range(0, 6).Select(k =>
        "{\"Date\":\"2024-05-" + (20 - k) + "\",\"DacBiet\":\"1234" + k + "\",\"GiaiNhat\":\"5678" + k + "\",\"GiaiNhi\":\"11111 | 22220\"," +
        "\"GiaiBa\":\"33330|33331|33332|33333|33334|33335\",\"GiaiTu\":\"4440|4441|4442|4443\",\"GiaiNam\":\"5550|5551|5552|5553|5554|5555\"," +
        "\"GiaiSau\":\"660|661|662\",\"GiaiBay\":\"70|71|72|73\"}")) + "]}");

    /// <summary>
    /// ResultIndex, as the tests use it: 0 means no bets yet, 1 means bets without an outcome and 2
    /// means the results are out.
    /// </summary>
    static string Bets(int index, string bets) { return Answer("{\"cmd\":\"1507\",\"ResultIndex\":" + index + ",\"ResultBet\":[" + bets + "]}"); }

    /// <summary>
    /// A won bet of 10,000 paying 800,000 ("800.000"), counted 2.
    /// </summary>
    static string Won(int type, string number) { return "{\"Type\":" + type + ",\"BetNumber\":\"" + number + "\",\"BetMoney\":10000,\"isWin\":true,\"BetMoneyResult\":800000,\"Count\":2}"; }

    [Fact]
    public void ResultsShowTheDaysPrizesAndPageThroughSixDays()
    {
        // Six back-steps from the newest day: five reach the oldest day, and the sixth leaves the
        // page there.
        string output = Harness.Run(Open + Results + Bets(0, "") + "click BtnWatchResult6Day\ndump\n"
            + string.Concat(Enumerable.Repeat("call ResultLotteryManager.ShowDayBeforResult\n", 6)) + "dump");
        string[] dumps = output.Split("> dump");
        // 1 + 1 + 2 + 6 + 4 + 6 + 3 + 4 = 27 numbers for one day. The spaces around '|' in the
        // second prize are dropped, giving "22220".
        Assert.Equal(27, Regex.Matches(dumps[1], "Number_\\d_Txt: \"\\d+\"").Count);
        Assert.Contains("ResultTitle: \"Thứ Hai, 20/05/2024\"", dumps[1]);
        Assert.Contains("DacBietModule(Clone)/Number_1_Txt: \"12340\"", dumps[1]);
        Assert.Contains("GiaiNhiModule(Clone)/Number_2_Txt: \"22220\"", dumps[1]);
        // On the newest day the left arrow is gray; on the oldest day, "12345" (k = 5), the right
        // arrow is gray instead.
        Assert.Contains("BtnLeft: [arrow] gray", dumps[1]);
        Assert.Contains("ResultTitle: \"Thứ Tư, 15/05/2024\"", dumps[2]);
        Assert.Contains("DacBietModule(Clone)/Number_1_Txt: \"12345\"", dumps[2]);
        Assert.Contains("BtnRight: [arrow] gray", dumps[2]);
        Assert.DoesNotContain("BtnLeft: [arrow] gray", dumps[2]);
        // Building the prize rows leaves no empty object behind.
        Assert.DoesNotContain(StandIn.Engine.Objects(), g => g.name == "New Game Object");
    }

    [Fact]
    public void TodaysBetsShowNoBetThenTheBetsThenTheirOutcome()
    {
        string output = Harness.Run(Open + Bets(0, "") + "dump\n" + Bets(1, "{\"Type\":0,\"BetNumber\":\"40\",\"BetMoney\":10000}") + "dump\n"
            + Bets(2, Won(0, "40")) + "dump");
        string[] dumps = output.Split("> dump");
        Assert.Contains("NoBet/Text: \"HÔM NAY BẠN CHƯA ĐẶT CƯỢC\"", dumps[1]);
        Assert.DoesNotContain("NoBet", dumps[2]);
        Assert.Contains("txtNumber: \"40\"", dumps[2]);
        Assert.Contains("txtType: \"LÔ 2 SỐ\"", dumps[2]);
        Assert.Contains("txtMoney: \"10.000\"", dumps[2]);
        Assert.DoesNotContain("txtResult", dumps[2]);
        Assert.Contains("txtResult: \"THẮNG\"", dumps[3]);
        Assert.Contains("txtWinMoney: \"800.000\"", dumps[3]);
        Assert.Contains("txtCount: \"2\"", dumps[3]);
    }

    [Theory]
    [InlineData(0, "20", "GiaiNhiModule(Clone)/Number_2_Txt: \"222" + Mark + "20</color>\"")]
    [InlineData(1, "443", "GiaiTuModule(Clone)/Number_4_Txt: \"4" + Mark + "443</color>\"")]
    [InlineData(2, "340", "DacBietModule(Clone)/Number_1_Txt: \"12" + Mark + "340</color>\"")]
    [InlineData(3, "73", "GiaiTuModule(Clone)/Number_4_Txt: \"" + Mark + "73</color>\"")]
    [InlineData(4, "40", "DacBietModule(Clone)/Number_1_Txt: \"123" + Mark + "40</color>\"")]
    [InlineData(5, "4", "DacBietModule(Clone)/Number_1_Txt: \"123" + Mark + "4</color>0\"")]
    [InlineData(6, "0", "DacBietModule(Clone)/Number_1_Txt: \"1234" + Mark + "0</color>\"")]
    public void WinningDigitsAreMarkedInTodaysResults(int type, string number, string marked)
    {
        // The bet panel is closed before the dump so that only the results are printed. The type
        // decides how many trailing digits to match. For example, type 5 with "4" marks the tens
        // digit of 12340, giving "123", then the tag around "4", then "0". Exactly one span is
        // marked.
        string output = Harness.Run(Open + Results + Bets(2, Won(type, number)) + "call ResultLotteryManager.OffPanelBetResult\ndump");
        Assert.Contains(marked, output);
        Assert.Single(Regex.Matches(output, Mark));
    }

    // Several won bets on one prize ("type number" each): every digit that one of them marks stays marked, whatever their order.
    [Theory]
    [InlineData("1 340,0 40,4 40", "12" + Mark + "340</color>")]
    [InlineData("6 0,5 4", "123" + Mark + "40</color>")]
    [InlineData("5 4,6 0", "123" + Mark + "40</color>")]
    public void BetsOnOnePrizeKeepAllTheirMarks(string bets, string marked)
    {
        // Each "type number" pair becomes a winning bet. Marks on the same number merge, so "6 0"
        // and "5 4" give one span around "40" in either order.
        string output = Harness.Run(Open + Results + Bets(2, string.Join(",", bets.Split(',').Select(b => Won(int.Parse(b.Split(' ')[0]), b.Split(' ')[1]))))
            + "call ResultLotteryManager.OffPanelBetResult\ndump DacBietModule(Clone)");
        Assert.Contains("Number_1_Txt: \"" + marked + "\"", output);
    }

    [Fact]
    public void ResultsOutWithNoBetListIsNotNoBetToday()
    {
        // Stage 2 with an empty list is not shown as "no bet today".
        Assert.DoesNotContain("CHƯA ĐẶT CƯỢC", Harness.Run(Open + Bets(2, "") + "dump"));
    }

    [Fact]
    public void BackUpBeforeTheBetsAnswerShowsAnEmptyList()
    {
        // Going back before any 1507 answer must leave no "! " line in the output.
        Assert.DoesNotContain("! ", Harness.Run(Open + "call ResultLotteryManager.BackUpInit"));
    }
}
