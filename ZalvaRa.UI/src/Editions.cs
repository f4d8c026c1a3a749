/*
 * The table overrides let DataTable create EditionsRow objects itself, so NewEditionsRow can cast
 * and each row exposes its cover through the typed _Image property.
 */
using System;
using System.Data;
using System.Drawing;

namespace ZalvaRa.UI
{
    /// <summary>
    /// Typed DataSet of the edition carousel (PopupSelectorControl): one row per edition with its
    /// cover image in column Image.
    /// </summary>
    public class Editions : System.Data.DataSet
    {
        private readonly EditionsDataTable tableEditions = new EditionsDataTable();

        public Editions()
        {
            Tables.Add(tableEditions);
        }

        public EditionsDataTable _Editions { get { return tableEditions; } }

        public class EditionsDataTable : System.Data.DataTable
        {
            public EditionsDataTable() : base("Editions")
            {
                Columns.Add("Image", typeof(Image));
            }
            public EditionsRow NewEditionsRow() { return (EditionsRow)NewRow(); }
            public void AddEditionsRow(EditionsRow row) { Rows.Add(row); }
            /// <summary>
            /// Makes Clone and Copy of the table produce an EditionsDataTable again.
            /// </summary>
            protected override DataTable CreateInstance() { return new EditionsDataTable(); }
            protected override Type GetRowType() { return typeof(EditionsRow); }
            /// <summary>
            /// Together with GetRowType, this makes NewRow build an EditionsRow, which the cast in
            /// NewEditionsRow relies on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new EditionsRow(builder); }
        }

        public class EditionsRow : DataRow
        {
            protected internal EditionsRow(DataRowBuilder b) : base(b) { }
            /// <summary>
            /// A row whose Image was never set holds DBNull and the cast then throws, so set _Image
            /// before reading it.
            /// </summary>
            public Image _Image { get { return (Image)this["Image"]; } set { this["Image"] = value; } }
        }
    }
}
