/*
 * Builds a table-of-contents HTML page by filling localized templates. A level-one heading is held
 * pending together with the level-two rows added after it. Each group is written into the table
 * only when the next level-one heading starts or when the HTML is read, while title rows are
 * written at once. Reading GetContentHtml places the table and the style block into the page
 * template, and Reset clears every field for reuse.
 */
using System;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.Options;

namespace ZalvaRa.UI.Utils {
    class ContentHtmlGenerator {
        string htmlTemplate;
        /// <summary>
        /// True while a level-one group is pending and not yet rendered into mTable.
        /// </summary>
        bool levelOneDefined = false;
        string levelTwoText = string.Empty;
        string levelOneText = string.Empty;
        string mTable = string.Empty;
        public ContentHtmlGenerator() {
            Reset();
        }

        public string GetContentHtml
        {
            get
            {
                return GetContentHtml_();
            }
        }

        public string HtmlTemplate
        {
            get { return htmlTemplate; }
            set { htmlTemplate = value; }
        }

        string GetContentHtml_() {
            if (levelOneDefined)
                AddContentLevelOne("");
            // The table goes in first. StyleToken is then filled with the Style template, whose
            // own StyleToken receives HtmlTemplate.
            string content_tmpl = Localization.ContentTemplate.Template.Replace(Localization.ContentTemplate.ContentValuesToken, mTable);
            content_tmpl = content_tmpl.Replace(Localization.ContentTemplate.StyleToken, Localization.ContentTemplate.Style.Replace(Localization.ContentTemplate.StyleToken, HtmlTemplate));
            return content_tmpl;
        }

        public void Reset() {
            levelOneDefined = false;
            levelOneText = string.Empty;
            levelTwoText = string.Empty;
            mTable = string.Empty;
            HtmlTemplate = string.Empty;
        }

        public void AddContentLevelOne(string title) {
            // Renders the pending heading with its collected level-two rows and appends that row
            // before the new group starts.
            if (levelOneDefined) {
                string one = Localization.ContentTemplate.LevelOneRowTemplate.Replace(Localization.ContentTemplate.LevelOneToken, levelOneText);
                one = one.Replace(Localization.ContentTemplate.LevelTwoToken, levelTwoText);
                mTable += one;
                levelOneDefined = false;
            }
            levelOneDefined = true;
            levelOneText = title;
            levelTwoText = string.Empty;
        }

        /// <summary>
        /// Puts a title row at the current end of the table.
        /// </summary>
        public void AddContentTitle(string title) {
            // After AddContentLevelOne("A") and then AddContentTitle("T"), the T row comes before
            // A's row, because A is still pending.
            mTable += Localization.ContentTemplate.TitleRowTemplate.Replace(Localization.ContentTemplate.LevelOneToken, title);
        }

        public void AddContentLevelTwo(string title) {
            // With no pending heading, the entries are grouped under a level-one row with an empty
            // title.
            if (!levelOneDefined)
                AddContentLevelOne(string.Empty);
            levelTwoText += Localization.ContentTemplate.LevelTwoRowTemplate.Replace(Localization.ContentTemplate.LevelOneToken,title);
        }

    }
}
