/*
 * Unity component that publishes itself through the static Instance when it awakes, so other code
 * can fetch sprites by index with Get.
 */
using UnityEngine;

public class DiceSprites : MonoBehaviour
{
    private static DiceSprites instance;

    public static DiceSprites Instance
    {
        get { return instance; }
    }

    public Sprite[] Sprites;

    void Awake()
    {
        instance = this;
    }

    public Sprite Get(int index)
    {
        return Sprites[index];
    }
}
