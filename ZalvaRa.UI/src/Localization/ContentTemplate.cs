namespace ZalvaRa.UI.Localization
{
    /// <summary>
    /// HTML pieces of the printed table of contents (ContentHtmlGenerator). Level-two rows use
    /// LevelOneToken as their title placeholder.
    /// </summary>
    static class ContentTemplate
    {
        public const string ContentValuesToken = "%CONTENT%";
        public const string StyleToken = "%STYLE%";
        public const string LevelOneToken = "%LEVEL1%";
        public const string LevelTwoToken = "%LEVEL2%";

        public const string Template =
            "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>" +
            "<style type=\"text/css\">" + StyleToken + "</style></head>" +
            "<body><table class=\"content\">" + ContentValuesToken + "</table></body></html>";

        /// <summary>
        /// Base style; the token inside takes the caller's extra style text.
        /// </summary>
        public const string Style =
            "body{font-family:Verdana,Arial,sans-serif;font-size:10pt;} table.content{border-collapse:collapse;width:100%;} " +
            "td.title{font-size:14pt;font-weight:bold;text-align:center;padding-bottom:10px;} " +
            "td.levelone{font-weight:bold;padding-top:8px;} td.leveltwo{padding-left:24px;} " + StyleToken;

        public const string TitleRowTemplate = "<tr><td class=\"title\">" + LevelOneToken + "</td></tr>";

        public const string LevelOneRowTemplate = "<tr><td class=\"levelone\">" + LevelOneToken + "</td></tr>" + LevelTwoToken;

        public const string LevelTwoRowTemplate = "<tr><td class=\"leveltwo\">" + LevelOneToken + "</td></tr>";
    }
}
