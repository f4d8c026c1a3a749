namespace ZalvaRa.UI
{
    /// <summary>
    /// Culture code of the Russian interface, as BalanceCore.ActiveLanguage gives it.
    /// </summary>
    static class AppConstants
    {
        public const string CultureRuUa = "ru";
    }
}
