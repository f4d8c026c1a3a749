namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Link and property names of the favourites' artifacts.
    /// </summary>
    static class FieldNames
    {
        public static class ArtifactInfo
        {
            /// <summary>The document a bookmark points at.</summary>
            public const string CONTENT_ARTIFACT = "document";
            /// <summary>The bookmark an anchor belongs to.</summary>
            public const string JOIN_ARTIFACT = "bookmark";
        }

        public static class AnchorArtifactInfo
        {
            /// <summary>The anchor's place in its document, as FavoritesTreeView stores it.</summary>
            public const string POSITION = "position";
        }
    }
}
