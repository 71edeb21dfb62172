/*
 * Adds two show/hide setters to the base card: one for a serialized background object, and one for
 * a child named BackCard that is looked up on first use.
 */
using UnityEngine;

public class MBCardItem : BaseCardItem
{
    [SerializeField]
    private GameObject hideCardBG;
    public bool backCardBackground
    {
        set
        {
            hideCardBG.SetActive(value);
        }
    }

    private GameObject backCard;

    public new bool BackCard
    {
        set
        {
            if (backCard == null)
            {
                backCard = transform.Find("BackCard").gameObject;
            }
            backCard.SetActive(value);
        }
    }
}
