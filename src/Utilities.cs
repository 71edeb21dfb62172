using System.Globalization;

public static class Utilities
{
    private static readonly NumberFormatInfo moneyFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = ",", NegativeSign = "-" };

    /// <summary>
    /// Money as the game shows it: thousands grouped with '.', the sign kept (-1.500.000). Callers pass the flag
    /// both ways for the same label, so both forms give the same text.
    /// </summary>
    public static string GetStringMoneyByLong(long money, bool isShort = false)
    {
        return money.ToString("#,0", moneyFormat);
    }
}
