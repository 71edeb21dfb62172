/// <summary>Card suits in the order the games number them: a card id's suit is id % 4 for Tien Len.</summary>
public enum CardType
{
    BICH,
    CHUON,
    RO,
    CO
}
