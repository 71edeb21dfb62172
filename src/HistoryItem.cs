/// <summary>A row of the bet history: what was bet on, how much, and what it won.</summary>
public class HistoryItem
{
    public string Type;
    public string Bet;
    public string Get;
}
