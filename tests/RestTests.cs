/*
 * Each test spawns one component or loads a scene with Harness.Run. It then asserts on the logged
 * dumps, or on objects that Engine.Find still reaches after the run. The gift test keeps a Session
 * open so it can place objects before the script and check positions between waits.
 */
using System.IO;
using System.Linq;
using Player;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The remaining components: the Mau Binh hand, the fortune scene, the Bai Cao pick card and the small views.</summary>
public class RestTests
{
    /// <summary>
    /// Uses activeInHierarchy, so a child under an inactive parent counts as hidden. A path that
    /// finds nothing throws NullReferenceException.
    /// </summary>
    static bool Active(string path) { return Engine.Find(path).activeInHierarchy; }

    [Fact]
    public void MauBinhHandSwapsDroppedCardsPutsBackMissedDropsAndShowsImmediateWin()
    {
        // rows: 5 5 5 9 9 (full house), 2 4 6 8 K (high card), A A A (three of a kind)
        string output = Harness.Run(@"
spawn MBCardView
call MBCardView.ShowHandCards 4,17,30,8,21,1,3,18,33,51,0,13,26
dump MBCardView
drag 0 5
drag 3 none
dump MBCardView
call MBCardView.ShowHandCards 1,15,29,43,5,19,33,47,9,23,37,51,0
dump imgWin");
        string[] dumps = output.Split("> dump");
        Assert.Contains("imgTypeRows[0]: [lstValueRow[6]]", dumps[1]);
        Assert.Contains("imgTypeRows[2]: [lstValueRow[3]]", dumps[1]);
        Assert.Contains("row1/0/Card Value: [lstNumber[5]]", dumps[1]);
        Assert.DoesNotContain("imgWin", dumps[1]);
        // the 5 and the 2 swapped: two pairs in front
        Assert.Contains("row1/0/Card Value: [lstNumber[2]]", dumps[2]);
        Assert.Contains("row2/5/Card Value: [lstNumber[5]]", dumps[2]);
        Assert.Contains("imgTypeRows[0]: [lstValueRow[2]]", dumps[2]);
        // Card 3 was dropped on nothing, so it goes back between slots 2 and 4 of row1. "[^>]*"
        // keeps the whole match inside the second dump.
        Assert.Matches("row1/2/Main Type[^>]*row1/3/Card Value: \\[lstNumber\\[9\\]\\][^>]*row1/4/", dumps[2]);
        Assert.Contains("MBCardView/imgWin: [lstWin[7]]", dumps[3]);
    }

    [Fact]
    public void FortuneAnimationEventShowsTheResultPanel()
    {
        // Loading the scene alone leaves the result panel hidden. Only the animation event in the
        // second run shows it.
        Harness.Run("scene BoiToanScene");
        Assert.False(Active("BoiToanController/panelResult"));
        Harness.Run("scene BoiToanScene\ncall AnimationControllerCustom.animationevent");
        Assert.True(Active("BoiToanController/panelResult"));
    }

    [Fact]
    public void PickCardShowsItsBackOnInitAndRevealsOnClick()
    {
        // A click before Init leaves the back showing. After Init, a click reveals the card.
        Harness.Run("spawn BaiCaoPickCardItem\nclick btnCard\ncall BaiCaoPickCardItem.Init 2");
        Assert.True(Active("BaiCaoPickCardItem/backCard"));
        Harness.Run("spawn BaiCaoPickCardItem\ncall BaiCaoPickCardItem.Init 2\nclick btnCard");
        Assert.False(Active("BaiCaoPickCardItem/backCard"));
    }

    [Fact]
    public void HistoryRowAndDiceFace()
    {
        // Init takes the row as JSON and fills one text per field. A dump with no target lists
        // every object. Get 4 returns the sprite at index 4.
        string output = Harness.Run(@"
spawn HistoryItemView
call HistoryItemView.Init {""Type"":""Tài"",""Bet"":""1.000"",""Get"":""2.000""}
call HistoryItemView.Show
dump
spawn DiceSprites
call DiceSprites.Get 4");
        Assert.Contains("HistoryItemView/TypeTxt: \"Tài\"", output);
        Assert.Contains("HistoryItemView/BetTxt: \"1.000\"", output);
        Assert.Contains("HistoryItemView/GetTxt: \"2.000\"", output);
        Assert.Contains("DiceSprites.Get = Sprites[4]", output);
    }

    [Fact]
    public void BadgeHidingViewsAndRotation()
    {
        // Turning the badge off and then on leaves it shown.
        Harness.Run("spawn BtnLotteryManager\ncall BtnLotteryManager.OffNotification\ncall BtnLotteryManager.OnNotification");
        Assert.True(Active("BtnLotteryManager/Notification"));
        Harness.Run(@"
spawn BtnLotteryManager
call BtnLotteryManager.OffNotification
spawn DisableMe
call DisableMe.disableMe
spawn ItemChipResultAnimation
call ItemChipResultAnimation.Hide
spawn PopupReceiveGiftMission
call PopupReceiveGiftMission.Hide
spawn Rotate
wait 1");
        Assert.False(Active("BtnLotteryManager/Notification"));
        Assert.False(Active("DisableMe"));
        Assert.False(Active("ItemChipResultAnimation"));
        // Hide on the gift mission popup hides only its panel child, while the root stays active.
        Assert.False(Active("PopupReceiveGiftMission/PanelReceiveGiftMission"));
        Assert.True(Active("PopupReceiveGiftMission"));
        // After one second of wait the y angle lies between 99 and 103 degrees.
        Assert.InRange(Engine.Find("Rotate").transform.eulerAngles.y, 99f, 103f);
    }

    [Fact]
    public void PingShowsTheMeasuredTime()
    {
        // SFS.Ping sends "-> ping", and the reply sets the text.
        string output = Harness.Run("spawn PingPongManager\ncall SFS.Ping\ndump PingPongManager");
        Assert.Contains("-> ping", output);
        Assert.Contains("PingPongManager/txtTime: \"20 ms\"", output); // the answer came a frame later
    }

    [Fact]
    public void GiftShowsGoldAndCircleAndFliesFromItsParentToTheHomeChips()
    {
        using (var session = new Session(new Settings(), TextWriter.Null, TextWriter.Null))
        {
            session.Start();
            // The gift starts at its parent imgAvatar at (100, 0) and flies toward the home gold
            // transform at (-300, 330).
            Engine.Find("imgAvatar").transform.position = new Vector3(100, 0, 0);
            HomeViewV2.api.getGoldTranform().position = new Vector3(-300, 330, 0);
            session.Run(new StringReader("spawn BaseGiftReceive\ncall BaseGiftReceive.Init 5000 2 imgAvatar true\nwait 0.3"), false);
            GameObject gift = Engine.Find("BaseGiftReceive");
            Assert.Equal("5000", Engine.Find("BaseGiftReceive/txtGold").GetComponent<Text>().text);
            Assert.Equal("2", Engine.Find("BaseGiftReceive/txtCircle").GetComponent<Text>().text);
            // At 0.3 s the gift lies strictly between both ends on x and on y, so it is still
            // moving.
            Assert.InRange(gift.transform.position.x, -299f, 99f);
            Assert.InRange(gift.transform.position.y, 1f, 329f);
            session.Execute("wait 0.4");
            // By 0.7 s the flight has ended and the gift is hidden.
            Assert.False(gift.activeSelf);
            // A second Init reactivates the same object and starts the flight again from its
            // parent.
            session.Execute("call BaseGiftReceive.Init 5000 2 imgAvatar true");
            session.Execute("wait 0.3");
            Assert.True(gift.activeSelf);
            Assert.InRange(gift.transform.position.x, -299f, 99f);
        }
    }

    [Fact]
    public void InvitationIsMadeOnceAndXemBoiLoadsTheFortuneScene()
    {
        // ShowInvited twice leaves a single PopupInvited under trsfParent.
        Harness.Run("spawn PopupHomeManager\ncall PopupHomeManager.ShowInvited\ncall PopupHomeManager.ShowInvited");
        Assert.Single(Engine.Objects(), g => g.GetComponent<PopupInvited>() != null && g.transform.parent?.name == "trsfParent");
        // Showing the fortune view loads its scene, so the home controller is gone.
        Harness.Run("call HomeControllerV2.ShowXemBoi");
        Assert.NotNull(Engine.Find("BoiToanController"));
        Assert.Null(Engine.Find("HomeControllerV2"));
    }
}
