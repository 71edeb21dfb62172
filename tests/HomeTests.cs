/*
 * Drives the home scene through Harness scripts of clicks, calls, server messages, typing and
 * waits, then checks the printed text, the packets sent (printed as "-> cmd json") and static
 * state such as MyInfo and Engine.ActiveScene. Most tests split the output on "> dump", so slice k
 * holds what was printed from the k-th dump up to the next one, and slice 0 holds everything
 * before the first dump. Each Harness.Run call starts its own session. The answers dictionaries
 * supply the replies to api requests.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Player;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Home (HomeSceneV2): the header, the lobby buttons, invitations, server pushes, the popups, the gift code and the start alerts.</summary>
public class HomeTests
{
    static bool Active(string path) { return Engine.Find(path).activeInHierarchy; }

    [Fact]
    public void ShowsTheUserOfTheLoginAnswer()
    {
        // Settings feed the login answer: chip 1234567 is shown with dots as thousands separators,
        // "1.234.567". The last three assertions check that a plain start shows no loading panel,
        // no alert text and no promotion value.
        string output = Harness.Run("dump", settings: new Settings { user = "lan", chip = 1234567, avatar = "avatar_3", unreadInbox = 3 });
        Assert.Contains("View/panelUI/txtUsername: \"lan\"", output);
        Assert.Contains("View/panelUI/txtChip: \"1.234.567\"", output);
        Assert.Contains("View/panelUI/imgAvatar: [Avatars/avatar_3]", output);
        Assert.Contains("View/panelUI/TxtUnreadInbox: \"3\"", output);
        Assert.DoesNotContain("LoadingManager/panel", output);
        Assert.DoesNotContain("popupAlert/panel/panelAlert/txtContent", output);
        Assert.DoesNotContain("txtValue", output);
    }

    [Fact]
    public void JoinButtonsAskForTheLobbyAndItsAnswerLoadsItsScene()
    {
        // The lobby button and the two calls send cmd 5 with gid 6, 3 and 11. The scene loaded
        // depends on the gid in the server's answer: 6 loads WaitingRoom.
        string output = Harness.Run("click btnJoinLobby\ncall HomeControllerV2.RequestJoinTaiXiuRoom\ncall HomeControllerV2.RequestJoinBauCuaRoom\nserver {\"cmd\":\"5\",\"gid\":6}");
        Assert.Contains("-> 5 {\"gid\":6}", output);
        Assert.Contains("-> 5 {\"gid\":3}", output);
        Assert.Contains("-> 5 {\"gid\":11}", output);
        Assert.Equal("WaitingRoom", Engine.ActiveScene);
        // This is a fresh session that sent no request, yet a 5 answer with gid 3 still loads
        // TaiXiuScene.
        Harness.Run("server {\"cmd\":\"5\",\"gid\":3}");
        Assert.Equal("TaiXiuScene", Engine.ActiveScene);
    }

    [Fact]
    public void InvitationJoinsTheRoomOfItsGameOrSaysWhyNot()
    {
        // Invitation fields, as the assertions read them: host, room id, game id, bet, chip
        // requirement and password. The third one is not read by any assertion. The second invite
        // asks for 90,000,000 chips, which gives the "not enough chips" alert instead of a join
        // packet. The last invite has an empty password, and the 7 answer then loads TLMNScene.
        string output = Harness.Run(@"
call HomeControllerV2.RequestJoinGameLobbyRoom 8
server {""cmd"":""7""}
server {""cmd"":""45"",""ivn"":""lan#12#1#5#10000#50000#abc""}
dump popupInvited
click popupInvited/btnOk
server {""cmd"":""-1"",""rs"":1}
dump HomeControllerV2/popupAlert
click HomeControllerV2/popupAlert/btnOk
dump HomeControllerV2
server {""cmd"":""45"",""ivn"":""lan#12#1#5#10000#90000000#""}
click popupInvited/btnOk
dump HomeControllerV2/popupAlert
server {""cmd"":""45"",""ivn"":""lan#12#1#5#10000#50000#""}
click popupInvited/btnOk
server {""cmd"":""7""}");
        // Slice 1 also holds the join packet sent by the click after that dump, with fields pwr,
        // rid and gid. Slice 3 shows that OK closed both the alert and the invitation.
        string[] dumps = output.Split("> dump");
        Assert.Contains("-> 1506 {} (room)", dumps[0]);
        Assert.Contains("txtHost: \"lan\"", dumps[1]);
        Assert.Contains("txtRoomId: \"12\"", dumps[1]);
        Assert.Contains("txtBet: \"10.000\"", dumps[1]);
        Assert.Contains("-> 7 {\"pwr\":\"abc\",\"rid\":12,\"gid\":5}", dumps[1]);
        Assert.Contains("txtContent: \"Bàn chơi đã đầy\"", dumps[2]);
        Assert.DoesNotContain("txtContent", dumps[3]);
        Assert.DoesNotContain("txtHost", dumps[3]);
        Assert.Contains("txtContent: \"Số chip không đủ. Vui lòng nạp thêm!\"", dumps[4]);
        Assert.Equal("TLMNScene", Engine.ActiveScene);
    }

    [Fact]
    public void ServerPushesReachTheirPanelsAndTheHeader()
    {
        // Each push updates its panel and also the header chips where it carries "chip". 129 adds
        // an alert and sets the VIP points. The wheel and mission popups print the message minus
        // its cmd field, e.g. {"chip":7100000}.
        string output = Harness.Run(@"
server {""cmd"":""122"",""chip"":2500000}
dump txtChip
server {""cmd"":""129"",""Message"":""Quà tặng"",""chip"":7000000,""gold"":30,""vp"":12}
dump HomeControllerV2
click HomeControllerV2/popupAlert/btnOk
server {""cmd"":""146"",""chip"":7100000}
server {""cmd"":""get_event_status"",""status"":2}
server {""cmd"":""join_event_request"",""event1"":[1,2],""event2"":[5]}
server {""cmd"":""join_game_event"",""room"":9}
server {""cmd"":""110""}
server {""cmd"":""151"",""mission"":3}
dump HomeControllerV2");
        string[] dumps = output.Split("> dump");
        Assert.Contains("txtChip: \"2.500.000\"", dumps[1]);
        Assert.Contains("popupAlert/panel/panelAlert/txtContent: \"Quà tặng\"", dumps[2]);
        Assert.Contains("txtChip: \"7.000.000\"", dumps[2]);
        Assert.Equal(12, MyInfo.VIPPOINT);
        Assert.DoesNotContain("panelAlert/txtContent", dumps[3]);
        Assert.Contains("specWheelPopup/panel/txtResult: \"{\"chip\":7100000}\"", dumps[3]);
        Assert.Contains("txtChip: \"7.100.000\"", dumps[3]);
        Assert.Equal(TournamentStatus.MB_Tournament, MyInfo.tournamentStatus);
        Assert.Contains("panelEvent/txtEvent1: \"1, 2\"", dumps[3]);
        Assert.DoesNotContain("txtWaitingRoom", dumps[3]);
        Assert.Contains("PanelMission/panel/txtContent: \"{\"mission\":3}\"", dumps[3]);
    }

    [Fact]
    public void PopupsOpenFromTheirButtonsAndComeBack()
    {
        // Each popup is opened and closed by its own button. The first-time purchase path ends in
        // the Shop, and the module's log out ends in LoginScene.
        string output = Harness.Run(@"
wait 0.5
click btnShop
dump HomeControllerV2
click Shop/btnBack
click btnInbox
wait 0.5
dump HomeControllerV2
click Inbox/btnExit
click btnAvatar
click InfoUser/btnClose
click btnShowRank
click Achivement/btnExit
call HomeControllerV2.ShowNapTichLuy
click panelNapTichLuy/btnClose
call HomeControllerV2.EventOnClick
click Event/btnFirstTimePurchase
call PopupFirstTimePurchase.purchaseNow
wait 0.5
dump HomeControllerV2
click Shop/btnBack
click btnModule
click Module/btnLogOut",
            new Dictionary<string, string> { ["RequestShop"] = "{}", ["RequestInbox"] = "[{\"id\":\"1\",\"title\":\"Chào\",\"desc\":\"\",\"from_name\":\"admin\",\"created_date\":\"2024-01-02 10:00:00\"}]" });
        // Slice 1: the open shop hides the header (no txtUsername). Slice 2: the inbox keeps the
        // header, numbers its items from 1 ("1. Chào") and clears the unread count.
        string[] dumps = output.Split("> dump");
        Assert.DoesNotContain("! ", output);
        Assert.Contains("api RequestTopChip", output);
        Assert.Contains("api RequestNapTichLuy", output);
        Assert.Contains("Shop/panel/toggleIAP: toggle on", dumps[1]);
        Assert.DoesNotContain("txtUsername", dumps[1]);
        Assert.Contains("trsfItemInboxParent/objItemInbox(Clone)/txtTitle: \"1. Chào\"", dumps[2]);
        Assert.Contains("txtUsername", dumps[2]);
        Assert.DoesNotContain("TxtUnreadInbox", dumps[2]);
        Assert.DoesNotContain("objItemInbox", dumps[3]);
        Assert.Contains("Shop/panel/toggleIAP", dumps[3]);
        Assert.Contains("-> logout", dumps[3]);
        Assert.Equal("LoginScene", Engine.ActiveScene);
        // a lost connection: the alert's OK goes back to the LoginScene, which logs in again
        output = Harness.Run("disconnect\ndump HomeControllerV2/popupAlert\nclick HomeControllerV2/popupAlert/btnOk\nwait 0.2");
        Assert.Contains("txtContent: \"Mất kết nối với máy chủ.\"", output);
        // The count of 2 covers the login made before reaching Home and the one made after the
        // alert's OK.
        Assert.Equal(2, Regex.Matches(output, "-> login").Count);
    }

    [Fact]
    public void GiftCodeSetsTheChipsThenTellsWhatCame()
    {
        // The first OK, pressed with the field empty, sends no request. After the answer, the
        // chips come from its "chip" field, 5050000, shown as "5.050.000". The alert text is built
        // from chip_receive and wheel_receive.
        string output = Harness.Run(@"
active giftCode on
click giftCode/btnOK
type txtGiftCode ABC
click giftCode/btnOK
wait 1.5
dump txtChip
wait 1
dump AlertController",
            new Dictionary<string, string> { ["UseGiftCode"] = "{\"status\":1,\"chip_receive\":\"50000\",\"wheel_receive\":\"2\",\"wheel\":\"3\",\"chip\":\"5050000\"}" });
        // Split on "> type", so slice 0 covers only the empty-field click.
        string[] dumps = output.Split("> type");
        Assert.DoesNotContain("api UseGiftCode", dumps[0]);
        Assert.Contains("api UseGiftCode {\"uid\":\"1001\",\"token\":\"\",\"code\":\"ABC\"}", dumps[1]);
        Assert.Contains("txtChip: \"5.050.000\"", dumps[1]);
        Assert.Contains("txtContent: \"Bạn vừa nhận được 50000 chip và 2 vòng quay đặc biệt\"", dumps[1]);
        Assert.Equal(5050000, MyInfo.CHIP);
        output = Harness.Run("active giftCode on\ntype txtGiftCode X\nclick giftCode/btnOK\nwait 0.5\ndump AlertController",
            new Dictionary<string, string> { ["UseGiftCode"] = "{\"status\":-1,\"msg\":\"Mã đã dùng\"}" });
        Assert.Contains("txtContent: \"Mã đã dùng\"", output);
    }

    [Fact]
    public void StartShowsTheDailyBonusThePromotionAndOnTheThirdStartTheRating()
    {
        // Two scene reloads make this the third start of HomeSceneV2, which shows the rating alert
        // whose OK opens a market URL. The bonus amount is printed as given, "5000", without
        // separators. Promotion 2 is shown as "X2".
        string output = Harness.Run("dump HomeControllerV2/popupAlert\nscene HomeSceneV2\nscene HomeSceneV2\nclick AlertController/btnOk",
            settings: new Settings { bonusDaily = 5000, promotion = 2 });
        Assert.Contains("panelAlert/txtContent: \"Quà tặng VIP mỗi ngày\n5000 chip\"", output);
        Assert.Contains("alertPromotion/panel/txtValue: \"X2\"", output);
        Assert.Contains("open url: market://details", output);
    }

    [Fact]
    public void GoldCoinsCreditEachRewardWhileOthersFlyAndWithoutHome()
    {
        // The APIs are called directly, so a bare Session is used and its output is thrown away.
        using (var session = new Session(new Settings(), TextWriter.Null, TextWriter.Null))
        {
            session.Start();
            Transform chips = HomeViewV2.api.getGoldTranform();
            AnimHomeController.api.playGold(1000, 2, Vector3.zero, chips);
            session.Execute("wait 0.1");
            // The second reward starts 0.1 s into the first one's flight. Both are credited: their
            // sum plus the start gives 5,003,000.
            AnimHomeController.api.playGold(2000, 2, Vector3.zero, chips);
            session.Execute("wait 1");
            Assert.Equal(5003000, MyInfo.CHIP);
            Assert.Equal("5.003.000", chips.GetComponent<Text>().text);
            session.Execute("scene BoiToanScene");
            session.Execute("spawn AnimHomeController");
            // Without the home view, the coins fly to the spawned controller's own transform. The
            // 500 is still credited once, whatever the second argument: 5,003,000 + 500 =
            // 5,003,500.
            AnimHomeController.api.playGold(500, 1, Vector3.zero, Engine.Find("AnimHomeController").transform);
            session.Execute("wait 1");
            Assert.Equal(5003500, MyInfo.CHIP);
        }
    }
}
