/*
 * Drives each popup through Harness.Run scripts of spawn, call, type, click, toggle, wait and dump
 * commands, with canned API replies keyed by request name, then asserts on the logged text and on
 * static state such as MyInfo and Engine.ActiveScene. Output is split on "> dump", so index 0 is
 * everything before the first dump and index n holds the n-th dump plus every log line up to the
 * next dump. Actions scripted after a dump are therefore checked in that dump's segment. Two tests
 * drive a Session directly so that button clicks can land in the same frame between script runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Player;
using StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The event, profile, chat, inbox and leaderboard popups, each spawned as a scene would hold it.</summary>
public class PopupsTests
{
    // JSON written with ' for "
    static string J(string s) { return s.Replace('\'', '"'); }
    /// <summary>
    /// Takes alternating request names and replies, with each reply passed through J. An odd count
    /// throws at pairs[i + 1], and a repeated name keeps its last reply because the indexer
    /// overwrites.
    /// </summary>
    static Dictionary<string, string> Answers(params string[] pairs)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = J(pairs[i + 1]);
        return d;
    }

    [Fact]
    public void EventsShowTheChosenBannerItsLinkTheWheelAndTheHammerPanel()
    {
        // Two events, and only the second has a link and an action button. The first event's dump
        // must therefore show no imgAction.
        var settings = new Settings { events = (JsonArray)JsonNode.Parse(J(@"[{'thumb':'http://127.0.0.1:1/t0','banner':'http://127.0.0.1:1/b0'},
            {'thumb':'http://127.0.0.1:1/t1','banner':'http://127.0.0.1:1/b1','link':'http://event.example/1','button':'http://127.0.0.1:1/a1'}]")) };
        // Only RequestToInitPig gets a reply. The script clicks the second thumbnail, then the
        // action button, then rolls the wheel of the first event and tries to switch and go back
        // while it turns. After four seconds it goes back and opens the hammer panel.
        string output = Harness.Run(@"
spawn PopupEventManager
call PopupEventManager.Init -
call PopupEventManager.Show
dump PopupEventManager
click btnThumb#1
dump PopupEventManager
click btnAction
click btnThumb
click Wheel/btnRoll
click btnThumb#1
click btnBack
dump imgMain
wait 4
click btnBack
call PopupEventManager.RequestToInitPig
wait 0.1
click btnShopGold
dump objEvenDapHeo
click btnHammers[1]", Answers("RequestToInitPig", @"{'iron_hammer':'2','silver_hammer':'0','gold_hammer':'1','data':[{'gifts':{'chip_max':'1500000'}},
            {'gifts':{'chip_max':'500000','wheel_max':'3','card_max':'50000'}},{'gifts':{'chip_max':'100000','wheel_max':'1','card_max':'20000'}}],
            'shop':[{'item':[{'id':'5','price_vnd':'20000','price_usd':'0.99','turn':'1','store_id':'g1'}]},
            {'item':[{'id':'7','price_vnd':'10000','price_usd':'0.49','turn':'2','store_id':'s2'}]}]}"), settings);
        // Segment 1 is the first dump, segment 2 also holds the action click's log, segment 3
        // starts at the dump of imgMain, and segment 4 is the hammer panel.
        string[] dumps = output.Split("> dump");
        Assert.Contains("trsfItemParent/objEventThumb(Clone)/imgThumb: [http://127.0.0.1:1/t1]", dumps[1]);
        Assert.Contains("panel/imgMain: [http://127.0.0.1:1/b0]", dumps[1]);
        Assert.DoesNotContain("imgAction", dumps[1]);
        Assert.Contains("panel/imgMain: [http://127.0.0.1:1/b1]", dumps[2]);
        Assert.Contains("btnAction/imgAction: [http://127.0.0.1:1/a1]", dumps[2]);
        // The url is logged by the btnAction click that follows the second dump, so it falls in
        // segment 2.
        Assert.Contains("open url: http://event.example/1", dumps[2]);
        // the first event is the wheel's: while it turns, no other event and no back
        Assert.Contains("imgMain: [http://127.0.0.1:1/b0]", dumps[3]);
        // The back click made while the wheel turns falls in segment 2 and must not call back.
        // Only the back click after "wait 4" in segment 3 does.
        Assert.DoesNotContain("callback", dumps[2]);
        Assert.Contains("callback _callBack()", dumps[3]);
        // Formats with the current culture's group separator, so these expectations follow the
        // culture the test runs under, unlike the fixed "." grouping asserted in other tests.
        string n0(int v) => string.Format("{0:n0}", v);
        // From the reply: iron 2 goes to slot 0 and gold 1 to slot 2. chip_max comes from data[0],
        // wheel_max 3 from data[1], card_max 20000 from data[2], and price_usd 0.99 of the first
        // shop list shows as "0.99$". The silver count of 0 leaves btnHammers[1] not interactable.
        foreach (string line in new[] { "txtHammers[0]: \"2\"", "txtHammers[2]: \"1\"", "txtChipMax: \"" + n0(1500000) + "\"",
            "txtWheelMedium: \"3\"", "txtCardMin: \"" + n0(20000) + "\"", "trsfShopGold/objItemShop(Clone)/TxtAppPrice: \"0.99$\"",
            "btnHammers[1] is not interactable" })
            Assert.Contains(line, dumps[4]);
    }

    [Fact]
    public void ABannerThatArrivesAfterAnotherThumbnailIsChosenStaysWithItsOwnEvent()
    {
        // The Session writes into this writer, so the dumps can be read after it is disposed.
        var output = new StringWriter();
        var settings = new Settings { events = (JsonArray)JsonNode.Parse(J(@"[{'thumb':'http://127.0.0.1:1/t0','banner':'http://127.0.0.1:1/b0'},
            {'thumb':'http://127.0.0.1:1/t1','banner':'http://127.0.0.1:1/b1'}]")) };
        using (var session = new Session(settings, output, TextWriter.Null))
        {
            session.Start();
            session.Run(new StringReader("spawn PopupEventManager\ncall PopupEventManager.Init -\ncall PopupEventManager.Show"), false);
            // the second event, then the first again, while the second's banner still downloads
            Engine.Find("btnThumb#1").GetComponent<Button>().onClick.Invoke();
            // Both clicks land before any wait, so the second event's banner download is still
            // pending when the first thumbnail is chosen again.
            Engine.Find("btnThumb#0").GetComponent<Button>().onClick.Invoke();
            session.Run(new StringReader("wait 0.1\ndump imgMain\nclick btnThumb#1\ndump imgMain"), true);
        }
        string[] dumps = output.ToString().Split("> dump");
        // After the wait the late b1 banner must not replace b0. It shows only once thumbnail 1 is
        // chosen again.
        Assert.Contains("imgMain: [http://127.0.0.1:1/b0]", dumps[1]);
        Assert.Contains("imgMain: [http://127.0.0.1:1/b1]", dumps[2]);
    }

    [Fact]
    public void ProfileShowsTheUserSavesTheFieldsChangesAvatarAndPasswordAndLogsOut()
    {
        // Bad email is rejected locally, then a valid save, picking the third avatar, a password
        // change and logout are each followed by a short wait so the reply can arrive. vipPoint
        // 120 is the input behind the expected vip2 border.
        string output = Harness.Run(@"
spawn PopupInfomationManager
call PopupInfomationManager.Init - -
call PopupInfomationManager.Show
dump PopupInfomationManager
type inputEmail abc
click btnSave
dump txtErrorInfo
type inputEmail lan@mail.vn
type inputPhone 0912345678
click btnSave
wait 0.1
click btnChangeAvatar
click btnAvatar#2
click btnUpdateAvatar
wait 0.1
click btnChangePass
type inputOldPass 123456
type inputNewPass1 abcdef
type inputNewPass2 abcdef
click btnUpdatePass
wait 0.1
dump txtErrorPass
call PopupInfomationManager.LogOutOnClick
wait 0.1", Answers("RequestUpdateUserInfo", "{'info':{'phone':'0912345678','cmnd':'','email':'lan@mail.vn'}}",
            "RequestUpdateUserAvatar", "{'avatar':'avatar_3'}", "RequestUpdatePassword", "{}"), new Settings { vipPoint = 120 });
        string[] dumps = output.Split("> dump");
        foreach (string line in new[] { "txtName: \"tester\"", "txtChip: \"5.000.000\"", "txtGold: \"20.000\"", "imgBorderAvt: [Vip/vip2]", "toggleNone: toggle on" })
            Assert.Contains(line, dumps[1]);
        Assert.Contains("txtErrorInfo: \"Email không hợp lệ.\"", dumps[2]);
        // The pieces after the first one count the occurrences, so exactly one info request was
        // sent: the invalid email "abc" never reached the server.
        Assert.Single(output.Split("api RequestUpdateUserInfo")[1..]);
        Assert.Contains("callback _saveClick()", output);
        Assert.Equal("0912345678", MyInfo.PHONE);
        Assert.Equal("lan@mail.vn", MyInfo.EMAIL);
        // btnAvatar#2 is the third button because "#n" indexes from zero (btnThumb#1 picked the
        // second event above), and the request carries avatar_3.
        Assert.Contains(J("api RequestUpdateUserAvatar {'uid':'1001','token':'','avatar':'avatar_3'}"), output);
        Assert.Equal("avatar_3", MyInfo.AvatarName);
        Assert.Contains(J("'old_pass':'123456','new_pass':'abcdef'"), output);
        Assert.Contains("txtErrorPass: \"Đổi mật khẩu thành công.\"", dumps[3]);
        // LogOutOnClick followed by a wait ends with the login scene active.
        Assert.Equal("LoginScene", Engine.ActiveScene);
    }

    [Fact]
    public void PasswordChecksRunInTheFilesOrderThenTheServersMessageShows()
    {
        // Each click tests one rule in order: empty fields, a 3-character new password, a
        // mismatched confirmation, a matching but still 3-character pair, and a 21-character pair.
        // The last attempt is a valid pair that the server refuses with code 2.
        string output = Harness.Run(@"
spawn PopupInfomationManager
call PopupInfomationManager.Init - -
call PopupInfomationManager.Show
click btnChangePass
click btnUpdatePass
dump txtErrorPass
type inputOldPass 123456
type inputNewPass1 abc
click btnUpdatePass
dump txtErrorPass
type inputNewPass2 abd
click btnUpdatePass
dump txtErrorPass
type inputNewPass2 abc
click btnUpdatePass
dump txtErrorPass
type inputNewPass1 abcdefghijklmnopqrstu
type inputNewPass2 abcdefghijklmnopqrstu
click btnUpdatePass
dump txtErrorPass
type inputNewPass1 abcdef
type inputNewPass2 abcdef
click btnUpdatePass
wait 0.1
dump txtErrorPass", Answers("RequestUpdatePassword", "{'code':'2','message':'Mật khẩu cũ không đúng.'}"));
        string[] dumps = output.Split("> dump");
        Assert.Contains("\"Mật khẩu sai\"", dumps[1]);
        Assert.Contains("\"Mật khẩu chứa ít nhất 6 ký tự.\"", dumps[2]);
        Assert.Contains("\"Xác nhận mật khẩu không trùng khớp.\"", dumps[3]);
        // The confirmation now matches, yet "abc" is still too short, so the length rule is
        // reported again.
        Assert.Contains("\"Mật khẩu chứa ít nhất 6 ký tự.\"", dumps[4]);
        Assert.Contains("\"Mật khẩu chứa nhiều nhất 20 ký tự.\"", dumps[5]);
        // Segments 0 to 4 cover every click up to and including the 21-character attempt. None of
        // those five failing checks may send a request.
        Assert.DoesNotContain("api RequestUpdatePassword", string.Concat(dumps[..5]));
        // The server's message is shown as given.
        Assert.Contains("\"Mật khẩu cũ không đúng.\"", dumps[6]);
    }

    [Fact]
    public void CancellingTheAvatarPickerOrARefusedUpdateShowsTheSavedAvatarAgain()
    {
        // Shared prefix that opens the picker, chooses the third avatar and submits it. Each run
        // below appends its own ending.
        const string update = @"
spawn PopupInfomationManager
call PopupInfomationManager.Init - -
call PopupInfomationManager.Show
click btnChangeAvatar
click btnAvatar#2
click btnUpdateAvatar
wait 0.1
";
        // After a successful update to avatar_3, picking another and cancelling shows avatar_3
        // again.
        string output = Harness.Run(update + "click btnChangeAvatar\nclick btnAvatar#4\nclick btnCancelUpdateAvatar\ndump imgAvatar", Answers("RequestUpdateUserAvatar", "{'avatar':'avatar_3'}"));
        Assert.Contains("imgAvatar: [Avatars/avatar_3]", output.Split("> dump")[1]);
        // With a refused update (code 3), cancelling shows avatar_1, and MyInfo keeps avatar_1.
        output = Harness.Run(update + "click btnCancelUpdateAvatar\ndump imgAvatar", Answers("RequestUpdateUserAvatar", "{'code':'3','message':'Lỗi'}"));
        Assert.Contains("imgAvatar: [Avatars/avatar_1]", output.Split("> dump")[1]);
        Assert.Equal("avatar_1", MyInfo.AvatarName);
    }

    [Fact]
    public void ChatSendsEachKindAndShowsTheSeatsBubbleForThreeSeconds()
    {
        // Sends free text, quick message 2 and emotion 1. Then three seats receive a text, an
        // emotion and a quick message, and the seats are dumped just before and just after the
        // three seconds.
        string output = Harness.Run(@"
spawn PopupChatManager
click btnChat
type inputChat xin chào #1
click btnSendChat
click btnChat
click quick2/btnItem
click btnChat
toggle toggleEmotion on
click emotion1/btnItem
call PopupChatManager.RspChat 0 ""7#2#xin chào #1""
call PopupChatManager.RspChat 2 9#0#1
call PopupChatManager.RspChat 3 9#1#2
wait 2.9
dump seats
wait 0.2
dump seats");
        // Sent messages take the form "7#kind#payload", with kind 2 for text, 1 for quick and 0
        // for emotion. The text's own "#1" stays inside the payload.
        Assert.Contains("-> chat 7#2#xin chào #1", output);
        Assert.Contains("-> chat 7#1#2", output);
        Assert.Contains("-> chat 7#0#1", output);
        string[] dumps = output.Split("> dump");
        Assert.Contains("lstObjChatText[0]: \"xin chào #1\"", dumps[1]);
        // Seat 2 received "9#0#1", an emotion with index 1, so its bubble shows
        // lstSpriteEmotion[1].
        Assert.Contains("lstObjChatEmotion[2]: [lstSpriteEmotion[1]]", dumps[1]);
        Assert.Contains("lstObjChatText[3]: \"Thua đi cưng!\"", dumps[1]);
        // At 3.1 seconds no seat bubble is left in the dump.
        Assert.DoesNotContain("seats/", dumps[2]);
    }

    [Fact]
    public void InboxListsTheMailsOpensOneDeletesOneAndClearsTheBadge()
    {
        // The badge is raised before Init. After showing the list, the second mail is opened, then
        // the user goes back and deletes.
        string output = Harness.Run(@"
spawn PopupInboxManager
call PopupInboxManager.addNotification
call PopupInboxManager.Init -
call PopupInboxManager.Show
wait 0.3
dump PopupInboxManager
click btnSelect#1
dump inboxDetail
click btnBack
click btnDelete
wait 0.1
dump PopupInboxManager", Answers("RequestInbox", @"[{'id':'11','title':'Chào mừng','desc':'Tặng chip.','from_name':'Admin','created_date':'2024-05-01 10:00:00'},
            {'id':'12','title':'Sự kiện','desc':'Đập heo.','from_name':'GM','created_date':'2024-05-02 08:30:00'}]", "RequestDeleteInbox", "{}"));
        string[] dumps = output.Split("> dump");
        // Titles are prefixed with their 1-based position.
        Assert.Contains("objItemInbox(Clone)/txtTitle: \"1. Chào mừng\"", dumps[1]);
        Assert.Contains("objItemInbox(Clone)/txtFromName: \"GM\"", dumps[1]);
        // Opening the inbox hides the unread badge and zeroes the unread count.
        Assert.DoesNotContain("TxtUnreadInbox", dumps[1]);
        Assert.Equal(0, MyInfo.UNREAD_INBOX);
        Assert.Contains("txtDetailTitle: \"Sự kiện\"", dumps[2]);
        Assert.Contains("txtDetailDesc: \"Đập heo.\"", dumps[2]);
        // The delete request carries id 11, and the remaining mail is renumbered "1.".
        Assert.Contains(J("api RequestDeleteInbox {'uid':'1001','token':'','id':'11'}"), output);
        Assert.Contains("objItemInbox(Clone)/txtTitle: \"1. Sự kiện\"", dumps[3]);
        Assert.DoesNotContain("Chào mừng", dumps[3]);
        Assert.False(Engine.Find("PopupInboxManager/txtNoMessage").activeSelf);
        // A new run with an empty reply shows the no-message text. Engine.Find still reaches
        // objects after Harness.Run returns.
        Harness.Run("spawn PopupInboxManager\ncall PopupInboxManager.Init -\nwait 0.1", Answers("RequestInbox", "[]"));
        Assert.True(Engine.Find("PopupInboxManager/txtNoMessage").activeSelf);
    }

    [Fact]
    public void InboxOpenedTwiceCallsBackOnceOnExit()
    {
        string output = Harness.Run("spawn PopupInboxManager\ncall PopupInboxManager.Init -\ncall PopupInboxManager.Init -\ncall PopupInboxManager.Show\nclick btnExit");
        // Init runs twice, yet the pieces after the first count exactly one back callback.
        Assert.Single(output.Split("callback _back()")[1..]);
    }

    [Fact]
    public void LeaderboardListsTheRichAndTheEventsBoardOnItsTab()
    {
        // Loads the rich list, dumps it, switches to the event tab, dumps again and exits.
        string output = Harness.Run(@"
spawn PopupAchivementManager
call PopupAchivementManager.Init -
call PopupAchivementManager.SetEnable true
wait 0.1
dump PopupAchivementManager
toggle toggleTopRich off
toggle toggleTopWinEvent on
dump PopupAchivementManager
click btnExit", Answers("RequestTopChip", "{'data':[{'username':'lan','items':{'chip':'98000000'}},{'username':'minh','items':{'chip':'1500000'}},{'username':'tuan','items':{}}]}",
            "RequestTopWinEvent", "{'game':'Tiến Lên','data':[{'username':'hoa','win':12,'lose':3}]}"));
        string[] dumps = output.Split("> dump");
        Assert.Contains("txtToggleTopEvent: \"Tiến Lên\"", dumps[1]);
        // Rank, name and chip appear on consecutive lines, each prefixed by its path.
        Assert.Matches("txtRank: \"2\"\\s+\\S+txtName: \"minh\"\\s+\\S+txtChip: \"1.500.000\"", dumps[1]);
        // An entry whose items lack "chip" shows "0".
        Assert.Matches("txtRank: \"3\"\\s+\\S+txtName: \"tuan\"\\s+\\S+txtChip: \"0\"", dumps[1]);
        Assert.False(Engine.Find("PopupAchivementManager/Loading").activeSelf);
        Assert.DoesNotContain("objItemTopEvent", dumps[1]);
        Assert.Matches("txtRank: \"1\"\\s+\\S+txtName: \"hoa\"\\s+\\S+txtWin: \"12\"\\s+\\S+txtLose: \"3\"", dumps[2]);
        Assert.DoesNotContain("objItemTopRich", dumps[2]);
        // The exit click follows the second dump, so its callback lands in segment 2.
        Assert.Contains("callback _back()", dumps[2]);
    }
}
