/*
 * Shows the contents of a publication hierarchy in a DevExpress grid at several levels: years, the
 * months of one year, issues, the documents of a collection and the documents of one month. The
 * SetContentFor methods fill a fresh typed DataTable from an ArtifactCollection, bind it to the
 * grid and then show, hide, group and sort columns for that level. They record the level in
 * counter and the collection and date in shared fields, so OnCultureChanged can rebuild the same
 * view in the new language. Double-click or Enter reads the row's Artifact and TypeID cells and
 * either displays a document or builds the next level down, a right click opens a context menu on
 * document rows, and a left-button drag passes the selected artifacts to DoDragDrop. Printing
 * renders the visible document rows as HTML, strips it to text lines and pages them through a
 * PrintDocument, and the grid layout is loaded from an XML file on Load and saved while the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.IO;

using Microsoft.Win32;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;

using ZalvaRa.Options;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Utils;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.UI.Forms {
	/// <summary>
	/// Represents content view forms.
	/// </summary>
	public partial class ContentViewForm : DevExpress.XtraEditors.XtraForm, ZalvaRa.UI.Utils.IPrintable {
		#region IPrintable Members

		/// <summary>
		/// Печатает содержимое шпаргалки
		/// </summary>
		public void Print() {
			// The HTML is empty whenever the PublicationTitleRussian column is hidden, which the
			// year, month and issue views do, so those views print nothing and save no title.
			string html_content = generate_content_html();
			if (string.IsNullOrEmpty(html_content))
				return;

			// The saved title depends on the collection's owner: for an issue it is the owning
			// edition's name, a space, the issue name and ", содержание", both names in the active
			// language; for an edition it is the edition name plus ", содержание"; for any other
			// owner nothing is written.
			if (this._artifactCollection != null) {
				if (this._artifactCollection.Owner is ZalvaRa.DomainLogic.DomainModel.Artifacts.IssueArtifact) {
					SaveTitleToRegistry(String.Concat(((Artifact)this._artifactCollection.Owner["edition"]).GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage),
						' ', this._artifactCollection.Owner.GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), ", содержание"));
				} else
					if (this._artifactCollection.Owner is EditionArtifact)
						SaveTitleToRegistry(this._artifactCollection.Owner.GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage) + ", содержание");
			}
			// Mono's WebBrowser renders nothing and never raises DocumentCompleted, so the HTML
			// is printed as text lines through a PrintDocument (print_html).
			print_html(html_content, false);
		}

		/// <summary>
		/// Предварительный просмотр печати содержимого.
		/// </summary>
		public bool Calculating { get { return false; } }

		/// <summary>
		/// True while the form shows a content collection, i.e. has something to print.
		/// </summary>
		public bool IsActive() {
			return this._artifactCollection != null;
		}

		/// <summary>
		/// Runs the same steps as Print, except that the empty check compares with string.Empty and
		/// the document goes to the preview dialog.
		/// </summary>
		public void PrintPreview() {

			string html_content = generate_content_html();
			if (html_content == string.Empty)
				return;

			if (this._artifactCollection != null) {
				if (this._artifactCollection.Owner is ZalvaRa.DomainLogic.DomainModel.Artifacts.IssueArtifact) {
					SaveTitleToRegistry(String.Concat(((Artifact)this._artifactCollection.Owner["edition"]).GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage),
						' ', this._artifactCollection.Owner.GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), ", содержание"));
				} else
					if (this._artifactCollection.Owner is EditionArtifact)
						SaveTitleToRegistry(this._artifactCollection.Owner.GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage) + ", содержание");
			}
			// Passing true shows the pages in a preview dialog instead of asking for a printer.
			print_html(html_content, true);
		}

		/// <summary>
		/// Prints (after the print dialog) or previews the content HTML as text: one line per
		/// table row, the tags and the style dropped.
		/// </summary>
		private void print_html(string html, bool preview) {
			// Drops style and head blocks with their text first, so CSS and the page title do not
			// end up as printed lines; [\s\S] lets each match span several source lines.
			string text = System.Text.RegularExpressions.Regex.Replace(html, @"<style[\s\S]*?</style>|<head[\s\S]*?</head>", string.Empty);
			// Row ends, br tags and paragraph ends become newlines before the other tags are
			// removed, otherwise all table rows would run together into a single line.
			text = System.Text.RegularExpressions.Regex.Replace(text, @"</tr>|<br\s*/?>|</p>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			// Entities are decoded only after the tags are stripped, so a decoded "<" in a title
			// is not mistaken for the start of a tag and removed.
			text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", string.Empty));
			var lines = new List<string>();
			// Every piece is trimmed and empty pieces are dropped, so the whitespace between HTML
			// tags does not produce blank printed lines.
			foreach (string line in text.Split('\n'))
				if (line.Trim().Length > 0) lines.Add(line.Trim());
			// Index of the next line to draw; it is captured by both handlers below and carries
			// across PrintPage calls, so each page continues where the last one stopped.
			int next = 0;
			var document = new System.Drawing.Printing.PrintDocument();
			document.DocumentName = this.Text;
			// Resetting at BeginPrint lets the same document be rendered again, for example by the
			// preview dialog, starting from the first line each time.
			document.BeginPrint += delegate { next = 0; };
			// Lines are drawn from the top margin down while the whole next line still fits above
			// the bottom margin; for example, with a font height of 16 units and a margin area
			// 1000 units tall, 62 lines fit (62 × 16 = 992) and the 63rd moves to the next page.
			document.PrintPage += delegate(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
				// The font is created and disposed per page, so no GDI object outlives a PrintPage
				// call.
				using (var font = new Font(FontFamily.GenericSansSerif, 10)) {
					float y = e.MarginBounds.Top;
					while (next < lines.Count && y + font.GetHeight(e.Graphics) <= e.MarginBounds.Bottom) {
						e.Graphics.DrawString(lines[next], font, Brushes.Black, e.MarginBounds.Left, y);
						y += font.GetHeight(e.Graphics);
						next++;
					}
				}
				// Another page is requested while lines remain; with no lines at all a single
				// blank page is produced.
				e.HasMorePages = next < lines.Count;
			};
			// In preview mode the dialog renders the document itself; otherwise the document is
			// printed only after the user confirms the print dialog with OK.
			if (preview) {
				using (var dialog = new PrintPreviewDialog()) {
					dialog.Document = document;
					dialog.ShowDialog(this);
				}
			} else {
				using (var dialog = new PrintDialog()) {
					dialog.Document = document;
					if (dialog.ShowDialog(this) == DialogResult.OK)
						document.Print();
				}
			}
		}

		/// <summary>
		/// Shows the print dialog once the browser has loaded its document, then detaches itself so
		/// later DocumentCompleted events do not open the dialog again.
		/// </summary>
		private void browser_print(object sender, WebBrowserDocumentCompletedEventArgs e) {
			if (sender != null && sender is WebBrowser) {
				((WebBrowser)sender).ShowPrintDialog();
				((WebBrowser)sender).DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(browser_print);
			}
		}

		/// <summary>
		/// Same as browser_print, but opens the print preview dialog.
		/// </summary>
		private void browser_printpreview(object sender, WebBrowserDocumentCompletedEventArgs e) {
			if (sender != null && sender is WebBrowser) {
				((WebBrowser)sender).ShowPrintPreviewDialog();
				((WebBrowser)sender).DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(browser_printpreview);
			}
		}

		/// <summary>
		/// Builds a two-level outline from the grid rows: each distinct ItemColumn value becomes a
		/// level-one heading, and every row with that value becomes a level-two entry under it.
		/// </summary>
		private string generate_content_html() {

			// Only document views show this column, so any other view yields no HTML.
			if (((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].Visible == false)
				return string.Empty;

			// The form caption becomes the outline title.
			var generator = new ContentHtmlGenerator();
			// Shows the caption.
			generator.AddContentTitle(this.Text);
			// Adds the content levels.
			var levelOne = new List<string>();          //Список для хранения 1го уровня.

			// Rows are taken in the grid's current display order through GetRowHandle, so headings
			// follow the sorting and grouping the user sees.
			for (int i = 0; i < this.contentAView.DataRowCount; i++) {

				// A heading is emitted only the first time its ItemColumn value is met; for
				// example, rows with items A, B, A give heading A with rows 0 and 2, then heading
				// B with row 1.
				if ((levelOne.Count == 0) || (((this.findLevel(
					(((ColumnView)this.contentAView).GetRowCellValue((int)((ColumnView)this.contentAView).GetRowHandle(i), "ItemColumn")
					).ToString(), levelOne)) == false))) {

					// The level-one heading is written to the outline and also recorded in
					// levelOne, so later rows with the same item do not start a second heading.
					generator.AddContentLevelOne((((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(i), "ItemColumn")).ToString());
					levelOne.Add((((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(i), "ItemColumn")).ToString());
					// Scans all rows again for the same item, so entries gather under their
					// heading even when the rows are not next to each other; the cost grows with
					// the square of the row count.
					for (int j = 0; j < contentAView.DataRowCount; j++) {
						if ((((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(i), "ItemColumn")).ToString()
							== (((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(j), "ItemColumn")).ToString()) {
							// The page number comes from PageColumn; when it is not empty it is
							// written in bold before the Russian title.
							string PageNumber = ((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].Visible ? (((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(j), "PageColumn")).ToString() : string.Empty;
							generator.AddContentLevelTwo((!string.IsNullOrEmpty(PageNumber) ? "<b>"
								+ PageNumber + "</b>" : string.Empty) + (((ColumnView)this.contentAView).GetRowCellValue(((ColumnView)this.contentAView).GetRowHandle(j), "PublicationTitleRussian")).ToString());
						}
					}
				}
			}
			// Returns whatever HTML the generator has accumulated from the title and levels added
			// above.
			return generator.GetContentHtml;
		}

		/// <summary>
		/// Linear membership test on the list of headings already emitted, compared by string
		/// value.
		/// </summary>
		private bool findLevel(string x, List<string> levelOne) {
			foreach (string s in levelOne) {
				if (s == x) return true;
			}
			return false;
		}

		/// <summary>
		/// True only in the document views, where the SetContentForDocuments methods make the title
		/// column visible.
		/// </summary>
		public bool get_typePage() { // Возвращает состояние колонки с названиями представления шпаргалки
			return ((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].Visible;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Acts on the row's TypeID: 0 shows the row's document, 1 (a year row) builds the months
		/// of that year, and 2 (a month row) builds the documents of that month; other values only
		/// update the stored artifact.
		/// </summary>
		private void open_find_in_text_result(int rowHandle) {
			// The row's artifact is stored as the current main artifact and also given to the
			// artifact view as its last artifact before any branch runs.
			this._mainArtifact = (Artifact)((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "Artifact");
			this.m_artifactView.LastArt = this._mainArtifact;
			// TypeID 1 is set by ViewContentForYears and 2 by ViewContentForMonths; in both cases
			// the row's Artifact cell holds the owner of the collection that was listed.
			switch (Convert.ToInt32(((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "TypeID"))) {
				case 0:
					if (this.mainArtifact is DocumentArtifact) {
						this.m_artifactView.DisplayDocument(this.mainArtifact);
					}
					break;
				case 1:
					((MainRibbonForm)Program.GetBalanceCore().MainWindow).PrintEnabled(false);
					((MainRibbonForm)Program.GetBalanceCore().MainWindow).GetContent().SelectActiveNode(
						(string)((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "NameUkr"),
						string.Empty, this.mainArtifact);
					// SetContentForMonths builds rows only when the collection reports IsLoaded,
					// so after StartLoading the month list appears here only if loading has
					// already finished.
					if (this.mainArtifact.GetChildren().IsLoaded)
						SetContentForMonths(this.mainArtifact.GetChildren(),
							Convert.ToDateTime(((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "IssueDate")));
					else {
						this.mainArtifact.GetChildren().StartLoading();
						SetContentForMonths(this.mainArtifact.GetChildren(),
							Convert.ToDateTime(((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "IssueDate")));
					}
					break;
				case 2:
					((MainRibbonForm)Program.GetBalanceCore().MainWindow).PrintEnabled(true);
					// The document list for the month is built here only when SelectActiveNode
					// returns false; the year passed to it is taken from the row's IssueDate.
					if (!((MainRibbonForm)Program.GetBalanceCore().MainWindow).GetContent().SelectActiveNode(
						(string)((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "NameUkr"),
						Convert.ToDateTime(((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "IssueDate")).Year.ToString(),
						this.mainArtifact)) {
						// The document list for a month is built from the IssueDate of the
						// clicked row.
						SetContentForDocuments((ArtifactCollection)this.mainArtifact["Issues"],
							Convert.ToDateTime(((ColumnView)this.contentAView).GetRowCellValue(rowHandle, "IssueDate")));
					}
					break;
			}
		}

		/// <summary>
		/// Opens the document context menu at the click point, but only for rows with TypeID 0
		/// whose artifact is a DocumentArtifact; other rows are ignored.
		/// </summary>
		private void handle_grid_row_double_click(GridHitInfo hitInfo) {
			Artifact artifact = (Artifact)((ColumnView)this.contentAView).GetRowCellValue(hitInfo.RowHandle, "Artifact");
			int Selector = Convert.ToInt32(((ColumnView)this.contentAView).GetRowCellValue(hitInfo.RowHandle, "TypeID"));
			if (Selector == 0) {
				if (artifact is DocumentArtifact) {
					ContentGridViewContextMenu menu = new ContentGridViewContextMenu(this.contentAView, artifact, this.m_artifactView);
					menu.Init(hitInfo);
					menu.Show(hitInfo.HitPoint);
				}
			}
		}

		/// <summary>
		/// Only clicks inside a data row open anything; the hit is calculated from the mouse
		/// position in grid coordinates.
		/// </summary>
		private void contentGrid_MouseDoubleClick(object sender, MouseEventArgs e) {
			if (contentAView.CalcHitInfo(e.X, e.Y).InRow) {
				open_find_in_text_result(contentAView.CalcHitInfo(e.X, e.Y).RowHandle);
			}
		}

		#endregion

		//Переменые для формирования содержимого при переключении языка
		int counter = 0;

		/// <summary>
		/// Collection shown by the current view, kept so OnCultureChanged can rebuild the view and
		/// Print can build its title.
		/// </summary>
		ArtifactCollection artifactCollection;
		private ArtifactCollection _artifactCollection {
			get { return artifactCollection; }
			set { artifactCollection = value; }
		}

		/// <summary>
		/// Date used by the month-based views (counter 2 and 4), kept for the same rebuild.
		/// </summary>
		DateTime dt;
		DateTime _dt {
			get { return dt; }
			set { dt = value; }
		}

		/// <summary>
		/// Дата, для которой сформировано содержимое
		/// </summary>
		internal DateTime DateTime;

		/// <summary>
		/// Информация о точке нажатия мыши в таблице
		/// </summary>
		private GridHitInfo gridHitInfo = null;

		public delegate void OnContentChangeDeleg();		
		public event OnContentChangeDeleg OnContentChange;

		/// <summary>
		/// The field is called Path, which hides System.IO.Path inside the class, so the full type
		/// name is needed here; the file holds the grid layout in the application data folder.
		/// </summary>
		private string Path = System.IO.Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.GetAppdataPath(), "BalanceGridContent.xml");

		/// <summary>
		/// Restore layout configuration
		/// </summary>
		public void RestoreLayoutConfiguration() {
			// Forces the grid to create its views first, so the saved layout is applied to the
			// initialized view and not overwritten later.
			this.contentGrid.ForceInitialize();
			try {
				this.contentAView.RestoreLayoutFromXml(Path);
			} catch (Exception ex) {
				// A missing or unreadable layout file is not an error for the user; the view keeps
				// its designer layout, and the warning is logged only when the demo box is not
				// checked.
				if (!MainWindow.cbDemo.Checked)
					Logger.Warning(ex, "Не удалось восстановит конфигурацию контрента из XML файла");
			}
		}

		/// <summary>
		/// Save layout configuration
		/// </summary>
		public void SaveLayoutConfiguration() {
			// Called from FormClosing; any failure to write the file is logged as a warning and
			// does not stop the form from closing.
			try {
				this.contentAView.SaveLayoutToXml(Path);
			} catch (Exception ex) {
				Logger.Warning(ex, "Не удалось сохранить конфигурацию контрента в XML файл");
			}
		}

		#region Private Fields
		/// <summary>
		/// Artifact view control.
		/// </summary>
		private ContentArtifactView m_artifactView;

		/// <summary>
		/// Main artifact window
		/// </summary>
		private MainRibbonForm m_mainWindow;
		#endregion
		#region Properties
		/// <summary>
		/// Main window
		/// </summary>
		public MainRibbonForm MainWindow {
			get { return m_mainWindow; }
			set { m_mainWindow = value; }
		}

		/// <summary>
		/// Get the artifact view
		/// </summary>
		public ContentArtifactView ArtifactView {
			get { return m_artifactView; }
		}
		#endregion

		/// <summary>
		/// Backing field for _mainArtifact; the row handlers and the month view assign it before
		/// other code reads it.
		/// </summary>
		private Artifact mainArtifact;
		public Artifact _mainArtifact {
			get { return mainArtifact; }
			set { mainArtifact = value; }
		}

		/// <summary>
		/// Gets the selected rows.
		/// </summary>
		/// <returns></returns>
		public List<Artifact> GetSelectedRows() {
			// Group rows have negative handles and carry no artifact, so only data rows are
			// collected, in the order GetSelectedRows returns them.
			List<Artifact> res = new List<Artifact>();
			foreach (int row in contentAView.GetSelectedRows()) {
				if (row < 0) continue;
				Artifact artifact = (Artifact)contentAView.GetRowCellValue(row, "Artifact");
				res.Add(artifact);
			}
			return res;
		}

		/// <summary>
		/// получение текущей культуры (текущего языка)
		/// </summary>
		/// <returns></returns>
		protected string UICulture() {
			return CommonOptions.CurrentLanguage;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ContentViewForm"/> class.
		/// </summary>
		public ContentViewForm() {
			// RestorePath runs right after the controls are built, so the registry key that
			// SaveTitleToRegistry writes to exists before any print.
			InitializeComponent();
			RestorePath();

		}

		/// <summary>
		/// Handles the Load event of the ContentViewForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ContentViewForm_Load(object sender, EventArgs e) {
			// The artifact view is created here and not in the constructor, so ArtifactView is
			// null until the form has loaded, and code that uses it must run after Load.
			m_artifactView = new ContentArtifactView(this);
			RestoreLayoutConfiguration();
		}

		/// <summary>
		/// Handles the FormClosed event of the ContentViewForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
		private void ContentViewForm_FormClosed(object sender, FormClosedEventArgs e) {
			// Releases the artifact view created in Load.
			m_artifactView.UnregisterView();
		}

		/// <summary>
		/// Обработка перемещения мыши
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contentGrid_MouseMove(object sender, MouseEventArgs e) {
		}

		/// <summary>
		/// Обработка смены источника данных
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contentGrid_DataSourceChanged(object sender, EventArgs e) {
		}

		/// <summary>
		/// Отрисовывает группы
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contentAView_GroupLevelStyle(object sender, GroupLevelStyleEventArgs e) {
		}

		/// <summary>
		/// Handles the KeyPress event of the contentAView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
		private void contentAView_KeyPress(object sender, KeyPressEventArgs e) {
		}

		/// <summary>
		/// Handles the KeyUp event of the contentAView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
		private void contentAView_KeyUp(object sender, KeyEventArgs e) {

		}

		/// <summary>
		/// Handles the PreviewKeyDown event of the contentAView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.PreviewKeyDownEventArgs"/> instance containing the event data.</param>
		private void contentAView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			// Marking Ctrl+F4 as an input key makes the grid receive it as an ordinary key press
			// rather than having it processed as a command key.
			if (e.Control && e.KeyCode == Keys.F4) {
				e.IsInputKey = true;
			}

			// Enter opens the focused row, but only when at least one row is selected.
			if (e.KeyCode == Keys.Return) {
				if (contentAView.SelectedRowsCount != 0) {
					open_find_in_text_result(contentAView.FocusedRowHandle);
				}
			}
		}

		/// <summary>
		/// Group rows have negative handles and keep their default look; only data rows are
		/// striped.
		/// </summary>
		private void contentAView_RowStyle(object sender, RowStyleEventArgs e) {
			if (e.RowHandle >= 0)
				if ((e.RowHandle % 2) == 1) // 0-ой, 2-ой и т.-д. строки четные . 1-ая, 3-я и т.-д. нечетные.
					e.Appearance.BackColor = Color.AliceBlue; // Нечетные строки выделяются цветом.
		}

		private void contentAView_Click(Object sender, EventArgs e) {

		}

		private void contentAView_DoubleClick(Object sender, EventArgs e) {

		}

		private void contentGrid_MouseClick(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right) {
				if (contentAView.CalcHitInfo(e.X, e.Y).InRow) {
					handle_grid_row_double_click(contentAView.CalcHitInfo(e.X, e.Y));
				}
			}
		}

		private void contentAView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
		}

		/// <summary>
		/// Every comparison reports equal, so ItemColumn, which the designer gives a custom sort
		/// mode, adds no ordering of its own when it is sorted or grouped.
		/// </summary>
		private void contentAView_CustomColumnSort(object sender, CustomColumnSortEventArgs e) {
			e.Handled = true;
			e.Result = 0;
		}

		/// <summary>
		/// Формирует шпаргалку по годам
		/// </summary>
		/// <param name="manuscript_item"></param>
		internal void SetContentForYears(ArtifactCollection manuscript_item) {
			// For an owner ID of 10 or more an empty document table is bound and nothing is
			// recorded, so OnCultureChanged does not rebuild this view.
			if (manuscript_item.Owner.ID >= 10) {
				contentTempDataSet ds = new contentTempDataSet();
				contentTempDataSet.SearchDocumentDataTable dt = ds.SearchDocument;
				this.contentGrid.DataSource = dt;
			} else {
				if (manuscript_item.IsLoaded) {

					// The level code 1 tells OnCultureChanged to call this method again with the
					// recorded collection.
					counter = 1;
					//контент для обратного формирования
					_artifactCollection = manuscript_item;

					// A new data set is created on each call, so rows from an earlier view never
					// mix with the new ones.
					contentTempDataSet ds = new contentTempDataSet();
					contentTempDataSet.SearchIssueDataTable dt = ds.SearchIssue;
					ViewContentForYears(manuscript_item, dt);

					this.contentGrid.DataSource = dt;
					// Year rows have no item grouping; only the NameUkr column stays visible among
					// the columns this method sets.
					contentAView.Columns["ItemColumn"].UnGroup();
					contentAView.Columns["ItemColumn"].Visible = false;
					contentAView.Columns["PageColumn"].Visible = false;
					contentAView.Columns["PublicationTitleRussian"].Visible = false;
					contentAView.Columns["PublicationTitleUkrainian"].Visible = false;
					contentAView.Columns["FirstNumberColumn"].Visible = false;
					contentAView.Columns["IssueDate"].Visible = false;
					contentAView.Columns["NameUkr"].Visible = true;
					contentAView.ExpandAllGroups();
				}
			}
		}

		/// <summary>
		/// Содержимое для годов
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="searchRoot"></param>
		private void ViewContentForYears(ArtifactCollection manuscript_item, contentTempDataSet.SearchIssueDataTable searchRoot) {
			// Keeps one row per distinct year, the first artifact met in each year supplying the
			// title; for example, dates in 2005-03, 2005-07 and 2006-01 give rows "2005" and
			// "2006".
			foreach (Artifact art in manuscript_item.Artifacts) {
				contentTempDataSet.SearchIssueRow searchIssueRow = searchRoot.NewSearchIssueRow();
				searchIssueRow.dDate = Convert.ToDateTime(art["dDate"]);
				searchIssueRow.NameRus = Convert.ToString(searchIssueRow.dDate.Year);
				searchIssueRow.NameUkr = Convert.ToString(art["Title"]);
				searchIssueRow.typeID = 1;
				// Every year row points at the collection's owner and gets TypeID 1, which
				// open_find_in_text_result uses to build that owner's months.
				searchIssueRow.artifact = manuscript_item.Owner;
				if (searchRoot.Rows.Count != 0) {
					bool flag = true;
					for (int i = 0; i < searchRoot.Rows.Count; i++) {
						// An existing row is found by comparing its second column with the new
						// row's NameRus, the year as text; the search is linear, so the total cost
						// grows with the square of the number of years.
						if (Convert.ToString(searchRoot.Rows[i].ItemArray[1]) == searchIssueRow.NameRus) {
							flag = false;
							break;
						}
					}
					if (flag != false)
						searchRoot.AddSearchIssueRow(searchIssueRow);
				} else {
					searchRoot.AddSearchIssueRow(searchIssueRow);
				}
			}
		}

		/// <summary>
		/// Формирует шпаргалку по месяцам
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="dateTime"></param>
		private void SetContentForMonths(ArtifactCollection manuscript_item, DateTime dateTime) {
			// Nothing is rebuilt or recorded when the collection is not loaded, and the current
			// view stays as it is.
			if (manuscript_item.IsLoaded) {

				counter = 2;
				//Контент для обратного формирования
				_artifactCollection = manuscript_item;
				// The date is recorded so a language change rebuilds the months of the same year.
				_dt = dateTime;

				contentTempDataSet ds = new contentTempDataSet();
				contentTempDataSet.SearchIssueDataTable dt = ds.SearchIssue;
				ViewContentForMonths(manuscript_item, dt, dateTime);
				this.contentGrid.DataSource = dt;
				contentAView.Columns["ItemColumn"].UnGroup();
				contentAView.Columns["ItemColumn"].Visible = false;
				contentAView.Columns["PageColumn"].Visible = false;
				contentAView.Columns["PublicationTitleRussian"].Visible = false;
				contentAView.Columns["PublicationTitleUkrainian"].Visible = false;
				contentAView.Columns["FirstNumberColumn"].Visible = false;
				contentAView.Columns["IssueDate"].Visible = false;

				contentAView.Columns["NameUkr"].Visible = true;
				contentAView.ExpandAllGroups();

			}
		}


		/// <summary>
		/// Содержимое для месяцев
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="searchRoot"></param>
		/// <param name="dt"></param>
		private void ViewContentForMonths(ArtifactCollection manuscript_item,
			contentTempDataSet.SearchIssueDataTable searchRoot, DateTime dt) {
			// The date is stored in the DateTime field.
			DateTime = dt;
			// Only artifacts dated in the requested year are listed, one row per distinct
			// localized month name; for example, for 2005 the dates 2005-03-01, 2005-03-15 and
			// 2006-01-10 give a single row for month 3.
			foreach (Artifact art in manuscript_item.Artifacts) {
				contentTempDataSet.SearchIssueRow searchIssueRow = searchRoot.NewSearchIssueRow();

				searchIssueRow.dDate = Convert.ToDateTime(art["dDate"]);
				// The years are compared as text, which gives the same result as comparing the
				// numbers.
				if (Convert.ToString(searchIssueRow.dDate.Year) == Convert.ToString(dt.Year)) {
					// The month name is looked up with the key prefix followed by the month number
					// 1 to 12, in the current UI language.
					searchIssueRow.NameRus =
						  StringLocalizer.Instance.GetString(string.Format("год-мес_{0}", searchIssueRow.dDate.Month), this.UICulture());
					searchIssueRow.NameUkr = Convert.ToString(art["Title"]);
					searchIssueRow.artifact = manuscript_item.Owner;
					// TypeID 2 makes a double-click on this row build that month's document list.
					searchIssueRow.typeID = 2;
					if (searchRoot.Rows.Count != 0) {
						bool flag = true;
						for (int i = 0; i < searchRoot.Rows.Count; i++) {
							if (Convert.ToString(searchRoot.Rows[i].ItemArray[1]) == searchIssueRow.NameRus) {
								flag = false;
								break;
							}
						}
						if (flag != false) {
							searchRoot.AddSearchIssueRow(searchIssueRow);
						}
					} else {
						searchRoot.AddSearchIssueRow(searchIssueRow);
					}
				}
			}
		}

		/// <summary>
		/// Мотод, формирующий содержимое в зависимости от выбраного источника
		/// </summary>
		/// <param name="manuscript_item"></param>
		internal void SetContentForDocuments(ArtifactCollection manuscript_item) {
			// Builds the view of all documents in the collection, grouped by ItemColumn, and
			// records level code 3.
			if (manuscript_item.IsLoaded) {

				counter = 3;
				//Контент для обратного формирования
				_artifactCollection = manuscript_item;

				contentTempDataSet ds = new contentTempDataSet();
				contentTempDataSet.SearchDocumentDataTable dt = ds.SearchDocument;
				// Only documents without newer versions are added; see ArtifactIsEmpty.
				ViewContentForDocuments(manuscript_item, dt);
				
				this.contentGrid.DataSource = dt;
				((ColumnView)this.contentAView).Columns["ItemColumn"].Group();

				((ColumnView)this.contentAView).Columns["PageColumn"].Visible = true;
				// Editions 11 and 12 show no item grouping, and the item column is removed from
				// view for them.
				if (ZalvaRa.Options.CommonOptions.ActiveEdition == 11 ||
					ZalvaRa.Options.CommonOptions.ActiveEdition == 12) {
					((ColumnView)this.contentAView).Columns["ItemColumn"].UnGroup();
					((ColumnView)this.contentAView).Columns["ItemColumn"].Visible = false;
				}
				((ColumnView)this.contentAView).Columns["NameUkr"].Visible = false;	

				// The PublicationTitleUkrainian column is shown only for editions 1, 2 and 3.
				if (ZalvaRa.Options.CommonOptions.ActiveEdition == 3 ||
					ZalvaRa.Options.CommonOptions.ActiveEdition == 1 ||
					ZalvaRa.Options.CommonOptions.ActiveEdition == 2)
				{
					((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].Visible = true;
				}
				else {
					((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].Visible = false;
				}
				// Edition 11 shows the first-number and issue-date columns in place of the page
				// column.
				if (ZalvaRa.Options.CommonOptions.ActiveEdition == 11) {
					((ColumnView)this.contentAView).Columns["FirstNumberColumn"].Visible = true;
					((ColumnView)this.contentAView).Columns["IssueDate"].Visible = true;
					((ColumnView)this.contentAView).Columns["PageColumn"].Visible = false;
				}

				// Page order is applied only while the page column is visible, so edition 11 keeps
				// the order it had.
				if (((ColumnView)this.contentAView).Columns["PageColumn"].Visible) {
					((ColumnView)this.contentAView).Columns["PageColumn"].SortOrder = ColumnSortOrder.Ascending;
					((ColumnView)this.contentAView).Columns["PageColumn"].BestFit();
				}
				if (((ColumnView)this.contentAView).Columns["FirstNumberColumn"].Visible)
					((ColumnView)this.contentAView).Columns["FirstNumberColumn"].BestFit();
				if (((ColumnView)this.contentAView).Columns["IssueDate"].Visible)
					((ColumnView)this.contentAView).Columns["IssueDate"].BestFit();
				((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].Visible = true;
				
				// Groups are expanded so every document row is visible without a click.
				this.contentAView.ExpandAllGroups();
			}
		}

		/// <summary>
		/// Содержимое для документов
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="searchRoot"></param>
		private void ViewContentForDocuments(ArtifactCollection manuscript_item, contentTempDataSet.SearchDocumentDataTable searchRoot) {
			// Skips every artifact that still has newer versions; ArtifactIsEmpty returns true
			// only when the newversions collection is empty.
			foreach (Artifact art in manuscript_item.Artifacts) {
				if (!ArtifactIsEmpty(art))
					continue;

				contentTempDataSet.SearchDocumentRow searchDocumentRow = searchRoot.NewSearchDocumentRow();
				// A missing PublishDate falls back to the issue's date. A PublishDate equal to
				// DateTime.MinValue is treated as missing too.
				DateTime date = art["dDateAccept"] != null ? (DateTime)art["dDateAccept"] : DateTime.MinValue;
				// When dDateAccept is null or equals DateTime.MinValue, the date of the document's
				// issue is used instead.
				searchDocumentRow.dDate = date == DateTime.MinValue ? (DateTime)((Artifact)art["issue"])["dDate"] : date;
				searchDocumentRow.IdentityNumber = Convert.ToString(art["IdentityNumber"]);
				searchDocumentRow.Rubric = Convert.ToString(((ZalvaRa.DomainLogic.DomainModel.Artifact)art["rubric"]).GetName(UICulture()));
				searchDocumentRow.TitleRus = Convert.ToString(art.GetName(UICulture()));
				searchDocumentRow.TitleUkr = Convert.ToString(art["TitleUkr"]);
				// The Ukrainian title cell ends up holding the publisher's localized name, or an
				// empty string when the document has no publisher.
				searchDocumentRow.TitleUkr = art["publisher"] == null ? "" : Convert.ToString(((ZalvaRa.DomainLogic.DomainModel.Artifact)art["publisher"]).GetName(UICulture()));
				searchDocumentRow.Pages = Convert.ToString(art["PageColumn"]);
				searchDocumentRow.artifact = art;
				// The rubric's SortKey is stored as a number for each row, read from the rubric
				// artifact.
				searchDocumentRow.rubricSortKey = Convert.ToInt32(((ZalvaRa.DomainLogic.DomainModel.Artifact)art["rubric"])["SortKey"]);
				searchRoot.AddSearchDocumentRow(searchDocumentRow);
			}
		}

		/// <summary>
		/// Проверяет, что у артефакта нет вложенных артефактов
		/// </summary>
		/// <param name="artifact"></param>
		/// <returns></returns>
		private bool ArtifactIsEmpty(Artifact artifact) {
			// A document's nested artifacts are its newer versions, so only latest versions are listed.
			ArtifactCollection children = (ArtifactCollection)artifact["newversions"];
			// Loads the newer versions synchronously when needed, so the count below reflects the
			// complete collection, at the cost of blocking while it loads.
			if (!children.IsLoaded)
				children.StartLoadingSync();
			return children.Artifacts.Count == 0;
		}

		/// <summary>
		/// Builds the documents of the issues dated in the month of dt, sorted by publish date, and
		/// records level code 4 and the date.
		/// </summary>
		internal void SetContentForDocuments(ArtifactCollection manuscript_item, DateTime dt) {
			if (manuscript_item.IsLoaded) {

				counter = 4;
				//Контент для обратного формирования
				_artifactCollection = manuscript_item;
				_dt = dt;

				contentTempDataSet ds = new contentTempDataSet();
				contentTempDataSet.SearchDocumentDataTable dt1 = ds.SearchDocument;
				ViewContentForDocumentsInMonth(manuscript_item, dt1, dt);
				this.contentGrid.DataSource = dt1;

				// Sorting is cleared and set between BeginSort and EndSort, so the view re-sorts
				// once for both changes instead of once per change.
				var gridView = contentGrid.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
				contentAView.BeginSort();
				try {
					gridView.ClearSorting();
					// Publish date ascending becomes the only sort before grouping by ItemColumn
					// is applied below.
					gridView.Columns["PublishDateColumn"].SortOrder = ColumnSortOrder.Ascending;
					gridView.Columns["ItemColumn"].SortOrder = ColumnSortOrder.None;
				} finally { 
					gridView.EndSort(); 
				}

				((ColumnView)this.contentAView).Columns["ItemColumn"].Group();

				// As in the collection view, editions 11 and 12 show no item grouping.
				if (ZalvaRa.Options.CommonOptions.ActiveEdition == 11 ||
					ZalvaRa.Options.CommonOptions.ActiveEdition == 12) {
					((ColumnView)this.contentAView).Columns["ItemColumn"].UnGroup();
					((ColumnView)this.contentAView).Columns["ItemColumn"].Visible = false;
				}
				((ColumnView)this.contentAView).Columns["NameUkr"].Visible = false;
				((ColumnView)this.contentAView).Columns["PageColumn"].Visible = true;
				((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].Visible = true;
				((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].Visible = true;

				((ColumnView)this.contentAView).Columns["PageColumn"].VisibleIndex = 0;
				((ColumnView)this.contentAView).Columns["PublicationTitleRussian"].VisibleIndex = 1;
				((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].VisibleIndex = 2;

				// Edition 11 places the first-number column second and the issue date third, and
				// hides the page column.
				if (ZalvaRa.Options.CommonOptions.ActiveEdition == 11) {
					((ColumnView)this.contentAView).Columns["FirstNumberColumn"].VisibleIndex = 1;

					((ColumnView)this.contentAView).Columns["IssueDate"].Visible = true;
					((ColumnView)this.contentAView).Columns["IssueDate"].VisibleIndex = 2;

					((ColumnView)this.contentAView).Columns["PageColumn"].Visible = false;
				}

				// When visible, the page column is fitted to its contents and sorted ascending on
				// top of the publish-date order.
				if (((ColumnView)this.contentAView).Columns["PageColumn"].Visible) {
					((ColumnView)this.contentAView).Columns["PageColumn"].BestFit();
					((ColumnView)this.contentAView).Columns["PageColumn"].SortOrder = ColumnSortOrder.Ascending;
				}
				if (((ColumnView)this.contentAView).Columns["FirstNumberColumn"].Visible)
					((ColumnView)this.contentAView).Columns["FirstNumberColumn"].BestFit();
				if (((ColumnView)this.contentAView).Columns["IssueDate"].Visible)
					((ColumnView)this.contentAView).Columns["IssueDate"].BestFit();
				((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].BestFit();
				// Groups are expanded so every document of the month is visible.
				this.contentAView.ExpandAllGroups();
			}
		}

		/// <summary>
		/// Содержимое для документов(помесячно)
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="searchRoot"></param>
		/// <param name="dt"></param>
		private void ViewContentForDocumentsInMonth(ArtifactCollection manuscript_item,
			contentTempDataSet.SearchDocumentDataTable searchRoot, DateTime dt) {
			// Tells the artifact view that the current listing is a single month.
			this.ArtifactView.showsMonth = true;
			// The date is also stored in the DateTime field, which this class itself does not read
			// again.
			DateTime = dt;
			// Each issue dated in the requested year and month adds one row per child document,
			// all carrying the issue's date.
			foreach (Artifact art in manuscript_item.Artifacts) {
				// Only issues whose children are already loaded add rows in this pass; the others
				// start loading below and add nothing now.
				if (art.GetChildren().IsLoaded) {
					if (Convert.ToDateTime(art["dDate"]).Year == dt.Year &&
						Convert.ToDateTime(art["dDate"]).Month == dt.Month) {

						foreach (Artifact document_art in art.GetChildren().Artifacts) {
							contentTempDataSet.SearchDocumentRow searchDocumentRow = searchRoot.NewSearchDocumentRow();

							searchDocumentRow.dDate = Convert.ToDateTime(art["dDate"]);
							searchDocumentRow.IdentityNumber = Convert.ToString(document_art["IdentityNumber"]);
							searchDocumentRow.Rubric = Convert.ToString(((ZalvaRa.DomainLogic.DomainModel.Artifact)document_art["rubric"]).GetName(UICulture()));
							searchDocumentRow.TitleRus = Convert.ToString(document_art.GetName(UICulture()));
							searchDocumentRow.TitleUkr = document_art["publisher"] == null ? "" : Convert.ToString(((ZalvaRa.DomainLogic.DomainModel.Artifact)document_art["publisher"]).GetName(UICulture()));
							searchDocumentRow.Pages = Convert.ToString(document_art["PageColumn"]);
							searchDocumentRow.artifact = document_art;
							searchDocumentRow.rubricSortKey = Convert.ToInt32(((ZalvaRa.DomainLogic.DomainModel.Artifact)document_art["rubric"])["SortKey"]);
							searchRoot.AddSearchDocumentRow(searchDocumentRow);
						}
					}
				} else {
					// For an issue in the requested month that is not loaded yet, the issue is
					// handed to the artifact view as its last artifact, its children start loading
					// and the collection's owner becomes the main artifact.
					if (Convert.ToDateTime(art["dDate"]).Year == dt.Year &&
						Convert.ToDateTime(art["dDate"]).Month == dt.Month) {
						m_artifactView.LastArt = art;
						art.GetChildren().StartLoading();
						_mainArtifact = manuscript_item.Owner;
					}
				}
			}
		}

		/// <summary>
		/// Форирует содержимое для публикаций
		/// </summary>
		/// <param name="manuscript_item"></param>
		internal void SetContentForIssues(ArtifactCollection manuscript_item) {
			// Builds one row per issue with its localized name and title, records level code 5 and
			// shows only the name column.
			if (manuscript_item.IsLoaded) {

				counter = 5;
				//Контент для обратного формирования
				_artifactCollection = manuscript_item;

				contentTempDataSet ds = new contentTempDataSet();
				contentTempDataSet.SearchIssueDataTable dt = ds.SearchIssue;
				ViewContentForIssues(manuscript_item, dt);

				this.contentGrid.DataSource = dt;
				contentAView.Columns["ItemColumn"].UnGroup();
				contentAView.Columns["ItemColumn"].Visible = false;
				contentAView.Columns["PageColumn"].Visible = false;
				contentAView.Columns["PublicationTitleRussian"].Visible = false;
				contentAView.Columns["PublicationTitleUkrainian"].Visible = false;
				contentAView.Columns["FirstNumberColumn"].Visible = false;
				contentAView.Columns["IssueDate"].Visible = false;

				contentAView.Columns["NameUkr"].Visible = true;
				contentAView.ExpandAllGroups();

			}
		}

		/// <summary>
		/// Содержимое для публикаций
		/// </summary>
		/// <param name="manuscript_item"></param>
		/// <param name="searchRoot"></param>
		private void ViewContentForIssues(ArtifactCollection manuscript_item, contentTempDataSet.SearchIssueDataTable searchRoot) {
			// Unlike the year and month views there is no duplicate check, and each row points at
			// its own issue instead of at the collection's owner; TypeID is not set here.
			foreach (Artifact art in manuscript_item.Artifacts) {
				contentTempDataSet.SearchIssueRow searchIssueRow = searchRoot.NewSearchIssueRow();

				searchIssueRow.dDate = Convert.ToDateTime(art["dDate"]);
				searchIssueRow.NameRus = Convert.ToString(art.GetName(UICulture()));
				searchIssueRow.NameUkr = Convert.ToString(art["Title"]);
				searchIssueRow.artifact = art;
				searchRoot.AddSearchIssueRow(searchIssueRow);
			}
		}

		/// <summary>
		/// Обновляет заголовки колонок и содержимое при смене языка
		/// </summary>
		public void OnCultureChanged() {
			((ColumnView)this.contentAView).Columns[1].Caption = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Стр." : "Стор.";
			((ColumnView)this.contentAView).Columns[2].Caption = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Название" : "Назва";
			((ColumnView)this.contentAView).Columns[4].Caption = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Название" : "Назва";
			((ColumnView)this.contentAView).Columns["PublicationTitleUkrainian"].Caption = Program.GetBalanceCore().ActiveLanguage == "ru" ? "Издание" : "Видання";
			// Rebuilds whichever view was built last, using the recorded collection and date; a
			// counter of 0 means no view has been built and nothing is rebuilt.
			switch (counter) {
				case 1:
					SetContentForYears(_artifactCollection);
					break;
				case 2:
					SetContentForMonths(_artifactCollection, _dt);
					break;
				case 3:
					SetContentForDocuments(_artifactCollection);
					break;
				case 4:
					SetContentForDocuments(_artifactCollection, _dt);
					break;
				case 5:
					SetContentForIssues(_artifactCollection);
					break;
			}
		}

		/// <summary>
		/// Запоминает место нажатия мыши в таблице.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void contentAView_MouseDown(Object sender, MouseEventArgs e) {
			// The hit position recorded on mouse down decides in MouseMove whether a drag may
			// start.
			gridHitInfo = contentAView.CalcHitInfo(new Point(e.X, e.Y));
		}

		private void contentAView_MouseMove(Object sender, MouseEventArgs e) {
			// A drag starts only while the left button is held and the press landed in a row
			// holding a DocumentArtifact.
			if (gridHitInfo == null) return;
			if (e.Button != MouseButtons.Left) return;
			if (gridHitInfo.InRow) {
				object returnValue = contentAView.GetRowCellValue(gridHitInfo.RowHandle, "Artifact");
				if ((returnValue) is DocumentArtifact) {
					// The dragged data is every selected data row's artifact, skipping group rows,
					// and not only the pressed row.
					List<Artifact> res = new List<Artifact>();
					foreach (int row in contentAView.GetSelectedRows()) {
						if (row < 0) continue;
						Artifact artifact = (Artifact)contentAView.GetRowCellValue(row, "Artifact");
						res.Add(artifact);
					}
					// Artifacts are passed as an Artifact array with the Copy effect.
					DoDragDrop(res.ToArray(), DragDropEffects.Copy);
				}
			}
		}

		/// <summary>
		/// Save configuration on form closing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ContentForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Saves the grid layout to the XML file that RestoreLayoutConfiguration reads on the
			// next Load.
			SaveLayoutConfiguration();
		}

		/// <summary>
		/// Производит восстановление пути к папке из реестра
		/// </summary>
		private void RestorePath() {
			// All values live under HKCU Software, the application company name, the product name
			// and PublicationStatistic.
			RegistryKey oSubKey;
			try {
				// получаем путь к папке 
				oSubKey = Registry.CurrentUser.OpenSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\PublicationStatistic", true);
				pathToCommonFolder = oSubKey.GetValue("PathTocommandFolder").ToString();
				oSubKey.Close();
			} catch {
				// CreateSubKey also opens a key that already exists, so this path works whether
				// the key or only the value was missing.
				Registry.CurrentUser.CreateSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\PublicationStatistic");
				// получаем путь к папке 
				oSubKey = Registry.CurrentUser.OpenSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\PublicationStatistic", true);
				oSubKey.SetValue("PathTocommandFolder", string.Empty);
				oSubKey.SetValue("PathTocomFoldDev", string.Empty);

				// The four values LeftValue, RightValue, TopValue and BottomValue all start at
				// "20".
				oSubKey.SetValue("LeftValue", @"20");
				oSubKey.SetValue("RightValue", @"20");
				oSubKey.SetValue("TopValue", @"20");
				oSubKey.SetValue("BottomValue", @"20");

				// After the defaults are written the field holds an empty string, as if that value
				// had been read.
				pathToCommonFolder = string.Empty;
				oSubKey.Close();
			}
		}

		/// <summary>
		/// Сохраняет заголовок печатаемого содержимого в реестре
		/// </summary>
		/// <param name="title"></param>
		private void SaveTitleToRegistry(string title) {
			// Writes the printed listing's title into the PathTocommandFolder value and clears
			// PathTocomFoldDev; any failure, such as a key that cannot be opened, is ignored and
			// printing goes on.
			try {
				RegistryKey oSubKey = Registry.CurrentUser.OpenSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\PublicationStatistic", true);
				object value = title;
				oSubKey.SetValue("PathTocommandFolder", value);
				oSubKey.SetValue("PathTocomFoldDev", string.Empty);
				oSubKey.Close();
			} catch {
			}
		}

		/// <summary>
		/// Receives the value read or created in RestorePath.
		/// </summary>
		private string pathToCommonFolder;
	}
}
