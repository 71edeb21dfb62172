/*
 * Tests the game's components and helpers in-process, in two ways: some call them directly, others
 * run Harness scripts and search the text those scripts print. A script line spawns an object,
 * calls a method with arguments, advances the clock with wait, or dumps the screen state.
 * Splitting the output on "> dump" gives the text before the first dump at index 0, then the text
 * after each dump. That lets a test check the state at two different moments.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The components and helpers that need no server (MB rules, card ids, countdowns, pool, text helpers).</summary>
public class ComponentTests
{
    /// <summary>
    /// Builds a hand from plain card ids, in the order given, through BaseCardInfo.Get.
    /// </summary>
    static List<BaseCardInfo> Cards(params int[] ids) { return ids.Select(BaseCardInfo.Get).ToList(); }

    [Fact]
    public void TimeCountDownCountsDownOnTheClockAndCallsBackAtZero()
    {
        // The first dump comes 2.5 seconds in and the second 5.5 seconds in, so the text reads
        // 00:03 at the first dump and is gone by the second, after the callback has run.
        string output = Harness.Run(@"
spawn TimeCountDownController
call TimeCountDownController.initTimeCountDown 0 5 0 -
wait 2.5
dump
wait 3
dump");
        Assert.Contains("TimeCountDownController/txtTime: \"00:03\"", output);
        Assert.Contains("callback callBack()", output);
        // Index 2 is everything after the second dump, so txtTime must no longer be listed once
        // the countdown has ended.
        Assert.DoesNotContain("txtTime", output.Split("> dump")[2]);
    }

    [Fact]
    public void CountDownTextDropsTheTrailingColonOnceHoursOrDaysShow()
    {
        // Worked values: 45 s gives 00:45, 125 s (2 min 5 s) gives 02:05, 5400 s (1 h 30 min)
        // gives 01:30, and 2 days 5 hours gives 02d 05.
        Assert.Equal("00:45", Ulti.convertCountDownTimeToText(45));
        Assert.Equal("02:05", Ulti.convertCountDownTimeToText(125));
        Assert.Equal("01:30", Ulti.convertCountDownTimeToText(5400));
        Assert.Equal("02d 05", Ulti.convertCountDownTimeToText(2 * 86400 + 5 * 3600));
    }

    [Fact]
    public void ColourHelpersReadHexAndWrapText()
    {
        // A six-digit code gives alpha 1; an eight-digit code takes its last pair as alpha, so 80
        // hex is 128 and alpha is 128/255.
        Assert.Equal(new Color(1, 0, 0, 1), Ulti.ConvertHexStringToColor("ff0000"));
        Assert.Equal(new Color(0, 1, 0, 128 / 255f), Ulti.ConvertHexStringToColor("00FF0080"));
        Assert.Equal("<color=#00FF02FF>12</color>", Ulti.AddStringColor(12, "00FF02FF"));
    }

    [Fact]
    public void CardIdsNameTheCardAndConvertBothWays()
    {
        // The harness prints each call's result as "Class.method = value", which the assertions
        // below match.
        string output = Harness.Run("call MBGameHelper.GetCard 13\ncall MBGameHelper.GoodID 12\ncall MBGameHelper.BadID 130");
        Assert.Contains("MBGameHelper.GetCard = 14 - CHUON", output);
        Assert.Contains("MBGameHelper.GoodID = 130", output);
        Assert.Contains("MBGameHelper.BadID = 12", output);
        // The loop checks that BadID undoes GoodID for every id from 0 to 51.
        for (int id = 0; id < 52; id++) Assert.Equal(id, MBGameHelper.BadID(MBGameHelper.GoodID(id)));
    }

    [Fact]
    public void RowKindFromThePlayer()
    {
        // A card list goes to the script as one comma-separated argument.
        Assert.Contains("MBUtils.getTypeRow = FULL_HOUSE", Harness.Run("call MBUtils.getTypeRow 4,17,30,8,21"));
    }

    [Fact]
    public void RowKindsOfEveryHand()
    {
        Assert.Equal(MBType.HIGH_CARD, MBUtils.getTypeRow(Cards(1, 3, 18, 33, 51)));
        Assert.Equal(MBType.PAIR, MBUtils.getTypeRow(Cards(4, 17, 34, 1, 51)));
        Assert.Equal(MBType.TWO_PAIRS, MBUtils.getTypeRow(Cards(4, 17, 8, 21, 51)));
        Assert.Equal(MBType.THREE_OF_A_KIND, MBUtils.getTypeRow(Cards(4, 17, 30, 1, 51)));
        Assert.Equal(MBType.STRAIGHT, MBUtils.getTypeRow(Cards(2, 16, 30, 44, 6)));
        Assert.Equal(MBType.FLUSH, MBUtils.getTypeRow(Cards(1, 3, 5, 7, 10)));
        Assert.Equal(MBType.FOUR_OF_A_KIND, MBUtils.getTypeRow(Cards(4, 17, 30, 43, 1)));
        Assert.Equal(MBType.STRAIGHT_FLUSH, MBUtils.getTypeRow(Cards(2, 3, 4, 5, 6)));
        Assert.Equal(MBType.STRAIGHT_FLUSH_LOWER, MBUtils.getTypeRow(Cards(0, 1, 2, 3, 4)));
        Assert.Equal(MBType.STRAIGHT_FLUSH_UPPER, MBUtils.getTypeRow(Cards(9, 10, 11, 12, 0)));
        // A three-card row is classified as well, not only a five-card row.
        Assert.Equal(MBType.THREE_OF_A_KIND, MBUtils.getTypeRow(Cards(4, 17, 30)));
    }

    [Fact]
    public void RowsCompareByKindThenCardsWhicheverRowIsShorter()
    {
        // compare gives 1 when the first row ranks higher and -1 when it ranks lower. Each pair is
        // checked in both orders, so the sign must flip.
        Assert.Equal(1, MBUtils.compare(Cards(4, 17, 1, 3, 51), Cards(1, 3, 18, 33, 50)));
        Assert.Equal(-1, MBUtils.compare(Cards(1, 3, 18, 33, 50), Cards(4, 17, 1, 3, 51)));
        // a front row of three against a middle row of five
        Assert.Equal(-1, MBUtils.compare(Cards(1, 2, 8), Cards(14, 3, 5, 7, 51)));
        Assert.Equal(1, MBUtils.compare(Cards(14, 3, 5, 7, 51), Cards(1, 2, 8)));
        Assert.Equal(-1, MBUtils.compare(Cards(4, 17, 8), Cards(1, 2, 6, 19, 51)));
        Assert.Equal(1, MBUtils.compare(Cards(1, 2, 6, 19, 51), Cards(4, 17, 8)));
    }

    [Fact]
    public void ImmediateWinsOfAThirteenCardHand()
    {
        // 2 to A in mixed suits
        Assert.Equal(MBTypeImmediate.DRAGON_STRAIGHT, MBUtils.getTypeImmediateWin(Cards(1, 15, 29, 43, 5, 19, 33, 47, 9, 23, 37, 51, 0)));
        // six pairs and an odd card
        Assert.Equal(MBTypeImmediate.SIX_PAIRS, MBUtils.getTypeImmediateWin(Cards(1, 14, 2, 15, 3, 16, 4, 17, 5, 18, 6, 19, 35)));
        // A thirteen-card hand that matches no immediate win gives NULL, and so does a three-card
        // hand.
        Assert.Equal(MBTypeImmediate.NULL, MBUtils.getTypeImmediateWin(Cards(1, 14, 2, 28, 44, 16, 4, 30, 5, 21, 6, 24, 35)));
        Assert.Equal(MBTypeImmediate.NULL, MBUtils.getTypeImmediateWin(Cards(1, 2, 3)));
    }

    [Fact]
    public void ObjectPoolHandsOutCopiesAndTakesThemBack()
    {
        Harness.Run("");
        var prefab = new GameObject("coin");
        var container = new GameObject("layer").transform;
        // The pool starts with two inactive children under the container. GetPool activates one
        // and removes it from listPool, and once the list is empty it makes a new child (count 3).
        // AddPool deactivates an object and returns it to the list.
        var pool = new ObjectPool(2, container, prefab);
        Assert.Equal(2, container.childCount);
        Assert.All(pool.listPool, c => Assert.False(c.activeSelf));
        GameObject first = pool.GetPool();
        Assert.True(first.activeSelf);
        Assert.Single(pool.listPool);
        pool.GetPool();
        GameObject third = pool.GetPool();
        Assert.Equal(3, container.childCount);
        pool.AddPool(third);
        Assert.False(third.activeSelf);
        Assert.Same(third, pool.listPool.Single());
    }

    [Fact]
    public void MauBinhCountdownDrainsAndHidesAtZero()
    {
        string output = Harness.Run("spawn MBCountDownManager\ncall MBCountDownManager.Show 3 -\nwait 2\ndump\nwait 2.5\ndump");
        string[] dumps = output.Split("> dump");
        // The fill must lie between 0.40 and 0.59 two seconds into a three-second countdown.
        Assert.Matches("MBCountDownManager/imgTime: \\[\\] fill 0\\.[45]\\d", dumps[1]);
        Assert.Contains("MBCountDownManager/txtTime1: \"1\"", dumps[1]);
        Assert.DoesNotContain("txtTime1", dumps[2]);
        // The callback is printed during the later wait, before the second dump, so it appears in
        // dumps[1].
        Assert.Contains("callback _onComplete()", dumps[1]);
    }

    [Fact]
    public void PickCardCountdownDrainsItsSlider()
    {
        // run out, the timer calls back and hides its panel
        string[] parts = Harness.Run("spawn XTCountDownPickCard\ncall XTCountDownPickCard.Show 3 -\nwait 2\ndump\nwait 2.5").Split("> wait 2.5");
        Assert.Matches("XTCountDownPickCard/imgTime: slider 0\\.[45]\\d", parts[0]);
        Assert.DoesNotContain("callback", parts[0]);
        Assert.Contains("callback _onComplete()", parts[1]);
        // GameObject.Find finds only active objects, so null here means the panel was hidden.
        Assert.Null(GameObject.Find("XTCountDownPickCard/panel"));
    }
}
