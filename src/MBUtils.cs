/*
 * Ranks groups of cards and compares them. getTypeRow sorts a group by value and then suit, counts
 * its exact pairs, threes and fours, and maps those counts, or its straight and flush shape, to an
 * MBType. compare ranks two groups that way and, on equal rank, breaks the tie with a
 * rank-specific helper. getTypeImmediateWin tests a 13-card hand for MBTypeImmediate wins on a
 * sorted copy. Its split straight and flush checks instead read the hand as arranged, in positions
 * 0-4, 5-9 and 10-12. Value 14 also counts low in the 2-3-4-5 and 2-3 runs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MBUtils {

    /* ***** HÀM SO SÀNH 2 BÀI -  Xem 2 bài thuộc hàng nào & size của Hàng  ***** */
    #region Private

    public static MBType getTypeRow(List<BaseCardInfo> cards)
    {
         // Sorts the caller's list in place; every shape check below relies on ascending value
         // order.
         SortCardsList(cards);
        int pair = countPairNumber(cards);
        int three = countThreeOfAKindNumber(cards);
        int four = countFourOfAKindNumber(cards);

        // Nếu Không có Pair, Không có Three, và không có Four trong 5 lá, thì kiểm tra xem có là Sảnh, Thùng,
        //... hay Thùng Phá Sảnh Trên ko...
        if (pair == 0 && three == 0 && four == 0)
        {
            if (isStraightFlushUpper(cards))
            {
                return MBType.STRAIGHT_FLUSH_UPPER;
            }
                
            if (isStraightFlushLower(cards))
            {
                return MBType.STRAIGHT_FLUSH_LOWER;
            }
                
            if (isStraightFlush(cards))
            { 
                return MBType.STRAIGHT_FLUSH;
            }
                
            if (isStraight(cards))
            {
                return MBType.STRAIGHT;
            }
                
            if (isFlush(cards))
            {
                return MBType.FLUSH;
            }

            return MBType.HIGH_CARD;
        }

        // Nếu Số lượng Four = 1 ( 1 bộ - x 4 ) là : TỨ QUÝ
        if (four == 1)
        {
             return MBType.FOUR_OF_A_KIND;
        }
            

        // ------- 1 Pair & 1 Three (3 lá cùng Value)
        if (pair == 1 && three == 1)
        {
            return MBType.FULL_HOUSE;
        }
            
        // Nếu không có Pair để FULL HOUSE, có 1 Three là: SÁM CÔ
        if (three == 1)
        {
            return MBType.THREE_OF_A_KIND;
        }
            

        // 2 đôi
        if (pair == 2)
        {
           return MBType.TWO_PAIRS;
        }
            

        // 1 đôi
        if (pair == 1)
        {
            return MBType.PAIR;
        }
           

        // Không có đôi
        return MBType.HIGH_CARD;
    }

    #endregion

    //SO SÁNH BÀI ĐẶC BIỆT
    public static MBTypeImmediate getTypeThreeSpecial (List<BaseCardInfo> _handCards){
        if (isThreeStraight(_handCards)) return MBTypeImmediate.THREE_STRAIGHT;
        if (isThreeFlush(_handCards)) return MBTypeImmediate.THREE_FLUSH;
        return MBTypeImmediate.NULL;

    }

    public static MBTypeImmediate getTypeImmediateWin(List<BaseCardInfo> _handCards){
        // Sorts a copy, so the caller's hand keeps the arrangement that the split checks below
        // read from the original list.
        List<BaseCardInfo> _cards = new List<BaseCardInfo>();
        _cards.AddRange(_handCards);
        if (_cards.Count != 13) return MBTypeImmediate.NULL;

        SortCardsList(_cards);
        int pair = countPairNumber(_cards);
        int three = countThreeOfAKindNumber(_cards);
        int four = countFourOfAKindNumber(_cards);
        // 13 lá cùng 1 màu và liên tiếp
        if (isDragonRoyaleFlush(_cards)) return MBTypeImmediate.DRAGON_ROYALE_FLUSH;
        // Xem có 4 bộ 3 ko ?
        if (isFourThreeOfAKind(pair, three, four)) return MBTypeImmediate.FOUR_THREE_OF_A_KIND;
        // Cùng màu
        if (isSameColor(_cards)) return MBTypeImmediate.SAME_COLOR;
        // Sảnh rồng
        if (isDragonStraight(_cards)) return MBTypeImmediate.DRAGON_STRAIGHT;
        // 5 đôi và 1 sám
        if (isFivePairsAndOneThreeOfAKind(pair, three, four)) return MBTypeImmediate.FIVE_PAIRS_AND_ONE_THREE_OF_A_KIND;
        // 6 đôi
        if (isSixPairs(pair, three, four)) return MBTypeImmediate.SIX_PAIRS;
        // 3 sảnh 3 chi
        if (isThreeStraight(_handCards)) return MBTypeImmediate.THREE_STRAIGHT;
        // Nhất phảo 3 chi	
        if (isThreeFlush(_handCards)) return MBTypeImmediate.THREE_FLUSH;
        // 12 lá đen 1 lá đỏ, hoặc ngược lại
        return (isTwelveOfAColorAndOneOther(_cards));
    }

    #region Private
    /* * * Sảnh Rồng & Đủ bộ thuộc BACK HAND - Thùng Phá Sảnh TrÊN  * * */
    static bool isStraightFlushUpper(List<BaseCardInfo> cards)
    {
        // Looks only at the first five sorted cards: they must be consecutive in one suit and run
        // from 10 to 14.
        if (cards.Count < 5)
            return false;

        BaseCardInfo card = cards[0];

        for (int i = 1; i < 5; i++)
        {
            if (card.Type != cards[i].Type || card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }

        if (cards[0].Value == 10 && cards[4].Value == 14)
        {
            return true;
        }
        return false;
    }
    static bool isStraightFlushLower(List<BaseCardInfo> cards)
    {
        if (cards.Count < 5)
            return false;

        BaseCardInfo card = cards[0];

        // Only cards 1 to 3 are checked against their predecessor, so the sorted shape 2,3,4,5,14
        // of one suit passes; the 14 sorts last and is checked separately below.
        for (int i = 1; i < 4; i++)
        {
            if (card.Type != cards[i].Type || card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }

        //5th card will be A of the same suit, and 1st card will be 2
        if (cards[4].Value == 14 && cards[0].Value == 2 && cards[4].Type == cards[0].Type)
        {
            return true;
        }

        return false;
    }
    /* * * THÙNG PHÁ SẢNH CHI - Sắp sếp Bàn 1,3,5 -  không Trên không dưới
    (Cho BACK và FRONT HAND) * * */
    static bool isStraightFlush(List<BaseCardInfo> cards)
    {
        // True for any five consecutive values of one suit among the first five sorted cards.
        if (cards.Count < 5)
            return false;

        BaseCardInfo card = cards[0];

        for (int i = 1; i < 5; i++)
        {
            if (card.Type != cards[i].Type || card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }
        return true;
    }
    /* * *  THÙNG: FRONT-HAND - VIP HAND * * */
    static bool isFlush(List<BaseCardInfo> cards)
    {
        // Needs exactly five cards, so three-card groups are never flushes here; isMiniFlush
        // handles those.
        if (cards.Count != 5)
            return false;

        foreach (BaseCardInfo card in cards)
            if (card.Type != cards[0].Type)
                return false;
   
        return true;
    }
    // SẢNH NGANG
    static bool isStraight(List<BaseCardInfo> cards)
    {
        if (cards.Count != 5)
            return false;

        BaseCardInfo card = cards[0];

        // The first four cards must be consecutive. The fifth must either continue the run or
        // close a 2-3-4-5 run with 14: sorted 2,3,4,5,14 passes, but 2,3,4,6,14 fails inside this
        // loop.
        for (int i = 1; i < 4; i++)
        {
            if (card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }
        if (card.Value + 1 == cards[4].Value)
        {
            return true;
        }
        else
        {
            if (cards[0].Value == 2 && cards[4].Value == 14)
            {
                return true;
            }
        }

        Debug.Log("isStraight FALSE");
        return false;
    }
    /* * * KIỂM TRA SẢNH CHỈ ĐƯỢC 3 LÁ - Khi hết bài  * * */
    static bool isMiniStraight(List<BaseCardInfo> cards)
    {
        if (cards.Count != 3)
            return false;
        //Xét giá trị 1-2, và 2-3
        if (cards[0].Value + 1 != cards[1].Value)
            return false;
        // Sorted 2,3,14 passes the first test and is accepted here as a low run.
        if (cards[1].Value + 1 != cards[2].Value)
        {
            //Case A-2-3
            if (cards[0].Value == 2 && cards[2].Value == 14)
            {
                return true;
            }

            return false;
        }

        return true;
    }
    /* *  * HÀM KIỂM TRA SỐ LƯỢNG PAIR HOẶC THREE HOẶC FOUR * *  * */
    static int getNumberOfSameCard(List<BaseCardInfo> cards)
    {
        // Counts ordered pairs of equal-valued cards, so each pair adds 2, each three 6 and each
        // four 12; for example, 5,5,9 gives 2.
        int sameCard = 0;

        for (int i = 0; i < cards.Count; i++)
        {
            for (int j = 0; j < cards.Count; j++)
            {
                if (i != j)
                {
                    if (cards[i].Value == cards[j].Value)
                    {
                        sameCard++;
                    }
                }
            }
        }

        return sameCard;
    }
    /* *  * IMMEDIATE WIN -- HÀM LIÊN QUAN TỚI KIỂM TRA BÀI MỚI CHIA - SO SÁNH BÀI ĐẶC BIỆT - XONG LIÊN QUAN TỚI IMMEDIATE WIN * *  * */
    /* * * Kiểm tra Rồng Thuần Chất * * */
    static bool isDragonRoyaleFlush(List<BaseCardInfo> cards)
    {
        // With the sorted 13 cards from getTypeImmediateWin, every card must step up by one in a
        // single suit, so only 2 through 14 of one suit passes.
        BaseCardInfo card = cards[0];

        for (int i = 1; i < cards.Count; i++)
        {
            if (card.Type != cards[i].Type || card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }
        return true;
    }
    /* * * Kiểm tra Tứ Quý Trên 3 CHI - 4 Bộ 3 Cây  * * */
    static bool isFourThreeOfAKind(int _pair, int _three, int _four)
    {
        return _three == 4;
    }
    /* * * Kiểm tra Sảnh Rồng * * */
    static bool isDragonStraight(List<BaseCardInfo> cards)
    {
        // The same run test without the suit check: 13 sorted cards pass only as one card each of
        // 2 through 14.
        BaseCardInfo card = cards[0];

        for (int i = 1; i < cards.Count; i++)
        {
            if (card.Value + 1 != cards[i].Value)
                return false;
            card = cards[i];
        }
        return true;
    }
    /* * * Kiểm tra 13 lá cùng Màu * * */
    static bool isSameColor(List<BaseCardInfo> cards)
    {
        // Suits are split into the two groups the counters name, and all 13 cards must fall in one
        // group.
        int countBlack = 0;
        int countRed = 0;
        foreach (BaseCardInfo _card in cards)
        {
            if (_card.Type == CardType.BICH || _card.Type == CardType.CHUON)
            {
                countBlack++;
            }
            if (_card.Type == CardType.RO || _card.Type == CardType.CO)
            {
                countRed++;
            }
        }
        if (countBlack == 13 || countRed == 13)
        {
            return true;
        }
        return false;
    }

    /* * * Kiểm tra Năm đôi + 1 bộ ba  * * */
    static bool isFivePairsAndOneThreeOfAKind(int _pair, int _three, int _four)
    {
        if (_pair == 5 && _three == 1)
        {
            return true;
        }
        if (_pair == 3 && _three == 1 && _four == 1)
        {
            return true;
        }
        if (_pair == 1 && _three == 1 && _four == 2)
        {
            return true;
        }
        return false;
    }
    /* * * Kiểm tra sáu đôi * * */
    static bool isSixPairs(int _pair, int _three, int _four)
    {
        if (_pair == 6)
        {
            return true;
        }
        if (_pair == 4 && _four == 1)
        {
            return true;
        }
        if (_pair == 2 && _four == 2)
        {
            return true;
        }
        return false;
    }
    /* * * Kiểm tra 3 Sảnh - 3CHi: 5 đầu, 5 giữa, 3 lá còn lại * * */
    public static bool isThreeStraight(List<BaseCardInfo> cards)
    {
        // Splits by the caller's order, not by value, so the result depends on how the hand is
        // arranged into its three rows; each row is sorted as a separate list before testing.
        if (cards.Count != 13)
            return false;

        List<BaseCardInfo> cards1 = new List<BaseCardInfo>();
        List<BaseCardInfo> cards2 = new List<BaseCardInfo>();
        List<BaseCardInfo> cards3 = new List<BaseCardInfo>();

        for (int i = 0; i < cards.Count; i++)
        {
            if (i >= 0 && i < 5)
            {
                cards1.Add(cards[i]);
            }
            else if (i >= 5 && i < 10)
            {
                cards2.Add(cards[i]);
            }
            else if (i >= 10)
            {
                cards3.Add(cards[i]);
            }
        }

        SortCardsList(cards1);
        SortCardsList(cards2);
        SortCardsList(cards3);

        // The five-card rows use isStraight and the three-card row uses isMiniStraight, since
        // isStraight rejects any count other than five.
        if (isStraight(cards1) && isStraight(cards2) && isMiniStraight(cards3))
        {
            return true;
        }
        return false;
    }
    /* * * 3 CHI - Xét Thùng cho 3 Chi - Check FRONT-HAND * * */
    static bool isMiniFlush(List<BaseCardInfo> cards)
    {
        // There is no count check; isThreeFlush calls this only with the three-card row, which
        // must be all one suit.
        foreach (BaseCardInfo card in cards)
            if (card.Type != cards[0].Type)
                return false;

        return true;
    }

    public static bool isThreeFlush(List<BaseCardInfo> cards)
    {
        if (cards.Count != 13)
            return false;

        List<BaseCardInfo> cards1 = new List<BaseCardInfo>();
        List<BaseCardInfo> cards2 = new List<BaseCardInfo>();
        List<BaseCardInfo> cards3 = new List<BaseCardInfo>();

        for (int i = 0; i < cards.Count; i++)
        {
            if (i >= 0 && i < 5)
            {
                cards1.Add(cards[i]);
            }
            else if (i >= 5 && i < 10)
            {
                cards2.Add(cards[i]);
            }
            else if (i >= 10)
            {
                cards3.Add(cards[i]);
            }
        }

        SortCardsList(cards1);
        SortCardsList(cards2);
        SortCardsList(cards3);

        if (isFlush(cards1) && isFlush(cards2) && isMiniFlush(cards3))
        {
            return true;
        }
        return false;
    }
    /* * * 12 lá cùng 1 Màu và 1 lá khác (Ngược lại) * * */
    static MBTypeImmediate isTwelveOfAColorAndOneOther(List<BaseCardInfo> cards)
    {
        int countBlack = 0;
        int countRed = 0;
        foreach (BaseCardInfo _card in cards)
        {
            if (_card.Type == CardType.BICH || _card.Type == CardType.CHUON)
            {
                countBlack++;
            }
            if (_card.Type == CardType.RO || _card.Type == CardType.CO)
            {
                countRed++;
            }
        }
        // Any other split gives NULL, including 13 to 0; a 13-card single group is already caught
        // by isSameColor earlier in getTypeImmediateWin.
        if (countBlack == 12 && countRed == 1)
        {
            return MBTypeImmediate.TWELVE_OF_BLACK_AND_ONE_RED;
        }
        if (countBlack == 1 && countRed == 12)
        {
            return MBTypeImmediate.TWELVE_OF_RED_AND_ONE_BLACK;
        }
        return MBTypeImmediate.NULL;
    }


    /* * * So sánh 2 bài với nhau * * */
    #region Private
    private static void SortCardsList(List<BaseCardInfo> cards)
    {
        // Orders by value, then by the suit's integer value, so cards of one value sit side by
        // side in a fixed order.
        cards.Sort(delegate(BaseCardInfo x, BaseCardInfo y) {
            if (x.Value == y.Value)
                return ((int)x.Type).CompareTo((int)y.Type);
            return x.Value.CompareTo(y.Value);
        });
    }

    private static int compareHighCards(List<BaseCardInfo> _list1, List<BaseCardInfo> _list2)
    {
        List<BaseCardInfo> _listMax = new List<BaseCardInfo>();
        List<BaseCardInfo> _listMin = new List<BaseCardInfo>();
        // The longer list becomes _listMax, and with equal lengths list1 does; each return is
        // flipped so the sign is always from list1's side.
        if (_list1.Count < _list2.Count)
        {
            _listMax = _list2;
            _listMin = _list1;
        }
        else
        {
            _listMax = _list1;
            _listMin = _list2;
        }
        // Compares from the highest card down, aligning both lists at their ends. Example: 4,9,12
        // against 2,3,5,9,12 ties on 12 and 9, then 5 beats 4, so the result is -1.
        for (int i = 1; i <= _listMin.Count; i++)
        {
            if (_listMax[_listMax.Count - i].Value < _listMin[_listMin.Count - i].Value)
            {
                return _listMax == _list1 ? -1 : 1;
            }
            else if (_listMax[_listMax.Count - i].Value > _listMin[_listMin.Count - i].Value)
            {
                return _listMax == _list1 ? 1 : -1;
            }
        }
        // When every aligned card ties, the list with more cards wins.
        if (_list1.Count < _list2.Count)
        {
            Debug.Log("<");
            return -1;
        }
        else if (_list1.Count > _list2.Count)
        {
            Debug.Log(">");
            return 1;
        }
        return 0;
    }

    private static int comparePairs(List<BaseCardInfo> _list1, List<BaseCardInfo> _list2)
    {
        List<BaseCardInfo> _listMax = new List<BaseCardInfo>();
        List<BaseCardInfo> _listMin = new List<BaseCardInfo>();
        if (_list1.Count < _list2.Count)
        {
            _listMax = _list2;
            _listMin = _list1;
        }
        else
        {
            _listMax = _list1;
            _listMin = _list2;
        }
        int value1 = -1, value2 = -1;
        int index1 = 0, index2 = 0;
        // Finds the value of a repeated card in each list; a group ranked PAIR has only one such
        // value. The break ends only the inner loop.
        for (int i = 0; i < _listMax.Count; i++)
        {
            for (int j = 0; j < _listMax.Count; j++)
            {
                if (i != j)
                {
                    if (_listMax[i].Value == _listMax[j].Value)
                    {
                        value1 = _listMax[i].Value;
                    }
                    if (i < _listMin.Count && j < _listMin.Count)
                    {
                        if (_listMin[i].Value == _listMin[j].Value)
                        {
                            value2 = _listMin[i].Value;
                        }
                    }
                    if (value1 != -1 && value2 != -1)
                    {
                        break;
                    }
                }
            }
        }

        // The higher pair wins, e.g. a pair of 9 beats a pair of 6; equal pairs go to a full
        // high-card comparison.
        if (value1 < value2)
        {
            return _listMax == _list1 ? -1 : 1;
        }
        else if (value1 > value2)
        {
            return _listMax == _list1 ? 1 : -1;
        }
        else
        {
            return compareHighCards(_list1, _list2);
        }
    }
    private static int compareTwoPairs(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        // In five sorted cards holding two pairs, index 3 always lies in the higher pair and index
        // 1 in the lower, whether the odd card is first, middle or last.
        if (list1[3].Value > list2[3].Value)
        {
            return 1;
        }
        else if (list1[3].Value < list2[3].Value)
        {
            return -1;
        }

        if (list1[1].Value > list2[1].Value)
        {
            return 1;
        }
        else if (list1[1].Value < list2[1].Value)
        {
            return -1;
        }

        // Next come positions 0, 2 and 4, which between them include the odd card. For example,
        // 5,5,9,9,13 against 2,5,5,9,9 ties on both pairs and wins at position 0.
        for (int i = 0; i < 5; i++)
        {
            if (i % 2 == 0)
            {
                if (list1[i].Value > list2[i].Value)
                {
                    return 1;
                }
                else if (list1[i].Value < list2[i].Value)
                {
                    return -1;
                }
            }

        }
        return 0;
    }
    private static int compareThreeOfAKind(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        // Index 2 of five sorted cards always lies in the three, and also in the three of a full
        // house and in a four of a kind, which is why those ranks compare here too. Three-card
        // groups also hold their three at index 2. No other cards break a tie.
        if (list1[2].Value > list2[2].Value)
        {
            return 1;
        }
        else if (list1[2].Value < list2[2].Value)
        {
            return -1;
        }
        return 0;
    }
    private static int compareStraight(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        // Compares the top cards, then the bottom cards; 2,3,4,5,14 against 10 to 14 ties on 14
        // and loses on 2 versus 10.
        if (list1[list1.Count - 1].Value < list2[list2.Count - 1].Value)
        {
            return -1;
        }
        else if (list1[list1.Count - 1].Value > list2[list2.Count - 1].Value)
        {
            return 1;
        }
        else
        {
            if (list1[0].Value > list2[0].Value)
            {
                return 1;
            }
            else if (list1[0].Value < list2[0].Value)
            {
                return -1;
            }
        }
        return 0;
    }
    private static int compareFlushs(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        return compareHighCards(list1, list2); //so sánh tất cả
    }
    private static int compareFullHouse(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        return compareThreeOfAKind(list1, list2); //So sánh 3 lá Set
    }
    private static int compareFourOfAKinds(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        return compareThreeOfAKind(list1, list2); //So sánh 3 lá Set
    }
    private static int compareStraightFlushes(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        return compareStraight(list1, list2); // So sánh 5 lá
    }
    #endregion

    public static int compare(List<BaseCardInfo> list1, List<BaseCardInfo> list2)
    {
        // Both input lists are sorted in place before ranking.
        SortCardsList(list1);
        SortCardsList(list2);

        MBType typeRow1 = getTypeRow(list1);
        MBType typeRow2 = getTypeRow(list2);

        // So sánh 2 hàng
        if (typeRow1 < typeRow2) return -1;             // Hàng 1 thua
        if (typeRow1 > typeRow2) return 1;              // Hàng 1 thắng
        if (typeRow1 == typeRow2)                       // Hàng 1 = Hàng 2 cùng Loại
        {
            // The straight-flush ranks have no case here, so equal ones fall through to
            // compareHighCards below.
            switch (typeRow1)
            {
                case MBType.HIGH_CARD:
                    return compareHighCards(list1, list2);

                case MBType.PAIR:
                    return comparePairs(list1, list2);

                case MBType.TWO_PAIRS:
                    return compareTwoPairs(list1, list2);

                case MBType.THREE_OF_A_KIND:
                     return compareThreeOfAKind(list1, list2);

                case MBType.STRAIGHT:
                    return compareStraight(list1, list2);

                case MBType.FLUSH:
                    return compareFlushs(list1, list2);

                case MBType.FULL_HOUSE:
                    return compareFullHouse(list1, list2);

                case MBType.FOUR_OF_A_KIND:
                    return compareFourOfAKinds(list1, list2);
            }
        }
        return compareHighCards(list1, list2);
    }

    // Hàm kiểm tra số lượng & sự giống nhau giữa các lá bài
    static int countSameNumber(List<BaseCardInfo> cards, int numberToSame)
    {
        // Counts groups whose size is exactly numberToSame + 1. The first card of a qualifying
        // group is marked checked, so the group's later cards see one fewer match and are not
        // counted again. Example with 7,7,7: for numberToSame 2, card 0 sees two matches and
        // counts, then cards 1 and 2 see one each. For numberToSame 1, all three cards see two
        // matches, so a three is not counted as a pair.
        int count = 0;
        List<int> listChecked = new List<int>();
        for (int i = 0; i < cards.Count; i++)
        {
            int number = 0;
            for (int j = 0; j < cards.Count; j++)
            {
                if (i == j || listChecked.Contains(i) || listChecked.Contains(j))
                    continue;
                if (cards[i].Value == cards[j].Value)
                {
                    number++;
                }
            }
            if (number == numberToSame)
            {
                count++;
                listChecked.Add(i);
            }
        }
        return count;
    }

    // Hàm đếm số đôi
    static int countPairNumber(List<BaseCardInfo> cards)
    {
        return countSameNumber(cards, 1);
    }

    // Hàm đếm số bộ three of a kind
    static int countThreeOfAKindNumber(List<BaseCardInfo> cards)
    {
        return countSameNumber(cards, 2);
    }

    // Hàm đếm số bộ four of a kind
    static int countFourOfAKindNumber(List<BaseCardInfo> cards)
    {
        return countSameNumber(cards, 3);
    }
    #endregion
}
