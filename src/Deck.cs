using UnityEngine;

/// <summary>
/// The 52 cards, made from one prefab, cards[id] being the card of that id. A card that is in no hand
/// and not on the table waits here, out of sight at (-400, -400).
/// </summary>
public class Deck : MonoBehaviour
{
    [SerializeField]
    private Card cardPrefab;
    [HideInInspector]
    public Card[] cards;

    void Awake()
    {
        cards = new Card[52];
        for (int i = 0; i < cards.Length; i++)
        {
            Card card = Instantiate(cardPrefab);
            card.transform.SetParent(transform);
            card.transform.localPosition = new Vector3(-400, -400);
            card.Init(i);
            cards[i] = card;
        }
    }
}
