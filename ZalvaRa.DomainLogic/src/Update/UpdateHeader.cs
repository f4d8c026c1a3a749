/*
 * Serializable record of an update's number and per-entity item counts, with two text renderings.
 * ToString puts all fields on one comma-separated line. ToLogString puts each field on its own
 * line, each line starting with a space.
 */
using System.Text;

namespace ZalvaRa.DomainLogic.Update
{
    /// <summary>
    /// All state lives in public fields with no validation, so any caller can set any value,
    /// including negative counts.
    /// </summary>
    [System.Serializable]
    public class UpdateHeader
    {
        public int UpdateNumber;
        public int Editions;
        public int Issues;
        public int Rubrics;
        public int Types;
        public int Publishers;
        public int SuperTopics;
        public int Topics;
        public int Documents;
        /// <summary>
        /// Labelled Doc-Topics in both text renderings.
        /// </summary>
        public int DocumentTopics;
        public int Links;
        public int Attachments;
        public int Files;
        public int Images;

        /// <summary>
        /// Labels follow field order, except DocumentTopics, which appears as Doc-Topics.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("UpdateNumber: ").Append(UpdateNumber).
                Append(", Editions: ").Append(Editions).
                Append(", Issues: ").Append(Issues).
                Append(", Rubrics: ").Append(Rubrics).
                Append(", Types: ").Append(Types).
                Append(", Publishers: ").Append(Publishers).
                Append(", SuperTopics: ").Append(SuperTopics).
                Append(", Topics: ").Append(Topics).
                Append(", Documents: ").Append(Documents).
                Append(", Doc-Topics: ").Append(DocumentTopics).
                Append(", Links: ").Append(Links).
                Append(", Attachments: ").Append(Attachments).
                Append(", Files: ").Append(Files).
                Append(", Images: ").Append(Images);
            return sb.ToString();
        }

        /// <summary>
        /// Every field after the first is preceded by CRLF and a space, so the block has no
        /// trailing line break and can be embedded in a larger log message.
        /// </summary>
        public string ToLogString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" UpdateNumber: ").Append(UpdateNumber).
                Append("\r\n Editions: ").Append(Editions).
                Append("\r\n Issues: ").Append(Issues).
                Append("\r\n Rubrics: ").Append(Rubrics).
                Append("\r\n Types: ").Append(Types).
                Append("\r\n Publishers: ").Append(Publishers).
                Append("\r\n SuperTopics: ").Append(SuperTopics).
                Append("\r\n Topics: ").Append(Topics).
                Append("\r\n Documents: ").Append(Documents).
                Append("\r\n Doc-Topics: ").Append(DocumentTopics).
                Append("\r\n Links: ").Append(Links).
                Append("\r\n Attachments: ").Append(Attachments).
                Append("\r\n Files: ").Append(Files).
                Append("\r\n Images: ").Append(Images);
            return sb.ToString();
        }
    }
}
