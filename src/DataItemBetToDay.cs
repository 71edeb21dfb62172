/// <summary>The data a row of today's bets is made with; what it shows comes through ThangThuaModule's Show methods.</summary>
public class DataItemBetToDay
{
}
