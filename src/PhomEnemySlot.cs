/*
 * Drives an opponent's seat in Phom: its turn countdown, the layout of its eaten, laid-down and
 * hand cards, and clearing the seat when the player leaves. IsActive turns on once AnimateSetInfo
 * runs and off in AnimateExit. Cards are positioned in screen units, spaced by 2.5% of the screen
 * width.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PhomEnemySlot : PhomSlot
{
    [HideInInspector]
    public bool IsActive;

    [HideInInspector]
    public int SlotIndex;

    public GameObject EatenZone; // Zone bài đã ăn

    public override void AnimateSetInfo(string slotInfo)
    {
        base.AnimateSetInfo(slotInfo);
        IsActive = true;
    }

    public override void AnimateStartTurn(bool isStartGame, List<PhomCard> recommendedEatenCards)
    {
        CountDownTime();
    }

    public override void AnimateEndTurn()
    {
        StopCountDownTime();
    }

    public void AnimateSortEatenZone()
    {
        PhomUtil.ResetCardsState(EatenCards);
        // Cards start at the zone's x and step right; DOMove with zero duration places each one at
        // once.
        float x = EatenZone.transform.position.x;
        foreach (PhomCard card in EatenCards)
        {
            card.transform.SetParent(EatenZone.transform);
            card.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            card.transform.DOMove(new Vector3(x, EatenZone.transform.position.y), 0).SetEase(Ease.Linear);
            x += Screen.width * 0.025f;
        }
    }

    // Lays the cards out in the zone, centred, in list order.
    public void AnimateSortLayDownZone(List<PhomCard> cards, GameObject zone)
    {
        if (cards == null)
            return;
        PhomUtil.ResetCardsState(cards);
        foreach (PhomCard card in cards)
        {
            card.transform.SetParent(zone.transform);
            card.transform.localPosition = Vector3.zero;
            card.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        }
        // Sibling order is set first, because the loop below walks the zone's children in that
        // order.
        PhomUtil.SortCardsOrderInZone(cards, zone);

        float cardGap = Screen.width * 0.025f;
        Vector3 origin = zone.transform.position;
        // This centres all children of the zone, not just the list: with three children and an
        // 800-pixel-wide screen the gap is 20, so x runs origin-20, origin, origin+20.
        float x = origin.x - (zone.transform.childCount - 1) * cardGap / 2;
        foreach (Transform t in zone.transform)
        {
            Hashtable args = new Hashtable();
            args.Add("time", 0.1f);
            args.Add("position", new Vector3(x, origin.y));
            args.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(t.gameObject, args);
            x += cardGap;
        }
    }

    // Bày bài trên tay khi hết ván
    public void AnimateShowCombination(PhomDeck deck)
    {
        foreach (PhomCard card in Combination.GetSortedCards())
        {
            // Each card is looked up in the deck by id and stacked at the zone's centre; no spread
            // is applied here.
            deck.Cards[card.Id].transform.SetParent(HandZone.transform);
            deck.Cards[card.Id].transform.localPosition = Vector3.zero;
        }
    }

    public void AnimateSortHandZone()
    {
        AnimateSortLayDownZone(Combination.GetSortedCards(), HandZone);
    }

    // The player left: the seat's cards go back to the deck and the seat shows the invite button.
    public void AnimateExit(PhomDeck deck)
    {
        StopCountDownTime();
        List<PhomCard> cards = new List<PhomCard>();
        // Inactive cards are included, and all are gathered before any is moved, so no zone
        // changes while it is read.
        foreach (GameObject zone in new[] { HandZone, DiscardZone, EatenZone, UpperLayDownZone, LowerLayDownZone })
            cards.AddRange(zone.GetComponentsInChildren<PhomCard>(true));
        PhomUtil.ResetCardsState(cards);
        foreach (PhomCard card in cards)
        {
            card.transform.SetParent(deck.transform);
            card.transform.localPosition = Vector3.zero;
        }
        UserName.gameObject.SetActive(false);
        Gold.gameObject.SetActive(false);
        Avatar.gameObject.SetActive(false);
        AvatarBorder.gameObject.SetActive(false);
        txtLevel.text = string.Empty;
        // A seat may have no invite button.
        if (inviteBtn != null)
        {
            inviteBtn.gameObject.SetActive(true);
        }
        IsActive = false;
    }
}
