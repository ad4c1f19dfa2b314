public partial class MainMenu
{
    /// <summary>
    /// DefaultGUI.formatNumber with the locale's thousands separator, once Start has read it.
    /// Example: "1234567" gives "1.234.567" when mile_separator is ".".
    /// </summary>
    public static string formatNumber(string num)
    {
        string n = DefaultGUI.formatNumber(num);
        if (mile_separator == null)
            return n;
        return n.Replace(",", mile_separator);
    }
}
