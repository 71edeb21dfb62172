/*
 * One Tien Len card. Its id (0..51) gives its value, 3 to 15 (ace 14, two 15), and its suit. The root
 * Image is the face; children 0, 1 and 2 show the value and the small and big suit. A back covers the
 * face, and BackgroundImage dims it: a card that can't be played now, or one from an earlier round.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
    private static readonly string[] valueNames = { "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "2" };

    public Image BackgroundImage;
    [SerializeField]
    private GameObject backCard;

    public int Id { get; private set; }
    public int Value { get; private set; }
    public CardType Type { get; private set; }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(CardOnClick);
    }

    public void Init(int _id)
    {
        Id = _id;
        Value = _id / 4 + 3;
        Type = (CardType)(_id % 4);
        name = "Card" + _id;
        transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Cards/" + valueNames[_id / 4]);
        Sprite suit = Resources.Load<Sprite>("Cards/" + Type);
        transform.GetChild(1).GetComponent<Image>().sprite = suit;
        transform.GetChild(2).GetComponent<Image>().sprite = suit;
        setBackCardActive(true);
    }

    public void setCanUse(bool _canUse)
    {
        BackgroundImage.gameObject.SetActive(!_canUse);
    }

    /// <summary>
    /// Turning the face up also clears the dimming: the deal and the table reuse cards that an earlier
    /// game left dimmed.
    /// </summary>
    public void setBackCardActive(bool _active)
    {
        backCard.SetActive(_active);
        if (!_active)
            setCanUse(true);
    }

    /// <summary>A tap picks the card when the seat holding it picks cards (the player's own hand).</summary>
    private void CardOnClick()
    {
        SendMessageUpwards("PickCard", this, SendMessageOptions.DontRequireReceiver);
    }
}
