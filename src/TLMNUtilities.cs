/*
 * Card-rule helpers that classify a set of cards by size and value pattern, decide whether a new
 * play may follow the previous one, and mark which cards in a hand may be played. GetCardType
 * underlies both showHintCard and CheckSendAbility, which compare plays by their highest card,
 * first by Value and then by Type. Hints are shown through setCanUse: every hand card is cleared
 * first, and the GetAll* search helpers then pick out pairs, pair sequences, straights and groups
 * of four. Several checks call SortCardsList, which reorders the caller's own list in place. The
 * Contain* and Find* methods stand alone and scan a whole hand for combinations.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static class TLMNUtilities
{
    /// <summary>
    /// Classifies a set by size and pattern; null, empty, and any size or shape without a matching
    /// pattern give NULL.
    /// </summary>
    public static TLMNCardType GetCardType(List<Card> cards)
    {
        if (cards == null)
        {
            return TLMNCardType.NULL;
        }

        // Straights are tested before the size switch, so 5,6,7 is STRAIGHT rather than falling to
        // the three-card case, and any list of three or more is sorted in place here by
        // IsStraight.
        if (cards.Count >= 3 && TLMNUtilities.IsStraight(cards))
        {
            return TLMNCardType.STRAIGHT;
        }

        switch (cards.Count)
        {
            case 0:
                return TLMNCardType.NULL;
            case 1:
                return TLMNCardType.SINGLE;
            case 2:

                if (TLMNUtilities.IsPair(cards))
                {
                    return TLMNCardType.PAIR;
                }

                break;
            case 3:

                if (TLMNUtilities.IsThreeOfAKind(cards))
                {
                    return TLMNCardType.THREE_OF_A_KIND;
                }

                if (TLMNUtilities.IsStraight(cards))
                {
                    return TLMNCardType.STRAIGHT;
                }

                break;
            case 4:

                if (TLMNUtilities.IsFourOfAKind(cards))
                {
                    return TLMNCardType.FOUR_OF_A_KIND;
                }

                if (TLMNUtilities.IsStraight(cards))
                {
                    return TLMNCardType.STRAIGHT;
                }

                break;
            case 6:

                if (TLMNUtilities.IsThreePairSequence(cards))
                {
                    return TLMNCardType.THREE_PAIR_SEQUENCE;
                }

                if (TLMNUtilities.IsStraight(cards))
                {
                    return TLMNCardType.STRAIGHT;
                }

                break;
            case 8:

                if (TLMNUtilities.IsFourPairSequence(cards))
                {
                    return TLMNCardType.FOUR_PAIR_SEQUENCE;
                }

                break;
        }

        return TLMNCardType.NULL;
    }

    /// <summary>
    /// True for exactly two cards of equal Value, whatever their Type.
    /// </summary>
    public static bool IsPair(List<Card> cards)
    {
        if (cards.Count != 2)
        {
            return false;
        }

        if (cards[0].Value == cards[1].Value)
        {
            return true;
        }

        return false;
    }

    public static bool IsThreeOfAKind(List<Card> cards)
    {
        if (cards.Count != 3)
        {
            return false;
        }

        if (cards[0].Value == cards[1].Value && cards[1].Value == cards[2].Value)
        {
            return true;
        }

        return false;
    }

    public static bool IsFourOfAKind(List<Card> cards)
    {
        if (cards.Count != 4)
        {
            return false;
        }

        if (cards[0].Value == cards[1].Value && cards[1].Value == cards[2].Value && cards[2].Value == cards[3].Value)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sorts the caller's list in place by Value then Type, then requires each card to be exactly
    /// one above the previous one: 3,4,5 passes, while 3,4,4,5 fails on the repeated 4.
    /// </summary>
    public static bool IsStraight(List<Card> cards)
    {
        if (cards.Count < 3)
        {
            return false;
        }

        TLMNUtilities.SortCardsList(cards);

        // After sorting the highest card is last, so this single check keeps any value above 14
        // out of a straight: 13,14,15 fails here.
        if (cards[cards.Count - 1].Value > 14)
        {
            return false;
        }

        Card pre = cards[0];

        for (int i = 1; i < cards.Count; ++i)
        {
            if (pre.Value + 1 == cards[i].Value)
            {
                pre = cards[i];
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// After sorting, positions 0, 2 and 4 must step up by one with the top card at most 14, and
    /// each even position must match its neighbour, as in 3,3,4,4,5,5.
    /// </summary>
    public static bool IsThreePairSequence(List<Card> cards)
    {
        if (cards.Count != 6)
        {
            return false;
        }

        TLMNUtilities.SortCardsList(cards);

        if (cards[0].Value + 1 != cards[2].Value || cards[2].Value + 1 != cards[4].Value || cards[5].Value > 14)
        {
            return false;
        }

        for (int i = 0; i < 6; i += 2)
        {
            if (cards[i].Value != cards[i + 1].Value)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same test as IsThreePairSequence stretched to four adjacent pairs, such as 6,6,7,7,8,8,9,9.
    /// </summary>
    public static bool IsFourPairSequence(List<Card> cards)
    {
        if (cards.Count != 8)
        {
            return false;
        }

        TLMNUtilities.SortCardsList(cards);

        if (cards[0].Value + 1 != cards[2].Value || cards[2].Value + 1 != cards[4].Value || cards[4].Value + 1 != cards[6].Value || cards[7].Value > 14)
        {
            return false;
        }

        for (int i = 0; i < 8; i += 2)
        {
            if (cards[i].Value != cards[i + 1].Value)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Marks each hand card usable or not as an answer to listCardPlaying. A new round enables
    /// every card; otherwise only cards that can form a following play are enabled. A NULL type,
    /// including a null listCardPlaying outside a new round, leaves every card disabled.
    /// </summary>
    public static void showHintCard(Dictionary<int, Card> playerCards, List<Card> listCardPlaying, bool isNewRound)
    {
        TLMNCardType type = GetCardType(listCardPlaying);
        foreach (KeyValuePair<int, Card> element in playerCards)
        {
            element.Value.setCanUse(false);
        }
        if (isNewRound)
        {
            foreach (KeyValuePair<int, Card> element in playerCards)
            {
                element.Value.setCanUse(true);
            }
            return;
        }
            
        if (type == TLMNCardType.SINGLE)
        {
            foreach (KeyValuePair<int, Card> element in playerCards)
            {
                // A single is beaten by a higher Value, or by the same Value with a higher Type:
                // against a 9 of Type 1, any 10 qualifies, and so does a 9 of Type 2.
                if (element.Value.Value > listCardPlaying[0].Value || (element.Value.Value == listCardPlaying[0].Value && element.Value.Type > listCardPlaying[0].Type))
                {
                    element.Value.setCanUse(true);
                }
            }

            // A single of value 15 can also be answered by any group of four and by any three-pair
            // sequence, matching what CheckSendAbility accepts.
            if (listCardPlaying[0].Value == 15)
            {
                List<Card> leftCards = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card element in leftCards)
                {
                    element.setCanUse(true);
                }
                showPairSequence(playerCards.Values.ToList(), 3);
            }
        }
        else if (type == TLMNCardType.PAIR)
        {
            // Sorting puts the strongest played card last; that card is the one GetAllPairHint
            // must beat.
            listCardPlaying = listCardPlaying.OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
            List<Card> leftCards = GetAllPairHint(playerCards.Values.ToList(), listCardPlaying.Count, listCardPlaying[listCardPlaying.Count - 1]);
            foreach (Card element in leftCards)
            {
                element.setCanUse(true);
            }
            // A pair of value 15 can also be answered by a group of four or by a four-pair
            // sequence.
            if (listCardPlaying[0].Value == 15)
            {
                List<Card> checkleftCards = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card element in checkleftCards)
                {
                    element.setCanUse(true);
                }
                listCardPlaying = listCardPlaying.OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
                leftCards = GetAllPairSequence(playerCards.Values.ToList(), 4).SelectMany(x => x).ToList();
                foreach (Card element in leftCards)
                {
                    element.setCanUse(true);
                }
            }
        }
        else if (type == TLMNCardType.THREE_PAIR_SEQUENCE || type == TLMNCardType.FOUR_PAIR_SEQUENCE)
        {
            // Enables every pair sequence in the hand of the same length as the one played (6
            // cards give 3, 8 give 4); their rank is not compared with the played sequence here.
            showPairSequence(playerCards.Values.ToList(), listCardPlaying.Count / 2);
            // A three-pair sequence can also be answered by a group of four, as CheckSendAbility
            // allows.
            if (type == TLMNCardType.THREE_PAIR_SEQUENCE)
            {
                listCardPlaying = listCardPlaying.OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
                List<Card> leftCards = GetAllFourOfAKindHint(playerCards.Values.ToList());
                foreach (Card element in leftCards)
                {
                    element.setCanUse(true);
                }
            }
                
        }
        else if (type == TLMNCardType.THREE_OF_A_KIND || type == TLMNCardType.FOUR_OF_A_KIND)
        {
            listCardPlaying = listCardPlaying.OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
            // The size of the played set (3 or 4) is the minimum group size GetAllPairHint looks
            // for, and its last card is the one to beat.
            List<Card> leftCards = GetAllPairHint(playerCards.Values.ToList(), listCardPlaying.Count, listCardPlaying[listCardPlaying.Count - 1]);
            foreach (Card element in leftCards)
            {
                element.setCanUse(true);
            }
            // A group of four can also be answered by any four-pair sequence.
            if (type == TLMNCardType.FOUR_OF_A_KIND)
            {
                List<Card> checkleftCards = GetAllPairSequence(playerCards.Values.ToList(), 4).SelectMany(x => x).ToList();
                foreach (Card element in checkleftCards)
                {
                    element.setCanUse(true);
                }
            }
                
        }
        else if (type == TLMNCardType.STRAIGHT)
        {
            listCardPlaying = listCardPlaying.OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
            Card maxCard = listCardPlaying[listCardPlaying.Count - 1];
            // Straights of the same length are gathered from the hand; each is enabled when its
            // top card beats maxCard on Value, or on Type when the Values are equal.
            List<List<Card>> lstStraight = GetAllStraight(playerCards.Values.ToList(), listCardPlaying.Count);
            int lenS=listCardPlaying.Count;
            for(int i=0;i<lstStraight.Count;i++)
            {
                // Logs the top card of every candidate straight as a warning.
                Debug.LogWarning("max straight card: "+(lstStraight[i][lenS-1].Value).ToString()+"   "+(lstStraight[i][lenS - 1].Type).ToString());
                if (lstStraight[i][lenS - 1].Value > maxCard.Value || (lstStraight[i][lenS - 1].Value >= maxCard.Value && lstStraight[i][lenS - 1].Type > maxCard.Type))
                {
                    for (int j=0;j< lenS;j++)
                    {
                        lstStraight[i][j].setCanUse(true);
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Enables every card of every pair sequence of the given length found in the hand.
    /// </summary>
    private static void showPairSequence(List<Card> playerCard, int sequenceLeng)
    {
        List<List<Card>> lstSequence = GetAllPairSequence(playerCard, sequenceLeng);
        for (int j = 0; j < lstSequence.Count; j++)
        {
            for (int k = 0; k < lstSequence[j].Count; k++)
            {
                lstSequence[j][k].setCanUse(true);
            }
        }
    }

    /// <summary>
    /// Collects every card of each value from 3 to 14 held four or more times; value 15 is not
    /// scanned. A hand with four 8s and two 9s returns just the four 8s.
    /// </summary>
    private static List<Card> GetAllFourOfAKindHint(List<Card> playerCard)
    {
        List<Card> lstHint = new List<Card>();
        for (int i = 3; i < 15; i++)
        {
            List<Card> lstFOf = playerCard.Where(x => x.Value == i).ToList();
            if (lstFOf.Count >= 4)
            {
                for (int j = 0; j < lstFOf.Count; j++)
                {
                    lstHint.Add(lstFOf[j]);
                }
            }
        }
        return lstHint;
    }

    /// <summary>
    /// Scans values from cardMax.Value up to 15. For each value held at least numPairSequence
    /// times, it takes the whole group when the group's highest-Type card beats cardMax. Against a
    /// pair topped by a 7 of Type 2, holding 7s of Types 0 and 3 qualifies because 3 &gt; 2, and
    /// both 7s are returned. A large enough group of 8s always qualifies.
    /// </summary>
    private static List<Card> GetAllPairHint(List<Card> playerCard, int numPairSequence, Card cardMax)
    {
        List<Card> listHint = new List<Card>();
        for (int i = cardMax.Value; i < 16; i++)
        {
            // All cards here share one Value, so the ordering is in effect by Type and the last
            // card is the group's strongest.
            List<Card> polist = playerCard.Where(x => x.Value == i).OrderBy(x => x.Value).ThenBy(x => (int)x.Type).ToList();
            if (polist.Count >= numPairSequence)
            {
                if (polist[polist.Count - 1].Value > cardMax.Value || (polist[polist.Count - 1].Value == cardMax.Value && polist[polist.Count - 1].Type > cardMax.Type))
                {
                    for (int j = 0; j < polist.Count; j++)
                    {
                        listHint.Add(polist[j]);
                    }
                }
            }
        }
        return listHint;
    }

    /// <summary>
    /// Decides whether cardsAfter may be played over cardsBefore. The sorting steps reorder the
    /// callers' lists in place. In a new round any cardsAfter classified as NULL is refused.
    /// </summary>
    public static bool CheckSendAbility(Dictionary<int, Card> playerCards, List<Card> cardsBefore, List<Card> cardsAfter, bool isNewRound, bool isFirstGame)
    {
        TLMNCardType typeBefore = TLMNUtilities.GetCardType(cardsBefore);
        TLMNCardType typeAfter = TLMNUtilities.GetCardType(cardsAfter);

        if (isNewRound)
        {
            // In the first game's opening play the set must contain the hand's lowest card (lowest
            // Value, then lowest Type) as its own lowest card. playerCards must hold cardsAfter[0]
            // under its Id, or the indexer throws KeyNotFoundException.
            if (isFirstGame && typeAfter != TLMNCardType.NULL)
            {
                // The search starts from the first played card and walks the whole hand, switching
                // to any card with a lower Value, or with an equal Value and a lower Type.
                int minCardId = cardsAfter[0].Id;
                foreach (KeyValuePair<int, Card> element in playerCards)
                {
                    if (element.Value.Value == playerCards[minCardId].Value)
                    {
                        if (element.Value.Type < playerCards[minCardId].Type)
                        {
                            minCardId = element.Key;
                        }
                    }
                    else if (element.Value.Value < playerCards[minCardId].Value)
                    {
                        minCardId = element.Key;
                    }
                }

                SortCardsList(cardsAfter);

                // After sorting, cardsAfter[0] is the lowest card played, and it is compared with
                // the hand's lowest card using ==.
                if (typeAfter != TLMNCardType.NULL && playerCards[minCardId] == cardsAfter[0])
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (typeAfter != TLMNCardType.NULL)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // Different types may follow only in these cases. A single of value 15 loses to a
        // three-pair sequence, a group of four or a four-pair sequence. A pair of value 15 loses
        // to a group of four or a four-pair sequence. A three-pair sequence loses to a group of
        // four or a four-pair sequence. A group of four loses to a four-pair sequence. Every other
        // case reaches the final false.
        if (typeBefore != typeAfter)
        {
            if (typeBefore == TLMNCardType.SINGLE)
            {
                if (cardsBefore[0].Value != 15)
                {
                    return false;
                }
                else
                {
                    if (typeAfter == TLMNCardType.THREE_PAIR_SEQUENCE || typeAfter == TLMNCardType.FOUR_OF_A_KIND || typeAfter == TLMNCardType.FOUR_PAIR_SEQUENCE)
                    {
                        return true;
                    }
                }
            }
            else if (typeBefore == TLMNCardType.PAIR)
            {
                if (cardsBefore[0].Value != 15)
                {
                    return false;
                }
                else
                {
                    if (typeAfter == TLMNCardType.FOUR_OF_A_KIND || typeAfter == TLMNCardType.FOUR_PAIR_SEQUENCE)
                    {
                        return true;
                    }
                }
            }
            else if (typeBefore == TLMNCardType.THREE_PAIR_SEQUENCE)
            {
                if (typeAfter == TLMNCardType.FOUR_OF_A_KIND || typeAfter == TLMNCardType.FOUR_PAIR_SEQUENCE)
                {
                    return true;
                }
            }
            else if (typeBefore == TLMNCardType.FOUR_OF_A_KIND)
            {
                if (typeAfter == TLMNCardType.FOUR_PAIR_SEQUENCE)
                {
                    return true;
                }
            }

        }
        else
        {
            // For the same type, straights must also have the same length, and then the higher top
            // card wins.
            if (typeBefore == TLMNCardType.STRAIGHT)
            {
                if (cardsBefore.Count != cardsAfter.Count)
                {
                    return false;
                }
            }

            TLMNUtilities.SortCardsList(cardsBefore);
            TLMNUtilities.SortCardsList(cardsAfter);

            // After sorting the last card is the highest. A 5,6,7 topped by 7 loses to 6,7,8
            // because 7 < 8. Equal Values are settled by Type, and a tie on both returns false.
            Card card1 = cardsBefore[cardsBefore.Count - 1];
            Card card2 = cardsAfter[cardsAfter.Count - 1];

            if (card1.Value < card2.Value)
            {
                return true;
            }

            if (card1.Value == card2.Value && card1.Type < card2.Type)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Tries every hand card as the start of a run. getPairSequence ignores which card of a value
    /// it was given, so a hand with two 5s returns the same 5-started sequence twice.
    /// </summary>
    public static List<List<Card>> GetAllPairSequence(List<Card> playerCard, int sequenceLeng)
    {
        List<List<Card>> lstSequence = new List<List<Card>>();
        for (int i = 0; i < playerCard.Count; i++)
        {
            List <Card> seq = getPairSequence(playerCard, playerCard[i], sequenceLeng);
            if (seq != null)
            {
                lstSequence.Add(seq);
            }
        }
        return lstSequence;
    }

    /// <summary>
    /// Builds a run of sequenceLeng adjacent pairs from minCard's value, taking the first two cards
    /// of each value in hand order and stopping at value 15. With 4,4,5,5,6,6 and length 3, a start
    /// at 4 returns all six cards. A start at 5 stops after 6 with two pairs and returns null.
    /// </summary>
    private static List<Card> getPairSequence(List<Card> playerCard, Card minCard, int sequenceLeng)
    {
        List<Card> sequence = new List<Card>();
        if (minCard.Value <= 2 || minCard.Value >= 15)
        {
            return null;
        }
        int curPairValue = minCard.Value;
        for (int i = 0; i < sequenceLeng; i++)
        {
            List<Card> curPairList = playerCard.Where(x => x.Value == curPairValue).ToList();
            if (curPairList.Count >= 2 && curPairValue < 15)
            {
                for (int j = 0; j < 2; j++)
                {
                    sequence.Add(curPairList[j]);
                }
                curPairValue++;
            }
            else
            {
                break;
            }
        }
        if (sequence.Count / 2 == sequenceLeng)
            return sequence;
        return null;
    }

    /// <summary>
    /// Each starting card contributes its own straights, so two 5s used as starts give straights
    /// that differ in their first card.
    /// </summary>
    public static List<List<Card>> GetAllStraight(List<Card> playerCard, int straightLeng)
    {
        List<List<Card>> lstStraight = new List<List<Card>>();
        for (int i = 0; i < playerCard.Count; i++)
        {
            List<List<Card>> seq = getStraight(playerCard, playerCard[i], straightLeng);
            if (seq != null)
            {
                for(int j=0;j < seq.Count; j++)
                {
                    lstStraight.Add(seq[j]);
                }
                
            }
        }
        return lstStraight;
    }

    /// <summary>
    /// Position 0 holds only minCard, and each later position holds every hand card of the next
    /// value. A value missing from the hand breaks the loop, leaving fewer positions than
    /// straightLeng and a null result.
    /// </summary>
    private static List<List<Card>> getStraight(List<Card> playerCard, Card minCard, int straightLeng)
    {        
        Dictionary<int, List<Card>> seqList = new Dictionary<int, List<Card>>();

        // Rejects a start at value 2 or below, or one whose top card would pass 14: length 3 from
        // 12 ends at 14 and is allowed, but from 13 it is not.
        if (minCard.Value <= 2 || minCard.Value + straightLeng > 15)
        {
            return null;
        }

        int minCardValue = minCard.Value;

        List<Card> firstCard = new List<Card>();
        firstCard.Add(minCard);
        seqList.Add(0, firstCard);

        for (int i = 1; i < straightLeng; i++)
        {
            minCardValue++;           
            List<Card> curList = playerCard.Where(x => x.Value == minCardValue).ToList();
            if(curList.Count >0)
            {
                seqList.Add(i, curList);
                
            }
            else
            {
                break;
            }
        }
        if(seqList.Count == straightLeng)
        {
            // posList holds a 1-based pick index per position, starting at the last card of each
            // group.
            List<int> posList = new List<int>();
            for (int i = 0; i < straightLeng; i++)
            {
                posList.Add(seqList[i].Count);
            }
            List<List<Card>> straightList = new List<List<Card>>() ;
            List<Card> temp;
            // Picks advance like an odometer. Positions after changePos step down first, resetting
            // later positions to their group size; then changePos itself moves left. When no
            // position above 0 can step down, posList[0] is zeroed and the loop ends. maxLoop caps
            // the output at 100 straights per start card. With group sizes 1,2,1 this yields two
            // straights, one for each card of the middle value.
            int changePos = straightLeng - 1;
            int maxLoop = 100;
            while (posList[0] > 0 && maxLoop>0)
            {
                maxLoop--;
                temp = new List<Card>();
                for (int i = 0; i < straightLeng; i++)
                {
                    // Subtracting one turns the 1-based pick into a list index.
                    int pos = posList[i] - 1;
                    temp.Add(seqList[i][pos]);
                }
                bool isContinous = false;
                for(int i=straightLeng-1;i>changePos;i--)
                {
                    if(posList[i]>1)
                    {
                        posList[i] = posList[i] - 1;

                        isContinous = true;
                        if (posList[i] <= 1)
                        {
                            for (int j = i + 1; j < straightLeng; j++)
                            {
                                posList[j] = seqList[j].Count;
                            }
                        }
                        break;
                    }
                }
                if(!isContinous)
                {
                    for(int i= changePos;i>0;i--)
                    {
                        if (posList[i] > 1)
                        {
                            changePos = i;
                            posList[changePos] = posList[changePos] - 1;
                            for (int j = changePos + 1; j < straightLeng; j++)
                            {
                                posList[j] = seqList[j].Count;
                            }
                            isContinous = true;
                            break;
                        }                        
                    }
                    if (!isContinous)
                    {
                        posList[0] = 0;
                    }
                }
                straightList.Add(temp);
            }
            return straightList;
        }

        return null;
    }

    /// <summary>
    /// Sorts in place by Value and then by the integer of Type, so the highest card ends up last,
    /// as the classifiers and CheckSendAbility expect.
    /// </summary>
    public static void SortCardsList(List<Card> cards)
    {
        cards.Sort((x, y) =>
        {
            if (x.Value == y.Value)
            {
                return ((int)x.Type).CompareTo((int)y.Type);
            }

            return x.Value.CompareTo(y.Value);
        });
    }

    /// <summary>
    /// Extension method. It lists each value held at least twice, marking matched cards so that
    /// each value is listed once, then looks for four consecutive listed values. Unlike the
    /// pair-sequence builders, it does not exclude value 15.
    /// </summary>
    public static bool ContainFourPairInSequence(this List<Card> cards)
    {
        if (cards.Count < 8)
        {
            return false;
        }

        List<int> valueList = new List<int>();

        List<Card> duplicateCardList = new List<Card>();

        foreach (Card c1 in cards)
        {
            if (duplicateCardList.Contains(c1))
            {
                continue;
            }

            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2 || duplicateCardList.Contains(c2))
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    duplicateCardList.Add(c2);
                    ++count;
                }
            }

            // count is the number of other unmarked cards sharing c1's value, so a single match is
            // enough for a pair.
            if (count >= 1)
            {
                valueList.Add(c1.Value);
            }

            duplicateCardList.Add(c1);
        }

        if (valueList.Count < 4)
        {
            return false;
        }

        // Any listed value whose next three are also listed forms a run: paired 6,7,8,9 returns
        // true, while paired 6,7,8,10 does not.
        foreach (int i in valueList)
        {
            if (valueList.Contains(i + 1) && valueList.Contains(i + 2) && valueList.Contains(i + 3))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when some card has exactly three other cards of its value.
    /// </summary>
    public static bool ContainFourOfAKind(List<Card> cards)
    {
        foreach (Card c1 in cards)
        {
            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2)
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    ++count;
                }
            }

            if (count == 3)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same pairing scan as ContainFourPairInSequence but needs only three consecutive
    /// paired values.
    /// </summary>
    public static bool ContainThreePairInSequence(List<Card> cards)
    {
        if (cards.Count < 6)
        {
            return false;
        }

        List<int> valueList = new List<int>();

        List<Card> duplicateCardList = new List<Card>();

        foreach (Card c1 in cards)
        {
            if (duplicateCardList.Contains(c1))
            {
                continue;
            }

            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2 || duplicateCardList.Contains(c2))
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    duplicateCardList.Add(c2);
                    ++count;
                }
            }

            if (count >= 1)
            {
                valueList.Add(c1.Value);
            }

            duplicateCardList.Add(c1);
        }

        if (valueList.Count < 3)
        {
            return false;
        }

        foreach (int i in valueList)
        {
            if (valueList.Contains(i + 1) && valueList.Contains(i + 2))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// For each start not of value 15, walks the hand in ascending Value and chains each card
    /// exactly one above the last chained card, skipping value 15. Two links mean three consecutive
    /// values: with 4,5,6 and start 4, the 5 and then the 6 chain and count reaches 2. A repeated 5
    /// fails to chain because the chain already stands at 5.
    /// </summary>
    public static bool ContainStraight(List<Card> cards)
    {
        foreach (Card start in cards)
        {
            if (start.Value == 15)
            {
                continue;
            }

            int count = 0;

            Card pre = start;

            foreach (Card c in cards.OrderBy(x => x.Value))
            {
                if (start == c)
                {
                    continue;
                }

                if (pre.Value + 1 != c.Value || c.Value == 15)
                {
                    continue;
                }
                
                ++count;
                pre = c;
            }

            if (count >= 2)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when some card has at least two other cards of its value.
    /// </summary>
    public static bool ContainThreeOfAKind(List<Card> cards)
    {
        foreach (Card c1 in cards)
        {
            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2)
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    ++count;
                }
            }

            if (count >= 2)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True when some card has at least one other card of its value.
    /// </summary>
    public static bool ContainPair(List<Card> cards)
    {
        foreach (Card c1 in cards)
        {
            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2)
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    ++count;
                }
            }

            if (count >= 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Records each value whose cards have exactly three matches, then returns every hand card of
    /// those values in hand order.
    /// </summary>
    public static List<Card> FindFourOfAKind(List<Card> cards)
    {
        List<Card> result = new List<Card>();

        List<int> valueList = new List<int>();

        foreach (Card c1 in cards)
        {
            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2)
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    ++count;
                }
            }

            if (count == 3)
            {
                valueList.Add(c1.Value);
            }
        }

        foreach (Card c in cards)
        {
            if (valueList.Contains(c.Value))
            {
                result.Add(c);
            }
        }

        return result;
    }

    /// <summary>
    /// Lists paired values in the order they first appear in the hand. Scanning that list, it
    /// claims a run of three for each unclaimed value whose next two values are present. Paired
    /// 5,6,7,8 listed in that order claim only 5,6,7; 8 starts no run because 9 and 10 are absent.
    /// </summary>
    public static List<Card> FindThreePairInSequence(List<Card> cards)
    {
        List<Card> result = new List<Card>();

        List<int> valueList = new List<int>();

        List<Card> duplicateCardList = new List<Card>();

        foreach (Card c1 in cards)
        {
            if (duplicateCardList.Contains(c1))
            {
                continue;
            }

            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2 || duplicateCardList.Contains(c2))
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    duplicateCardList.Add(c2);
                    ++count;
                }
            }

            if (count >= 1)
            {
                valueList.Add(c1.Value);
            }

            duplicateCardList.Add(c1);
        }

        List<int> checkList = new List<int>();

        foreach (int i in valueList)
        {
            if (checkList.Contains(i))
            {
                continue;
            }

            if (valueList.Contains(i + 1) && valueList.Contains(i + 2))
            {
                checkList.Add(i);
                checkList.Add(i + 1);
                checkList.Add(i + 2);
            }
        }

        foreach (Card c in cards)
        {
            int count = 0;

            foreach (Card c1 in result)
            {
                if (c == c1)
                {
                    continue;
                }

                if (c.Value == c1.Value)
                {
                    ++count;
                }
            }

            // count is the number of cards already in result with c's value, so at most two cards
            // of each claimed value are taken, in hand order.
            if (checkList.Contains(c.Value) && count < 2)
            {
                result.Add(c);
            }
        }

        return result;
    }

    /// <summary>
    /// Works like FindThreePairInSequence but with runs of four consecutive paired values, again
    /// keeping at most two cards per value.
    /// </summary>
    public static List<Card> FindFourPairInSequence(List<Card> cards)
    {
        List<Card> result = new List<Card>();

        List<int> valueList = new List<int>();

        List<Card> duplicateCardList = new List<Card>();

        foreach (Card c1 in cards)
        {
            if (duplicateCardList.Contains(c1))
            {
                continue;
            }

            int count = 0;

            foreach (Card c2 in cards)
            {
                if (c1 == c2 || duplicateCardList.Contains(c2))
                {
                    continue;
                }

                if (c1.Value == c2.Value)
                {
                    duplicateCardList.Add(c2);
                    ++count;
                }
            }

            if (count >= 1)
            {
                valueList.Add(c1.Value);
            }

            duplicateCardList.Add(c1);
        }

        List<int> checkList = new List<int>();

        foreach (int i in valueList)
        {
            if (checkList.Contains(i))
            {
                continue;
            }

            if (valueList.Contains(i + 1) && valueList.Contains(i + 2) && valueList.Contains(i + 3))
            {
                checkList.Add(i);
                checkList.Add(i + 1);
                checkList.Add(i + 2);
                checkList.Add(i + 3);
            }
        }

        foreach (Card c in cards)
        {
            int count = 0;

            foreach (Card c1 in result)
            {
                if (c == c1)
                {
                    continue;
                }

                if (c.Value == c1.Value)
                {
                    ++count;
                }
            }

            if (checkList.Contains(c.Value) && count < 2)
            {
                result.Add(c);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns every card of value 15, in hand order.
    /// </summary>
    public static List<Card> FindTwo(List<Card> cards)
    {
        List<Card> twos = new List<Card>();

        foreach (Card c in cards)
        {
            if (c.Value == 15)
            {
                twos.Add(c);
            }
        }

        return twos;
    }
}
