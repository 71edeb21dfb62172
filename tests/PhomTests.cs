using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Player;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The Phom room on the server's messages; the Phom rules (PhomUtil, Combination) and string formats.</summary>
public class PhomTests
{
    // A seat: sfsId|userId|name|gold|avatar|watcher|won|money changed|status|combination|discarded|eaten|upper|lower|vip|level.
    static string Seat(int id, string name, long gold, string result = "0|0|0|", string cards = "||||")
    {
        return id + "|u" + id + "|" + name + "|" + gold + "|avatar_" + (id - 6) + "|" + result + "|" + cards + "|0|" + (id - 6);
    }

    // Me (7) at server position 0, An (8) at 1: EnemySlots[2], Binh (9) at 2: EnemySlots[1].
    static readonly string I = Seat(7, "tester", 5000000), An = Seat(8, "An", 300000), Binh = Seat(9, "Binh", 200000);

    static string Room(string slots = null, string cmd = "10")
    {
        return "scene PhomScene\nserver {'cmd':'" + cmd + "','TurnTime':20,'rid':12,'HostId':7,'StartSlotId':7,'BetMoney':1000,'Slots':'" + (slots ?? I + "$" + An + "$$") + "'}\n";
    }

    static string Deal(string hand = ";0,1,2;4,17,30;9,11,37,51", string wait = "wait 1\n")
    {
        return "server {'cmd':'StartGameOK','StartSlotId':7,'DeckSize':33,'Combination':'" + hand + "'}\n" + wait;
    }

    // My first discard, An's turn and discard (J of spades), then my turn with 10 and Q of spades to eat it.
    const string MyTurn = @"server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':51,'Combination':';0,1,2;4,17,30;9,11,37'}
server {'cmd':'StartTurnOK','Round':1,'StartTurnSlotId':8,'PreviousSlotId':7,'RecommendedEatenCardIds':''}
wait 0.5
server {'cmd':'DiscardOK','DiscardSlotId':8,'DiscardedCardId':10,'Combination':''}
server {'cmd':'StartTurnOK','Round':2,'StartTurnSlotId':7,'PreviousSlotId':8,'RecommendedEatenCardIds':'9,11'}
wait 0.5
";

    static string Run(string script)
    {
        return Harness.Run(script.Replace('\'', '"').Replace("call On", "call PhomRoomController.On")).Replace("PhomRoomController/", "");
    }

    static string[] Dumps(string output) { return output.Split("> dump"); }

    static void Has(string text, params string[] parts) { foreach (string p in parts) Assert.Contains(p, text); }

    static List<int> Ids(List<PhomCard> cards) { return PhomUtil.ConvertCardsToIds(cards); }

    static PhomPlayerSlot Me { get { return PhomRoomController.Instance.PlayerSlot; } }

    [Fact]
    public void EnterFillsTheSeatsSeatsAJoinerAndCountsDown()
    {
        string[] d = Dumps(Run(Room() + "dump\nserver {'cmd':'6','Slots':'" + I + "$" + An + "$" + Binh + "$'}\nserver {'cmd':'CountDownAtStartGame','SecondsUntilStartGame':5}\nwait 1.1\ndump"));
        Has(d[0], "-> GetGameRoomInfo {} (room)");
        Has(d[1], "RoomIdText: \"12\"\nBetMoneyText: \"1.000\"", "PlayerSlot/RoundStarterImage: [RoundStarter]\nPlayerSlot/txtLevel: \"1\"",
            "EnemySlots[2]/UserName: \"An\"\nEnemySlots[2]/Avatar: [Avatars/avatar_2]\nEnemySlots[2]/Gold: \"300.000\"");
        Has(d[2], "EnemySlots[1]/UserName: \"Binh\"", "SecondsUntilStartGameText: \"3\"", "BoardInfoText: \"Đang chờ ván mới bắt đầu...\"");

        // A watcher of a game running sees each seat's discards, eaten cards and laid-down melds, and Binh, who joins
        // in the same frame (the game server's messages wait while SFS is off).
        string watched = Seat(7, "tester", 5000000, "1|0|0|") + "$" + Seat(8, "An", 300000, cards: "|5,6|7|0,1,2|") + "$";
        Has(Run(Room(watched + "$", "WatcherGetGameRoomInfoOK").Replace("\nserver", "\nactive SFS off\nserver")
                + "server {'cmd':'6','Slots':'" + watched + Binh + "$'}\nactive SFS on\ndump"),
            "EnemySlots[2]/DiscardZone/Card5: [card]\nEnemySlots[2]/DiscardZone/Card6: [card]\nEnemySlots[2]/UpperLayDownZone/Card0",
            "EnemySlots[2]/EatenZone/Card7: [card]", "EnemySlots[1]/UserName: \"Binh\"", "BoardInfoText: \"Bàn đang chơi, vui lòng chờ giây lát...\"");
    }

