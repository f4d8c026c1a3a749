/*
 * Builds a topic report as a five-column table in a new Word document through COM interop. The
 * constructor starts Word and creates the table with one row, which FormatHeader fills with the
 * title. Every other call appends one row at the bottom through AddRow, so rows appear in call
 * order and the column captions come second only if FormatTableHeader runs before any Insert
 * method. Word stays hidden until ShowWord.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;

namespace ZalvaRa.DomainLogic.Reports
{
    public class ReportCreator
    {
        /// <summary>
        /// Passed by ref wherever a Word method takes an optional argument that is left at its
        /// default.
        /// </summary>
        private static object NullObj = Missing.Value;
        private static readonly string header1Template = "Перечень тем материалов,";
        /// <summary>
        /// %E%, %DS% and %DE% are replaced in FormatHeader with the edition name and the two dates.
        /// </summary>
        private static readonly string header2Template = "опубликованных в издании %E%";
        private static readonly string header3Template = "с: %DS% по: %DE%";

        private Word._Application WordApp { get; set; }
        private Word._Document Document { get; set; }
        private Word.Table Table { get; set; }

        /// <summary>
        /// Starts Word with a new document holding a one-row, five-column table; the title goes
        /// into that row.
        /// </summary>
        public ReportCreator()
        {
            WordApp = new Word.Application();
            Document = WordApp.Documents.Add(ref NullObj, ref NullObj, ref NullObj, ref NullObj);
            Table = Document.Tables.Add(Document.Range(ref NullObj, ref NullObj), 1, 5, ref NullObj, ref NullObj);
        }

        public void ShowWord()
        {
            WordApp.Visible = true;
        }

        /// <summary>
        /// Adds three paragraphs to cell (1,2) in 16, 14 and 12 point. Dates use ToShortDateString,
        /// so their format follows the current culture.
        /// </summary>
        public void FormatHeader(string edition, DateTime start, DateTime end)
        {
            // Writes the title into the name cell of the table's first row (Word counts from 1).
            Word.Cell cell = Table.Cell(1, 2);
            Word.Paragraph par = cell.Range.Paragraphs.Add(ref NullObj);
            par.Range.Font.Size = 16;
            par.Range.Font.Bold = 1;
            par.Range.Text = header1Template;
            Word.Paragraph par2 = cell.Range.Paragraphs.Add(ref NullObj);
            par2.Range.Font.Size = 14;
            par2.Range.Text = header2Template.Replace("%E%", edition);
            Word.Paragraph par3 = cell.Range.Paragraphs.Add(ref NullObj);
            par3.Range.Font.Size = 12;
            par3.Range.Font.Bold = 0;
            par3.Range.Text = header3Template.Replace("%DS%", start.ToShortDateString())
                                             .Replace("%DE%", end.ToShortDateString());
        }

        /// <summary>
        /// The captions line up with what the Insert methods write: counts in column 1, name in 2,
        /// date in 3, number in 4, pages in 5.
        /// </summary>
        public void FormatTableHeader()
        {
            Word.Row headerRow = AddRow();
            headerRow.Cells[1].Range.Text = "Кол.\r\nпубл.";
            headerRow.Cells[2].Range.Text = "Наименование";
            headerRow.Cells[3].Range.Text = "Дата выхода";
            headerRow.Cells[4].Range.Text = "№";
            headerRow.Cells[5].Range.Text = "Стр.";
        }
        /// <summary>
        /// Rows.Add with a missing argument appends after the last row; each new row is centred
        /// vertically.
        /// </summary>
        private Word.Row AddRow()
        {
            object oMissing = System.Reflection.Missing.Value;
            var row = Table.Rows.Add(ref oMissing);
            row.Cells.VerticalAlignment = Word.WdCellVerticalAlignment.wdAlignVerticalCenter;
            return row;
        }

        /// <summary>
        /// Differs from InsertTopic only in bold text: subCount goes in column 1 and the name is
        /// centred in column 2.
        /// </summary>
        public void InsertSuperTopic(string name, int subCount)
        {
            Word.Row row = AddRow();
            row.Cells.Shading.BackgroundPatternColor = Word.WdColor.wdColorWhite;

            row.Cells[1].Range.Text = subCount.ToString();

            var par = row.Cells[2].Range.Paragraphs[1];
            row.Cells[2].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            par.Range.Font.Bold = 1;
            par.Range.Font.Size = 13;
            par.Range.Text = name;
        }
        public void InsertTopic(string name, int subCount)
        {
            Word.Row row = AddRow();
            row.Cells.Shading.BackgroundPatternColor = Word.WdColor.wdColorWhite;

            row.Cells[1].Range.Text = subCount.ToString();

            var par = row.Cells[2].Range.Paragraphs[1];
            row.Cells[2].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            par.Range.Font.Bold = 0;
            par.Range.Font.Size = 13;
            par.Range.Text = name;
        }
        /// <summary>
        /// Grey shading and 10-point text mark type rows apart from the white topic and document
        /// rows.
        /// </summary>
        public void InsertType(string name, int subCount)
        {
            Word.Row row = AddRow();
            row.Cells.Shading.BackgroundPatternColor = Word.WdColor.wdColorGray20;
            row.Range.Font.Size = 10;

            row.Cells[1].Range.Text = subCount.ToString();
            row.Cells[2].Range.Text = name;
            row.Cells[2].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
        }
        /// <summary>
        /// Leaves column 1 empty; only topic and type rows carry a count.
        /// </summary>
        public void InsertDocument(string name, string date, string number, string pages)
        {
            Word.Row row = AddRow();
            row.Range.Font.Size = 10;
            row.Cells.Shading.BackgroundPatternColor = Word.WdColor.wdColorWhite;

            row.Cells[2].Range.Text = name;
            row.Cells[2].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
            row.Cells[3].Range.Text = date;
            row.Cells[4].Range.Text = number;
            row.Cells[5].Range.Text = pages;
        }

    }
}
