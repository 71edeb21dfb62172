using System.Collections.Generic;
using System.Linq;

// A hand as the server grouped it: the melds (phỏm) in it and every card.
public class Combination
{
    public List<PhomCard> All = new List<PhomCard>();
    public List<PhomCard> ChosenMeld = new List<PhomCard>(); // the meld the player chose (eating, changing combo)
    public List<List<PhomCard>> Runs = new List<List<PhomCard>>(); // phỏm dọc
    public List<List<PhomCard>> Sets = new List<List<PhomCard>>(); // phỏm ngang

    // The melds in hand order: the chosen one, the runs, the sets.
    public List<List<PhomCard>> GetMelds()
    {
        List<List<PhomCard>> melds = new List<List<PhomCard>>();
        if (ChosenMeld.Count > 0)
            melds.Add(ChosenMeld);
        melds.AddRange(Runs);
        melds.AddRange(Sets);
        return melds;
    }

    // The cards that are in no meld.
    public List<PhomCard> GetLooseCards()
    {
        List<PhomCard> inMelds = GetMelds().SelectMany(m => m).ToList();
        return All.Where(c => !inMelds.Contains(c)).OrderBy(c => c.Rank).ThenBy(c => c.Suit).ToList();
    }

    public List<PhomCard> GetSortedCards()
    {
        return GetMelds().SelectMany(m => m).Concat(GetLooseCards()).ToList();
    }

    public int GetAllScore()
    {
        return GetLooseCards().Sum(c => c.Rank);
    }
}
