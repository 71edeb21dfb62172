/*
 * Phom rules and the server's string formats. Card ids: rank = id % 13 + 1 (ace low), suit = id / 13.
 * A card list is ids joined by ',' ("3,16,29").
 * A Combination is four fields joined by ';': the chosen meld, the runs, the sets (melds joined by '/'),
 * the cards in no meld ("0,1,2;;13,26,39/5,18,31;7,20").
 * Sent groups are joined by ';', each "takenSlotId:upper row:lower row" ("12:0,1,2,3:13,26,39").
 * A seat of the Slots string has its fields joined by '|': [0] sfsId, [1] userId, [2] name, [3] gold,
 * [4] avatar, [5] watcher (1/0), [6] won (1/0), [7] money changed, [8] end-game status, [9] combination,
 * [10] discarded, [11] eaten, [12] upper laid-down row, [13] lower laid-down row, [14] vip points, [15] level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhomUtil
{
    // End-game status codes: Ù, and paying for all (đền).
    private static readonly string[] RummyCodes = { "5", "6" };
    private static readonly string[] LoseForAllCodes = { "7", "8" };

    public static PhomCard getCardById(int id)
    {
        List<PhomCard> cards = PhomRoomController.Instance.Deck.Cards;
        return id >= 0 && id < cards.Count ? cards[id] : null;
    }

    public static List<PhomCard> ToCards(string str)
    {
        if (string.IsNullOrEmpty(str))
            return new List<PhomCard>();
        return str.Split(',').Select(id => getCardById(int.Parse(id))).ToList();
    }

    public static List<int> ConvertCardsToIds(List<PhomCard> cards)
    {
        return cards.Select(c => c.Id).ToList();
    }

    private static List<List<PhomCard>> ToMelds(string str)
    {
        return string.IsNullOrEmpty(str) ? new List<List<PhomCard>>() : str.Split('/').Select(ToCards).ToList();
    }

    public static Combination ToCombination(string str)
    {
        Combination combination = new Combination();
        if (string.IsNullOrEmpty(str))
            return combination;
        string[] fields = str.Split(';');
        combination.ChosenMeld = ToCards(fields[0]);
        combination.Runs = ToMelds(fields[1]);
        combination.Sets = ToMelds(fields[2]);
        combination.All = combination.GetMelds().SelectMany(m => m).Concat(ToCards(fields[3])).ToList();
        return combination;
    }

    public static Combination Clone(Combination combination)
    {
        Combination clone = new Combination();
        clone.All = Clone(combination.All);
        clone.ChosenMeld = Clone(combination.ChosenMeld);
        clone.Runs = combination.Runs.Select(Clone).ToList();
        clone.Sets = combination.Sets.Select(Clone).ToList();
        return clone;
    }

    public static List<PhomCard> Clone(List<PhomCard> cards)
    {
        return new List<PhomCard>(cards);
    }

    // A meld: 3 or 4 cards of one rank, or 3 or more cards of one suit in a row (ace low, no wrap).
    public static bool IsMeld(List<PhomCard> cards)
    {
        if (cards == null || cards.Count < 3)
            return false;
        if (cards.All(c => c.Rank == cards[0].Rank))
            return true;
        List<int> ranks = cards.Select(c => c.Rank).OrderBy(r => r).ToList();
        for (int i = 1; i < ranks.Count; i++)
        {
            if (ranks[i] != ranks[i - 1] + 1)
                return false;
        }
        return cards.All(c => c.Suit == cards[0].Suit);
    }

    public static bool IsMeldInCombination(List<PhomCard> cards, Combination combination)
    {
        return combination.GetMelds().Any(m => m.Count == cards.Count && cards.All(m.Contains));
    }

    // The place (0, 1, 2) of the card's meld in the sorted hand; -1 for a card in no meld.
    public static int GetMeldOrder(int cardId, Combination combination)
    {
        List<List<PhomCard>> melds = combination.GetMelds();
        return melds.FindIndex(m => m.Any(c => c.Id == cardId));
    }

    public static void ResetCardsState(List<PhomCard> cards)
    {
        foreach (PhomCard card in cards)
        {
            card.SetMaskColor(PhomColor.DiscardedCardColor);
            card.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public static void SortCardsOrderInZone(List<PhomCard> cards, GameObject zone)
    {
        foreach (PhomCard card in cards)
        {
            if (card.transform.parent == zone.transform)
                card.transform.SetAsLastSibling();
        }
    }

    public static List<PhomSlot> ConvertStringToSlots(string str)
    {
        List<PhomSlot> slots = new List<PhomSlot>();
        GameObject holder = new GameObject("ParsedSlots");
        holder.SetActive(false);
        foreach (string seat in str.Split('$'))
        {
            if (string.IsNullOrEmpty(seat))
                continue;
            string[] fields = seat.Split('|');
            PhomSlot slot = holder.AddComponent<PhomEnemySlot>();
            slot.ProcessSetInfo(seat);
            long.TryParse(fields[3], out slot.GoldInfo);
            slot.IsWatcher = fields[5] == "1";
            slot.IsWin = fields[6] == "1";
            long.TryParse(fields[7], out slot.ChangedMoneyInfo);
            slot.EndGameStatusInfo = fields[8];
            slot.Combination = ToCombination(fields[9]);
            slot.DiscardedCards = ToCards(fields[10]);
            slot.EatenCards = ToCards(fields[11]);
            slot.UpperLaidDownCards = ToCards(fields[12]);
            slot.LowerLaidDownCards = ToCards(fields[13]);
            int.TryParse(fields[14], out slot.VipPoint);
            slots.Add(slot);
        }
        return slots;
    }

    public static List<SentGroup> ConvertStringToSentGroups(string str)
    {
        List<SentGroup> groups = new List<SentGroup>();
        if (string.IsNullOrEmpty(str))
            return groups;
        foreach (string group in str.Split(';'))
        {
            string[] fields = group.Split(':');
            SentGroup sentGroup = new SentGroup();
            sentGroup.TakenSlotId = int.Parse(fields[0]);
            sentGroup.NewUpperLaidDownCards = ToCards(fields[1]);
            sentGroup.NewLowerLaidDownCards = ToCards(fields[2]);
            groups.Add(sentGroup);
        }
        return groups;
    }

    // EnemySlots[i] is the seat 3 - i places after mine (my + 1 is index 2), as the chat shows it at bubble 3 - i.
    public static int GetEnemySlotIndexByPosition(int myServerPosition, int enemyServerPosition)
    {
        return 3 - (enemyServerPosition - myServerPosition + 4) % 4;
    }

    public static PhomEnemySlot GetEnemySlotByPosition(List<PhomEnemySlot> enemySlots, int myServerPosition, int enemyServerPosition)
    {
        return enemySlots[GetEnemySlotIndexByPosition(myServerPosition, enemyServerPosition)];
    }

    public static bool isSomeoneRummy(List<PhomSlot> slots)
    {
        return slots.Any(s => RummyCodes.Contains(s.EndGameStatusInfo));
    }

    public static bool isRummyOrLoseForAll(PhomSlot slot)
    {
        return RummyCodes.Contains(slot.EndGameStatusInfo) || LoseForAllCodes.Contains(slot.EndGameStatusInfo);
    }

    public static void Print(PhomCard card)
    {
        Debug.Log("card " + card.Id + ": rank " + card.Rank + ", suit " + card.Suit);
    }

    public static void PrintList(List<PhomCard> cards)
    {
        foreach (PhomCard card in cards)
        {
            Print(card);
        }
    }
}
