// Indices of the buttons under PhomPlayerSlot.ButtonsZone, in child order.
public static class PhomButton
{
    public const int DRAW = 0;
    public const int MELD = 1;
    public const int DISCARD = 2;
    public const int LAY_DOWN = 3;
    public const int SEND_CARD = 4;
    public const int CHANGE_COMBO = 5;
}
