/*
 * Checks the Tien Len room and its card rules. Room tests build scripts from Room and Deal, run
 * them through Harness.Run as server messages, clicks and calls, and read the dump sections that
 * Dumps cuts out. Rule tests call the static checks directly on Card objects from a spawned Deck,
 * running each case against both TLMNUtilities and BaiCaoUtilities so the two must agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tien Len: the room on the server's messages, and the rules of TLMNUtilities and its twin BaiCaoUtilities.</summary>
public class TLMNTests
{
    // Card ids: value id / 4 + 3 (3 = 0..3, 4 = 4..7, ..., A = 44..47, 2 = 48..51), suit id % 4 (BICH, CHUON, RO, CO).
    readonly Card[] deck;

    /// <summary>
    /// Each test instance spawns a Deck and keeps its cards array, which C and Hand index by card
    /// id.
    /// </summary>
    public TLMNTests()
    {
        Harness.Run("spawn Deck");
        deck = UnityEngine.Object.FindObjectOfType<Deck>().cards;
    }

    /// <summary>
    /// C keeps the given order, so cases can pass unsorted selections such as 8, 0, 4. Hand keys
    /// each card by its id.
    /// </summary>
    List<Card> C(params int[] ids) { return ids.Select(i => deck[i]).ToList(); }
    Dictionary<int, Card> Hand(params int[] ids) { return ids.ToDictionary(i => i, i => deck[i]); }

    /// <summary>
    /// The cases below pass the hand, the table cards and the selection, then two flags. The first
    /// flag is true only with an empty table, and the second only in the first-game test.
    /// </summary>
    static readonly Func<Dictionary<int, Card>, List<Card>, List<Card>, bool, bool, bool>[] CheckSendAbility =
        { TLMNUtilities.CheckSendAbility, BaiCaoUtilities.CheckSendAbility };

    // I am sfs id 7 at seat 1, lan (9) at seat 2 sits at Enemy1; my hand is the 3 to 2 of spades.
    const string Room = @"
scene TLMNScene
server {""cmd"":""10"",""rid"":12,""h"":7,""bm"":5000,""ui"":""$7#1001#tester#5000000#avatar_1##3$9#1002#lan#250000#avatar_2##5$""}
";
    /// <summary>
    /// In the deal, cl lists my 13 cards: the 2 of spades (48) first, then the 3 up to the A of
    /// spades. The ua field names who moves first (7 is me, 9 is lan).
    /// </summary>
    static string Deal(int first) => Room + "server {\"cmd\":\"8\",\"ifg\":true,\"cl\":\"48_0_4_8_12_16_20_24_28_32_36_40_44\",\"ua\":" + first + "}\nwait 1.5\n";
    static string[] Dumps(string output) => output.Split("> dump");

    [Fact]
    public void EnteringShowsTheTableAndSeatsThenCountsDown()
    {
        // Message 6 seats minh at ps 0, and the test expects him at Enemy3. After 1.5 seconds of a
        // 5-second countdown, the dump should read 3.
        string[] d = Dumps(Harness.Run(Room + @"
server {""cmd"":""6"",""ui"":""11#1003#minh#800000#avatar_3##2"",""ps"":0}
server {""cmd"":""CountDownAtStartGame"",""SecondsUntilStartGame"":5}
wait 1.5
dump TLMNRoomController"));
        Assert.Contains("-> 10 {} (room)", d[0]);
        foreach (string shown in new[] { "roomIdText: \"Bàn số: 12\"", "bettingMoneyText: \"Mức cược: 5.000\"", "player/displayName: \"tester\"",
            "player/gold: \"5.000.000\"", "Enemy1/enemyInfo/displayName: \"lan\"", "Enemy1/enemyInfo/txtLevel: \"5\"",
            "Enemy3/enemyInfo/displayName: \"minh\"", "countDownText: \"3\"" })
            Assert.Contains(shown, d[1]);
    }

    [Fact]
    public void TheDealSortsMyCardsAndGivesTheFirstPlayerTheTurn()
    {
        string[] d = Dumps(Harness.Run(Deal(7) + "dump player\ndump Enemy1"));
        // The dump must list my cards from 3 through A and then the 2, even though the deal sent
        // the 2 first.
        Assert.Matches("Card0/Value: \\[Cards/3\\](.|\n)*Card44/Value: \\[Cards/A\\](.|\n)*Card48/Value: \\[Cards/2\\]", d[1]);
        Assert.Contains("player/timerBackground/timerImage", d[1]);
        Assert.Contains("buttonsGroup/btnSendCard", d[1]);
        Assert.DoesNotContain("passBtn", d[1]);
        Assert.Contains("Enemy1/sampleCard: [sampleCard]", d[2]);
        Assert.DoesNotContain("timerImage", d[2]);
    }

    [Fact]
    public void APlayIsCheckedSentAndLaidOnTheTable()
    {
        // The script tries an empty selection, then the 4 of spades alone, then adds the 3 and 5
        // of spades. The lone 4 is expected to be refused, as C(4) is in
        // TheFirstGameOpensWithTheLowestCard, and 3-4-5 is then sent as [0,4,8] with t 3.
        string[] d = Dumps(Harness.Run(Deal(7) + @"
call TLMNRoomController.RequestSendCard
dump TLMNRoomController/popupAlert
click Card4
call TLMNRoomController.RequestSendCard
dump TLMNRoomController/popupAlert
click Card0
click Card8
call TLMNRoomController.RequestSendCard
server {""cmd"":""12"",""cl"":[0,4,8],""t"":3,""uid"":7,""ua"":9,""nr"":false}
server {""cmd"":""12"",""cl"":[1,2,5,6,9,10],""t"":5,""uid"":9,""ua"":7,""nr"":false,""wsc"":""9#2000#7#-2000""}
wait 1
dump TLMNRoomController"));
        Assert.Contains("txtNoti: \"Vui lòng chọn bài\"", d[1]);
        Assert.Contains("txtNoti: \"Bài chọn không hợp lệ\"", d[2]);
        Assert.Contains("-> 12 {\"cl\":[0,4,8],\"t\":3} (room)", d[2]);
        // Lan answers with pairs of 3, 4 and 5 (ids 1 to 10) and the wsc amounts. The table should
        // then keep my play under sentCardBefore and lan's under sentCardObject, show +2.000 and
        // -2.000, and drop Card8 from my hand.
        foreach (string shown in new[] { "sentCardBefore/Card8/Value", "sentCardObject/Card10/Value", "cardTypeImage: [cardTypeSprites[0]]",
            "player/timerBackground", "Enemy1/moneyText: \"+2.000\"", "player/moneyText: \"-2.000\"" })
            Assert.Contains(shown, d[3]);
        Assert.DoesNotContain("player/cardGroup/Card8", d[3]);
    }

    [Fact]
    public void PassAndTheFourPairStealMoveTheTurnAndTheButtons()
    {
        // Passing sends 13, and the server's 13 with ua 9 moves the timer to lan and hides my
        // buttons. A 14 back to me brings the pass button, 119 shows the send button without it,
        // and 120 puts its ti seconds into the waiting text.
        string[] d = Dumps(Harness.Run(Deal(7) + @"
call TLMNRoomController.RequestPass
server {""cmd"":""13"",""puid"":7,""ua"":9,""nr"":false}
dump TLMNRoomController
server {""cmd"":""14"",""ua"":7,""nr"":false}
dump buttonsGroup
server {""cmd"":""119""}
dump buttonsGroup
server {""cmd"":""120"",""ti"":3}
dump waitingFourPairText"));
        Assert.Contains("-> 13 {} (room)", d[0]);
        Assert.Contains("Enemy1/timerBackground", d[1]);
        Assert.DoesNotContain("buttonsGroup", d[1]);
        Assert.Contains("passBtn", d[2]);
        Assert.Contains("btnSendCard", d[3]);
        Assert.DoesNotContain("passBtn", d[3]);
        Assert.Contains("\"Chờ cướp lượt...\n3\"", d[4]);
    }

    [Fact]
    public void TheEndShowsRanksMoneyAndHandsThenClearsTheTable()
    {
        // Deal(9) gives lan the first move. Each $-separated grs entry starts with the user id and
        // rank, then the money change, and ends with that player's cards joined by _. Rank 1
        // should show as rankSprite[0] and rank 4 as rankSprite[3], and lan's gold as 250.000 plus
        // 30.000.
        string[] d = Dumps(Harness.Run(Deal(9) + @"
server {""cmd"":""118"",""uid"":9,""ugr"":1}
server {""cmd"":""117"",""uid"":7}
server {""cmd"":""15"",""grs"":""9#1#30000#5#1_2_5_6_9_10_50$7#4#-30000#17#0_4_48""}
wait 0.5
dump TLMNRoomController
wait 10
dump TLMNRoomController"));
        // Some revealed cards are expected gray. The trailing newline in two expected lines pins
        // those cards as not gray.
        foreach (string shown in new[] { "Enemy1/rankImage: [rankSprite[0]]", "Enemy1/resultImage: [winSprite]", "Enemy1/moneyText: \"+30.000\"",
            "Enemy1/enemyInfo/gold: \"280.000\"", "player/rankImage: [rankSprite[3]]", "player/immediateWinImage: [cardTypeSprites[7]]",
            "Enemy1/cardGroup/Card50/Value: [Cards/2] gray", "Enemy1/cardGroup/Card9/Value: [Cards/5]\n", "player/cardGroup/Card48/Value: [Cards/2]\n",
            "player/cardGroup/Card4/SmallSuit: [Cards/BICH] gray" })
            Assert.Contains(shown, d[1]);
        Assert.DoesNotContain("cardGroup", d[2]);
        Assert.DoesNotContain("rankImage", d[2]);
    }

    [Fact]
    public void LeavingDuringAGameAsksFirstThenGoesBackToTheLobby()
    {
        // Home's "5" sets the game, as the way in through the lobby does.
        string output = Harness.Run("server {\"cmd\":\"5\",\"gid\":5}\n" + Deal(9) + @"
call TLMNRoomController.ExitGame
dump popupFullAlert
click popupFullAlert/btnOk
server {""cmd"":""110"",""uid"":9}
dump Enemy1
server {""cmd"":""110"",""uid"":7}
server {""cmd"":""5"",""gid"":5}");
        // The first dump must show the exit confirmation and, after OK, the 110 request. Lan's 110
        // turns Enemy1 into the invite icon, and my own 110 sends 5 with the game id from the
        // first message.
        string[] d = Dumps(output);
        Assert.Contains("txtTitle: \"Thoát\"", d[1]);
        Assert.Contains("-> 110 {} (room)", d[1]);
        Assert.Contains("Enemy1/avatar: [inviteIcon]", d[2]);
        Assert.DoesNotContain("lan", d[2]);
        Assert.Contains("-> 5 {\"gid\":5}", d[2]);
        Assert.Equal("WaitingRoom", StandIn.Engine.ActiveScene);
    }

    [Fact]
    public void InviteAndChatReachTheSeatsAndALostConnectionGoesToLogin()
    {
        // Clicking the empty Enemy2 seat asks for the invite list with 44, and picking the first
        // item sends 45 with that player's uid. Chat lines are uid#kind#content: kind 1 should
        // show a preset phrase by index and kind 2 the text itself, each under the sender's seat
        // index (lan 1, me 0).
        string[] d = Dumps(Harness.Run(Room + @"
click Enemy2/avatar
server {""cmd"":""44"",""ui"":""21#2001#hoa#120000#avatar_4##1$22#2002#binh#90000#avatar_5##4""}
dump popupInvite
click content/ItemInvite(Clone)
chat 9#1#1
chat 7#2#xin chao
dump PopupChatManager
disconnect
dump TLMNRoomController/popupAlert
click TLMNRoomController/popupAlert/btnOk"));
        Assert.Contains("-> 44 {} (room)", d[0]);
        Assert.Contains("txtName: \"hoa\"", d[1]);
        Assert.Contains("txtChip: \"90.000\"", d[1]);
        Assert.Contains("-> 45 {\"uid\":21} (room)", d[1]);
        Assert.Contains("lstObjChatText[1]: \"Nhanh lên nào!\"", d[2]);
        Assert.Contains("lstObjChatText[0]: \"xin chao\"", d[2]);
        Assert.Contains("txtContent: \"Mất kết nối với máy chủ.\"", d[3]);
        Assert.Equal("LoginScene", StandIn.Engine.ActiveScene);
    }

    [Fact]
    public void AMessageTheRoomDoesNotHandleDoesNotStallTheQueue()
    {
        // The room is not expected to handle message 99. The pass after it must still give lan the
        // timer.
        string output = Harness.Run(Deal(7) + @"
server {""cmd"":""99""}
server {""cmd"":""13"",""puid"":7,""ua"":9,""nr"":false}
dump Enemy1/timerBackground");
        Assert.Contains("Enemy1/timerBackground/timerImage", Dumps(output)[1]);
    }

    [Fact]
    public void AKickFromADemLaRoomGoesBackToTheDemLaLobby()
    {
        // Message 5 with gid 6 switches the game before Room enters again, so the kick's game name
        // and the 5 sent by OK both carry game 6.
        string[] d = Dumps(Harness.Run(Room + @"
server {""cmd"":""5"",""gid"":6}
" + Room + @"
server {""cmd"":""46"",""ul"":[7]}
dump txtGameName
click TLMNRoomController/popupAlert/btnOk"));
        Assert.Contains("\"TIẾN LÊN ĐẾM LÁ\"", d[1]);
        Assert.Contains("-> 5 {\"gid\":6}", d[1]);
    }

    [Fact]
    public void UnselectingTheChoiceUnpicksEachCard()
    {
        // With lan to move, RecommendCards is expected to clear my click on Card0, so the send
        // only raises the no-selection notice. After lan plays the 4 of clubs (id 5),
        // SelectSingleCard should replace my 3 of spades with the 5 of spades, the lowest single
        // that beats it, and send [8] with t 0.
        string[] d = Dumps(Harness.Run(Deal(9) + @"
click Card0
call TLMNRoomController.RecommendCards
call TLMNRoomController.RequestSendCard
dump TLMNRoomController/popupAlert
server {""cmd"":""12"",""cl"":[5],""t"":0,""uid"":9,""ua"":7,""nr"":false}
click Card0
call TLMNRoomController.SelectSingleCard
call TLMNRoomController.RequestSendCard"));
        Assert.DoesNotContain("! ", string.Concat(d));
        Assert.Contains("txtNoti: \"Vui lòng chọn bài\"", d[1]);
        Assert.Contains("-> 12 {\"cl\":[8],\"t\":0} (room)", d[1]);
    }

    [Fact]
    public void SelectionsGetTheirCombinationType()
    {
        // The unsorted 8, 0, 4 still makes a straight. K-A-2, and pair runs that reach the pair of
        // 2s (48, 49), are NULL.
        var cases = new (int[] ids, TLMNCardType type)[]
        {
            (new[] { 5 }, TLMNCardType.SINGLE), (new[] { 4, 5 }, TLMNCardType.PAIR), (new[] { 4, 8 }, TLMNCardType.NULL),
            (new[] { 4, 5, 6 }, TLMNCardType.THREE_OF_A_KIND), (new[] { 8, 0, 4 }, TLMNCardType.STRAIGHT),
            (new[] { 40, 44, 48 }, TLMNCardType.NULL), (new[] { 4, 5, 6, 7 }, TLMNCardType.FOUR_OF_A_KIND),
            (new[] { 0, 4, 8, 12, 16, 20 }, TLMNCardType.STRAIGHT), (new[] { 0, 1, 4, 5, 8, 9 }, TLMNCardType.THREE_PAIR_SEQUENCE),
            (new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, TLMNCardType.FOUR_PAIR_SEQUENCE),
            (new[] { 40, 41, 44, 45, 48, 49 }, TLMNCardType.NULL), (new[] { 36, 37, 40, 41, 44, 45, 48, 49 }, TLMNCardType.NULL),
        };
        foreach (var c in cases)
        {
            Assert.Equal(c.type, TLMNUtilities.GetCardType(C(c.ids)));
            Assert.Equal(c.type.ToString(), BaiCaoUtilities.GetCardType(C(c.ids)).ToString());
        }
    }

    [Fact]
    public void APlayMustBeatTheTable()
    {
        var hand = Hand(0, 1, 4, 5, 6, 7, 8, 9, 12, 16, 20, 21, 24);
        foreach (var check in CheckSendAbility)
        {
            Assert.True(check(hand, C(20), C(21), false, false));
            Assert.False(check(hand, C(21), C(20), false, false));
            // Against a lone 2, the pairs 3-4-5 win but a 9 does not. Four 4s beat a pair of 2s. A
            // four-card straight cannot answer a three-card one.
            Assert.True(check(hand, C(48), C(0, 1, 4, 5, 8, 9), false, false));
            Assert.False(check(hand, C(48), C(24), false, false));
            Assert.True(check(hand, C(48, 49), C(4, 5, 6, 7), false, false));
            Assert.False(check(hand, C(0, 4, 8), C(4, 8, 12, 16), false, false));
            // With an empty table, a single passes, while the 4 and 5 of spades, which make no
            // type, fail.
            Assert.True(check(hand, new List<Card>(), C(24), true, false));
            Assert.False(check(hand, new List<Card>(), C(4, 8), true, false));
        }
    }

    [Fact]
    public void TheFirstGameOpensWithTheLowestCard()
    {
        var hand = Hand(0, 4, 8, 9);
        foreach (var check in CheckSendAbility)
        {
            // In the first game the play must hold the 3 of spades (id 0). The straight holds it,
            // the lone 4 does not, 3 with 5 is no type, and an empty play fails.
            Assert.True(check(hand, new List<Card>(), C(8, 4, 0), true, true));
            Assert.False(check(hand, new List<Card>(), C(4), true, true));
            Assert.False(check(hand, new List<Card>(), C(0, 8), true, true));
            Assert.False(check(hand, new List<Card>(), new List<Card>(), true, true));
        }
    }

    [Fact]
    public void HintsLightTheCardsThatCanBeatTheTable()
    {
        var hints = new Action<Dictionary<int, Card>, List<Card>, bool>[] { TLMNUtilities.showHintCard, BaiCaoUtilities.showHintCard };
        var hand = Hand(4, 12, 13, 16, 17, 20, 21, 24);
        foreach (var hint in hints)
        {
            hint(hand, C(20), false);
            // Against the 8 of spades only the 8 of clubs and the 9 of spades light. The 6s and 7s
            // are lower, and the table card itself (20) stays dark.
            Assert.Equal(new[] { 21, 24 }, Lit(hand));
            hint(hand, C(0, 1, 4, 5, 8, 9), false);
            // Against pairs 3-4-5, the pairs of 6, 7 and 8 light as a higher run, while the lone 4
            // and 9 stay dark.
            Assert.Equal(new[] { 12, 13, 16, 17, 20, 21 }, Lit(hand));
            // Four 5s and pairs of 6, 7, 8: the four of a kind, the pair sequences or both beat each table.
            var bombs = Hand(8, 9, 10, 11, 12, 13, 16, 17, 20, 21);
            foreach (var table in new[] { C(4, 5, 6, 7), C(48, 49), C(24, 25, 28, 29, 32, 33) })
            {
                hint(bombs, table, false);
                Assert.Equal(bombs.Keys.ToArray(), Lit(bombs));
            }
            // With pairs of Q, K, A and 2 against pairs 3-4-5, only the Q-K-A pairs light, since a
            // run may not hold the 2.
            var high = Hand(36, 37, 40, 41, 44, 45, 48, 49);
            hint(high, C(0, 1, 4, 5, 8, 9), false);
            Assert.Equal(new[] { 36, 37, 40, 41, 44, 45 }, Lit(high));
        }
    }

    [Fact]
    public void AHandIsSearchedForItsCombinations()
    {
        // Both searches must find three consecutive values anywhere in an unsorted list, even past
        // a repeated value. 10, 3, 8, 9 holds 8-9-10 and 3, 4, 4, 5 holds 3-4-5, while 3, 4, 6, 7
        // holds none.
        var straights = new Func<List<Card>, bool>[] { TLMNUtilities.ContainStraight, BaiCaoUtilities.ContainStraight };
        foreach (var contains in straights)
        {
            Assert.True(contains(C(28, 0, 20, 24)));
            Assert.True(contains(C(0, 4, 5, 8)));
            Assert.False(contains(C(0, 4, 12, 16)));
        }
        Assert.True(TLMNUtilities.ContainThreeOfAKind(C(4, 5, 6, 8)));
    }

    /// <summary>
    /// A card counts as lit when its BackgroundImage object is inactive. The ids come back sorted,
    /// so they compare to ordered arrays.
    /// </summary>
    static int[] Lit(Dictionary<int, Card> hand)
    {
        return hand.Values.Where(c => !c.BackgroundImage.gameObject.activeSelf).Select(c => c.Id).OrderBy(i => i).ToArray();
    }
}
