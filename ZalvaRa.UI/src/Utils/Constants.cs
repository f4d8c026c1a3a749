namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Link names of the guide's containers: a supertopic's topics and an edition's supertopics.
    /// </summary>
    static class Constants
    {
        public const string superTopicContainer = "topics";
        public const string superTopicsContainer = "supertopics";
    }
}
