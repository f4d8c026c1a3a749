namespace ZalvaRa.UI.Utils
{
    /// <summary>Ключи свойств артефактов, которые пишет интерфейс.</summary>
    public static class ApplicationStrings
    {
        /// <summary>Имя группы абонентов (колонка Groups.Name).</summary>
        public const string ATTR_NAME_KEY_RUS = "name";
    }
}
