/// <summary>Kinds of a Mau Binh row, weakest first; MBDataHelper indexes its sprites by them.</summary>
public enum MBType
{
    HIGH_CARD,
    PAIR,
    TWO_PAIRS,
    THREE_OF_A_KIND,
    STRAIGHT,
    FLUSH,
    FULL_HOUSE,
    FOUR_OF_A_KIND,
    STRAIGHT_FLUSH,
    STRAIGHT_FLUSH_LOWER,
    STRAIGHT_FLUSH_UPPER
}
