// Stand-in for Microsoft Word driven through its interop assembly (Word is not available here),
// written from the report's calls: an application holding documents made of one table whose cells
// hold formatted paragraphs. Making the application visible saves each document as a .docx
// (DocumentFormat.OpenXml) under <temp>/Word and opens it with the desktop's viewer, if any.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColor { wdColorGray20 = 13421772, wdColorWhite = 16777215 }
    public enum WdCellVerticalAlignment { wdAlignVerticalCenter = 1 }
    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1 }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
    }

    public class Application : _Application
    {
        private bool visible;

        public Application()
        {
            Documents = new Documents();
        }

        public Documents Documents { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (!value)
                    return;
                foreach (Document d in Documents.Items)
                {
                    d.Save();
                    if (File.Exists("/usr/bin/xdg-open"))
                        Process.Start("/usr/bin/xdg-open", "\"" + d.FullName + "\"");
                }
            }
        }
    }

    public class Documents
    {
        internal List<Document> Items = new List<Document>();

        /// <summary>
        /// All four arguments are ignored and an empty document is just appended, whereas Word's
        /// Documents.Add bases the new document on the given template.
        /// </summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document d = new Document();
            Items.Add(d);
            return d;
        }
    }

    public interface _Document
    {
        Tables Tables { get; }
        Range Range(ref object Start, ref object End);
    }

    public class Document : _Document
    {
        private static int counter;

        public Document()
        {
            Tables = new Tables();
            FullName = "Document" + (++counter);
        }

        public string FullName { get; private set; }
        public Tables Tables { get; private set; }

        public Range Range(ref object Start, ref object End)
        {
            // Start and End are ignored, so the range always spans every paragraph of every table,
            // whereas Word limits it to those character positions.
            return new Range(null, () => Tables.Items.SelectMany(t => t.AllCells()).SelectMany(c => c.Paras).ToList());
        }

        internal void Save()
        {
            string dir = Path.Combine(Path.GetTempPath(), "Word");
            Directory.CreateDirectory(dir);
            FullName = Path.Combine(dir, Path.GetFileNameWithoutExtension(FullName) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(FullName, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                W.Body body = new W.Body();
                foreach (Table t in Tables.Items)
                    body.Append(t.ToOpenXml());
                body.Append(new W.Paragraph());
                main.Document = new W.Document(body);
                main.Document.Save();
            }
        }
    }

    public class Tables
    {
        internal List<Table> Items = new List<Table>();

        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            // Range, DefaultTableBehavior and AutoFitBehavior are ignored and the table is only
            // appended to the document's list, whereas Word inserts it at the given range.
            Table t = new Table(NumColumns);
            for (int i = 0; i < NumRows; i++)
                t.Rows.Add();
            Items.Add(t);
            return t;
        }
    }

    public class Table
    {
        internal readonly int Columns;

        internal Table(int columns)
        {
            Columns = columns;
            Rows = new Rows(this);
        }

        public Rows Rows { get; private set; }

        /// <summary>Row and column count from 1, as in Word.</summary>
        public Cell Cell(int Row, int Column)
        {
            return Rows.Items[Row - 1].Cells[Column];
        }

        internal IEnumerable<Cell> AllCells()
        {
            return Rows.Items.SelectMany(r => r.Cells.Items);
        }

        internal W.Table ToOpenXml()
        {
            UInt32Value one = 4;
            W.Table t = new W.Table(new W.TableProperties(new W.TableBorders(
                new W.TopBorder { Val = W.BorderValues.Single, Size = one }, new W.BottomBorder { Val = W.BorderValues.Single, Size = one },
                new W.LeftBorder { Val = W.BorderValues.Single, Size = one }, new W.RightBorder { Val = W.BorderValues.Single, Size = one },
                new W.InsideHorizontalBorder { Val = W.BorderValues.Single, Size = one }, new W.InsideVerticalBorder { Val = W.BorderValues.Single, Size = one })));
            foreach (Row r in Rows.Items)
                t.Append(new W.TableRow(r.Cells.Items.Select(c => c.ToOpenXml())));
            return t;
        }
    }

    public class Rows
    {
        private readonly Table table;
        internal List<Row> Items = new List<Row>();

        internal Rows(Table table)
        {
            this.table = table;
        }

        public Row Add(ref object BeforeRow)
        {
            // BeforeRow is ignored and the new row always goes last, whereas Word inserts it
            // before the given row.
            return Add();
        }

        internal Row Add()
        {
            Row r = new Row(table.Columns);
            Items.Add(r);
            return r;
        }
    }

    public class Row
    {
        internal Row(int columns)
        {
            Cells = new Cells(columns);
        }

        public Cells Cells { get; private set; }

        public Range Range
        {
            get { return new Range(null, () => Cells.Items.SelectMany(c => c.Paras).ToList()); }
        }
    }

    public class Cells
    {
        internal List<Cell> Items = new List<Cell>();

        internal Cells(int columns)
        {
            for (int i = 0; i < columns; i++)
                Items.Add(new Cell());
        }

        /// <summary>Counts from 1, as in Word.</summary>
        public Cell this[int index]
        {
            get { return Items[index - 1]; }
        }

        public WdCellVerticalAlignment VerticalAlignment
        {
            get { return Items[0].VerticalAlignment; }
            set { Items.ForEach(c => c.VerticalAlignment = value); }
        }

        public Shading Shading
        {
            get { return new Shading(Items); }
        }
    }

    public class Shading
    {
        private readonly List<Cell> cells;

        internal Shading(List<Cell> cells)
        {
            this.cells = cells;
        }

        public WdColor BackgroundPatternColor
        {
            get { return cells[0].Background; }
            set { cells.ForEach(c => c.Background = value); }
        }
    }

    public class Cell
    {
        internal List<Para> Paras = new List<Para> { new Para() };
        internal WdColor Background = WdColor.wdColorWhite;
        internal WdCellVerticalAlignment VerticalAlignment;

        public Range Range
        {
            get { return new Range(this, () => Paras); }
        }

        internal W.TableCell ToOpenXml()
        {
            W.TableCellProperties props = new W.TableCellProperties(
                new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = ((int)Background).ToString("X6") });
            if (VerticalAlignment == WdCellVerticalAlignment.wdAlignVerticalCenter)
                props.Append(new W.TableCellVerticalAlignment { Val = W.TableVerticalAlignmentValues.Center });
            W.TableCell c = new W.TableCell(props);
            foreach (Para p in Paras)
                c.Append(p.ToOpenXml());
            return c;
        }
    }

    internal class Para
    {
        public string Text = "";
        public float Size = 12;
        public int Bold;
        public WdParagraphAlignment Alignment;

        public Para CopyFormat()
        {
            return new Para { Size = Size, Bold = Bold, Alignment = Alignment };
        }

        public W.Paragraph ToOpenXml()
        {
            W.RunProperties rp = new W.RunProperties();
            if (Bold != 0)
                rp.Append(new W.Bold());
            rp.Append(new W.FontSize { Val = ((int)(Size * 2)).ToString() });
            return new W.Paragraph(
                new W.ParagraphProperties(new W.Justification { Val = Alignment == WdParagraphAlignment.wdAlignParagraphCenter ? W.JustificationValues.Center : W.JustificationValues.Left }),
                new W.Run(rp, new W.Text(Text) { Space = SpaceProcessingModeValues.Preserve }));
        }
    }

    /// <summary>
    /// A span of paragraphs: a cell, a row, a paragraph or the whole document.
    /// </summary>
    public class Range
    {
        private readonly Cell cell;
        private readonly Func<List<Para>> paras;

        internal Range(Cell cell, Func<List<Para>> paras)
        {
            this.cell = cell;
            this.paras = paras;
        }

        /// <summary>
        /// Paragraphs are separated by "\r" ("\r\n" in a cell's text starts a new paragraph).
        /// Setting a cell's text keeps the format of its first paragraph.
        /// </summary>
        public string Text
        {
            // No end-of-cell mark is added, unlike Word, where a cell's range text ends in a
            // carriage return and a bell character.
            get { return string.Join("\r", paras().Select(p => p.Text)); }
            set
            {
                List<Para> list = paras();
                string[] lines = value.Replace("\r\n", "\r").Split('\r');
                if (cell == null)
                {
                    // Outside a cell, the lines are joined with spaces into the first paragraph
                    // and the range's other paragraphs stay as they were, whereas Word replaces
                    // the whole range and starts a paragraph at each carriage return.
                    list[0].Text = string.Join(" ", lines);
                    return;
                }
                Para first = list[0];
                list.Clear();
                foreach (string line in lines)
                {
                    Para p = first.CopyFormat();
                    p.Text = line;
                    list.Add(p);
                }
            }
        }

        public Font Font
        {
            get { return new Font(paras); }
        }

        public ParagraphFormat ParagraphFormat
        {
            get { return new ParagraphFormat(paras); }
        }

        public Paragraphs Paragraphs
        {
            get { return new Paragraphs(paras); }
        }
    }

    public class Paragraphs
    {
        private readonly Func<List<Para>> paras;

        internal Paragraphs(Func<List<Para>> paras)
        {
            this.paras = paras;
        }

        /// <summary>Counts from 1, as in Word.</summary>
        public Paragraph this[int index]
        {
            get { return new Paragraph(paras()[index - 1]); }
        }

        /// <summary>
        /// Appends a paragraph that takes the format of the last one.
        /// </summary>
        public Paragraph Add(ref object Range)
        {
            // The Range argument is ignored and the paragraph always goes after the last one,
            // whereas Word inserts it before the given range.
            List<Para> list = paras();
            Para p = list[list.Count - 1].CopyFormat();
            list.Add(p);
            return new Paragraph(p);
        }
    }

    public class Paragraph
    {
        private readonly Para para;

        internal Paragraph(Para para)
        {
            this.para = para;
        }

        public Range Range
        {
            get { return new Range(null, () => new List<Para> { para }); }
        }
    }

    public class Font
    {
        private readonly Func<List<Para>> paras;

        internal Font(Func<List<Para>> paras)
        {
            this.paras = paras;
        }

        public float Size
        {
            get { return paras()[0].Size; }
            set { paras().ForEach(p => p.Size = value); }
        }

        public int Bold
        {
            // Only the first paragraph is read, whereas Word answers wdUndefined when the range
            // mixes bold and plain text.
            get { return paras()[0].Bold; }
            set { paras().ForEach(p => p.Bold = value); }
        }
    }

    public class ParagraphFormat
    {
        private readonly Func<List<Para>> paras;

        internal ParagraphFormat(Func<List<Para>> paras)
        {
            this.paras = paras;
        }

        public WdParagraphAlignment Alignment
        {
            get { return paras()[0].Alignment; }
            set { paras().ForEach(p => p.Alignment = value); }
        }
    }
}
