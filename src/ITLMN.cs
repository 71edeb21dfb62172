/// <summary>
/// Card combination kinds, plus a player contract for sending cards and counting down time.
/// </summary>
public enum TLMNCardType
{
    SINGLE, PAIR, THREE_OF_A_KIND, STRAIGHT, FOUR_OF_A_KIND, THREE_PAIR_SEQUENCE, FOUR_PAIR_SEQUENCE, NULL
}

public interface ITLMNPlayer
{
    void SendCard(System.Collections.Generic.List<Card> cards);
    void CountDownTime();
}
