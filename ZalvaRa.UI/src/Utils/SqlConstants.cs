namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Keys read from found documents: the type column, and the versions a document supersedes
    /// (same-named results contained there are dropped).
    /// </summary>
    static class SqlConstants
    {
        public const string TYPE = "TypeID";
        public const string PARENT = "oldversions";
    }
}