    [Fact]
    public void DealSortsTheHandAndATurnStartsItsTimerAndButtons()
    {
        string[] d = Dumps(Run(Room() + "click Card5\n" + Deal() + "dump PlayerSlot\n" + MyTurn + "dump"));
        Assert.Empty(Engine.Errors);
        Has(d[1], "HandZone/MeldBorders[0]: [MeldBorder]\nPlayerSlot/HandZone/MeldBorders[1]: [MeldBorder]\n"
            + string.Concat(new[] { 0, 1, 2, 4, 17, 30, 9, 11, 37, 51 }.Select(id => "PlayerSlot/HandZone/Card" + id + ": [card]\n"))
            + "PlayerSlot/ButtonsZone/Discard: [Discard]\n", "PlayerSlot/TimerImage/Fill");
        Has(d[2], "PlayerSlot/ButtonsZone/Draw: [Draw]\nPlayerSlot/ButtonsZone/Meld: [Meld]\nPlayerSlot/UserName", "EnemySlots[2]/DiscardZone/Card10/NoticeMark: [NoticeMark]");
        Assert.Equal(new List<int> { 9, 11 }, Ids(Me.CurrentSelectedCards));
        Assert.Equal(1, Me.TimerImage.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().DOKill()); // the first turn's colour tween is gone
    }

