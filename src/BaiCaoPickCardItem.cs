/*
 * A pickable card slot: Init stores its index and shows the back face, and clicking the card's
 * button hides the back to reveal it.
 */
using UnityEngine;

public class BaiCaoPickCardItem : BaseCardItem
{
    [SerializeField]
    private UnityEngine.UI.Button btnCard;
    [SerializeField]
    private GameObject backCard;
    void Awake()
    {
        btnCard.onClick.AddListener(PickCardOnClick);
    }
    public void Init(int _index)
    {
        indexCard = _index;
        backCard.SetActive(true);
    }
    private void PickCardOnClick()
    {
        backCard.SetActive(false);

    }
}
