namespace DaldeZa_NetWork
{
    /// <summary>Card combination kinds of BaiCaoUtilities: the members and order of TLMNCardType.</summary>
    public enum BaiCaoCardType
    {
        SINGLE, PAIR, THREE_OF_A_KIND, STRAIGHT, FOUR_OF_A_KIND, THREE_PAIR_SEQUENCE, FOUR_PAIR_SEQUENCE, NULL
    }
}
