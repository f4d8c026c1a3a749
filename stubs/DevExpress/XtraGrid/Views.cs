// Stand-in for the DevExpress library (not available here), written from the program's calls:
// grid views. A view works on the GridControl whose MainView it is: it makes the grid's columns
// from its own, maps row handles to rows, raises the view events and runs the cell editors.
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
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// Imitates DevExpress grid views on top of a WinForms DataGridView. A ColumnView attached to
    /// the grid whose MainView it is subscribes to the grid's events and raises them again as view
    /// events. Sync builds the grid's columns from the view's GridColumn list. Row handles map to
    /// grid row indexes, and the view opens its own drop-downs for popup, combo and date editors.
    /// Rows changed by cell edits or SetRowCellValue are kept as dirty and are validated and
    /// committed when the current row moves off them or the grid loses focus.
    /// </summary>
    public enum ShowButtonModeEnum { Default, ShowForFocusedRow }
    public enum ShowFilterPanelMode { Default, Never }

    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        internal virtual void Attach(GridControl grid) { GridControl = grid; }
        internal virtual void Detach() { }
        internal virtual void Sync() { }
        public virtual void RefreshData() { if (GridControl != null) { GridControl.RefreshDataSource(); GridControl.Invalidate(); } }
        // between BeginInit and EndInit (the designer's InitializeComponent) no view events are raised
        internal bool Initializing;
        public void BeginInit() { Initializing = true; }
        public void EndInit() { Initializing = false; Sync(); }
    }

    public class ColumnView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        int focused = InvalidRowHandle;
        readonly HashSet<object> dirty = new HashSet<object>();
        object left, added;

        public ColumnView() { Columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get; private set; }

        public event EventHandler Click, DoubleClick;
        public event KeyEventHandler KeyDown, KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown, MouseMove;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event SelectionChangedEventHandler SelectionChanged;
        public event RowObjectEventHandler RowUpdated;
        public event ValidateRowEventHandler ValidateRow;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        DataGridView Grid { get { return GridControl != null && GridControl.MainView == this ? GridControl : null; } }

        internal override void Attach(GridControl g)
        {
            base.Attach(g);
            g.Click += OnGridClick; g.DoubleClick += OnGridDoubleClick;
            g.KeyDown += OnGridKeyDown; g.KeyUp += OnGridKeyUp; g.KeyPress += OnGridKeyPress;
            g.MouseDown += OnGridMouseDown; g.MouseMove += OnGridMouseMove;
            g.CurrentCellChanged += OnGridCurrentCellChanged; g.SelectionChanged += OnGridSelectionChanged;
            g.RowValidating += OnGridRowValidating; g.RowValidated += OnGridRowValidated;
            g.CellValueChanged += OnGridCellValueChanged; g.CellBeginEdit += OnGridCellBeginEdit;
            g.ColumnWidthChanged += OnGridColumnWidthChanged; g.CellFormatting += OnGridCellFormatting;
            g.CellValidating += OnGridCellValidating; g.Leave += OnGridLeave;
            Sync();
        }
        internal override void Detach()
        {
            var g = GridControl;
            g.Click -= OnGridClick; g.DoubleClick -= OnGridDoubleClick;
            g.KeyDown -= OnGridKeyDown; g.KeyUp -= OnGridKeyUp; g.KeyPress -= OnGridKeyPress;
            g.MouseDown -= OnGridMouseDown; g.MouseMove -= OnGridMouseMove;
            g.CurrentCellChanged -= OnGridCurrentCellChanged; g.SelectionChanged -= OnGridSelectionChanged;
            g.RowValidating -= OnGridRowValidating; g.RowValidated -= OnGridRowValidated;
            g.CellValueChanged -= OnGridCellValueChanged; g.CellBeginEdit -= OnGridCellBeginEdit;
            g.ColumnWidthChanged -= OnGridColumnWidthChanged; g.CellFormatting -= OnGridCellFormatting;
            g.CellValidating -= OnGridCellValidating; g.Leave -= OnGridLeave;
        }

        void OnGridClick(object s, EventArgs e) { if (Click != null) Click(this, e); }
        void OnGridDoubleClick(object s, EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }
        void OnGridKeyDown(object s, KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
        void OnGridKeyUp(object s, KeyEventArgs e) { if (KeyUp != null) KeyUp(this, e); }
        void OnGridKeyPress(object s, KeyPressEventArgs e) { if (KeyPress != null) KeyPress(this, e); }
        void OnGridMouseDown(object s, MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        void OnGridMouseMove(object s, MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        void OnGridSelectionChanged(object s, EventArgs e) { if (SelectionChanged != null && !Initializing) SelectionChanged(this, new SelectionChangedEventArgs()); }
        void OnGridCurrentCellChanged(object s, EventArgs e)
        {
            // Mono raises no RowValidating/RowValidated: a row is validated and committed once the current row has
            // moved off it (after the move: RowUpdated handlers may reset the list)
            object was = left;
            left = GridControl.CurrentRow == null ? null : GridControl.CurrentRow.DataBoundItem;
            if (was != null && was != left && GridControl.IsHandleCreated)
                GridControl.BeginInvoke(new MethodInvoker(delegate
                {
                    var row = GridControl.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem == was);
                    // a row added on the add-row line and left as InitNewRow filled it is taken out again
                    bool untouched = was == added && !dirty.Contains(was);
                    if (was == added) added = null;
                    if (row != null && untouched) ((IList)ListOf()).Remove(was);
                    else if (row != null) CommitRow(row.Index);
                }));
            int now = FocusedRowHandle;
            // Mono moves the current row while it removes one, before the rows match the list: the row that takes
            // the focus is told once they do, as DevExpress tells it after a delete
            var list = ListOf() as IList;
            if (s != null && list != null && now >= list.Count && GridControl.IsHandleCreated)
            {
                GridControl.BeginInvoke(new MethodInvoker(delegate { focused = int.MaxValue; OnGridCurrentCellChanged(null, e); }));
                return;
            }
            if (now == focused) return;
            focused = now;
            if (FocusedRowChanged != null && !Initializing) FocusedRowChanged(this, new FocusedRowChangedEventArgs(now));
        }
        /// <summary>As DevExpress, a modified row is also validated and committed when the focus leaves the grid.</summary>
        void OnGridLeave(object s, EventArgs e)
        {
            if (GridControl.CurrentRow == null || GridControl.CurrentRow.IsNewRow) return;
            GridControl.EndEdit();
            CommitRow(GridControl.CurrentRow.Index);
        }
        void OnGridCellValueChanged(object s, DataGridViewCellEventArgs e) { if (e.RowIndex >= 0) dirty.Add(GetRow(e.RowIndex)); }
        void OnGridCellValidating(object s, DataGridViewCellValidatingEventArgs e)
        {
            if (ValidatingEditor != null && GridControl.IsCurrentCellInEditMode) ValidatingEditor(this, new BaseContainerValidateEditorEventArgs());
        }
        void OnGridRowValidating(object s, DataGridViewCellCancelEventArgs e)
        {
            object row = GetRow(e.RowIndex);
            if (!dirty.Contains(row) && !GridControl.IsCurrentRowDirty) return;
            dirty.Add(row);
            var args = new ValidateRowEventArgs(RowHandleOf(e.RowIndex), row);
            if (ValidateRow != null) ValidateRow(this, args);
            // A row that fails ValidateRow keeps its ErrorText on the grid row and the move off it
            // is cancelled. No message box is shown here, unlike DevExpress, which by default asks
            // the user to correct the values.
            GridControl.Rows[e.RowIndex].ErrorText = args.Valid ? "" : args.ErrorText ?? "";
            e.Cancel = !args.Valid;
        }
        void OnGridRowValidated(object s, DataGridViewCellEventArgs e)
        {
            object row = GetRow(e.RowIndex);
            if (!dirty.Remove(row)) return;
            if (row == added) added = null;
            var edited = row as IEditableObject;
            if (edited != null) edited.EndEdit();
            if (row != null && RowUpdated != null) RowUpdated(this, new RowObjectEventArgs(e.RowIndex, row));
        }
        void OnGridColumnWidthChanged(object s, DataGridViewColumnEventArgs e)
        {
            var c = Columns.FirstOrDefault(x => x.Column == e.Column);
            if (c != null) c.WidthSilently(e.Column.Width);
        }
        internal void OnRowAdded(int rowHandle) { added = GetRow(rowHandle); OnInitNewRow(rowHandle); dirty.Remove(added); }
        internal virtual void OnInitNewRow(int rowHandle) { }
        internal virtual void OnCellFormatting(DataGridViewCellFormattingEventArgs e) { }
        void OnGridCellFormatting(object s, DataGridViewCellFormattingEventArgs e) { if (e.RowIndex >= 0) OnCellFormatting(e); }

        ToolStripDropDown cellDropDown;

        /// <summary>Runs the cell's editor when it is not a plain text editor: popup, combo or date drop-downs.</summary>
        void OnGridCellBeginEdit(object s, DataGridViewCellCancelEventArgs e)
        {
            var column = Columns.FirstOrDefault(c => c.Column != null && c.Column.Index == e.ColumnIndex);
            if (column == null) return;
            RepositoryItem item = CellEditor(e.RowIndex, column);
            Rectangle cell = GridControl.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            int row = e.RowIndex;
            var popup = item as RepositoryItemPopupContainerEdit;
            var combo = item as RepositoryItemComboBox;
            var date = item as RepositoryItemDateEdit;
            // one drop-down at a time, as PopupContainerEdit.ShowPopup: a click on its cell while it is shown opens no second one
            if (cellDropDown != null && cellDropDown.Visible && (popup != null || combo != null || date != null)) { e.Cancel = true; return; }
            if (popup != null)
            {
                e.Cancel = true;
                cellDropDown = PopupHost.Show(popup, this, GridControl, cell,
                    delegate { SetRowCellValue(row, column, popup.RaiseQueryResultValue(this, GetRowCellValue(row, column.FieldName))); });
            }
            else if (combo != null && combo.Items.Count > 0)
            {
                e.Cancel = true;
                var list = new ListBox { IntegralHeight = false, Width = Math.Max(cell.Width, 120), Height = 16 * Math.Min(Math.Max(combo.Items.Count, 1), 10) + 4 };
                foreach (object o in combo.Items) list.Items.Add(o);
                ToolStripDropDown dd = null;
                list.Click += delegate { if (list.SelectedItem != null) { SetRowCellValue(row, column, list.SelectedItem); dd.Close(); } };
                dd = cellDropDown = PopupHost.Show(list, GridControl, new Point(cell.Left, cell.Bottom), null);
            }
            else if (date != null)
            {
                e.Cancel = true;
                var calendar = new MonthCalendar { MaxSelectionCount = 1 };
                object v = GetRowCellValue(row, column.FieldName);
                if (v is DateTime && (DateTime)v >= calendar.MinDate && (DateTime)v <= calendar.MaxDate) calendar.SetDate((DateTime)v);
                ToolStripDropDown dd = null;
                calendar.DateSelected += delegate { SetRowCellValue(row, column, calendar.SelectionStart); dd.Close(); };
                dd = cellDropDown = PopupHost.Show(calendar, GridControl, new Point(cell.Left, cell.Bottom), null);
            }
        }
        internal virtual RepositoryItem CellEditor(int rowHandle, GridColumn column) { return column.ColumnEdit; }

        /// <summary>Makes the grid's columns from this view's columns and applies the options.</summary>
        internal override void Sync()
        {
            var g = Grid as GridControl;
            if (g == null || g.DataSource == null) return;
            var props = ItemProperties(ListOf());
            if (Columns.Count == 0)
            {
                var auto = new List<GridColumn>();
                foreach (PropertyDescriptor p in props)
                    auto.Add(new GridColumn { Name = "col" + p.Name, FieldName = p.Name, Caption = p.DisplayName, VisibleIndex = auto.Count });
                if (auto.Count == 0) return;
                Columns.AddRange(auto.ToArray());
                return;
            }
            foreach (var c in Columns)
            {
                var p = c.FieldName == null ? null : props.Find(c.FieldName, true);
                Type type = p == null ? typeof(object) : p.PropertyType;
                DataGridViewColumn want;
                if (c.ColumnEdit is RepositoryItemPictureEdit || typeof(Image).IsAssignableFrom(type) || type == typeof(byte[]))
                    want = c.Column as DataGridViewImageColumn ?? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom };
                else if (c.ColumnEdit is RepositoryItemCheckEdit || type == typeof(bool))
                    want = c.Column as DataGridViewCheckBoxColumn ?? new DataGridViewCheckBoxColumn();
                else
                    want = c.Column is DataGridViewTextBoxColumn ? c.Column : new DataGridViewTextBoxColumn();
                c.Column = want;
                want.Name = c.Name ?? c.FieldName;
                want.DataPropertyName = p == null ? null : c.FieldName;
                want.HeaderText = string.IsNullOrEmpty(c.Caption) ? c.FieldName : c.Caption;
                want.Width = Math.Max(c.Width, 5);
                want.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly || (p != null && p.IsReadOnly);
                want.SortMode = c.SortMode == ColumnSortMode.Custom || c.OptionsColumn.AllowSort == DefaultBoolean.False
                    ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                want.Visible = c.Visible;
            }
            // Shown columns first, in their order; the grid's columns are put back when that differs.
            var order = Columns.Shown().Concat(Columns.Where(c => !c.Visible)).Select(c => c.Column).ToArray();
            if (g.Columns.Count != order.Length || order.Where((c, i) => c.Index != i).Any())
            {
                int row = g.CurrentCellAddress.Y;
                g.Columns.Clear();
                g.Columns.AddRange(order);
                if (row >= 0) FocusedRowHandle = row;
            }
            ApplyOptions(g);
            if (g.BindingContext != null) Sort(g);
        }
        internal virtual void ApplyOptions(GridControl g) { }
        internal virtual void Sort(GridControl g) { }

        object ListOf()
        {
            var g = Grid;
            var source = g == null ? null : g.DataSource as IListSource;
            return source != null ? source.GetList() : g == null ? null : g.DataSource;
        }
        static PropertyDescriptorCollection ItemProperties(object list)
        {
            return list == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(list);
        }

        int RowHandleOf(int rowIndex)
        {
            var g = Grid;
            if (g == null || rowIndex < 0 || rowIndex >= g.Rows.Count) return InvalidRowHandle;
            return g.Rows[rowIndex].IsNewRow ? NewItemRowHandle : rowIndex;
        }
        bool IsDataRow(int rowHandle) { var g = Grid; return g != null && rowHandle >= 0 && rowHandle < g.Rows.Count && !g.Rows[rowHandle].IsNewRow; }

        public int FocusedRowHandle
        {
            get { var g = Grid; return g == null ? InvalidRowHandle : RowHandleOf(g.CurrentCellAddress.Y); }
            set
            {
                var g = Grid;
                if (g == null || value < 0 || value >= g.Rows.Count) return;
                var first = g.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (first != null) g.CurrentCell = g.Rows[value].Cells[first.Index];
            }
        }
        public int DataRowCount { get { var g = Grid; return g == null ? 0 : g.Rows.Count - (g.AllowUserToAddRows && g.Rows.Count > 0 && g.Rows[g.Rows.Count - 1].IsNewRow ? 1 : 0); } }
        /// <summary>The list the grid shows: a DataView for a DataTable.</summary>
        public object DataSource { get { return ListOf(); } }

        public object GetRow(int rowHandle) { return IsDataRow(rowHandle) ? Grid.Rows[rowHandle].DataBoundItem : null; }
        public DataRow GetDataRow(int rowHandle) { var v = GetRow(rowHandle) as DataRowView; return v == null ? null : v.Row; }
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object item = GetRow(rowHandle);
            if (item == null || fieldName == null) return null;
            var view = item as DataRowView;
            if (view != null) return view.Row.Table.Columns.Contains(fieldName) ? view[fieldName] : null;
            var p = TypeDescriptor.GetProperties(item).Find(fieldName, true);
            return p == null ? null : p.GetValue(item);
        }
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            object item = GetRow(rowHandle);
            if (item == null) return;
            var view = item as DataRowView;
            if (view != null) view[column.FieldName] = value ?? DBNull.Value;
            else
            {
                var p = TypeDescriptor.GetProperties(item).Find(column.FieldName, true);
                if (p != null && !p.IsReadOnly) p.SetValue(item, value);
            }
            dirty.Add(item);
            Grid.InvalidateRow(rowHandle);
        }
        /// <summary>Index of the row in the bound list as given, whatever the sorting.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            object item = GetRow(rowHandle);
            if (item == null) return -1;
            var view = item as DataRowView;
            if (view != null) return view.Row.Table.Rows.IndexOf(view.Row);
            var list = ListOf() as IList;
            return list == null ? -1 : list.IndexOf(item);
        }
        /// <summary>Row handle of the row at that index of the bound list.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            var g = Grid;
            if (g == null) return InvalidRowHandle;
            for (int h = 0; h < g.Rows.Count; h++)
                if (!g.Rows[h].IsNewRow && GetDataSourceRowIndex(h) == dataSourceIndex) return h;
            return InvalidRowHandle;
        }
        public int[] GetSelectedRows()
        {
            var g = Grid;
            if (g == null) return new int[0];
            if (!g.MultiSelect) return IsDataRow(FocusedRowHandle) ? new[] { FocusedRowHandle } : new int[0];
            return g.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).OrderBy(i => i).ToArray();
        }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }
        public void SelectRow(int rowHandle) { if (IsDataRow(rowHandle)) Grid.Rows[rowHandle].Selected = true; }
        public void ClearSelection() { if (Grid != null) Grid.ClearSelection(); }
        public void UpdateCurrentRow()
        {
            var g = Grid;
            if (g == null || g.CurrentRow == null) return;
            g.EndEdit();
            CommitRow(g.CurrentRow.Index);
        }
        void CommitRow(int index)
        {
            var cancel = new DataGridViewCellCancelEventArgs(0, index);
            OnGridRowValidating(GridControl, cancel);
            if (!cancel.Cancel) OnGridRowValidated(GridControl, new DataGridViewCellEventArgs(0, index));
        }
        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo { HitPoint = point, RowHandle = InvalidRowHandle };
            var g = Grid;
            if (g == null) return info;
            var hit = g.HitTest(point.X, point.Y);
            info.InRow = (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader) && hit.RowIndex >= 0;
            if (info.InRow) info.RowHandle = RowHandleOf(hit.RowIndex);
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) { return CalcHitInfo(new Point(x, y)); }
    }

    /// <summary>
    /// Unlike DevExpress, whose arguments also carry PrevFocusedRowHandle, these hold only the
    /// newly focused handle.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int focusedRowHandle) { FocusedRowHandle = focusedRowHandle; }
        public int FocusedRowHandle { get; private set; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class RowObjectEventArgs : EventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; private set; }
        public object Row { get; private set; }
    }
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    public class ValidateRowEventArgs : RowObjectEventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle, row) { Valid = true; }
        public bool Valid { get; set; }
        public string ErrorText { get; set; }
    }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

    /// <summary>
    /// Unlike DevExpress, whose arguments carry the column, the two values and their list source
    /// indexes to compare, these hold only Handled and Result.
    /// </summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public bool Handled { get; set; }
        public int Result { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);
}
