/*
 * Checks the Xi To room. Each test prefixes Room to a script for Harness.Run and reads the dump
 * sections that Run cuts out. Deal, Picked and Showdown each extend the one before, so a test can
 * start after the deal, after both picks, or after a finished hand. The last tests call
 * XTPlayerView, XTUtils and CountDownManager directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Xi To room (XTScene) on the server's messages: I am sfs id 7 and the host, bob is 22.</summary>
public class XTTests
{
    /// <summary>
    /// Room seats me (7, host, 50000 chips) and bob (22, 40000 chips) at a 1000 bet, with empty
    /// entries after bob.
    /// </summary>
    const string Room = @"scene XTScene
server {""cmd"":""10"",""rid"":7,""h"":7,""bm"":1000,""ui"":""7#u1#me#50000#av1#0#10#3$22#u2#bob#40000#av2#0#0#5$$$""}
";
    const string Deal = @"click btnStartGame
server {""cmd"":""8"",""ul"":""7#22"",""cl"":""5,20""}
wait 1
";
    /// <summary>
    /// Picked takes the second offered card (20), and then the server turns up 20 for me and 33 for
    /// bob.
    /// </summary>
    const string Picked = Deal + @"click btnPickCards[1]
server {""cmd"":""111"",""uid"":7,""cid"":20}
server {""cmd"":""111"",""uid"":22,""cid"":33}
";
    /// <summary>
    /// Two 115 messages and a 116 deal the last three cards. Then 15 ends the hand with the result
    /// in grs and every card in cl, and a 15-second countdown starts.
    /// </summary>
    const string Showdown = Picked + @"server {""cmd"":""115"",""ul"":""7#22"",""cl"":""7#40"",""auid"":-1}
server {""cmd"":""115"",""ul"":""7#22"",""cl"":""18#44"",""auid"":-1}
server {""cmd"":""116"",""ul"":""7#22"",""auid"":-1,""cid"":31}
wait 1.5
server {""cmd"":""15"",""ul"":""7#22"",""grs"":""7$22#3000$-3000#53000$37000"",""cl"":""5$20$7$18$31#4$33$40$44$12""}
server {""cmd"":""CountDownAtStartGame"",""SecondsUntilStartGame"":15}
wait 1
dump XTInGameController
";

    /// <summary>The run's output cut at each dump: [0] before the first.</summary>
    static string[] Run(string script) { return Harness.Run(Room + script).Split("> dump"); }

    [Fact]
    public void EnteringShowsTheTableAndTheSeatsAndCountsDown()
    {
        // cu joins at ps 3 and is expected at InfoAllView[3]. 2.5 seconds into a 10-second
        // countdown the timer should read 8, and the host's start click sends 8.
        string[] d = Run(@"server {""cmd"":""6"",""ui"":""33#u3#cu#20000#av3#0#2"",""ps"":3}
server {""cmd"":""CountDownAtStartGame"",""SecondsUntilStartGame"":10}
wait 2.5
dump XTInGameController
click btnStartGame");
        Assert.Contains("-> 10 {} (room)", d[0]);
        foreach (string shown in new[] { "txtRoomId: \"Bàn số: 7\"", "txtBetMoney: \"Mức cược: 1.000\"", "txtTableState: \"Đang chờ ván mới bắt đầu.\"",
            "InfoAllView[1]/txtDisName: \"bob\"", "InfoAllView[1]/panelChip/txtChip: \"40.000\"", "InfoAllView[3]/txtDisName: \"cu\"", "CountDown/panel/txtTime: \"8\"" })
            Assert.Contains(shown, d[1]);
        Assert.Contains("-> 8 {} (room)", d[1]);
    }

    [Fact]
    public void StartTakesTheAnteDealsTwoAndThePickedCardTurnsUp()
    {
        // The tail of Picked after Deal is reused, so one run dumps the table both after the deal
        // and after the picks.
        string[] d = Run(Deal + "dump XTInGameController\n" + Picked.Substring(Deal.Length) + "dump XTInGameController");
        // The 1000 ante takes my 50000 to 49000 and makes a 2000 pot from the two seats. Bob's
        // slots 5 and 6 start face down.
        foreach (string shown in new[] { "InfoAllView[0]/panelChip/txtChip: \"49.000\"", "txtBetTotal: \"2.000\"", "imgPickCards[0]: [lstCards[5]]",
            "imgPickCards[1]: [lstCards[20]]", "CountDownPickCard/imgTime: slider", "imgCards[5]: [sprBack]", "imgCards[6]: [sprBack]" })
            Assert.Contains(shown, d[1]);
        Assert.Contains("-> 111 {\"cid\":20} (room)", d[1]);
        // Slots 0 to 4 are mine and 5 to 9 are bob's, and each picked card shows face up in the
        // player's second slot.
        Assert.Contains("imgCards[1]: [lstCards[20]]", d[2]);
        Assert.Contains("imgCards[6]: [lstCards[33]]", d[2]);
        Assert.DoesNotContain("panelPickCard", d[2]);
    }

    [Fact]
    public void BetsShowTheActionChipsAndPotAndGiveTheTurn()
    {
        // Bob's 2000 raise leaves him 40000 - 1000 - 2000 = 37000 and the pot at 4000. The turn
        // returns to me, so only my countdown shows.
        string[] d = Run(Picked + @"server {""cmd"":""115"",""ul"":""7#22"",""cl"":""7#40"",""auid"":7}
wait 1
click btnCheck
server {""cmd"":""113"",""uid"":7,""auid"":22}
server {""cmd"":""112"",""uid"":22,""auid"":7,""i"":1,""bm"":2000,""ttb"":4000}
dump XTInGameController
click btnCall
click btnRaiseUp
click btnRaiseAll
click btnFold
server {""cmd"":""114"",""uid"":7,""auid"":-1}
dump InfoAllView[0]");
        Assert.Contains("-> 113 {} (room)", d[0]);
        foreach (string shown in new[] { "imgCards[2]: [lstCards[7]]", "imgCards[7]: [lstCards[40]]", "InfoAllView[0]/imgAction/txtAction: \"Nhường tố\"",
            "InfoAllView[1]/imgAction/txtAction: \"Tố\"", "InfoAllView[1]/panelChip/txtChip: \"37.000\"", "txtBetTotal: \"4.000\"", "txtBetCurrent: \"2.000\"", "InfoAllView[0]/panelCoutDown/imgTime" })
            Assert.Contains(shown, d[1]);
        Assert.DoesNotContain("InfoAllView[1]/panelCoutDown", d[1]);
        // The clicks must send, in order: 112 with i 1 for call, nothing for raise up, 112 with i
        // 5 for raise all, and 114 for fold.
        Assert.Contains("-> 112 {\"i\":1} (room)\n> click btnRaiseUp\n> click btnRaiseAll\n-> 112 {\"i\":5} (room)\n> click btnFold\n-> 114 {} (room)", d[1].Replace("\r", ""));
        Assert.Contains("txtAction: \"Úp bỏ\"", d[2]);
    }

    [Fact]
    public void ShowdownShowsWinLossAndHandsThenTheTableWaits()
    {
        string[] d = Run(Showdown);
        Assert.NotNull(GameObject.Find("InfoAllView[0]/Win"));
        Assert.NotNull(GameObject.Find("InfoAllView[1]/Lose"));
        foreach (string shown in new[] { "InfoAllView[0]/txtChipResult: \"+3.000\"", "InfoAllView[1]/txtChipResult: \"-3.000\"", "InfoAllView[0]/panelChip/txtChip: \"53.000\"",
            "InfoAllView[0]/imgValueHandCards: [lstValueRow[6]]", "InfoAllView[1]/imgValueHandCards: [lstValueRow[0]]", "imgCards[4]: [lstCards[31]]\n", "imgCards[5]: [lstCards[4]] gray", "imgCards[9]: [lstCards[12]]\n" })
            Assert.Contains(shown, d[1].Replace("\r", ""));
        Assert.DoesNotContain("txtTime", d[1]);
        // Ten more seconds clear the marks and cards, leaving 15 - 11 = 4 on the timer, and start
        // then sends 8.
        d = Run(Showdown + "wait 10\ndump XTInGameController\nclick btnStartGame");
        Assert.Null(GameObject.Find("InfoAllView[0]/Win"));
        Assert.Contains("CountDown/panel/txtTime: \"4\"", d[2]);
        Assert.DoesNotContain("imgCards", d[2]);
        Assert.Contains("-> 8 {} (room)", d[2]);
    }

    [Fact]
    public void LeavingInvitingChatAndTheRoomsOtherMessages()
    {
        // Bob's preset chat 2 is expected at lstObjChatText[1], and the moderator level-up sets my
        // level to 4. Bob leaving mid-hand removes his name but leaves a fold on his seat. Exiting
        // mid-hand asks first, and after my own 110 the scene becomes WaitingRoom.
        string[] d = Run(Picked + @"chat 22#1#2
moderator {""is_level_up"":1,""cur_level"":4}
click btnInvite
server {""cmd"":""44"",""ui"":""55#u5#dan#9000#av5""}
click ItemInvite(Clone)
server {""cmd"":""110"",""uid"":22,""h"":7}
click btnExit
dump
click popupFull/btnOk
server {""cmd"":""110"",""uid"":7,""h"":7}
server {""cmd"":""5""}");
        Assert.Contains("-> 44 {} (room)", d[0]);
        Assert.Contains("-> 45 {\"uid\":55} (room)", d[0]);
        foreach (string shown in new[] { "lstObjChatText[1]: \"Thua đi cưng!\"", "InfoAllView[0]/panelChip/txtLevel: \"4\"", "InfoAllView[1]/imgAction/txtAction: \"Úp bỏ\"",
            "txtContent: \"Ván đánh chưa kết thúc." })
            Assert.Contains(shown, d[1]);
        Assert.DoesNotContain("bob", d[1]);
        Assert.Contains("-> 110 {} (room)", d[1]);
        Assert.Contains("-> 5 {\"gid\"", d[1]);
        Assert.Equal("WaitingRoom", StandIn.Engine.ActiveScene);
    }

    [Fact]
    public void AKickWaitsForTheResultAndALostConnectionGoesToLogin()
    {
        // Kicking bob mid-hand keeps him seated through the result, and he is removed after 5.5
        // seconds. The lost-connection alert's OK is expected to send the login again.
        string[] d = Run(Deal + @"server {""cmd"":""46"",""ul"":[22]}
server {""cmd"":""15"",""ul"":""7"",""grs"":""7$22#1000$-1000#51000$39000""}
dump InfoAllView[1]
wait 5.5
dump InfoAllView[1]
disconnect
dump XTInGameController/popupAlert
click XTInGameController/popupAlert/btnOk
wait 0.5");
        Assert.Contains("txtDisName: \"bob\"", d[1]);
        Assert.DoesNotContain("bob", d[2]);
        Assert.Contains("txtContent: \"Mất kết nối với máy chủ.\"", d[3]);
        Assert.Contains("-> login", d[3]);
    }

    [Fact]
    public void PacketsThatNoHandlerTakesDoNotStallTheTable()
    {
        // Packets for a uid not at the table, and a command no handler takes, arrive before bob's
        // pick, which must still reach slot 6.
        string[] d = Run(Deal + @"server {""cmd"":""111"",""uid"":99,""cid"":1}
server {""cmd"":""114"",""uid"":99,""auid"":-1}
server {""cmd"":""WatcherGetGameRoomInfoOK""}
server {""cmd"":""111"",""uid"":22,""cid"":33}
dump CardView");
        Assert.Contains("imgCards[6]: [lstCards[33]]", d[1]);
    }

    [Fact]
    public void AnActionQueuedDuringTheDealKeepsItsTurn()
    {
        // Bob's 112 arrives while the third cards are being dealt. Each of my two calls must still
        // be sent, and the turn must end on me.
        string[] d = Run(Picked + @"server {""cmd"":""115"",""ul"":""7#22"",""cl"":""7#40"",""auid"":22}
server {""cmd"":""112"",""uid"":22,""auid"":7,""i"":1,""bm"":1000,""ttb"":3000}
wait 1
click btnCall
server {""cmd"":""112"",""uid"":7,""auid"":-1,""i"":1,""bm"":1000,""ttb"":4000}
server {""cmd"":""116"",""ul"":""7#22"",""auid"":22,""cid"":31}
server {""cmd"":""112"",""uid"":22,""auid"":7,""i"":1,""bm"":1000,""ttb"":5000}
wait 1
click btnCall
dump XTInGameController");
        Assert.Equal(2, d[0].Split("-> 112 {\"i\":1}").Length - 1);
        Assert.Contains("InfoAllView[0]/panelCoutDown", d[1]);
        Assert.DoesNotContain("InfoAllView[1]/panelCoutDown", d[1]);
    }

    [Fact]
    public void ATurnTimerThatRunsOutCallsBack()
    {
        Assert.Contains("callback _onComplete()", Harness.Run("spawn XTPlayerView\ncall XTPlayerView.ShowCountDown 2 -\nwait 3.5"));
    }

    /// <summary>The kind of the hand, then its lit cards ('1') in the order given.</summary>
    static void Hand(XTType kind, string lit, params int[] ids)
    {
        // Cards keep the given order, so the GetIndexSuccess mask lines up with the ids.
        List<BaseCardInfo> cards = ids.Select(BaseCardInfo.Get).ToList();
        Assert.Equal(kind, XTUtils.getCardsType(cards));
        Assert.Equal(lit, string.Concat(XTUtils.GetIndexSuccess(kind, cards).Select(b => b ? '1' : '0')));
    }

    [Fact]
    public void HandKindsLightTheCardsThatMakeThem()
    {
        // For two pairs, "10111" lights the first and last three cards and leaves the second (51)
        // dark.
        Hand(XTType.HIGH_CARD, "10000", 51, 1, 3, 18, 33);
        Hand(XTType.PAIR, "11000", 4, 17, 34, 1, 51);
        Hand(XTType.TWO_PAIRS, "10111", 4, 51, 17, 8, 21);
        Hand(XTType.THREE_OF_A_KIND, "11010", 4, 17, 1, 30, 51);
        Hand(XTType.FOUR_OF_A_KIND, "11011", 4, 17, 1, 30, 43);
        Hand(XTType.FULL_HOUSE, "11111", 8, 4, 21, 17, 30);
        Hand(XTType.FLUSH, "11111", 10, 1, 3, 5, 7);
        Hand(XTType.STRAIGHT, "11111", 6, 2, 16, 30, 44);
        // the ace is low in A-2-3-4-5, and the straight flushes that Mau Binh ranks apart are one kind
        Hand(XTType.STRAIGHT, "11111", 0, 14, 28, 42, 4);
        Hand(XTType.STRAIGHT_FLUSH, "11111", 6, 2, 3, 4, 5);
        Hand(XTType.STRAIGHT_FLUSH, "11111", 0, 1, 2, 3, 4);
        Hand(XTType.STRAIGHT_FLUSH, "11111", 0, 9, 10, 11, 12);
    }

    [Fact]
    public void StartCountdownShowsWhatIsLeftOfTheSecondsItCameWith()
    {
        // Three seconds pass between InitNew 10 and Show, so the panel should read 7 and be gone
        // after seven more.
        string output = Harness.Run("spawn CountDownManager\ncall CountDownManager.InitNew 10\nwait 3\ncall CountDownManager.Show\ndump\nwait 7\ndump");
        string[] dumps = output.Split("> dump");
        Assert.Contains("CountDownManager/panel/txtTime: \"7\"", dumps[1]);
        Assert.DoesNotContain("txtTime", dumps[2]);
    }
}
