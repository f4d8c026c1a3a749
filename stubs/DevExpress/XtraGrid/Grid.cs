// Stand-in for the DevExpress library (not available here), written from the program's calls:
// the grid. GridControl is a DataGridView; its MainView (GridView or LayoutView) shows the rows
// of the DataSource in the view's columns. A row handle is the index of a data row as shown;
// grouping is not done (rows stay flat, no row is a group row).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnGroupInterval { Default, DisplayText }
    public enum ColumnSortMode { Default, Value, Custom }

    public class GridControl : DataGridView, ISupportInitialize
    {
        BaseView mainView;
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
            EmbeddedNavigator = new ControlNavigator();
            LevelTree = new GridLevelNode();
            LookAndFeel = new UserLookAndFeel();
            RepositoryItems = new RepositoryItemCollection();
            ViewCollection = new ViewRepositoryCollection();
            // as DevExpress, a new grid shows its data in a GridView until another view is set
            MainView = new GridView();
        }
        public ControlNavigator EmbeddedNavigator { get; private set; }
        public GridLevelNode LevelTree { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public ViewRepositoryCollection ViewCollection { get; private set; }
        public BaseView FocusedView { get { return mainView; } }
        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView != null) mainView.Detach();
                mainView = value;
                if (value != null) value.Attach(this);
            }
        }
        public void ForceInitialize() { if (mainView != null) mainView.Sync(); }
        public void RefreshDataSource()
        {
            if (DataSource != null && BindingContext != null)
                ((CurrencyManager)BindingContext[DataSource, DataMember]).Refresh();
        }
        protected override void OnDataSourceChanged(EventArgs e)
        {
            if (mainView != null) mainView.Sync();
            base.OnDataSourceChanged(e);
        }
        /// <summary>
        /// A row is added to the list when the add-row line is entered, and is an ordinary row of the grid
        /// from then on (Mono's own new row ends at its first edited cell and is lost). A DataView's row goes
        /// straight to its table (Mono shows a DataView's add-new row twice once it is ended). No row is added
        /// when Mono enters the line as an empty list gets its first row, before that row is shown.
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            var manager = DataSource == null ? null : (CurrencyManager)BindingContext[DataSource, DataMember];
            if (manager == null || Rows.Count - 1 != manager.Count) return;
            var view = manager.List as DataView;
            DataRow row = view == null ? null : view.Table.Rows.Add();
            if (view == null) ((IBindingList)manager.List).AddNew();
            int index = view == null ? manager.Count - 1 : Enumerable.Range(0, view.Count).First(i => view[i].Row == row);
            CurrentCell = Rows[index].Cells[CurrentCell.ColumnIndex];
            var columnView = mainView as ColumnView;
            if (columnView != null) columnView.OnRowAdded(index);
        }
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; }
        public void BeginInit() { }
        public void EndInit() { if (mainView != null) mainView.Sync(); }
    }

    public class GridLevelNode
    {
        public GridLevelNode() { Nodes = new GridLevelNodeCollection(); }
        public GridLevelNodeCollection Nodes { get; private set; }
        public string RelationName { get; set; }
    }

    public class GridLevelNodeCollection : List<GridLevelNode> { }
    public class ViewRepositoryCollection : List<BaseView> { }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Contains }

    public class OptionsColumn
    {
        public OptionsColumn() { AllowEdit = AllowFocus = AllowMove = AllowSize = ShowCaption = ShowInCustomizationForm = true; }
        public bool AllowEdit { get; set; }
        public bool AllowFocus { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowMove { get; set; }
        public bool AllowSize { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowInCustomizationForm { get; set; }
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; }
        public bool AllowFilter { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class GridColumn : Component
    {
        string caption, fieldName;
        int visibleIndex = -1, width = 75;
        internal GridColumnCollection Collection;
        internal DataGridViewColumn Column;
        public GridColumn() { OptionsColumn = new OptionsColumn(); OptionsFilter = new OptionsColumnFilter(); }
        public string Name { get; set; }
        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public string FieldName { get { return fieldName; } set { fieldName = value; Changed(); } }
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnGroupInterval GroupInterval { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public int Width { get { return width; } set { width = value; Changed(); } }
        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set { if (value != Visible) VisibleIndex = value ? int.MaxValue : -1; }
        }
        /// <summary>Place among the shown columns, -1 when hidden; setting it moves the others along.</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (Collection == null) { visibleIndex = value < 0 ? -1 : value; return; }
                var shown = Collection.Shown();
                shown.Remove(this);
                if (value >= 0) shown.Insert(Math.Min(value, shown.Count), this);
                else visibleIndex = -1;
                for (int i = 0; i < shown.Count; i++) shown[i].visibleIndex = i;
                Changed();
            }
        }
        public void BestFit() { if (Column != null && Column.DataGridView != null) Column.DataGridView.AutoResizeColumn(Column.Index); }
        public void Group() { }
        public void UnGroup() { }
        internal void WidthSilently(int w) { width = w; }
        internal void VisibleIndexSilently(int i) { visibleIndex = i; }
        void Changed() { if (Collection != null && Collection.View != null) Collection.View.Sync(); }
    }

    public class LayoutViewColumn : GridColumn
    {
        public Views.Layout.LayoutViewField LayoutViewField { get; set; }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        readonly List<GridColumn> list = new List<GridColumn>();
        internal ColumnView View;
        internal GridColumnCollection(ColumnView view) { View = view; }
        public int Count { get { return list.Count; } }
        public GridColumn this[int index] { get { return list[index]; } }
        /// <summary>The column of that field name, or else of that name.</summary>
        public GridColumn this[string fieldName] { get { return list.FirstOrDefault(c => c.FieldName == fieldName) ?? ColumnByName(fieldName); } }
        public GridColumn ColumnByName(string name) { return list.FirstOrDefault(c => c.Name == name); }
        public void Add(GridColumn column) { AddRange(new[] { column }); }
        public void AddRange(GridColumn[] columns)
        {
            foreach (var c in columns) { c.Collection = this; list.Add(c); }
            var shown = Shown();
            for (int i = 0; i < shown.Count; i++) shown[i].VisibleIndexSilently(i);
            View.Sync();
        }
        internal List<GridColumn> Shown() { return list.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }
        public IEnumerator<GridColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; private set; }
        public ColumnSortOrder SortOrder { get; private set; }
    }

    public class GridColumnSortInfoCollection : List<GridColumnSortInfo> { }
}
