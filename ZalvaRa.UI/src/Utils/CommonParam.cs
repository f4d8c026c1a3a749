namespace ZalvaRa.UI
{
    /// <summary>
    /// Keys of the topic and supertopic artifacts PickTopicControl reads and writes: links and
    /// columns as the domain model names them.
    /// </summary>
    static class CommonParam
    {
        /// <summary>topic → its supertopic</summary>
        public const string Stream = "supertopic";
        public const string TT_ISubtopics_Artifact = "supertopic";
        /// <summary>supertopic → its edition</summary>
        public const string Edition = "edition";
        public const string TZ_IMatches = "edition";
        /// <summary>edition → its supertopics</summary>
        public const string TT_ISubtopics_Subtopic = "supertopics";
        /// <summary>supertopic → its topics</summary>
        public const string TZ_IMatches_Topic = "topics";
        /// <summary>edition (the article Initialize gets) → its supertopics</summary>
        public const string AT_ITopics_Matters = "supertopics";
        public const string DisplayOrder = "DisplayOrder";
        /// <summary>title (Russian name) and description (second-language name) columns</summary>
        public const string Data = "NameRus";
        public const string RemarkEnglish = "NameUkr";
    }
}
