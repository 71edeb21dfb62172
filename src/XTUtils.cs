using System.Collections.Generic;

/// <summary>The kind of a five-card Xi To hand and the cards that make it, for the showdown.</summary>
public class XTUtils
{
    public static XTType getCardsType(List<BaseCardInfo> cards)
    {
        // The Mau Binh row kinds share XTType's order up to the straight flush; the lower and
        // upper straight flushes of Mau Binh are plain straight flushes here.
        MBType type = MBUtils.getTypeRow(new List<BaseCardInfo>(cards));
        return type > MBType.STRAIGHT_FLUSH ? XTType.STRAIGHT_FLUSH : (XTType)type;
    }

    /// <summary>True for the cards that make the hand (false are dimmed), in the order given.</summary>
    public static bool[] GetIndexSuccess(XTType type, List<BaseCardInfo> cards)
    {
        int highest = 0;
        Dictionary<int, int> counts = new Dictionary<int, int>();
        foreach (BaseCardInfo card in cards)
        {
            counts[card.Value] = counts.ContainsKey(card.Value) ? counts[card.Value] + 1 : 1;
            if (card.Value > highest)
                highest = card.Value;
        }
        bool[] success = new bool[cards.Count];
        for (int i = 0; i < cards.Count; i++)
        {
            int same = counts[cards[i].Value];
            switch (type)
            {
                case XTType.HIGH_CARD: success[i] = cards[i].Value == highest; break;
                case XTType.PAIR:
                case XTType.TWO_PAIRS: success[i] = same == 2; break;
                case XTType.THREE_OF_A_KIND: success[i] = same == 3; break;
                case XTType.FOUR_OF_A_KIND: success[i] = same == 4; break;
                default: success[i] = true; break;
            }
        }
        return success;
    }
}
