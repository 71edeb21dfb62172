/*
 * The local player's Tien Len seat. On the player's turn the play buttons show (pass only when the
 * round is not new) and the cards that can beat the table are lit. A tapped card rises as part of
 * the choice; a sent card leaves the hand for the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class TLMNPlayer : BaiCaoPlayer
{
    private const int PICK_HEIGHT = 30;
    public GameObject buttonsGroup;

    public void PickCard(Card card)
    {
        float y = cardGroup.transform.position.y;
        if (!currentSelectCards.Remove(card))
        {
            currentSelectCards.Add(card);
            y += PICK_HEIGHT;
        }
        iTween.Stop(card.gameObject);
        card.transform.localPosition = new Vector3(card.transform.localPosition.x, y);
    }

    public void UnselectAllCards()
    {
        while (currentSelectCards.Count > 0)
        {
            PickCard(currentSelectCards[0]);
        }
    }

    public override void SendCard(List<Card> sendCards)
    {
        foreach (Card c in sendCards)
        {
            cards.Remove(c.Id);
            currentSelectCards.Remove(c);
            iTween.Stop(c.gameObject);
            c.transform.localScale = Vector3.one;
        }
        base.SendCard(sendCards);
        SortCards();
    }

    public override void CountDownTime()
    {
        base.CountDownTime();
        controller.MyTurnPlaying();
        buttonsGroup.SetActive(true);
        passBtn.SetActive(!controller.isNewRound);
        TLMNUtilities.showHintCard(cards, controller.currentCards, controller.isNewRound);
    }

    public override void StopCountDownTime()
    {
        base.StopCountDownTime();
        buttonsGroup.SetActive(false);
        foreach (Card c in cards.Values)
        {
            c.setCanUse(true);
        }
    }

    public override void Reset()
    {
        base.Reset();
        hideResult();
    }
}
