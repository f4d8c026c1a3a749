/*
 * Typed in-memory DataSet with two tables whose column names match the grid FieldNames. The typed
 * rows map other property names onto those columns, for example Rubric onto ItemColumn and dDate
 * onto IssueDate. Both tables are created once as fields, and the properties return those same
 * instances. In SearchDocument, two columns are expressions that copy another column, and TypeID
 * defaults to 0 in both tables.
 */
using System;
using System.Data;

namespace ZalvaRa.UI
{
    /// <summary>
    /// Временный набор данных шпаргалки (ContentViewForm): таблицы документов и
    /// публикаций/годов/месяцев; имена колонок — FieldName колонок грида.
    /// </summary>
    public class contentTempDataSet : System.Data.DataSet
    {
        /// <summary>
        /// Held in fields so the properties need no lookup by name. The fields match Tables only as
        /// long as no table is removed from the set.
        /// </summary>
        private readonly SearchDocumentDataTable _searchDocument = new SearchDocumentDataTable();
        private readonly SearchIssueDataTable _searchIssue = new SearchIssueDataTable();

        public contentTempDataSet()
        {
            DataSetName = "contentTempDataSet";
            Tables.Add(_searchDocument);
            Tables.Add(_searchIssue);
        }

        public SearchDocumentDataTable SearchDocument { get { return _searchDocument; } }
        public SearchIssueDataTable SearchIssue { get { return _searchIssue; } }

        public class SearchDocumentDataTable : System.Data.DataTable
        {
            public SearchDocumentDataTable() : base("SearchDocument")
            {
                Columns.Add("ItemColumn", typeof(string));
                Columns.Add("PageColumn", typeof(string));
                Columns.Add("PublicationTitleRussian", typeof(string));
                Columns.Add("PublicationTitleUkrainian", typeof(string));
                Columns.Add("FirstNumberColumn", typeof(string));
                Columns.Add("IssueDate", typeof(DateTime));
                // Expression column: it always equals IssueDate and is read-only, so it is filled
                // by setting dDate. Writing to it directly throws.
                Columns.Add("PublishDateColumn", typeof(DateTime), "IssueDate");
                Columns.Add("Artifact", typeof(object));
                Columns.Add("rubricSortKey", typeof(int));
                // Rows that never set TypeID hold 0 instead of DBNull.
                Columns.Add("TypeID", typeof(int)).DefaultValue = 0;
                Columns.Add("NameUkr", typeof(string));
                Columns.Add("Title", typeof(string));
                // Mirrors PublicationTitleRussian under the name TitleRus. The typed row's
                // TitleRus property writes the source column, not this one.
                Columns.Add("TitleRus", typeof(string), "PublicationTitleRussian");
            }

            /// <summary>
            /// New rows are detached and hold DBNull everywhere except TypeID (0) and the two
            /// expression columns, which compute from their sources.
            /// </summary>
            public SearchDocumentRow NewSearchDocumentRow() { return (SearchDocumentRow)NewRow(); }
            public void AddSearchDocumentRow(SearchDocumentRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SearchDocumentRow(builder); }
            protected override Type GetRowType() { return typeof(SearchDocumentRow); }
        }

        public class SearchDocumentRow : System.Data.DataRow
        {
            internal SearchDocumentRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// String getters use as, so a DBNull cell reads as null instead of throwing.
            /// </summary>
            public string Rubric { get { return this["ItemColumn"] as string; } set { this["ItemColumn"] = value; } }
            public string Pages { get { return this["PageColumn"] as string; } set { this["PageColumn"] = value; } }
            public string TitleRus { get { return this["PublicationTitleRussian"] as string; } set { this["PublicationTitleRussian"] = value; } }
            public string TitleUkr { get { return this["PublicationTitleUkrainian"] as string; } set { this["PublicationTitleUkrainian"] = value; } }
            public string IdentityNumber { get { return this["FirstNumberColumn"] as string; } set { this["FirstNumberColumn"] = value; } }
            /// <summary>
            /// Casts, so reading dDate before IssueDate is set throws InvalidCastException. Setting
            /// it also updates PublishDateColumn through the expression.
            /// </summary>
            public DateTime dDate { get { return (DateTime)this["IssueDate"]; } set { this["IssueDate"] = value; } }
            public object artifact { get { return this["Artifact"]; } set { this["Artifact"] = value; } }
            /// <summary>
            /// The column has no default and the getter casts, so rubricSortKey must be set before
            /// it is read.
            /// </summary>
            public int rubricSortKey { get { return (int)this["rubricSortKey"]; } set { this["rubricSortKey"] = value; } }
        }

        public class SearchIssueDataTable : System.Data.DataTable
        {
            public SearchIssueDataTable() : base("SearchIssue")
            {
                Columns.Add("IssueDate", typeof(DateTime));
                // Колонка 1 — NameRus: ContentViewForm сравнивает ItemArray[1] с NameRus.
                Columns.Add("NameRus", typeof(string));
                Columns.Add("NameUkr", typeof(string));
                // Строки публикаций typeID не задают — по умолчанию 0.
                Columns.Add("TypeID", typeof(int)).DefaultValue = 0;
                Columns.Add("Artifact", typeof(object));
            }

            public SearchIssueRow NewSearchIssueRow() { return (SearchIssueRow)NewRow(); }
            public void AddSearchIssueRow(SearchIssueRow row) { Rows.Add(row); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SearchIssueRow(builder); }
            protected override Type GetRowType() { return typeof(SearchIssueRow); }
        }

        public class SearchIssueRow : System.Data.DataRow
        {
            internal SearchIssueRow(DataRowBuilder builder) : base(builder) { }

            public DateTime dDate { get { return (DateTime)this["IssueDate"]; } set { this["IssueDate"] = value; } }
            public string NameRus { get { return this["NameRus"] as string; } set { this["NameRus"] = value; } }
            public string NameUkr { get { return this["NameUkr"] as string; } set { this["NameUkr"] = value; } }
            /// <summary>
            /// Reads 0 on a row that never set it, because of the column default, so unlike dDate
            /// it does not throw on a fresh row.
            /// </summary>
            public int typeID { get { return (int)this["TypeID"]; } set { this["TypeID"] = value; } }
            public object artifact { get { return this["Artifact"]; } set { this["Artifact"] = value; } }
        }
    }
}
