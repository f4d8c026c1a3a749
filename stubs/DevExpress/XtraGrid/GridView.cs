// Stand-in for the DevExpress library (not available here), written from the program's calls:
// the table view, the card (layout) view and their option holders.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { Default, RowFocus }
    public enum NewItemRowPosition { None, Bottom }

    public class GridOptionsBehavior
    {
        public GridOptionsBehavior() { Editable = true; }
        public bool AllowIncrementalSearch { get; set; }
        public bool Editable { get; set; }
        public bool KeepGroupExpandedOnSorting { get; set; }
    }
    public class GridOptionsCustomization
    {
        /// <summary>
        /// Both options start false in this stub, while DevExpress grids allow column moving and
        /// filtering by default. Only AllowColumnMoving reaches the DataGridView.
        /// </summary>
        public bool AllowColumnMoving { get; set; }
        public bool AllowFilter { get; set; }
    }
    public class GridOptionsMenu { public bool EnableColumnMenu { get; set; } }
    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool InvertSelection { get; set; }
        public bool MultiSelect { get; set; }
    }
    public class GridOptionsView
    {
        /// <summary>
        /// ColumnAutoWidth starts false in this stub, while in DevExpress it is true by default and
        /// the columns fill the view's width.
        /// </summary>
        public GridOptionsView() { ShowColumnHeaders = ShowIndicator = ShowHorzLines = ShowVertLines = ShowGroupPanel = true; }
        public bool ColumnAutoWidth { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowVertLines { get; set; }
    }
    public class GridViewAppearances
    {
        public GridViewAppearances() { GroupRow = new AppearanceObject(); }
        public AppearanceObject GroupRow { get; private set; }
    }

    public class GridView : ColumnView
    {
        public GridView()
        {
            Appearance = new GridViewAppearances();
            OptionsBehavior = new GridOptionsBehavior();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsMenu = new GridOptionsMenu();
            OptionsSelection = new GridOptionsSelection();
            OptionsView = new GridOptionsView();
            SortInfo = new GridColumnSortInfoCollection();
        }
        public GridViewAppearances Appearance { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridOptionsCustomization OptionsCustomization { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public GridOptionsSelection OptionsSelection { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridColumnSortInfoCollection SortInfo { get; private set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        /// <summary>
        /// GroupCount is only stored in this stub, which never groups, while DevExpress groups rows
        /// by the first GroupCount sorted columns.
        /// </summary>
        public int GroupCount { get; set; }
        public string GroupFormat { get; set; }
        public int GroupRowHeight { get; set; }
        public int LevelIndent { get; set; }
        public string PreviewFieldName { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event GroupLevelStyleEventHandler GroupLevelStyle;
        public event InitNewRowEventHandler InitNewRow;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;

        /// <summary>
        /// Only the options below reach the DataGridView. The group panel, auto filter row, column
        /// filtering, column menu, incremental search and focus rectangle style have no effect in
        /// this stub, while DevExpress applies them from the same options.
        /// </summary>
        internal override void ApplyOptions(GridControl g)
        {
            g.ReadOnly = !OptionsBehavior.Editable;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.AllowUserToAddRows = OptionsView.NewItemRowPosition != NewItemRowPosition.None && OptionsBehavior.Editable;
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            g.CellBorderStyle = OptionsView.ShowHorzLines && OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single
                : OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.SingleHorizontal
                : OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
        }

        /// <summary>The first sort given (SortInfo, else a column's SortOrder) is the initial sort.</summary>
        internal override void Sort(GridControl g)
        {
            var info = SortInfo.FirstOrDefault();
            GridColumn column = info != null ? info.Column : Columns.FirstOrDefault(c => c.SortOrder != ColumnSortOrder.None);
            ColumnSortOrder order = info != null ? info.SortOrder : column == null ? ColumnSortOrder.None : column.SortOrder;
            var list = DataSource as System.ComponentModel.IBindingList;
            if (column == null || column.Column == null || column.Column.DataGridView != g || string.IsNullOrEmpty(column.Column.DataPropertyName)
                || order == ColumnSortOrder.None || list == null || !list.SupportsSorting) return;
            g.Sort(column.Column, order == ColumnSortOrder.Descending ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
        }

        internal override RepositoryItem CellEditor(int rowHandle, GridColumn column)
        {
            var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            if (CustomRowCellEdit != null) CustomRowCellEdit(this, e);
            return e.RepositoryItem;
        }

        internal override void OnInitNewRow(int rowHandle) { if (InitNewRow != null) InitNewRow(this, new InitNewRowEventArgs(rowHandle)); }

        internal override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (RowStyle == null && RowCellStyle == null) return;
            var appearance = new AppearanceObject();
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(e.RowIndex, appearance));
            var column = Columns.FirstOrDefault(c => c.Column != null && c.Column.Index == e.ColumnIndex);
            if (RowCellStyle != null && column != null) RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
            if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
            if (appearance.Font != null) e.CellStyle.Font = appearance.Font;
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, bool value) { base.SetRowCellValue(rowHandle, column, (object)value); }

        /// <summary>
        /// Both are empty in this stub, which sorts only through Sort and ClearSorting, while
        /// DevExpress holds re-sorting until EndSort.
        /// </summary>
        public void BeginSort() { }
        public void EndSort() { }
        /// <summary>
        /// Only the bound list's sort is removed. SortInfo and the columns' SortOrder keep their
        /// values in this stub, while DevExpress clears them too.
        /// </summary>
        public void ClearSorting()
        {
            var list = DataSource as System.ComponentModel.IBindingList;
            if (list != null && list.SupportsSorting) list.RemoveSort();
        }
        // Rows are not grouped: no row is a group row and no row has a parent.
        public bool IsGroupRow(int rowHandle) { return false; }
        public int GetChildRowCount(int rowHandle) { return 0; }
        public int GetChildRowHandle(int rowHandle, int childIndex) { return InvalidRowHandle; }
        public int GetParentRowHandle(int rowHandle) { return InvalidRowHandle; }
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public void ExpandGroupRow(int rowHandle) { }
        public void ExpandGroupRow(int rowHandle, bool recursive) { }

        /// <summary>Writes the columns' order, visibility and widths to an XML file.</summary>
        public void SaveLayoutToXml(string path)
        {
            new XElement("Layout", Columns.Select(c => new XElement("Column",
                new XAttribute("Name", c.Name ?? c.FieldName ?? ""), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width)))).Save(path);
        }
        /// <summary>Reads what SaveLayoutToXml wrote; a missing file leaves the layout as it is.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            if (!File.Exists(path)) return;
            var saved = XElement.Load(path).Elements("Column").OrderBy(x => (int)x.Attribute("VisibleIndex")).ToList();
            foreach (var x in saved)
            {
                var c = Columns.FirstOrDefault(col => (col.Name ?? col.FieldName ?? "") == (string)x.Attribute("Name"));
                if (c == null) continue;
                c.Width = (int)x.Attribute("Width");
                c.VisibleIndex = (int)x.Attribute("VisibleIndex");
            }
        }
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
    }
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowCellStyleEventArgs : RowStyleEventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) : base(rowHandle, appearance) { Column = column; }
        public GridColumn Column { get; private set; }
    }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class GroupLevelStyleEventArgs : EventArgs { }
    public delegate void GroupLevelStyleEventHandler(object sender, GroupLevelStyleEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public Point HitPoint { get; internal set; }
        public bool InRow { get; internal set; }
        public int RowHandle { get; internal set; }
    }
}

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : System.ComponentModel.Component
    {
        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; }
        public int TextToControlDistance { get; set; }
        public Locations TextLocation { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public enum CardsAlignment { Center, Near, Far }
    public enum LayoutViewMode { SingleRecord, Carousel }

    public class LayoutViewField : XtraLayout.BaseLayoutItem, System.ComponentModel.ISupportInitialize
    {
        public int EditorPreferredWidth { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutViewCardItemCollection : System.Collections.Generic.List<XtraLayout.BaseLayoutItem> { }

    public class LayoutViewCard : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public LayoutViewCard() { Items = new LayoutViewCardItemCollection(); }
        public string Name { get; set; }
        public GroupElementLocation ExpandButtonLocation { get; set; }
        public bool GroupBordersVisible { get; set; }
        public LayoutViewCardItemCollection Items { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutViewOptionsBehavior { public bool Editable { get; set; } }
    public class LayoutViewOptionsCarouselMode
    {
        public float BottomCardAlphaLevel { get; set; }
        public float BottomCardScale { get; set; }
        public int CardCount { get; set; }
        public int FrameCount { get; set; }
        public float PitchAngle { get; set; }
        public int Radius { get; set; }
        public float RollAngle { get; set; }
    }
    public class LayoutViewOptionsHeaderPanel
    {
        public bool EnableCustomizeButton { get; set; }
        public bool ShowCustomizeButton { get; set; }
    }
    public class LayoutViewOptionsSingleRecordMode { public CardsAlignment CardAlignment { get; set; } }
    public class LayoutViewOptionsView
    {
        public CardsAlignment CardsAlignment { get; set; }
        public bool ShowCardBorderIfCaptionHidden { get; set; }
        public bool ShowCardCaption { get; set; }
        public bool ShowCardExpandButton { get; set; }
        public bool ShowFieldHints { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public LayoutViewMode ViewMode { get; set; }
    }

    /// <summary>Cards shown as a list: one tall row per record, no headers.</summary>
    public class LayoutView : ColumnView
    {
        public LayoutView()
        {
            OptionsBehavior = new LayoutViewOptionsBehavior();
            OptionsCarouselMode = new LayoutViewOptionsCarouselMode();
            OptionsHeaderPanel = new LayoutViewOptionsHeaderPanel();
            OptionsSingleRecordMode = new LayoutViewOptionsSingleRecordMode();
            OptionsView = new LayoutViewOptionsView();
        }
        public BorderStyles BorderStyle { get; set; }
        public int CardHorzInterval { get; set; }
        public Size CardMinSize { get; set; }
        public int CardVertInterval { get; set; }
        public LayoutViewCard TemplateCard { get; set; }
        public LayoutViewOptionsBehavior OptionsBehavior { get; private set; }
        public LayoutViewOptionsCarouselMode OptionsCarouselMode { get; private set; }
        public LayoutViewOptionsHeaderPanel OptionsHeaderPanel { get; private set; }
        public LayoutViewOptionsSingleRecordMode OptionsSingleRecordMode { get; private set; }
        public LayoutViewOptionsView OptionsView { get; private set; }
        internal override void ApplyOptions(GridControl g)
        {
            g.ReadOnly = !OptionsBehavior.Editable;
            g.MultiSelect = false;
            g.ColumnHeadersVisible = false;
            g.RowHeadersVisible = false;
            g.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            g.RowTemplate.Height = CardMinSize.Height > 0 ? CardMinSize.Height : 100;
            foreach (DataGridViewRow r in g.Rows) r.Height = g.RowTemplate.Height;
        }
    }
}
