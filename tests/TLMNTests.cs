using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tien Len: the rules of TLMNUtilities and its twin BaiCaoUtilities, on the deck's cards.</summary>
public class TLMNTests
{
    // Card ids: value id / 4 + 3 (3 = 0..3, 4 = 4..7, ..., A = 44..47, 2 = 48..51), suit id % 4 (BICH, CHUON, RO, CO).
    readonly Card[] deck;

    public TLMNTests()
    {
        Harness.Run("spawn Deck");
        deck = UnityEngine.Object.FindObjectOfType<Deck>().cards;
    }

    List<Card> C(params int[] ids) { return ids.Select(i => deck[i]).ToList(); }
    Dictionary<int, Card> Hand(params int[] ids) { return ids.ToDictionary(i => i, i => deck[i]); }

    static readonly Func<Dictionary<int, Card>, List<Card>, List<Card>, bool, bool, bool>[] CheckSendAbility =
        { TLMNUtilities.CheckSendAbility, BaiCaoUtilities.CheckSendAbility };

    [Fact]
    public void SelectionsGetTheirCombinationType()
    {
        var cases = new (int[] ids, TLMNCardType type)[]
        {
            (new[] { 5 }, TLMNCardType.SINGLE), (new[] { 4, 5 }, TLMNCardType.PAIR), (new[] { 4, 8 }, TLMNCardType.NULL),
            (new[] { 4, 5, 6 }, TLMNCardType.THREE_OF_A_KIND), (new[] { 8, 0, 4 }, TLMNCardType.STRAIGHT),
            (new[] { 40, 44, 48 }, TLMNCardType.NULL), (new[] { 4, 5, 6, 7 }, TLMNCardType.FOUR_OF_A_KIND),
            (new[] { 0, 4, 8, 12, 16, 20 }, TLMNCardType.STRAIGHT), (new[] { 0, 1, 4, 5, 8, 9 }, TLMNCardType.THREE_PAIR_SEQUENCE),
            (new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, TLMNCardType.FOUR_PAIR_SEQUENCE),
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
            Assert.True(check(hand, C(48), C(0, 1, 4, 5, 8, 9), false, false));
            Assert.False(check(hand, C(48), C(24), false, false));
            Assert.True(check(hand, C(48, 49), C(4, 5, 6, 7), false, false));
            Assert.False(check(hand, C(0, 4, 8), C(4, 8, 12, 16), false, false));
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
            Assert.True(check(hand, new List<Card>(), C(8, 4, 0), true, true));
            Assert.False(check(hand, new List<Card>(), C(4), true, true));
            Assert.False(check(hand, new List<Card>(), C(0, 8), true, true));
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
            Assert.Equal(new[] { 21, 24 }, Lit(hand));
            hint(hand, C(0, 1, 4, 5, 8, 9), false);
            Assert.Equal(new[] { 12, 13, 16, 17, 20, 21 }, Lit(hand));
        }
    }

    static int[] Lit(Dictionary<int, Card> hand)
    {
        return hand.Values.Where(c => !c.BackgroundImage.gameObject.activeSelf).Select(c => c.Id).OrderBy(i => i).ToArray();
    }
}
