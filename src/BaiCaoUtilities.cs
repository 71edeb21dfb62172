/*
 * Sorts sets of cards into BaiCaoCardType combinations, decides whether a selected play may follow
 * the set on the table, marks which hand cards to enable as hints, and finds combinations inside a
 * hand. Cards rank by Value first and Type second. GetCardType and the hint finders keep value 15
 * out of straights and pair sequences, while a single or pair of 15 may be answered by certain
 * other combination types. IsStraight, the pair-sequence checks, SortCardsList and
 * CheckSendAbility sort the lists they receive in place, so even GetCardType can reorder a
 * caller's list. showHintCard clears every card's usable flag and then re-enables cards through
 * the finders further down, while CheckSendAbility judges a selected play against the previous
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DaldeZa_NetWork;

/// <summary>
/// Holds no state; every member is static, and ContainFourPairInSequence can also be called as an
/// extension method on List&lt;Card&gt;.
/// </summary>
public static class BaiCaoUtilities
{
    //define and get card type from card list
    public static BaiCaoCardType GetCardType(List<Card> cards)
    {
        // A null list is classified as NULL instead of throwing.
        if (cards == null)
            return BaiCaoCardType.NULL;

        // Straights are tried first for any length of three or more, so a consecutive run such as
        // 5,3,4 becomes STRAIGHT whatever the switch says. IsStraight sorts the list, so the
        // caller's list comes back ordered by Value and Type.
        if (cards.Count >= 3 && IsStraight(cards))
            return BaiCaoCardType.STRAIGHT;

        // Counts with no case of their own (5, 7, 9, 10 or more than 10) can only be a straight,
        // which has already returned above, so they fall through to NULL.
        switch (cards.Count)
        {
            case 0:
                return BaiCaoCardType.NULL;

            case 1:
                return BaiCaoCardType.SINGLE;

            case 2:
                // Two cards of different value, e.g. 7 and 8, are not a pair and end as NULL.
                if (IsPair(cards))
                    return BaiCaoCardType.PAIR;
                break;

            case 3:
                if (IsThreeOfAKind(cards))
                    return BaiCaoCardType.THREE_OF_A_KIND;
                else if (IsStraight(cards))
                    return BaiCaoCardType.STRAIGHT;
                break;
            case 4:
                if (IsFourOfAKind(cards))
                    return BaiCaoCardType.FOUR_OF_A_KIND;
                else if (IsStraight(cards))
                    return BaiCaoCardType.STRAIGHT;
                break;
            case 5:
                break;
            case 6:
                // Six cards form a pair sequence only as three consecutive values held twice each,
                // e.g. 5,5,6,6,7,7.
                if (IsThreePairSequence(cards))
                    return BaiCaoCardType.THREE_PAIR_SEQUENCE;
                else if (IsStraight(cards))
                    return BaiCaoCardType.STRAIGHT;
                break;
            case 7:
                break;
            case 8:
                // Eight cards only count as four consecutive pairs, because an eight-card straight
                // has already returned above.
                if (IsFourPairSequence(cards))
                    return BaiCaoCardType.FOUR_PAIR_SEQUENCE;
                break;
            case 9:
                break;
            case 10:
                break;

            default:
                break;
        }

        return BaiCaoCardType.NULL;
    }

    //check pair cards
    public static bool IsPair(List<Card> cards)
    {
        // Only Value is compared and Type is ignored, so any two cards of the same value form a
        // pair.
        if (cards.Count != 2)
            return false;

        if (cards[0].Value == cards[1].Value)
            return true;

        return false;
    }

    //check 3-of-a-kind cards
    public static bool IsThreeOfAKind(List<Card> cards)
    {
        // A list of any other length is false, even one that holds three equal cards among others.
        if (cards.Count != 3)
            return false;

        if (cards[0].Value == cards[1].Value && cards[1].Value == cards[2].Value)
            return true;

        return false;
    }

    //check 4-of-a-kind cards
    public static bool IsFourOfAKind(List<Card> cards)
    {
        if (cards.Count != 4)
            return false;

        if (cards[0].Value == cards[1].Value && cards[1].Value == cards[2].Value && cards[2].Value == cards[3].Value)
            return true;

        return false;
    }

    //check straight cards
    public static bool IsStraight(List<Card> cards)
    {
        // A straight needs at least three cards; shorter lists return before the in-place sort.
        if (cards.Count < 3)
            return false;

        // Sorting changes the caller's list. The checks below rely on ascending Value, with Type
        // breaking ties.
        SortCardsList(cards);

        // After sorting the highest card is last, so any card of value 15 disqualifies the run.
        if (cards[cards.Count - 1].Value > 14)
            return false;

        Card maxCard = cards[0];

        // Each card must be exactly one above the card before it, so a repeated value breaks the
        // run: 3,4,5,6 passes, but 3,4,4,5 fails at the second 4.
        for (int i = 1; i < cards.Count; i++)
        {
            if (maxCard.Value + 1 == cards[i].Value)
            {
                maxCard = cards[i];
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    //check three-pair-sequence cards
    public static bool IsThreePairSequence(List<Card> cards)
    {
        if (cards.Count != 6)
            return false;

        // Sorting puts the members of each pair next to each other, so indices 0, 2 and 4 hold the
        // first card of each pair.
        SortCardsList(cards);

        // The pair values must climb by one and the top card must be at most 14. For example
        // 5,5,6,6,7,7 passes, and 5,5,6,6,8,8 fails because 6 + 1 != 8.
        if (cards[0].Value + 1 != cards[2].Value || cards[2].Value + 1 != cards[4].Value || cards[5].Value > 14)
            return false;

        // Positions 0-1, 2-3 and 4-5 must each share a value. This rejects a sorted hand such as
        // 5,6,6,6,7,7, which passed the check above.
        for (int i = 0; i < 6; i += 2)
        {
            if (cards[i].Value != cards[i + 1].Value)
                return false;
        }

        return true;
    }

    //check four-pair-sequence cards
    public static bool IsFourPairSequence(List<Card> cards)
    {
        if (cards.Count != 8)
            return false;

        SortCardsList(cards);

        // Same shape as the three-pair test, extended to the values at indices 0, 2, 4 and 6, with
        // the top card at most 14.
        if (cards[0].Value + 1 != cards[2].Value ||
            cards[2].Value + 1 != cards[4].Value ||
            cards[4].Value + 1 != cards[6].Value || cards[7].Value > 14)
            return false;

        for (int i = 0; i < 8; i += 2)
        {
            if (cards[i].Value != cards[i + 1].Value)
                return false;
        }

        return true;
    }

    //show hint card to user
    public static void showHintCard(Dictionary<int, Card> playerCards, List<Card> listCardPlaying, bool isNewRound)
    {
        // Classifying the table cards may sort listCardPlaying in place when it has three or more
        // cards.
        BaiCaoCardType cardType = BaiCaoUtilities.GetCardType(listCardPlaying);

        // Every card is disabled first, so only cards re-enabled by a branch below end up usable.
        // If the table type is NULL outside a new round, no branch matches and the whole hand
        // stays disabled.
        foreach (var card in playerCards)
            card.Value.setCanUse(false);

        // At the start of a round anything may be led, so the whole hand is enabled.
        if (isNewRound)
        {
            foreach (var card in playerCards)
                card.Value.setCanUse(true);
        }
        else if (cardType == BaiCaoCardType.SINGLE)
        {
            foreach (var card in playerCards)
            {
                // A single is beaten by any higher value, or by the same value with a higher Type.
                // For example, against a 9 of Type 1, a 9 of Type 2 and any 10 are enabled.
                if( (card.Value.Value > listCardPlaying[0].Value) || (card.Value.Value == listCardPlaying[0].Value && card.Value.Type > listCardPlaying[0].Type) )
                    card.Value.setCanUse(true);
            }

            // A single of value 15 can also be answered by a four-of-a-kind or by a three-pair
            // sequence, so those cards are enabled on top of the higher singles.
            if (listCardPlaying[0].Value == 15)
            {
                List<Card> listHintFourOfAKind = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card x in listHintFourOfAKind)
                    x.setCanUse(true);
                showPairSequence(playerCards.Values.ToList(), 3);
            }
        }
        else if (cardType == BaiCaoCardType.PAIR)
        {
            // The LINQ sort builds a new list, so the caller's list keeps its order. Its last
            // element is the pair's highest card, which GetAllPairHint uses as the card to beat.
            listCardPlaying = (from x in listCardPlaying orderby x.Value, x.Type select x).ToList();

            List<Card> listHintPair = GetAllPairHint(playerCards.Values.ToList(), listCardPlaying.Count, listCardPlaying[listCardPlaying.Count - 1]);
            foreach (Card x in listHintPair)
                x.setCanUse(true);

            // Against a pair of 15, the cards of any four-of-a-kind and of any four-pair sequence
            // are enabled as well.
            if (listCardPlaying[0].Value == 15)
            {
                List<Card> listHintFourOfAKind = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card x in listHintFourOfAKind)
                    x.setCanUse(true);

                listCardPlaying = (from x in listCardPlaying orderby x.Value, x.Type select x).ToList();

                // SelectMany flattens every four-pair sequence found in the hand into one list of
                // cards to enable.
                List<Card> listHintPair4 = GetAllPairSequence(playerCards.Values.ToList(), 4).SelectMany(x => x).ToList();
                foreach (Card x in listHintPair4)
                    x.setCanUse(true);
            }
        }
        else if (cardType == BaiCaoCardType.THREE_PAIR_SEQUENCE || cardType == BaiCaoCardType.FOUR_PAIR_SEQUENCE)
        {
            // Every pair sequence of the same length in the hand is enabled as found by
            // showPairSequence; its rank is not compared with the table's sequence here. Eight
            // table cards give length 4.
            showPairSequence(playerCards.Values.ToList(), listCardPlaying.Count / 2);
            // A three-pair sequence can also be answered by any four-of-a-kind in the hand.
            if (cardType == BaiCaoCardType.THREE_PAIR_SEQUENCE)
            {
                listCardPlaying = (from x in listCardPlaying orderby x.Value, x.Type select x).ToList();

                List<Card> listHintPair4 = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card x in listHintPair4)
                    x.setCanUse(true);
            }
        }
        else if (cardType == BaiCaoCardType.THREE_OF_A_KIND || cardType == BaiCaoCardType.FOUR_OF_A_KIND)
        {
            // numPairSequence receives the set size, 3 or 4, so GetAllPairHint looks for values
            // held at least that many times whose best card beats the table's top card.
            listCardPlaying = (from x in listCardPlaying orderby x.Value, x.Type select x).ToList();

            List<Card> listHintPair = GetAllPairHint(playerCards.Values.ToList(), listCardPlaying.Count, listCardPlaying[listCardPlaying.Count - 1]);
            foreach (Card x in listHintPair)
                x.setCanUse(true);

            // A four-of-a-kind can also be answered by a four-pair sequence.
            if (cardType == BaiCaoCardType.FOUR_OF_A_KIND)
            {
                List<Card> listHintPair4 = GetAllPairSequence(playerCards.Values.ToList(), 4).SelectMany(x => x).ToList();
                foreach (Card x in listHintPair4)
                    x.setCanUse(true);
            }
        }
        else if (cardType == BaiCaoCardType.STRAIGHT)
        {
            listCardPlaying = (from x in listCardPlaying orderby x.Value, x.Type select x).ToList();

            // After the sort, cardMax is the highest card of the table straight.
            Card cardMax = listCardPlaying[listCardPlaying.Count - 1];
            // Candidate straights have the same length as the table straight. Each is built in
            // ascending value, so index straightLeng - 1 holds its top card.
            var lisSraightHint = GetAllStraight(playerCards.Values.ToList(), listCardPlaying.Count);
            int straightLeng = listCardPlaying.Count;
            for (int j = 0; j < lisSraightHint.Count; j++)
            {
                Debug.LogWarning("max straight card: " + lisSraightHint[j][straightLeng - 1].Value + "   " + lisSraightHint[j][straightLeng - 1].Type);
                // A candidate is enabled when its top card has a higher value, or the same value
                // and a higher Type. For example 6,7,8 beats 5,6,7, and so does a 5,6,7 whose 7
                // has a higher Type.
                if (lisSraightHint[j][straightLeng - 1].Value > cardMax.Value || (lisSraightHint[j][straightLeng - 1].Value >= cardMax.Value &&
                                                                                  lisSraightHint[j][straightLeng - 1].Type > cardMax.Type))
                {
                    for (int i = 0; i < straightLeng; i++)
                    {
                        lisSraightHint[j][i].setCanUse(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enables every card of every run of sequenceLeng consecutive pairs that GetAllPairSequence
    /// finds in the hand.
    /// </summary>
    private static void showPairSequence(List<Card> playerCard, int sequenceLeng)
    {
        var lisPairSeqHint = GetAllPairSequence(playerCard, sequenceLeng);

        for (int j = 0; j < lisPairSeqHint.Count; j++)
        {
            for (int i = 0; i < lisPairSeqHint[j].Count; i++)
            {
                lisPairSeqHint[j][i].setCanUse(true);
            }
        }
    }

    /// <summary>
    /// Scans values 3 to 14 and returns every card of each value held four or more times; value 15
    /// is never scanned.
    /// </summary>
    private static List<Card> GetAllFourOfAKindHint(List<Card> playerCard)
    {
        List<Card> listCardHint = new List<Card>();
        for (int i = 3; i < 15; i++)
        {
            List<Card> lisCardValue = playerCard.Where(x => x.Value == i).ToList();
            if (lisCardValue.Count >= 4)
            {
                for (int j = 0; j < lisCardValue.Count; j++)
                {
                    listCardHint.Add(lisCardValue[j]);
                }
            }
        }
        return listCardHint;
    }

    /// <summary>
    /// Scans values from cardMax.Value up to 15 and returns all cards of each value held at least
    /// numPairSequence times whose highest-Type card beats cardMax. For a table pair of 9s topped
    /// by Type 2: 9s of Types 0 and 3 qualify, 9s of Types 0 and 1 do not, and any pair of 10s
    /// does.
    /// </summary>
    private static List<Card> GetAllPairHint(List<Card> playerCard, int numPairSequence, Card cardMax)
    {
        List<Card> listCardHint = new List<Card>();
        for (int i = cardMax.Value; i < 16; i++)
        {
            // All cards here share value i, so the ordering is effectively by Type and puts the
            // strongest card last.
            List<Card> lisCardValue = (playerCard.Where(x => x.Value == i).OrderBy(x => x.Value).ThenBy(x=> (int)x.Type)).ToList();
            if (lisCardValue.Count >= numPairSequence)
            {
                if (lisCardValue[lisCardValue.Count - 1].Value > cardMax.Value || (lisCardValue[lisCardValue.Count - 1].Value == cardMax.Value &&
                                                                                   lisCardValue[lisCardValue.Count - 1].Type > cardMax.Type))
                {
                    for (int j = 0; j < lisCardValue.Count; j++)
                    {
                        listCardHint.Add(lisCardValue[j]);
                    }
                }
            }
        }
        return listCardHint;
    }

    //check card on ability send card to server
    public static bool CheckSendAbility(Dictionary<int, Card> playerCards, List<Card> cardsBefore, List<Card> cardsAfter, bool isNewRound, bool isFirstGame)
    {
        // Both classifications may sort their lists in place, and the sorts further down change
        // them as well.
        BaiCaoCardType cardTypeBefore = BaiCaoUtilities.GetCardType(cardsBefore);
        BaiCaoCardType cardTypeAfter = BaiCaoUtilities.GetCardType(cardsAfter);

        // A new round has no previous set to beat, so only the validity of the new set and the
        // first-game rule matter.
        if (isNewRound)
        {
            if (isFirstGame && cardTypeAfter != BaiCaoCardType.NULL)
            {
                // Starting from the Id of the first selected card, the loop finds the key of the
                // hand's lowest card by Value, then Type. cardsAfter[0].Id must be a key of
                // playerCards, or the indexer throws KeyNotFoundException.
                int i_min = cardsAfter[0].Id;
                foreach (var card in playerCards)
                {
                    if (card.Value.Value == playerCards[i_min].Value)
                    {
                        if (card.Value.Type < playerCards[i_min].Type)
                            i_min = card.Key;
                    }
                    else if (card.Value.Value < playerCards[i_min].Value)
                        i_min = card.Key;
                }

                // After sorting, cardsAfter[0] is the selected set's lowest card. The first play
                // of the first game is accepted only if that card is the hand's lowest card,
                // compared with ==.
                SortCardsList(cardsAfter);
                if (cardTypeAfter != BaiCaoCardType.NULL)
                {
                    if (playerCards[i_min] == cardsAfter[0])
                        return true;
                }
                return false;
            }
            else
            {
                // In later rounds, any valid combination may lead.
                if (cardTypeAfter != BaiCaoCardType.NULL)
                    return true;
                return false;
            }
        }

        // A different type wins only in the cases listed below. Every other mismatch, including
        // any play made against a NULL type, reaches the final false.
        if (cardTypeBefore != cardTypeAfter)
        {
            if (cardTypeBefore == BaiCaoCardType.SINGLE)
            {
                // Only a single of value 15 may be beaten by another type, and then only by a
                // three-pair sequence, a four-of-a-kind or a four-pair sequence.
                if (cardsBefore[0].Value != 15)
                    return false;

                if (cardTypeAfter == BaiCaoCardType.THREE_PAIR_SEQUENCE
                    || cardTypeAfter == BaiCaoCardType.FOUR_OF_A_KIND
                    || cardTypeAfter == BaiCaoCardType.FOUR_PAIR_SEQUENCE)
                {
                    return true;
                }
            }
            else if (cardTypeBefore == BaiCaoCardType.PAIR)
            {
                // Checking cardsBefore[0] is enough because both cards of a pair share the value.
                // A pair of 15 yields only to a four-of-a-kind or a four-pair sequence.
                if (cardsBefore[0].Value != 15)
                    return false;

                if (cardTypeAfter == BaiCaoCardType.FOUR_OF_A_KIND || cardTypeAfter == BaiCaoCardType.FOUR_PAIR_SEQUENCE) 
                {
                    return true;
                }
            }
            else if (cardTypeBefore == BaiCaoCardType.THREE_PAIR_SEQUENCE)
            {
                // A three-pair sequence yields only to a four-of-a-kind or a four-pair sequence.
                if (cardTypeAfter == BaiCaoCardType.FOUR_OF_A_KIND
                    || cardTypeAfter == BaiCaoCardType.FOUR_PAIR_SEQUENCE)
                {
                    return true;
                }
            }
            else if (cardTypeBefore == BaiCaoCardType.FOUR_OF_A_KIND)
            {
                // A four-of-a-kind yields only to a four-pair sequence.
                if (cardTypeAfter == BaiCaoCardType.FOUR_PAIR_SEQUENCE)
                {
                    return true;
                }
            }
        }
        else    //to same card type
        {
            // Straights of different lengths never compare, so a four-card straight cannot follow
            // a three-card one. For the other non-NULL types, GetCardType fixes the size.
            if (cardTypeBefore == BaiCaoCardType.STRAIGHT && cardsBefore.Count != cardsAfter.Count)
                return false;

            SortCardsList(cardsBefore);
            SortCardsList(cardsAfter);

            // Only the highest cards decide: a higher value wins, and equal values are broken by
            // Type. For example, a pair of 7s topped by Type 1 is beaten by a pair of 7s topped by
            // Type 3, and 5,6,7 is beaten by 6,7,8.
            Card curTopSendCard = cardsBefore[cardsBefore.Count - 1];
            Card playedCard = cardsAfter[cardsAfter.Count - 1];

            if (curTopSendCard.Value < playedCard.Value)
                return true;
            else if (curTopSendCard.Value == playedCard.Value && curTopSendCard.Type < playedCard.Type)
                return true;
        }

        return false;
    }

    //get straight pair list of card
    public static List<List<Card>> GetAllPairSequence(List<Card> playerCard, int sequenceLeng)
    {
        // Tries each hand card as the value of the lowest pair. Cards that share a value yield
        // identical sequences, so the result can hold duplicates.
        List<List<Card>> listPairSeq = new List<List<Card>>();
        for (int i = 0; i < playerCard.Count; i++)
        {
            var listCards = getPairSequence(playerCard, playerCard[i], sequenceLeng);
            if (listCards != null)
            {
                listPairSeq.Add(listCards);
            }
        }

        return listPairSeq;
    }

    //support for function above
    private static List<Card> getPairSequence(List<Card> playerCard, Card minCard, int sequenceLeng)
    {
        List<Card> listPair = new List<Card>();
        // A value of 2 or less, or of 15 or more, cannot start a sequence.
        if (minCard.Value <= 2 || minCard.Value >= 15)
            return null;

        int curPairValue = minCard.Value;
        for (int i = 0; i < sequenceLeng; i++)
        {
            List<Card> lisCardValue = playerCard.Where(x => x.Value == curPairValue).ToList();
            // Takes the first two cards of the current value in hand order, so minCard itself may
            // be left out, and so are extra copies. The loop stops at the first value with fewer
            // than two cards, or at 15.
            if (lisCardValue.Count >= 2 && curPairValue < 15)
            {
                for (int j = 0; j < 2; j++)
                {
                    listPair.Add(lisCardValue[j]);
                }
                curPairValue = curPairValue + 1;
            }
            else
            {
                break;
            }
        }

        // Only a complete run of sequenceLeng pairs is returned. A hand of 5,5,6,6,6,7,7 started
        // from a 5 gives 5,5,6,6,7,7 for length 3, and null for length 4 because there are no 8s.
        if (listPair.Count / 2 == sequenceLeng)
        {
            return listPair;
        }

        return null;
    }

    //get list of card on straight
    public static List<List<Card>> GetAllStraight(List<Card> playerCard, int straightLeng)
    {
        // Each hand card is tried as the lowest card of a straight, and every combination
        // getStraight builds from it is appended, so results are grouped by starting card.
        List<List<Card>> lisSequeces = new List<List<Card>>();
        for (int i = 0; i < playerCard.Count; i++)
        {
            var listCards = getStraight(playerCard, playerCard[i], straightLeng);
            if (listCards != null)
            {
                for (int j = 0; j < listCards.Count; j++)
                {
                    lisSequeces.Add(listCards[j]);
                }
            }
        }

        return lisSequeces;
    }

    //support for function above
    private static List<List<Card>> getStraight(List<Card> playerCard, Card minCard, int straightLeng)
    {
        // listCheck maps position j of the straight to all hand cards of value minCard.Value + j;
        // position 0 holds only minCard.
        Dictionary<int, List<Card>> listCheck = new Dictionary<int, List<Card>>();
        // Rejects starts of 2 or less and runs that would reach 15. With length 3, a start of 12
        // gives 12,13,14 and is allowed, while a start of 13 returns null.
        if (minCard.Value <= 2 || minCard.Value + straightLeng > 15)
            return null;

        int minCardValue = minCard.Value;
        List<Card> listMin = new List<Card>();
        listMin.Add(minCard);
        listCheck.Add(0, listMin);
        // Stops at the first missing value, which leaves listCheck short, so the count test below
        // returns null.
        for (int j = 1; j < straightLeng; j++)
        {
            minCardValue = minCardValue + 1;
            List<Card> lisCardValue = playerCard.Where(x => x.Value == minCardValue).ToList();
            if (lisCardValue.Count > 0)
            {
                listCheck.Add(j, lisCardValue);
            }
            else
                break;
        }

        if (listCheck.Count == straightLeng)
        {
            // listMaxCard holds a 1-based choice for each position, and each combination takes
            // listCheck[x][listMaxCard[x] - 1]. Every position starts at its last card; position 0
            // always starts at 1.
            List<int> listMaxCard = new List<int>();
            for (int b = 0; b < straightLeng; b++)
            {
                listMaxCard.Add(listCheck[b].Count);
            }

            List<List<Card>> listCard = new List<List<Card>>();
            List<Card> listValue; ;
            // index marks the position currently being stepped down. Positions to its right are
            // refilled to their full counts whenever it moves.
            int index = straightLeng - 1;
            // limitTime caps the output at 100 combinations for each starting card.
            int limitTime = 100;
            while (listMaxCard[0] > 0 && limitTime > 0)
            {
                limitTime--;
                listValue = new List<Card>();
                for (int x = 0; x < straightLeng; x++)
                {
                    int i = listMaxCard[x] - 1;
                    listValue.Add(listCheck[x][i]);
                }
                bool ok = false;
                // First tries to step down a position right of index that still has more than one
                // choice; when that position reaches 1, the positions after it are refilled.
                for (int y = straightLeng - 1; y > 0; y--)
                {
                    if (listMaxCard[y] > 1 && y > index)
                    {
                        listMaxCard[y] = listMaxCard[y] - 1;
                        ok = true;
                        if (listMaxCard[y] <= 1)
                        {
                            for (int x = y + 1; x < straightLeng; x++)
                            {
                                listMaxCard[x] = listCheck[x].Count;
                            }
                        }
                        break;
                    }
                }

                // When nothing right of index can step, index moves left to the nearest position
                // still above 1, which is decremented while every later position is refilled. If
                // no such position is left, listMaxCard[0] becomes 0 and the loop ends.
                if (!ok)
                {
                    for (int x = index; x > 0; x--)
                    {
                        if (listMaxCard[x] > 1)
                        {
                            index = x;
                            listMaxCard[index] = listMaxCard[index] - 1;
                            for (int y = index + 1; y < straightLeng; y++)
                            {
                                listMaxCard[y] = listCheck[y].Count;
                            }
                            ok = true;
                            break;
                        }
                    }
                    if (!ok)
                    {
                        listMaxCard[0] = 0;
                    }
                }
                // Trace for counts 1,2,2 (minCard, two cards of the next value, two of the value
                // after): the loop yields choices (1,2,2), (1,2,1), (1,1,2) and (1,1,1), then
                // stops.
                listCard.Add(listValue);
            }

            return listCard;
        }

        return null;
    }

    /// <summary>
    /// Sorts in place by ascending Value, with ties broken by Type's CompareTo. Callers that read
    /// the first or last element as the lowest or highest card depend on this order.
    /// </summary>
    public static void SortCardsList(List<Card> cards)
    {
        cards.Sort((Card x, Card y) =>
        {
            if (x.Value == y.Value)
                return x.Type.CompareTo(y.Type);
            return x.Value.CompareTo(y.Value);
        });
    }

    public static bool ContainFourPairInSequence(this List<Card> cards)
    {
        // Fewer than eight cards cannot hold four pairs.
        if (cards.Count < 8)
            return false;

        // listValuePair collects each value held at least twice, once per value. The first card of
        // a value marks its copies as checked, so they are skipped later.
        List<int> listValuePair = new List<int>();
        List<Card> checkedCard = new List<Card>();
        foreach (Card callCard in cards)
        {
            if (checkedCard.Contains(callCard))      //ignore
                continue;

            int numberEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s || checkedCard.Contains(s))
                    continue;

                if (callCard.Value == s.Value)
                {
                    checkedCard.Add(s);
                    numberEqual++;
                }
            }

            if (numberEqual >= 1)
                listValuePair.Add(callCard.Value);

            checkedCard.Add(callCard);
        }

        // Needs four such values, and then some value v with v+1, v+2 and v+3 also paired. Pairs
        // of 5, 6, 7 and 8 give true; pairs of 5, 6, 7 and 9 give false.
        if (listValuePair.Count < 4)
            return false;

        else
        {
            foreach (int value in listValuePair)
            {
                if (listValuePair.Contains(value + 1) && listValuePair.Contains(value + 1 + 1) && listValuePair.Contains(value + 1 + 1 + 1))
                    return true;
            }
        }

        return false;
    }

    public static bool ContainFourOfAKind(List<Card> cards)
    {
        // True when some card has exactly three other cards of its value.
        foreach (Card callCard in cards)
        {
            int numOfEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                {
                    numOfEqual++;
                }
            }

            if (numOfEqual == 3)
                return true;
        }

        return false;
    }

    public static bool ContainThreePairInSequence(List<Card> cards)
    {
        // Uses the same value collection as ContainFourPairInSequence, here needing three
        // consecutive paired values, such as 9, 10 and 11.
        if (cards.Count < 6)
            return false;

        List<int> listValuePair = new List<int>();
        List<Card> checkedCard = new List<Card>();
        foreach (Card callCard in cards)
        {
            if (checkedCard.Contains(callCard))      //ignore
                continue;

            int numberEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s || checkedCard.Contains(s))
                    continue;

                if (callCard.Value == s.Value)
                {
                    checkedCard.Add(s);
                    numberEqual++;
                }
            }

            if (numberEqual >= 1)
                listValuePair.Add(callCard.Value);

            checkedCard.Add(callCard);
        }
        if (listValuePair.Count < 3)
            return false;

        else
        {
            foreach (int value in listValuePair)
            {
                if (listValuePair.Contains(value + 1) && listValuePair.Contains(value + 1 + 1))
                    return true;
            }
        }

        return false;
    }

    public static bool ContainStraight(List<Card> cards)
    {
        foreach (Card callCard in cards)
        {
            // Cards of value 15 never start a run, and the check below keeps them from extending
            // one.
            if (callCard.Value == 15)
                continue;

            int numOfStraight = 0;
            Card maxCard = callCard;
            // Walks the hand in ascending value and extends the run whenever the next value is
            // exactly one above the last card taken; repeated values are skipped instead of
            // breaking the run. From the 4 in 4,5,5,6, the chain takes one 5 and the 6, which is
            // two steps and so three consecutive values.
            foreach (Card s in cards.OrderBy(x => x.Value))
            {

                if (callCard == s)
                    continue;

                if (maxCard.Value + 1 == s.Value && s.Value != 15)
                {
                    numOfStraight++;
                    maxCard = s;
                }
                else
                    continue;
            }

            if (numOfStraight >= 2)
                return true;
        }

        return false;
    }

    public static bool ContainThreeOfAKind(List<Card> cards)
    {
        // True when some value appears three or more times.
        foreach (Card callCard in cards)
        {
            int numOfEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                {
                    numOfEqual++;
                }
            }

            if (numOfEqual >= 2)
                return true;
        }

        return false;
    }

    public static bool ContainPair(List<Card> cards)
    {
        // True as soon as any value appears at least twice.
        foreach (Card callCard in cards)
        {
            int numOfEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                {
                    numOfEqual++;
                }
            }

            if (numOfEqual >= 1)
                return true;
        }

        return false;
    }

    public static List<Card> FindFourOfAKind(List<Card> cards)
    {
        List<Card> result = new List<Card>();
        List<int> listValue = new List<int>();
        // Records each value for which a card has exactly three matches (added once per such
        // card), then returns every card of those values in hand order.
        foreach (Card callCard in cards)
        {
            int numOfEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                {
                    numOfEqual++;
                }
            }

            if (numOfEqual == 3)
                listValue.Add(callCard.Value);
        }

        foreach (Card callCard in cards)
        {
            if(listValue.Contains(callCard.Value))
                result.Add(callCard);
        }

        return result;
    }

    //with a[i] < a[i + 1] < a[i + 2]
    public static List<Card> FindThreePairInSequence(List<Card> cards)
    {
        // listValuePair is built as in ContainThreePairInSequence, with one entry per value held
        // at least twice.
        List<Card> result = new List<Card>();
        List<int> listValuePair = new List<int>();
        List<Card> checkedCard = new List<Card>();
        foreach (Card callCard in cards)
        {
            if (checkedCard.Contains(callCard))      //ignore
                continue;

            int numberEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s || checkedCard.Contains(s))
                    continue;

                if (callCard.Value == s.Value)
                {
                    checkedCard.Add(s);
                    numberEqual++;
                }
            }

            if (numberEqual >= 1)
                listValuePair.Add(callCard.Value);

            checkedCard.Add(callCard);
        }

        List<int> listValue = new List<int>();
        // Each paired value that starts three consecutive paired values adds the whole run to
        // listValue, and values already added are skipped as starts. With pairs of 5, 6, 7 and 8
        // listed in that order, only 5, 6 and 7 are chosen.
        foreach (int value in listValuePair)
        {
            if (listValue.Contains(value))
                continue;

            if (listValuePair.Contains(value + 1) && listValuePair.Contains(value + 1 + 1))
            {
                listValue.Add(value);
                listValue.Add(value + 1);
                listValue.Add(value + 1 + 1);
            }
        }

        // Keeps at most two cards of each chosen value, in hand order, because num counts the
        // cards of that value already kept. For example, 5,5,5,6,6,7,7 gives 5,5,6,6,7,7, and the
        // third 5 is dropped.
        foreach (Card callCard in cards)
        {
            int num = 0;
            foreach (Card s in result)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                    num++;
            }

            if (listValue.Contains(callCard.Value) && num < 2)
                result.Add(callCard);
        }

        return result;
    }

    //with a[i] < a[i + 1] < a[i + 2] < a[i + 3]
    public static List<Card> FindFourPairInSequence(List<Card> cards)
    {
        // Follows the same steps as FindThreePairInSequence with runs of four consecutive paired
        // values, again keeping two cards of each value.
        List<Card> result = new List<Card>();
        List<int> listValuePair = new List<int>();
        List<Card> checkedCard = new List<Card>();
        foreach (Card callCard in cards)
        {
            if (checkedCard.Contains(callCard))      //ignore
                continue;

            int numberEqual = 0;
            foreach (Card s in cards)
            {
                if (callCard == s || checkedCard.Contains(s))
                    continue;

                if (callCard.Value == s.Value)
                {
                    checkedCard.Add(s);
                    numberEqual++;
                }
            }

            if (numberEqual >= 1)
                listValuePair.Add(callCard.Value);

            checkedCard.Add(callCard);
        }

        List<int> listValue = new List<int>();
        foreach (int value in listValuePair)
        {
            if (listValue.Contains(value))
                continue;

            if (listValuePair.Contains(value + 1) && listValuePair.Contains(value + 1 + 1) && listValuePair.Contains(value + 1 + 1 + 1))
            {
                listValue.Add(value);
                listValue.Add(value + 1);
                listValue.Add(value + 1 + 1);
                listValue.Add(value + 1 + 1 + 1);
            }
        }

        foreach (Card callCard in cards)
        {
            int num = 0;
            foreach (Card s in result)
            {
                if (callCard == s)
                    continue;

                if (callCard.Value == s.Value)
                    num++;
            }

            if (listValue.Contains(callCard.Value) && num < 2)
                result.Add(callCard);
        }

        return result;
    }

    public static List<Card> FindTwo(List<Card> cards)
    {
        // Returns every card of value 15, in hand order.
        List<Card> result = new List<Card>();
        foreach (Card callCard in cards)
        {
            if (callCard.Value == 15)
                result.Add(callCard);
        }

        return result;
    }
}
