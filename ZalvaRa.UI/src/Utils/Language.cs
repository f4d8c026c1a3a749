namespace ZalvaRa.UI.Utils
{
    /// <summary>Коды языков, как их задаёт BalanceCore.ActiveLanguage.</summary>
    public static class Language
    {
        public const string RuLangName = "ru";
    }
}
