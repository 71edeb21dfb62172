/// <summary>
/// Immediate-win hand kinds; NULL is 0, so it is the default value.
/// </summary>
public enum MBTypeImmediate
{
    NULL, TWELVE_OF_BLACK_AND_ONE_RED, TWELVE_OF_RED_AND_ONE_BLACK, THREE_FLUSH, THREE_STRAIGHT, SIX_PAIRS, FIVE_PAIRS_AND_ONE_THREE_OF_A_KIND, DRAGON_STRAIGHT, SAME_COLOR, FOUR_THREE_OF_A_KIND, DRAGON_ROYALE_FLUSH
}
