using UnityEngine;

// Colours of a card's mask (its child 7).
public static class PhomColor
{
    public static readonly Color DiscardedCardColor = new Color(1f, 1f, 1f, 0f); // no mask
    public static readonly Color LastDiscardedCardColor = Color.yellow;
    public static readonly Color EatenCardColor = new Color(1f, 0.6f, 0f, 0.4f);
    public static readonly Color DrawnCardColor = new Color(0f, 0.6f, 1f, 0.4f);
}
