namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Keys of the subscriber fields KeyConfigForm reads and writes (columns of the Subscribers
    /// table, lower case as Artifact stores them).
    /// </summary>
    public static class BalanceDatabaseCache
    {
        public static class SubscriberConfigKey
        {
            /// <summary>Serial of the user key written for the subscriber.</summary>
            public const string Serial = "seckey";
            /// <summary>Net-licence update count (1 = off).</summary>
            public const string UpdateNum = "netlic";
            /// <summary>When the keys were last written.</summary>
            public const string CreationDate = "lastkeyupdate";
            /// <summary>Name the licence is issued to: the subscriber's name (FIO, as the subscribers form stores it).</summary>
            public const string LicenseName = "fio";
            /// <summary>The table has no licence-path column; the subscriber's requisites are shown.</summary>
            public const string LicensePath = "requisites";
        }
    }
}
