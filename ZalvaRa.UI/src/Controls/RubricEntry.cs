/*
 * Holds five settable values about one rubric with no logic of its own. RubricCount is backed by
 * the field id and CaptionId by rubricName, so the field names do not match the properties that
 * use them.
 */
namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Вспомогательный служебный класс, содержащий несколько полей
    /// </summary>
    class RubricEntry
    {
        private int id;
        private object rubricId;
        private object rubric;
        private string rubricName;
        private string RubricTransliteration;

        public int RubricCount
        {
            get { return id; }
            set { id = value; }
        }

        public object RubricId
        {
            get { return rubricId; }
            set { rubricId = value; }
        }

        public object Rubric
        {
            get { return rubric; }
            set { rubric = value; }
        }

        public string CaptionId
        {
            get { return rubricName; }
            set { rubricName = value; }
        }

        public string RubricTransliterationName
        {
            get { return RubricTransliteration; }
            set { RubricTransliteration = value; }
        }
    }
}
