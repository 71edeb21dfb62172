/*
 * The player's Mau Binh hand: the 13 MBBigCardItems under it, in rows 0-4, 5-9 and 10-12, each row's
 * kind and the hand's immediate win. Its object is tagged "CardView": a dragged card tells it where
 * it was dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MBCardView : MonoBehaviour
{
    [SerializeField]
    private MBDataHelper DataHelper;

    [SerializeField]
    private Image[] imgTypeRows;

    [SerializeField]
    private Image imgWin;

    [SerializeField]
    private List<Sprite> lstSuit;

    private MBBigCardItem[] cards;

    private Vector3[] positions;

    private List<int> handCards = new List<int>();

    void Awake()
    {
        DataHelper.Init();
        cards = GetComponentsInChildren<MBBigCardItem>(true);
        positions = new Vector3[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].Init(i);
            positions[i] = cards[i].transform.localPosition;
        }
    }

    public void ShowHandCards(List<int> _idCards)
    {
        handCards = new List<int>(_idCards);
        for (int i = 0; i < cards.Length; i++)
        {
            ShowCard(i);
        }
        ShowTypes();
    }

    /// <summary>A card dropped on another: [dragged, dropped on]; the two swap places in the hand.</summary>
    public void EndDragSuccess(List<int> _lstCards)
    {
        int first = _lstCards[0], second = _lstCards[1];
        int tmp = handCards[first];
        handCards[first] = handCards[second];
        handCards[second] = tmp;
        EndDragFail(first);
        cards[second].DarkLight = false;
        ShowCard(first);
        ShowCard(second);
        ShowTypes();
    }

    /// <summary>Puts a dragged card back in its place.</summary>
    public void EndDragFail(int _index)
    {
        cards[_index].transform.localPosition = positions[_index];
        cards[_index].transform.SetSiblingIndex(_index < 10 ? _index % 5 : _index - 10);
    }

    void ShowCard(int _index)
    {
        BaseCardInfo card = BaseCardInfo.Get(handCards[_index]);
        cards[_index].card = card;
        cards[_index].Value.sprite = DataHelper.GetSprNumber(card.Value);
        cards[_index].SmallSuite.sprite = cards[_index].BigSuite.sprite = lstSuit[(int)card.Type];
    }

    void ShowTypes()
    {
        List<BaseCardInfo> hand = handCards.ConvertAll(BaseCardInfo.Get);
        imgTypeRows[0].sprite = DataHelper.GetSprRow(MBUtils.getTypeRow(hand.GetRange(0, 5)));
        imgTypeRows[1].sprite = DataHelper.GetSprRow(MBUtils.getTypeRow(hand.GetRange(5, 5)));
        imgTypeRows[2].sprite = DataHelper.GetSprRow(MBUtils.getTypeRow(hand.GetRange(10, 3)));
        MBTypeImmediate win = MBUtils.getTypeImmediateWin(hand);
        imgWin.sprite = DataHelper.GetSprWin(win);
        imgWin.gameObject.SetActive(win != MBTypeImmediate.NULL);
    }
}
