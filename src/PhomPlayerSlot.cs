/*
 * Drives a player's seat in a Phom card game: it lays out the hand, frames the melds, toggles card
 * selection and shows or hides the action buttons. Reset rebuilds the combination, the selection
 * list and the sent groups, and PickCard depends on the selection list that Reset creates.
 * AnimateSortHandZone puts the hand zone's card children in the order of
 * Combination.GetSortedCards. It then derives card slots and border frames from child indices past
 * the first three children. The auto-pick paths set IsAutoPickingCard on PhomRoomController around
 * batches of PickCard calls, and the button helpers address ButtonsZone children by PhomButton
 * index.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhomPlayerSlot : PhomSlot
{
    /// <summary>
    /// Extra width added to each meld border beyond its cards, and the border's fixed height, both
    /// in the border's own size units.
    /// </summary>
    private const float PlusSizeX = 3f;
    private const float PlusSizeY = 190f;

    /// <summary>
    /// Frames for up to three melds, addressed directly as indices 0 to 2, so the array needs at
    /// least three entries.
    /// </summary>
    public GameObject[] MeldBorders;

    public GameObject ButtonsZone;

    /// <summary>
    /// Created in Reset and not in Awake, so PickCard needs Reset to have run before the first
    /// pick; holds the cards currently raised out of the hand.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<PhomCard> CurrentSelectedCards;

    [HideInInspector]
    public System.Collections.Generic.List<SentGroup> SentGroups;

    /// <summary>
    /// Starts SfsId at -1 and creates SentGroups so the list exists before the first Reset.
    /// </summary>
    private void Awake()
    {
        SfsId = -1;
        SentGroups = new System.Collections.Generic.List<SentGroup>();
    }

    /// <summary>
    /// Replaces the slot's Combination with one parsed from the given string by
    /// PhomUtil.ToCombination.
    /// </summary>
    public void ProcessEnemyGoFirst(string strCombination, PhomDeck deck)
    {
        Combination = PhomUtil.ToCombination(strCombination);
    }

    /// <summary>
    /// After the base reset, the slot gets an empty combination, selection and sent-group list, and
    /// every meld border is hidden.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        Combination = new Combination();
        CurrentSelectedCards = new System.Collections.Generic.List<PhomCard>();
        SentGroups = new System.Collections.Generic.List<SentGroup>();

        HideMeldBorders();
    }

    public void HideMeldBorders()
    {
        MeldBorders[0].SetActive(false);
        MeldBorders[1].SetActive(false);
        MeldBorders[2].SetActive(false);
    }

    /// <summary>
    /// Looks up each sorted card's object in deck.Cards by its Id, moves it into the hand zone and
    /// stacks it at the zone's origin until AnimateSortHandZone spreads the cards out.
    /// </summary>
    public void AnimateGetDealedCards(PhomDeck deck)
    {
        foreach (PhomCard card in Combination.GetSortedCards())
        {
            int card_id = card.Id;
            deck.Cards[card_id].transform.SetParent(HandZone.transform);
            deck.Cards[card_id].transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Reorders, tints and tweens the hand cards into evenly spaced slots centred on the hand zone,
    /// then sizes and places a border around each meld from the slot indices.
    /// </summary>
    public void AnimateSortHandZone()
    {
        HideMeldBorders();
        HideButton(PhomButton.CHANGE_COMBO); // the selection goes with the sort

        PhomUtil.ResetCardsState(Combination.GetSortedCards());
        
        // Moving each matching child to the end in sorted order leaves the card children in
        // GetSortedCards order, behind the non-card children.
        foreach (PhomCard card in Combination.GetSortedCards())
        {
            foreach (Transform t in HandZone.transform)
            {
                if (t.name.Contains("Card") && t.GetComponent<PhomCard>().Id == card.Id)
                {
                    t.SetAsLastSibling();
                }
            }
        }

        foreach (Transform t in HandZone.transform)
        {
            // Eaten cards are tinted through the Image on the card's child at index 7.
            foreach (PhomCard card in EatenCards)
            {
                if (t.name.Contains("Card") && t.GetComponent<PhomCard>().Id == card.Id)
                {
                    Image img = t.GetChild(7).gameObject.GetComponent<Image>();
                    img.color = PhomColor.EatenCardColor;
                }
            }
        }

        // Records the card index where each meld order first appears. Example: orders
        // 0,0,0,1,1,1,x,x with x outside 0 to 2 give meld0Start 0, meld1Start 3, meld2Start -1 and
        // meld2End 6.
        int meldOrder = -1;

        int meld0Start = -1;
        int meld1Start = -1;
        int meld2Start = -1;
        int meld2End = 0;

        // Children 0 to 2 are skipped; every child from index 3 on is read as a card.
        for (int i = 0; i < HandZone.transform.childCount - 3; ++i)
        {
            PhomCard card = HandZone.transform.GetChild(i + 3).GetComponent<PhomCard>();
            card.transform.localScale = new Vector3(1f, 1f, 1f);
            int newMeldOrder = PhomUtil.GetMeldOrder(HandZone.transform.GetChild(i + 3).GetComponent<PhomCard>().Id, Combination);
            if (newMeldOrder != meldOrder)
            {
                switch (newMeldOrder)
                {
                    case 0:
                        meld0Start = i;
                        break;
                    case 1:
                        meld1Start = i;
                        break;
                    case 2:
                        meld2Start = i;
                        break;
                    default:
                        meld2End = i;
                        break;
                }
                meldOrder = newMeldOrder;
            }
        }
        if (meld2End == 0) meld2End = HandZone.transform.childCount - 3; // no loose card: the melds run to the hand's end

        float cardGap = 126f * Screen.width / 1600f; // 126 is the ORIGIN card location gap, 1600 is the original width

        Vector3 originalZoneLocation = HandZone.transform.position;
        // The integer division and the odd-childCount shift centre the row. Example: childCount 13
        // gives 10 cards, 10/2 = 5, start = x - 5g + g/2 = x - 4.5g, last card at x + 4.5g.
        float startPositionX = originalZoneLocation.x - (HandZone.transform.childCount - 3) / 2 * cardGap;
        if (HandZone.transform.childCount % 2 == 1)
        {
            startPositionX += cardGap / 2;
        }

        // The flag is set before the tweens start, and each tween's completion calls
        // AllowPickCard.
        PhomRoomController.Instance.IsAutoPickingCard = true;
        foreach (Transform ts in HandZone.transform)
        {
            if (ts.name.Contains("Card"))
            {
                ts.DOMove(new Vector3(startPositionX, originalZoneLocation.y), 0.1f).SetEase(Ease.Linear).OnComplete(PhomRoomController.Instance.AllowPickCard);
                startPositionX += cardGap;
            }
        }

        // meld border
        if (HandZone.transform.childCount < 6)
        {
            // With fewer than three cards (childCount below 6) no borders are drawn, though the
            // cards still move.
            return;
        }

        // Each length runs to the next meld's start, or to meld2End when there is none. In the
        // example, meld0Length is 3 and meld1Length is 3.
        float meld0Length = 0, meld1Length = 0, meld2Length = 0;
        if (meld0Start != -1)
        {
            if (meld1Start != -1)
            {
                meld0Length = meld1Start - meld0Start;
            }
            else
            {
                meld0Length = meld2End - meld0Start;
            }
        }
        if (meld1Start != -1)
        {
            if (meld2Start != -1)
            {
                meld1Length = meld2Start - meld1Start;
            }
            else
            {
                meld1Length = meld2End - meld1Start;
            }
        }
        if (meld2Start != -1)
        {
            if (meld2End != 0)
            {
                meld2Length = meld2End - meld2Start;
            }
            else
            {
                meld2Length = HandZone.transform.childCount - 3 - meld2Start;
            }
        }

        // Border widths use the unscaled 126 per card plus PlusSizeX, while positions use the
        // screen-scaled cardGap.
        float cardAxisX = 126f;
        if (meld0Start != -1)
        {
            Vector3 meldPosition = HandZone.transform.position;
            meldPosition.x -= (HandZone.transform.childCount - 3) / 2 * cardGap;
            if (HandZone.transform.childCount % 2 == 1)
            {
                meldPosition.x += cardGap / 2;
            }
            // Centres border 0 on its cards. Example: length 3 gives start + 1.5g - 0.5g = start +
            // g, the middle card of slots 0 to 2.
            meldPosition.x += meld0Length / 2 * cardGap - cardGap / 2;
            this.MeldBorders[0].transform.position = meldPosition;
            this.MeldBorders[0].GetComponent<RectTransform>().sizeDelta = new Vector2(meld0Length * cardAxisX + PlusSizeX, PlusSizeY);
            this.MeldBorders[0].SetActive(true);
        }

        if (meld1Start != -1)
        {
            Vector3 meldPosition = HandZone.transform.position;
            meldPosition.x -= (HandZone.transform.childCount - 3) / 2 * cardGap;
            if (HandZone.transform.childCount % 2 == 1)
            {
                meldPosition.x += cardGap / 2;
            }

            // Border 1 begins after meld 0. Example: meld0Length 3 and meld1Length 4 give start +
            // 3g - 0.5g + 2g = start + 4.5g, the middle of slots 3 to 6.
            meldPosition.x += meld0Length * cardGap - cardGap / 2;
            meldPosition.x += meld1Length / 2 * cardGap;
            this.MeldBorders[1].transform.position = meldPosition;
            this.MeldBorders[1].GetComponent<RectTransform>().sizeDelta = new Vector2(meld1Length * cardAxisX + PlusSizeX, PlusSizeY);
            this.MeldBorders[1].SetActive(true);
        }

        if (meld2Start != -1)
        {
            Vector3 meldPosition = HandZone.transform.position;
            meldPosition.x -= (HandZone.transform.childCount - 3) / 2 * cardGap;
            if (HandZone.transform.childCount % 2 == 1)
            {
                meldPosition.x += cardGap / 2;
            }
            
            // The border positions take melds 0, 1 and 2 as sitting back to back from the first
            // card slot.
            meldPosition.x += (meld0Length + meld1Length) * cardGap;
            meldPosition.x += meld2Length / 2 * cardGap - cardGap / 2;
            this.MeldBorders[2].transform.position = meldPosition;
            this.MeldBorders[2].GetComponent<RectTransform>().sizeDelta = new Vector2(meld2Length * cardAxisX + PlusSizeX, PlusSizeY);
            this.MeldBorders[2].SetActive(true);
        }
    }

    /// <summary>
    /// Resets the discarded cards' state before the base class lays them out.
    /// </summary>
    public void AnimateSortDiscardZone()
    {
        PhomUtil.ResetCardsState(DiscardedCards);
        base.AnimateSortDiscardZone();
    }

    /// <summary>
    /// Moves the given cards into a lay-down zone at 70% scale, sorts them there and tweens every
    /// child of the zone into a centred row; null cards do nothing.
    /// </summary>
    public void AnimateSortLayDownZone(System.Collections.Generic.List<PhomCard> cards, GameObject zone)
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
        PhomUtil.SortCardsOrderInZone(cards, zone);

        // Gap is 2.5% of screen width, e.g. 40 units at width 1600.
        float cardGap = Screen.width * 0.025f;

        Vector3 originalZoneLocation = zone.transform.position;
        // Even counts get a half-gap shift. Example: 4 children give x - 2g + g/2, so slots -1.5g,
        // -0.5g, 0.5g and 1.5g; 3 children give -g, 0 and g.
        float startPositionX = originalZoneLocation.x - zone.transform.childCount / 2 * cardGap;
        if (zone.transform.childCount % 2 == 0)
        {
            startPositionX += cardGap / 2;
        }

        // One Hashtable serves every child, with only the position entry replaced before each
        // MoveTo.
        Hashtable iTweenArgs = new Hashtable();
        iTweenArgs.Add("time", 0.1f);
        iTweenArgs.Add("position", null);
        iTweenArgs.Add("easetype", iTween.EaseType.linear);

        // Lays out every child of the zone, including cards that were already there before this
        // call.
        foreach (Transform ts in zone.transform)
        {
            iTweenArgs["position"] = new Vector3(startPositionX, originalZoneLocation.y);
            iTween.MoveTo(ts.gameObject, iTweenArgs);
            startPositionX += cardGap;
        }
    }

    public override void AnimateStartTurn(bool isStartGame, System.Collections.Generic.List<PhomCard> recommendedEatenCards)
    {
        if (isStartGame) // must throw, dont eat at start game
        {
            HideButton(PhomButton.DRAW);
            ShowButton(PhomButton.DISCARD);
        }
        else
        {
            ShowButton(PhomButton.DRAW);
            HideButton(PhomButton.DISCARD);
        }
        // Fewer than two recommended eaten cards hide MELD; otherwise those cards are pre-selected
        // so MELD acts on them.
        if (recommendedEatenCards == null || recommendedEatenCards.Count < 2)
        {
            HideButton(PhomButton.MELD);
        } else
        {
            PhomRoomController.Instance.IsAutoPickingCard = true;
            foreach (PhomCard card in recommendedEatenCards)
            {
                PickCard(card);
            }
            PhomRoomController.Instance.IsAutoPickingCard = false;
            ShowButton(PhomButton.MELD);
        }
        ButtonsZone.SetActive(true);
        // Buttons become visible and the turn countdown starts only after the button choices are
        // made.
        CountDownTime();
    }

    public override void AnimateEndTurn()
    {
        // Hides every action button and stops the countdown when the turn ends.
        ButtonsZone.SetActive(false);
        StopCountDownTime();
    }

    /// <summary>
    /// Toggles a hand card in or out of CurrentSelectedCards, raising or lowering it by 6.5% of
    /// screen height, and shows CHANGE_COMBO when the selection forms a meld not already in the
    /// combination.
    /// </summary>
    public void PickCard(PhomCard card)
    {
        // The sound plays even when the card is outside Combination.All and nothing else happens.
        SoundManager.PlaySound("Sounds/Common/ChonBai");
        if (!Combination.All.Contains(card)) 
            return;
        lock (this)
        {
            Vector3 location = card.transform.position;
            if (CurrentSelectedCards.Contains(card))
            {
                CurrentSelectedCards.Remove(card);
                // Lowering by the same offset used when raising returns the card to its row.
                card.transform.position = new Vector3(location.x, location.y - Screen.height * 0.065f);
            }
            else
            {
                CurrentSelectedCards.Add(card);
                card.transform.position = new Vector3(location.x, location.y + Screen.height * 0.065f);
            }
            if (PhomUtil.IsMeld(CurrentSelectedCards) && !PhomUtil.IsMeldInCombination(CurrentSelectedCards, Combination))
            {
                ShowButton(PhomButton.CHANGE_COMBO);
            }
            else
            {
                HideButton(PhomButton.CHANGE_COMBO);
            }
        }
    }

    /// <summary>
    /// Replaces the manual selection with the combination's own ChosenMeld, runs and sets, raising
    /// them all. Because PickCard toggles, a card reached twice across these lists ends lowered
    /// again.
    /// </summary>
    public void PickRecommendedLaidDownCards()
    {
        PhomRoomController.Instance.IsAutoPickingCard = true;
        foreach (PhomCard card in CurrentSelectedCards) // the cards picked by hand go down
            card.transform.position = new Vector3(card.transform.position.x, card.transform.position.y - Screen.height * 0.065f);
        CurrentSelectedCards.Clear();
        foreach(PhomCard card in Combination.ChosenMeld)
        {
            PickCard(card);
        }
        foreach (System.Collections.Generic.List<PhomCard> run in Combination.Runs)
        {
            foreach(PhomCard card in run)
            {
                PickCard(card);
            }
        }
        foreach (System.Collections.Generic.List<PhomCard> set in Combination.Sets)
        {
            foreach (PhomCard card in set)
            {
                PickCard(card);
            }
        }
        PhomRoomController.Instance.IsAutoPickingCard = false;
        // Visible borders are raised by the same offset so they stay around the raised cards.
        if (MeldBorders[0].activeSelf)
            MeldBorders[0].transform.position = new Vector3(MeldBorders[0].transform.position.x, MeldBorders[0].transform.position.y + Screen.height * 0.065f);
        if (MeldBorders[1].activeSelf)
            MeldBorders[1].transform.position = new Vector3(MeldBorders[1].transform.position.x, MeldBorders[1].transform.position.y + Screen.height * 0.065f);
        if (MeldBorders[2].activeSelf)
            MeldBorders[2].transform.position = new Vector3(MeldBorders[2].transform.position.x, MeldBorders[2].transform.position.y + Screen.height * 0.065f);
    }

    /// <summary>
    /// After three discards, a combination holding any meld gets its meld cards pre-selected and
    /// LAY_DOWN shown; otherwise DISCARD is shown. Neither branch hides the other button.
    /// </summary>
    public void DecideToShowLayDownOrDiscardButton()
    {
        if (DiscardedCards.Count == 3)
        {
            if (Combination.ChosenMeld.Count > 0 || Combination.Runs.Count > 0 || Combination.Sets.Count > 0)
            {
                PickRecommendedLaidDownCards();
                ShowButton(PhomButton.LAY_DOWN);
            } else
            {
                ShowButton(PhomButton.DISCARD);
            }
        } else
        {
            ShowButton(PhomButton.DISCARD);
        }
    }

    /// <summary>
    /// A non-empty list pre-selects those cards and swaps DISCARD for SEND_CARD; an empty list
    /// shows DISCARD and hides SEND_CARD.
    /// </summary>
    public void DecideToShowSendCardOrDiscardButton(System.Collections.Generic.List<PhomCard> recommendedSentCards)
    {
        if (recommendedSentCards.Count > 0)
        {
            PhomRoomController.Instance.IsAutoPickingCard = true;
            foreach (PhomCard card in recommendedSentCards)
            {
                PickCard(card);
            }
            PhomRoomController.Instance.IsAutoPickingCard = false;
            ShowButton(PhomButton.SEND_CARD);
            HideButton(PhomButton.DISCARD);
        }
        else
        {
            HideButton(PhomButton.SEND_CARD);
            ShowButton(PhomButton.DISCARD);
        }
    }

    /// <summary>
    /// The index is a child position in ButtonsZone, so the PhomButton values have to match the
    /// order of its children.
    /// </summary>
    public void HideButton(int index)
    {
        ButtonsZone.transform.GetChild(index).gameObject.SetActive(false);
    }

    public void ShowButton(int index)
    {
        ButtonsZone.transform.GetChild(index).gameObject.SetActive(true);
    }
}
