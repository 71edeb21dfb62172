using System.Collections.Generic;

// The cards sent to one seat's laid-down melds: that seat's rows as they are now.
public class SentGroup
{
    public int TakenSlotId;
    public List<PhomCard> NewUpperLaidDownCards = new List<PhomCard>();
    public List<PhomCard> NewLowerLaidDownCards = new List<PhomCard>();
}