    [Fact]
    public void EatAndDiscardCheckTheChosenCardsThenMoveCardsAndMoney()
    {
        string[] d = Dumps(Run(Room() + Deal() + MyTurn + @"click Card11
call OnMeldClick
dump MessageZone
wait 0.3
click Card9
click Card37
call OnMeldClick
dump MessageZone
wait 0.3
click Card9
click Card11
call OnMeldClick
server {'cmd':'MeldCardsOK','eatenSlotId':7,'beEatenSlotId':8,'oldRoundStarterId':7,'NewRoundStarterId':8,'beEatenCardId':10,'beMovedCardId':-1,'changedMoney':20000001,'EatenSlotNewMoney':24000001,'BeEatenSlotNewMoney':100000,'laidOffRound':1,'GameRound':2,'Combination':'9,10,11;0,1,2;4,17,30;37'}
wait 0.5
dump
call OnDiscardClick
dump MessageZone
click Card10
call OnDiscardClick
dump MessageZone
click Card37
call OnDiscardClick
dump MessageZone
click Card10
call OnDiscardClick
server {'cmd':'DiscardNG'}
dump MessageZone
call OnDiscardClick
server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':37,'Combination':'9,10,11;0,1,2;4,17,30;'}
wait 0.1
dump PlayerSlot"));
        Has(d[1], "Message: \"Vui lòng chọn ít nhất 2 lá bài.\"");
        Has(d[2], "Message: \"Bài đã chọn không tạo thành phỏm được.\"", "-> MeldCards {\"EatenCardIds\":[9,11],\"Round\":2} (room)");
        Has(d[3], "PlayerSlot/HandZone/Card9: [card]\nPlayerSlot/HandZone/Card10", "PlayerSlot/ChangedMoney: \"+19000001\" yellow\nPlayerSlot/StatusText: \"Ăn lần 1\"",
            "EnemySlots[2]/ChangedMoney: \"-20000001\" gray\nEnemySlots[2]/StatusText: \"Bị ăn lần 1\"\nEnemySlots[2]/RoundStarterImage");
        Has(d[4], "Message: \"Vui lòng chọn 1 lá bài.\"");
        Has(d[5], "Message: \"Không được đánh bài đã ăn được.\"");
        Has(d[6], "Message: \"Chỉ được chọn 1 lá bài.\"");
        Has(d[7], "Message: \"Không được đánh bài phá phỏm này.\"");
        Has(d[8], "PlayerSlot/DiscardZone/Card51: [card]\nPlayerSlot/DiscardZone/Card37: [card]");
    }

    [Fact]
    public void ChangeComboThenOnTheFourthTurnDrawLayDownAndSend()
    {
        string[] d = Dumps(Run(Room() + Deal(";0,1,2;13,26,39;11,22,37,51") + @"click Card0
click Card13
click Card26
dump ButtonsZone
call OnChangeComboClick
server {'cmd':'ChangeCombo','CanChangeCombo':true,'Combination':'0,13,26;;;1,2,11,22,37,39,51'}
wait 0.5
dump HandZone
server {'cmd':'ChangeCombo','CanChangeCombo':false}
dump MessageZone
server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':51,'Combination':';0,1,2;13,26,39;11,22,37'}
server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':37,'Combination':';0,1,2;13,26,39;11,22'}
server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':22,'Combination':';0,1,2;13,26,39;11'}
server {'cmd':'StartTurnOK','Round':4,'StartTurnSlotId':7,'PreviousSlotId':8,'RecommendedEatenCardIds':''}
wait 1.5
call OnDrawClick
server {'cmd':'DrawCardOK','DrawnCardSlotId':7,'DeckSize':20,'DrawnCardId':3,'Combination':';0,1,2,3;13,26,39;11'}
wait 1
dump ButtonsZone
call OnLayDownClick
server {'cmd':'LayDownOK','LaidDownSlotId':7,'UpperLaidDownCards':'0,1,2,3','LowerLaidDownCards':'13,26,39','RecommendedSentCards':'11','Combination':';;;11'}
wait 1
dump PlayerSlot
call OnSendCardClick
server {'cmd':'SendCardsOK','SentSlotId':7,'SentGroups':'8:8,9,10,11:','Combination':';;;'}
wait 1
dump"));
        Has(d[1], "ButtonsZone/ChangeCombo: [ChangeCombo]", "-> ChangeCombo {\"SelectedCardIds\":[0,13,26]} (room)");
        Has(d[2], "MeldBorders[0]: [MeldBorder]\nPlayerSlot/HandZone/Card0: [card]\nPlayerSlot/HandZone/Card13: [card]\nPlayerSlot/HandZone/Card26: [card]\nPlayerSlot/HandZone/Card39");
        Has(d[3], "Message: \"Không đổi phỏm được!\"", "-> DrawCard {\"Round\":4} (room)");
        Assert.Equal("PlayerSlot/ButtonsZone/LayDown: [LayDown]", d[4].Split('\n')[1]);
        Has(d[4], "-> LayDown {\"SelectedCardIds\":[0,1,2,3,13,26,39],\"Round\":4} (room)");
        Has(d[5], "PlayerSlot/HandZone/Card11: [card]\nPlayerSlot/ButtonsZone/SendCard: [SendCard]\n", "LowerLayDownZone/Card39", "-> SendCards {\"SelectedCardIds\":[11],\"Round\":4} (room)");
        Has(d[6], "PlayerSlot/ButtonsZone/Discard: [Discard]\nPlayerSlot/UserName", "EnemySlots[2]/UpperLayDownZone/Card10: [card]\nEnemySlots[2]/UpperLayDownZone/Card11: [card]");
    }

    [Fact]
    public void EndShowsEachSeatsResultThenTheTableResets()
    {
        // Binh left during the game: the server still lists him.
        string end = Seat(7, "tester", 5100000, "0|1|100000|9", ";0,1,2;;11|51|||") + "$" + Seat(8, "An", 200000, "0|0|100000|10", ";;;5,6,20||||")
            + "$" + Seat(9, "Binh", 100000, "0|0|100000|11", ";;;12||||") + "$";
        string[] d = Dumps(Run(Room(I + "$" + An + "$" + Binh + "$") + Deal() + "server {'cmd':'PlayerEndGameOK','StartSlotId':8,'ExitedPlayerId':9,'Slots':'" + end + "'}\nwait 1\ndump\nwait 10\ndump"));
        Assert.Empty(Engine.Errors);
        Has(d[1], "PlayerSlot/ChangedMoney: \"+100000\" yellow\nPlayerSlot/RoundStarterImage: [RoundStarter]\nPlayerSlot/Score: \"12 điểm\"\nPlayerSlot/EndGameImage: [Sprites[0]]",
            "EnemySlots[2]/HandZone/Card5: [card]\nEnemySlots[2]/HandZone/Card6: [card]\nEnemySlots[2]/HandZone/Card20: [card]\nEnemySlots[2]/ChangedMoney: \"-100000\" gray\nEnemySlots[2]/Score: \"21 điểm\"\nEnemySlots[2]/EndGameImage: [Sprites[1]]");
        Assert.DoesNotContain("Binh", d[1]);
        Assert.DoesNotContain("HandZone/Card", d[2]);
        Has(d[2], "EnemySlots[2]/RoundStarterImage: [RoundStarter]");
    }

    [Fact]
    public void LeaveKickInviteChatAndLostConnection()
    {
        Has(Run(Room() + Deal() + "call OnExitClick\ndump popupFull\nclick popupFull/btnOk\nserver {'cmd':'110','chip':4000000}\nserver {'cmd':'5'}"),
            "txtContent: \"Ván đánh chưa kết thúc. Thoát bàn sẽ bị xử thua cháy.\"", "-> 110 {} (room)", "-> 5 {\"gid\":0}");
        Assert.Equal(4000000, MyInfo.CHIP);
        Assert.Equal("WaitingRoom", Engine.ActiveScene);

        // Cuong sits at EnemySlots[0]; a chat and an exit from someone not at the table change no seat. An's emptied
        // seat shows nothing of An, his level included, until Dung sits there.
        string[] d = Dumps(Run(Room(I + "$" + An + "$$" + Seat(10, "Cuong", 100000)) + @"chat 8#2#Xin chào
chat 99#2#Ai đây
server {'cmd':'NoticeExit','ExitedPlayerId':99,'NewRoundStarterId':7}
server {'cmd':'NoticeExit','ExitedPlayerId':8,'NewRoundStarterId':7}
wait 1
dump
server {'cmd':'6','Slots':'" + I + "$" + Seat(11, "Dung", 300000) + "$$" + Seat(10, "Cuong", 100000) + @"'}
wait 1
dump EnemySlots[2]
call OnInviteClick
server {'cmd':'44','ui':'9#u9#Binh#200000'}
click ItemInvite(Clone)
server {'cmd':'46','ul':[7]}
dump PhomRoomController/popupAlert
click PhomRoomController/popupAlert/btnOk
disconnect
dump PhomRoomController/popupAlert
click PhomRoomController/popupAlert/btnOk
wait 0.5"));
        Assert.Empty(Engine.Errors);
        Has(d[1], "/lstObjChatText[1]: \"Xin chào\"", "EnemySlots[0]/UserName: \"Cuong\"");
        Assert.DoesNotContain("An", d[1]);
        Assert.DoesNotContain("EnemySlots[2]/txtLevel", d[1]);
        Has(d[2], "EnemySlots[2]/UserName: \"Dung\"", "EnemySlots[2]/txtLevel: \"5\"");
        Has(d[2], "-> 44 {} (room)", "-> 45 {\"uid\":9} (room)");
        Has(d[3], "txtContent: \"Bạn bị mời ra khỏi bàn vì không đủ tiền, vui lòng nạp thêm!\"", "-> 5 {\"gid\":4}");
        Has(d[4], "txtContent: \"Mất kết nối với máy chủ.\"", "-> login tester");
    }

    [Fact]
    public void APacketHandledAtOnceLetsTheQueuedOnesRun()
    {
        // An invite list, a meld change and a message the room doesn't know, all during the deal.
        Has(Run(Room() + Deal(wait: "") + "server {'cmd':'44','ui':''}\nserver {'cmd':'ChangeCombo','CanChangeCombo':false}\nserver {'cmd':'122'}\n"
            + "server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':51,'Combination':';0,1,2;4,17,30;9,11,37'}\nwait 2\ndump PlayerSlot/DiscardZone"),
            "PlayerSlot/DiscardZone/Card51");
    }

    [Fact]
    public void ANewTurnShowsAFreshTimerNoStaleButtonAndBordersAsWideAsTheirMelds()
    {
        // A hand of two melds and no loose card; three of the four 8s make a new meld.
        Has(Run(Room() + Deal(";0,1,2,3,4;7,20,33,46;") + @"click Card7
click Card20
click Card33
wait 21
server {'cmd':'DiscardOK','DiscardSlotId':7,'DiscardedCardId':46,'Combination':';0,1,2,3,4;7,20,33;'}
server {'cmd':'StartTurnOK','Round':2,'StartTurnSlotId':7,'PreviousSlotId':8,'RecommendedEatenCardIds':''}
wait 0.5
dump PlayerSlot"), "PlayerSlot/ButtonsZone/Draw: [Draw]\nPlayerSlot/UserName");
        Assert.True(Me.TimerImage.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.g > 0.9f);
        Assert.Equal(new[] { 5 * 126f + 3, 3 * 126f + 3 }, Me.MeldBorders.Take(2).Select(b => b.GetComponent<RectTransform>().sizeDelta.x));
    }

    // ---- rules and formats ---------------------------------------------------------------------

    // A room whose deck the string formats read; ids: rank = id % 13 + 1 (ace low), suit = id / 13.
    static List<PhomCard> Cards(string ids)
    {
        if (!PhomRoomController.Instance)
        {
            Engine.Reset();
            SceneBuilder.Spawn(typeof(PhomRoomController));
        }
        return PhomUtil.ToCards(ids);
    }

    [Fact]
    public void MeldsAreThreeOrFourOfARankOrARunOfOneSuitWithTheAceLow()
    {
        Assert.True(PhomUtil.IsMeld(Cards("0,13,26")));      // three aces
        Assert.True(PhomUtil.IsMeld(Cards("4,17,30,43")));   // four fives
        Assert.True(PhomUtil.IsMeld(Cards("2,0,1")));        // A-2-3 of spades, any order
        Assert.True(PhomUtil.IsMeld(Cards("8,9,10,11,12"))); // 9 to K
        Assert.False(PhomUtil.IsMeld(Cards("0,13")));        // two cards
        Assert.False(PhomUtil.IsMeld(Cards("11,12,0")));     // Q-K-A does not wrap
        Assert.False(PhomUtil.IsMeld(Cards("0,1,15")));      // A-2 of spades, 3 of clubs
        Assert.False(PhomUtil.IsMeld(Cards("0,1,3")));       // a gap
    }

    [Fact]
    public void CombinationSortsChosenMeldRunsSetsThenLooseCardsAndScoresTheLooseOnes()
    {
        Cards("");
        Combination c = PhomUtil.ToCombination("13,26,39;4,5,6;7,20,33/12,25,38;11,1,22");
        Assert.Equal(new List<int> { 13, 26, 39, 4, 5, 6, 7, 20, 33, 12, 25, 38, 1, 22, 11 }, Ids(c.GetSortedCards()));
        Assert.Equal(new[] { 0, 1, 2, 3, -1 }, new[] { 26, 5, 20, 38, 22 }.Select(id => PhomUtil.GetMeldOrder(id, c)));
        Assert.Equal(2 + 10 + 12, c.GetAllScore());
        Assert.True(PhomUtil.IsMeldInCombination(Cards("6,4,5"), c));
        Assert.False(PhomUtil.IsMeldInCombination(Cards("4,5"), c));
        Assert.Empty(PhomUtil.ToCombination("").All);
        Assert.Equal(1 + 2 + 3, PhomUtil.ToCombination(";;;0,1,2").GetAllScore()); // the server left the meld loose
    }
}
