using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Rebuilds what is derived from a document's file: the word index of each language (the
    /// Files TextRus/TextUkr columns, as FileArtifact.SetText stores it) and the document's
    /// OUTBOUND links to the other documents being rebuilt (balance://document/.../id links in its HTML).
    /// </summary>
    internal static class Updater
    {
        /// <summary>
        /// Replacing a tag with a space keeps the words on either side apart, so "a&lt;br&gt;b" is
        /// indexed as "a b", not "ab".
        /// </summary>
        static readonly Regex tags = new Regex("<[^>]*>");
        static readonly Regex documentLink = new Regex(@"balance://document/(?:[^""'#\s<>]*/)?(\d+)", RegexOptions.IgnoreCase);

        public static void UpgradeFileIndexAndLinks(string indexName, int fileID, int documentID, byte[] fileRus, byte[] fileUkr, Dictionary<int, object> documents)
        {
            // A null file is treated as empty text, so its column receives the index of empty text
            // rather than being left unchanged.
            string htmlRus = fileRus == null ? string.Empty : Encoding.UTF8.GetString(fileRus);
            string htmlUkr = fileUkr == null ? string.Empty : Encoding.UTF8.GetString(fileUkr);

            var index = Gateway.CreateCommand();
            using (index)
            {
                index.CommandText = "UPDATE `files` SET TextRus = ?text_rus, TextUkr = ?text_ukr WHERE FileID = ?id";
                index.Parameters.AddWithValue("@text_rus", FileArtifact.BuildIndex(tags.Replace(htmlRus, " ")));
                index.Parameters.AddWithValue("@text_ukr", FileArtifact.BuildIndex(tags.Replace(htmlUkr, " ")));
                index.Parameters.AddWithValue("@id", fileID);
                index.ExecuteNonQuery();
            }

            // Both languages are scanned together, so a link present in both yields two matches
            // for the same target. INSERT IGNORE makes MySQL skip a row that would break a unique
            // key instead of failing.
            foreach (Match link in documentLink.Matches(htmlRus + " " + htmlUkr))
            {
                // int.Parse throws OverflowException on a digit run too large for int, which ends
                // the method with the remaining links unprocessed.
                int target = int.Parse(link.Groups[1].Value);
                // Self-links and targets outside the set being rebuilt are skipped.
                if (target == documentID || !documents.ContainsKey(target))
                    continue;
                var insert = Gateway.CreateCommand();
                using (insert)
                {
                    insert.CommandText = "INSERT IGNORE INTO DocumentLinks (DocIDSource, DocIDTarget, Relation) VALUES (?source, ?target, 'OUTBOUND')";
                    insert.Parameters.AddWithValue("@source", documentID);
                    insert.Parameters.AddWithValue("@target", target);
                    insert.ExecuteNonQuery();
                }
            }
        }
    }
}
