namespace ZalvaRa.DomainLogic.Localization
{
    /// <summary>
    /// Artifact property/connection keys UpdateSender reads (see the artifacts' InitConnections
    /// and their table columns). Updates is also the name of the temporary packing folder.
    /// </summary>
    public static class Strings
    {
        /// <summary>Subscriber's name column.</summary>
        public const string Name = "fio";
        /// <summary>Subscriber's documents for the next update (UpdateDocumentsCollection).</summary>
        public const string Documents = "updatedocs";
        /// <summary>Subscriber's updates (UpdateCollection).</summary>
        public const string Updates = "updates";
        /// <summary>Update's number column.</summary>
        public const string Number = "updatenumber";
        /// <summary>Documents of one update.</summary>
        public const string Letters = "documents";
        /// <summary>Group's subscribers.</summary>
        public const string Subscribers = "subscribers";
        /// <summary>Subscriber's groups.</summary>
        public const string SubscriberGroups = "groups";
        /// <summary>Document's issue.</summary>
        public const string Issue = "issue";
        /// <summary>Issue's edition.</summary>
        public const string Edition = "edition";
    }
}
