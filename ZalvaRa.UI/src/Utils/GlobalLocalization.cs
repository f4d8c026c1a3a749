/*
 * Static accessors for the favourites-panel texts. Each read makes a fresh StringLocalizer lookup,
 * and this class keeps nothing between reads. FolderDefaultName follows the active language. Every
 * other text is fixed to one culture, "ru" for the plain names and "en" for the UKR_ names,
 * whatever language is active.
 */
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Texts of the favourites panel from the localization file. The plain members give the
    /// Russian text, the UKR_ twins the text of the other interface language ("en"), which is the
    /// one SetUkrainian is called for.
    /// </summary>
    static class GlobalLocalization
    {
        /// <summary>
        /// The single path for all lookups. What a missing key yields is decided by
        /// StringLocalizer.GetString.
        /// </summary>
        static string Get(string key, string culture)
        {
            return StringLocalizer.Instance.GetString(key, culture);
        }

        /// <summary>Name of a new folder, in the active language.</summary>
        public static string FolderDefaultName { get { return Get("Favorites_FolderDefaultName", Program.GetBalanceCore().ActiveLanguage); } }

        /// <summary>
        /// Fixed to "ru". Each plain member shares its key with its UKR_ twin; for example,
        /// Favorites_AddBookmarkCaption is read once for "ru" here and once for "en" in
        /// UKR_AddBookmarkCaption. Callers pick which of the two to use.
        /// </summary>
        public static string AddBookmarkCaption { get { return Get("Favorites_AddBookmarkCaption", "ru"); } }
        public static string AddBookmarkHint { get { return Get("Favorites_AddBookmarkHint", "ru"); } }
        public static string AddFolderCaption { get { return Get("Favorites_AddFolderCaption", "ru"); } }
        public static string AddFolderHint { get { return Get("Favorites_AddFolderHint", "ru"); } }
        public static string RenameCaption { get { return Get("Favorites_RenameCaption", "ru"); } }
        public static string RenameHint { get { return Get("Favorites_RenameHint", "ru"); } }
        public static string DeleteCaption { get { return Get("Favorites_DeleteCaption", "ru"); } }
        public static string DeleteHint { get { return Get("Favorites_DeleteHint", "ru"); } }
        public static string MarkCaption { get { return Get("Favorites_MarkCaption", "ru"); } }
        public static string MarkHint { get { return Get("Favorites_MarkHint", "ru"); } }
        /// <summary>
        /// Same keys as the plain members above, read with culture "en". A text added to one set
        /// needs its twin in the other to keep the pairs matched.
        /// </summary>
        public static string UKR_AddBookmarkCaption { get { return Get("Favorites_AddBookmarkCaption", "en"); } }
        public static string UKR_AddBookmarkHint { get { return Get("Favorites_AddBookmarkHint", "en"); } }
        public static string UKR_AddFolderCaption { get { return Get("Favorites_AddFolderCaption", "en"); } }
        public static string UKR_AddFolderHint { get { return Get("Favorites_AddFolderHint", "en"); } }
        public static string UKR_RenameCaption { get { return Get("Favorites_RenameCaption", "en"); } }
        public static string UKR_RenameHint { get { return Get("Favorites_RenameHint", "en"); } }
        public static string UKR_DeleteCaption { get { return Get("Favorites_DeleteCaption", "en"); } }
        public static string UKR_DeleteHint { get { return Get("Favorites_DeleteHint", "en"); } }
        public static string UKR_MarkCaption { get { return Get("Favorites_MarkCaption", "en"); } }
        public static string UKR_MarkHint { get { return Get("Favorites_MarkHint", "en"); } }
    }
}
