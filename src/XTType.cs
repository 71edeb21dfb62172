/// <summary>Kinds of a Xi To hand, weakest first; XTDataHelper indexes its sprites by them.</summary>
public enum XTType
{
    HIGH_CARD,
    PAIR,
    TWO_PAIRS,
    THREE_OF_A_KIND,
    STRAIGHT,
    FLUSH,
    FULL_HOUSE,
    FOUR_OF_A_KIND,
    STRAIGHT_FLUSH
}
