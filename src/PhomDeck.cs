using System.Collections.Generic;
using UnityEngine;

public class PhomDeck : MonoBehaviour
{
    // The 52 cards, laid out in id order.
    public List<PhomCard> Cards;

    void Awake()
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            Cards[i].Id = i;
            Cards[i].name = "Card" + i;
        }
    }
}
