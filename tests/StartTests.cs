/*
 * Runs the app's start through Harness.Run, which takes a one-step-per-line script plus optional
 * canned API answers and settings, and returns the run's text output. Each test then checks that
 * output, MyInfo or the active scene. The popup tests call panels, click buttons, type into fields
 * and dump objects, in that order.
 */
using System.Collections.Generic;
using Player;
using Xunit;

/// <summary>The start: login through the game-server stand-in, the login screen's popups, and the shared dialogs.</summary>
public class StartTests
{
    [Fact]
    public void LogsInFillsTheUserAndLoadsHome()
    {
        // An empty script is enough here: the run is expected to send the login for the settings'
        // user, copy the user and chip count into MyInfo, and end on HomeSceneV2.
        string output = Harness.Run("", settings: new Settings { user = "lan", chip = 1234567 });
        Assert.Contains("-> login lan zone Game", output);
        Assert.Equal("lan", MyInfo.NAME);
        Assert.Equal(1234567, MyInfo.CHIP);
        Assert.Equal("HomeSceneV2", StandIn.Engine.ActiveScene);
    }

    [Fact]
    public void ForgotPasswordChecksTheEmailThenShowsTheAnswer()
    {
        // Three presses of OK walk the validation: first an empty field, then a malformed address,
        // then a well-formed one. Only the last should reach RequestFogetPassword, whose canned
        // answer from the dictionary becomes the panel's content.
        string output = Harness.Run(@"
call PopupFogetPasswordManager.ShowPanel
click popupFogetPassword/btnOk
dump popupFogetPassword/txtError
type inputEmail abc
click popupFogetPassword/btnOk
dump popupFogetPassword/txtError
type inputEmail lan@mail.vn
click popupFogetPassword/btnOk
dump popupFogetPassword",
            new Dictionary<string, string> { ["RequestFogetPassword"] = "{\"message\":\"Mật khẩu mới đã gửi tới email.\"}" },
            new Settings { password = "" });
        Assert.DoesNotContain("-> login", output);
        Assert.Contains("txtError: \"Vui lòng nhập địa chỉ email.\"", output);
        Assert.Contains("txtError: \"Địa chỉ email không hợp lệ\"", output);
        Assert.Contains("api RequestFogetPassword", output);
        Assert.Contains("\"email\":\"lan@mail.vn\"", output);
        Assert.Contains("txtContent: \"Mật khẩu mới đã gửi tới email.\"", output);
    }

    [Fact]
    public void AlertRunsItsCallbackAndTheNoteFadesOut()
    {
        string output = Harness.Run(@"
spawn PopupAlertManager
call PopupAlertManager.Init
call PopupAlertManager.Show ""Hết giờ"" -
dump
click PopupAlertManager/btnOk
call PopupAlertManager.ShowNoti ""Đã lưu""
dump
wait 1.2
dump");
        // Splitting on the dump echo gives [0] for the text before the first dump, then one entry
        // per dump in script order.
        string[] dumps = output.Split("> dump");
        Assert.Contains("txtContent: \"Hết giờ\"", dumps[1]);
        Assert.Contains("callback _okClick()", output);
        Assert.Contains("txtNoti: \"Đã lưu\"", dumps[2]);
        Assert.DoesNotContain("txtNoti", dumps[3]);
    }

    [Fact]
    public void ConfirmDialogButtonsRunTheirOwnCallbacks()
    {
        string output = Harness.Run(@"
spawn PopupFullManager
call PopupFullManager.Init
call PopupFullManager.Show ""Thoát bàn?"" - -
click PopupFullManager/btnCancel
click PopupFullManager/btnOk");
        // Carriage returns are stripped so the expected lines match on any line ending. The cancel
        // callback must log between the two clicks and the OK callback after the second, so each
        // button fires only its own callback.
        Assert.Contains("callback _cancel()\n> click PopupFullManager/btnOk\ncallback _ok()", output.Replace("\r", ""));
    }
}
