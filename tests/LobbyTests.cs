/*
 * Tests the lobby scene. Every script first spawns the home controller and feeds it a 5 answer for
 * game 5, which loads the lobby. Room lists then arrive as cmd 4 messages built by List, and the
 * tests check the room rows, the header, the packets sent (rlv is the level tab) and the scene
 * each flow ends in.
 */
using System.Collections.Generic;
using StandIn;
using Xunit;

/// <summary>The lobby (WaitingRoom), reached as Home reaches it: Home's "5" answer sets the game and loads it.</summary>
public class LobbyTests
{
    const string Enter = "spawn HomeControllerV2\nserver {\"cmd\":\"5\",\"gid\":5}\n";
    // Rooms: id#bet#chipRequire#players#locked#host, '$' between them.
    const string Rooms = "11#10000#100000#1#1#minh$12#50000#500000#2#0#lan$13#1000000#9000000#3#0#hoa";

    /// <summary>
    /// rlv picks the level and pbl carries the rooms. The chip and level fields fill the header:
    /// 3000000 prints as "3.000.000" and cur_level 3 as "3".
    /// </summary>
    static string List(int level, string rooms)
    {
        return "server {\"cmd\":\"4\",\"rlv\":" + level + ",\"pbl\":\"" + rooms + "\",\"chip\":3000000,\"level\":{\"cur_level\":3,\"exp\":40,\"min_exp\":0,\"max_exp\":100}}\n";
    }

    static string Run(string script, Dictionary<string, string> answers = null)
    {
        // Carriage returns are stripped so that the multi-line expected strings, joined with "\n",
        // match on any platform.
        return Harness.Run(Enter + script, answers).Replace("\r", "");
    }

    [Fact]
    public void ListsTheRoomsByBetAndTheTogglesSwitchLevels()
    {
        // The list arrives with room 12 before room 11, but the rows come out as 11 then 12,
        // ordered by bet (10,000 before 50,000). Entering sends two list requests, rlv 2 then rlv
        // 1.
        string output = Run(List(1, "12#50000#500000#2#0#lan$11#10000#100000#1#1#minh") + "dump View\ntoggle toggleJunior on\ndump View\nclick btnRefresh");
        string[] dumps = output.Replace("LobbyController/View/panelUI/panelFresher/ItemRoom(Clone)/", "").Split("> dump");
        Assert.Contains("-> 4 {\"rlv\":2} (room)\n-> 4 {\"rlv\":1} (room)", dumps[0]);
        Assert.Contains("txtChipUser: \"3.000.000\"", dumps[1]);
        Assert.Contains("txtLevel: \"3\"", dumps[1]);
        // A player count of 1 is shown as "1/4" with a fill of 1 / 4 = 0.25.
        Assert.Contains("txtRoomId: \"11\"\ntxtHost: \"minh\"\ntxtBet: \"10.000\"\ntxtChipRequire: \"100.000\"\ntxtPlayerQuantity: \"1/4\"\nimgPlayer: [] fill 0.25\ntxtRoomId: \"12\"", dumps[1]);
        var rows = Engine.Find("panelFresher").transform;
        // The fifth child of a row is on only for a locked room: room 11 has the flag 1, room 12
        // has 0.
        Assert.True(rows.GetChild(0).GetChild(4).gameObject.activeSelf);
        Assert.False(rows.GetChild(1).GetChild(4).gameObject.activeSelf);
        Assert.DoesNotContain("ItemRoom", dumps[2]);
        Assert.Contains("-> 4 {\"rlv\":2} (room)", dumps[2]);
    }

    [Fact]
    public void AnEmptyListShowsNoRoomsAndEndsTheLoading()
    {
        // A refresh answered by an empty pbl removes the rows and hides the loading object.
        string output = Run(List(1, Rooms) + "click btnRefresh\n" + List(1, "") + "dump View");
        Assert.DoesNotContain("ItemRoom", output.Split("> dump")[1]);
        Assert.False(Engine.Find("View/objLoading").activeSelf);
    }

