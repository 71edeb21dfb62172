using UnityEngine;

// A seat's end-game result images: 0-3 the places, 4-8 the special results.
public class EndGameSprites : MonoBehaviour
{
    public Sprite[] Sprites;

    public Sprite Get(int index)
    {
        return Sprites[index];
    }
}
