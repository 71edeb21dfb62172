using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The Xi To room: hand kinds and the cards that make them.</summary>
public class XTTests
{
    /// <summary>The kind of the hand, then its lit cards ('1') in the order given.</summary>
    static void Hand(XTType kind, string lit, params int[] ids)
    {
        List<BaseCardInfo> cards = ids.Select(BaseCardInfo.Get).ToList();
        Assert.Equal(kind, XTUtils.getCardsType(cards));
        Assert.Equal(lit, string.Concat(XTUtils.GetIndexSuccess(kind, cards).Select(b => b ? '1' : '0')));
    }

    [Fact]
    public void HandKindsLightTheCardsThatMakeThem()
    {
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
        string output = Harness.Run("spawn CountDownManager\ncall CountDownManager.InitNew 10\nwait 3\ncall CountDownManager.Show\ndump\nwait 7\ndump");
        string[] dumps = output.Split("> dump");
        Assert.Contains("CountDownManager/txtTime: \"7\"", dumps[1]);
        Assert.DoesNotContain("txtTime", dumps[2]);
    }
}