    [Fact]
    public void JoinsOpenLockedAndTypedRoomsUnlessChipsAreShort()
    {
        // The first row is the locked room 11, so its click opens the password popup. rs 5 shows
        // as the popup's own error. Room 13 needs 9,000,000 chips against the header's 3,000,000,
        // so no join is sent for it. "abc" sends nothing, while "1 2" is sent as room 12, which is
        // open and so carries no pwr.
        string output = Run(List(1, Rooms) + @"click ItemRoom(Clone)
type popupJoinGame/inputPassword abc
click popupJoinGame/btnOk
server {""cmd"":""-1"",""rs"":5}
dump popupJoinGame/txtError
click popupJoinGame/btnCancel
type inputRoomId 13
click btnEnter
dump LobbyController/popupAlert
type inputRoomId abc
click btnEnter
type inputRoomId 1 2
click btnEnter
server {""cmd"":""7""}");
        Assert.Contains("-> 7 {\"rid\":11,\"pwr\":\"abc\"} (room)", output);
        Assert.Contains("txtError: \"Mật khẩu không chính xác\"", output);
        Assert.Contains("txtContent: \"Số chip không đủ. Vui lòng nạp thêm!\"", output);
        Assert.DoesNotContain("\"rid\":13", output);
        Assert.Contains("> click btnEnter\n> type inputRoomId 1 2\n> click btnEnter\n-> 7 {\"rid\":12} (room)", output);
        Assert.Equal("TLMNScene", Engine.ActiveScene);
    }

    [Fact]
    public void CreatesARoomAtTheChosenBetAndShowsTheChipErrorInThePopup()
    {
        // With no list received, the create request goes out with rlv 1. Slider value 2 sets the
        // bet to 1,000,000, up from the 100,000 default. The rs 3 error shows inside the popup,
        // and the 3 answer loads TLMNScene.
        string output = Run(@"click btnCreateRoom
dump txtBetCurrent
type sliderbet 2
type popupCreateRoom/inputPassword x
click btnOK
server {""cmd"":""-1"",""rs"":3}
dump popupCreateRoom
server {""cmd"":""3""}");
        string[] dumps = output.Split("> dump");
        Assert.Contains("txtBetCurrent: \"100.000\"", dumps[1]);
        Assert.Contains("txtBetCurrent: \"1.000.000\"", dumps[2]);
        Assert.Contains("-> 3 {\"rlv\":1,\"bm\":1000000,\"pwr\":\"x\"} (room)", output);
        Assert.Contains("txtError: \"Số chip không đủ. Vui lòng nạp thêm!\"", dumps[2]);
        Assert.Equal("TLMNScene", Engine.ActiveScene);
    }

    [Fact]
    public void CreateRoomOpensWithoutTheLastError()
    {
        string output = Run("click btnCreateRoom\nclick btnOK\nserver {\"cmd\":\"-1\",\"rs\":3}\nclick btnCancel\nclick btnCreateRoom\ndump popupCreateRoom");
        Assert.DoesNotContain("txtError", output.Split("> dump")[1]);
    }

    [Fact]
    public void ServerMessagesQuickGameAndExit()
    {
        // These are rs codes that give an alert. rs 5 is not here because it shows in the password
        // popup. After each alert's OK a new rlv 1 list request is sent, which lands in the same
        // dump slice as that alert.
        var errors = new Dictionary<int, string> { [1] = "Bàn chơi đã đầy", [2] = "Bàn chơi không tồn tại", [3] = "Số chip không đủ. Vui lòng nạp thêm!",
            [4] = "Không tìm thấy bàn chơi phù hợp", [6] = "Bàn đang chơi, vui lòng chọn bàn khác" };
        string script = "click btnQuickGame\n";
        foreach (int rs in errors.Keys)
            script += "server {\"cmd\":\"-1\",\"rs\":" + rs + "}\ndump LobbyController/popupAlert\nclick LobbyController/popupAlert/btnOk\n";
        string output = Run(script + @"server {""cmd"":""45"",""ivn"":""hoa#21#1#5#20000#200000#""}
dump popupInvited
click popupInvited/btnOk
server {""cmd"":""122"",""chip"":4500000}
dump txtChipUser
click btnExit
server {""cmd"":""110""}");
        Assert.Contains("-> 121 {\"rlv\":1} (room)", output);
        string[] dumps = output.Split("> dump");
        int n = 1;
        foreach (string message in errors.Values)
        {
            Assert.Contains("txtContent: \"" + message + "\"", dumps[n]);
            Assert.Contains("-> 4 {\"rlv\":1} (room)", dumps[n++]);
        }
        // Slices 1 to 5 are the five alerts, 6 is the invitation and 7 is the chip push. A lobby
        // invitation with an empty password joins with rid alone.
        Assert.Contains("txtHost: \"hoa\"", dumps[6]);
        Assert.Contains("txtRoomId: \"21\"", dumps[6]);
        Assert.Contains("txtBet: \"20.000\"", dumps[6]);
        Assert.Contains("-> 7 {\"rid\":21} (room)", output);
        Assert.Contains("txtChipUser: \"4.500.000\"", dumps[7]);
        Assert.Contains("-> 110 {} (room)", output);
        Assert.Equal("HomeSceneV2", Engine.ActiveScene);
    }

    [Fact]
    public void ShopAvatarLeaderboardAndSettingsOpenAndComeBack()
    {
        // The rank popup lists the top-chip answer's user "lan", while the avatar popup shows the
        // logged-in user "tester". The final dump shows the header back and no popup panel left
        // open.
        string output = Run(@"wait 0.1
click btnShop
dump LobbyController
click Shop/btnBack
click btnRank
dump Achivement
click Achivement/btnExit
click btnAvatar
dump popupInfoUser/txtName
click popupInfoUser/btnClose
wait 0.5
click btnModule
click Module/btnClose
dump LobbyController",
            new Dictionary<string, string> { ["RequestShop"] = "{}", ["RequestTopChip"] = "{\"data\":[{\"username\":\"lan\",\"items\":{\"chip\":\"900000\"}}]}" });
        string[] dumps = output.Split("> dump");
        Assert.Contains("Shop/panel/", dumps[1]);
        Assert.DoesNotContain("panelUI", dumps[1]);
        Assert.Contains("txtName: \"lan\"", dumps[2]);
        Assert.Contains("txtName: \"tester\"", dumps[3]);
        Assert.Contains("panelUI", dumps[4]);
        Assert.DoesNotContain("/panel/", dumps[4]);
    }
}
