/*
 * Two-grid picker for choosing type artifacts: the left grid lists the available artifacts and the
 * right grid lists the chosen ones. The caller sets both artifact lists, optionally sets the cap,
 * and then calls Initialize. Initialize wraps each artifact in a named TypeEntry inside the two
 * BindingLists that feed the grids. The add and remove paths (buttons, double-click and the Delete
 * key) read the selected rows through GetSelectedItems. They then change ChosenTypeArtifactList
 * and the chosen grid's list together, so both keep the same order and contents. Adding leaves the
 * available list untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace ZalvaRa.UI.Controls {
    public class PickTypeControl : DevExpress.XtraEditors.XtraUserControl {
        private DevExpress.XtraEditors.SplitContainerControl splitArtifactList;
        private DevExpress.XtraGrid.GridControl gridControlTypeList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTypeList;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnTypeList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSelectedBudgetList;
        private DevExpress.XtraGrid.GridControl gridControlSelectedTypeList;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSelectedTypeList;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSelectedTypes;
        private DevExpress.XtraEditors.PanelControl panelControlNavigationButtons;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAdd;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;

        /// <summary>
        /// Grid rows; Clear and Add on these lists show up in the bound grids through BindingList
        /// change notifications, so the data source is never reassigned.
        /// </summary>
        private BindingList<TypeEntry> mAvailableTypes = new BindingList<TypeEntry>();
        private BindingList<TypeEntry> mChosenTypes = new BindingList<TypeEntry>();

        /// <summary>
        /// Caller-owned artifact lists that the grids are built from; only the chosen list is
        /// changed by this control.
        /// </summary>
        private List<TypeArtifact> mPickedTypeList;
        private List<TypeArtifact> mChosenTypeList;
        /// <summary>
        /// No limit unless the caller sets one.
        /// </summary>
        private int mMaxTypes = Int32.MaxValue;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public PickTypeControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Bound once here; Initialize refills these same instances rather than replacing them.
            gridControlTypeList.DataSource = mAvailableTypes;
            gridControlSelectedTypeList.DataSource = mChosenTypes;
        }

        private void addListitemsToGrid() {
            foreach (TypeArtifact t in PickedTypeArtifactList) {
                mAvailableTypes.Add(CreateTypeEntry(t));
            }
        }

        private void addSelecteditemsToGrids() {
            foreach (TypeArtifact t in ChosenTypeArtifactList) {
                mChosenTypes.Add(CreateTypeEntry(t));
            }
        }

        /// <summary>
        /// The display name is resolved in the active language when the entry is made, so a later
        /// language change only shows after Initialize rebuilds the rows.
        /// </summary>
        private TypeEntry CreateTypeEntry(TypeArtifact t) {
            TypeEntry x = new TypeEntry();
            x.ID = t;
            x.Name = t.GetName(Program.GetBalanceCore().ActiveLanguage);
            return x;
        }

        /// <summary>
        /// Returns the artifacts behind the selected rows of a grid, expanding selected group rows
        /// into their data rows; list must be the grid's data source.
        /// </summary>
        private List<TypeArtifact> GetSelectedItems(GridView grid, BindingList<TypeEntry> list) {
            List<TypeArtifact> selectedItems = new List<TypeArtifact>();
            List<int> handles = new List<int>();
            handles.AddRange(grid.GetSelectedRows());
            // With nothing selected the focused row is used instead, so double-click acts on the
            // row under focus.
            if (handles.Count == 0)
                handles.Add(grid.FocusedRowHandle);
            // The index only advances for leaf rows; a group row is replaced in place by its
            // children appended at the end, so nested groups are expanded as the loop reaches
            // them.
            for (int i = 0; i < handles.Count; ) {
                if ((grid).IsGroupRow(handles[i])) {
                    int group = handles[i];
                    handles.RemoveAt(i);
                    for (int j = 0; j < (grid).GetChildRowCount(group); j++)
                        handles.Add((grid.GetChildRowHandle(group, j)));
                } else if (handles[i] >= 0) {
                    // Row handles follow the grid's sorting and grouping, so they are mapped back
                    // to positions in the bound list before indexing it.
                    int index = grid.GetDataSourceRowIndex(handles[i]);
                    selectedItems.Add(((TypeEntry)list[index]).ID as TypeArtifact);
                    i++;
                } else {
                    // Other negative handles are skipped, for example the invalid handle reported
                    // when no row has focus in an empty grid.
                    i++;
                }
            }
            return selectedItems;
        }

        /// <summary>
        /// Works on the grid list only; callers remove the artifact from the backing list
        /// themselves to keep the two in step.
        /// </summary>
        private void removeFromList(BindingList<TypeEntry> list, TypeArtifact ba) {
            for (int i = 0; i < list.Count; i++) {
                // Only the first matching entry is removed, compared by the artifact's Equals.
                if (((TypeEntry)list[i]).ID.Equals(ba)) {
                    list.RemoveAt(i);
                    return;
                }
            }
        }


        public List<TypeArtifact> PickedTypeArtifactList {
            get {
                return mPickedTypeList;
            }
            set {
                mPickedTypeList = value;
            }
        }

        /// <summary>
        /// The control edits this list in place as items are added and removed, so the caller sees
        /// the result in the same instance.
        /// </summary>
        public List<TypeArtifact> ChosenTypeArtifactList {
            get {
                return mChosenTypeList;
            }
            set {
                mChosenTypeList = value;
            }
        }

        /// <summary>
        /// The maximum number of typeartifacts that can be selected
        /// </summary>
        public int MaximumSelected {
            get {
                return mMaxTypes;
            }
            set {
                mMaxTypes = value;
            }
        }

        /// <summary>
        /// Must be called after the two artifact lists are set and before the control is used;
        /// rebuilds both grids from those lists, so missing lists become empty ones.
        /// </summary>
        public void Initialize() {
            // The starting chosen list is not trimmed to MaximumSelected here; the cap is applied
            // only when items are added.
            if (PickedTypeArtifactList == null)
                PickedTypeArtifactList = new List<TypeArtifact>();
            if (ChosenTypeArtifactList == null)
                ChosenTypeArtifactList = new List<TypeArtifact>();
            // Clearing first lets Initialize be called again without duplicating rows.
            mAvailableTypes.Clear();
            mChosenTypes.Clear();
            addListitemsToGrid();
            addSelecteditemsToGrids();
            enableButtonStates();
        }

        public void Shutdown() {
        }

        public void ExpandAll() {
            gridViewTypeList.ExpandAllGroups();
        }

        public void ExpandSelected() {
            gridViewSelectedTypeList.ExpandAllGroups();
        }

        private void simpleButtonAdd_Click(object sender, System.EventArgs e) {
            // The double-click path also calls this handler, and this guard stops that path too
            // whenever the button is disabled.
            if (!simpleButtonAdd.Enabled)
                return;
            List<TypeArtifact> selectedList = GetSelectedItems(gridViewTypeList, mAvailableTypes);
            // Goes negative when more rows are picked than the cap allows; then every chosen item
            // is dropped and the loop below stops adding at the cap.
            int canAdd = MaximumSelected - selectedList.Count;
            // When the new picks would overflow the cap, the oldest-kept entries stay and every
            // chosen item at index canAdd or later is dropped, both from the backing list and the
            // grid. Example: cap 5, 3 chosen, 4 picked gives canAdd 1, so two of the three chosen
            // are dropped before adding.
            for (int i = 0; i < ChosenTypeArtifactList.Count; ) {
                if (i >= canAdd) {
                    removeFromList(mChosenTypes, ChosenTypeArtifactList[i]);
                    ChosenTypeArtifactList.RemoveAt(i);
                } else {
                    i++;
                }
            }

            // Picked items are added without a duplicate check, so adding a type already chosen
            // lists it twice.
            foreach (TypeArtifact ta in selectedList) {
                // Example: cap 2 with 5 rows picked gives canAdd -3, so every chosen item is
                // dropped above and only the first 2 picks are added before this break.
                if (ChosenTypeArtifactList.Count >= MaximumSelected)
                    break;
                ChosenTypeArtifactList.Add(ta);
                mChosenTypes.Add(CreateTypeEntry(ta));
            }


            enableButtonStates();
        }

        private void simpleButtonRemove_Click(object sender, System.EventArgs e) {
            if (!simpleButtonRemove.Enabled)
                return;
            // An artifact that appears twice in the chosen grid yields one entry per selected row,
            // so each selected row removes one occurrence.
            List<TypeArtifact> selectedList = GetSelectedItems(gridViewSelectedTypeList, mChosenTypes);
            // Each removal acts on the backing list and the grid alike so the two stay in step.
            foreach (TypeArtifact ba in selectedList) {
                // List.Remove and removeFromList each drop the first equal occurrence, so both
                // lists lose the same item while their orders match.
                ChosenTypeArtifactList.Remove(ba);
                removeFromList(mChosenTypes, ba);
            }
            enableButtonStates();
        }

        /// <summary>
        /// Only Remove is toggled; Add stays enabled and relies on the cap logic instead.
        /// </summary>
        private void enableButtonStates() {
            // Re-evaluated after every add, remove and Initialize so Remove is disabled whenever
            // the chosen grid is empty.
            simpleButtonRemove.Enabled = (mChosenTypes.Count != 0);
        }

        /// <summary>
        /// Wired to the chosen grid's KeyDown, so Delete removes the selected rows, or the focused
        /// row when none is selected.
        /// </summary>
        private void gridControlSelectedBudgetList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Passes null event args; the click handlers do not read them.
            if (e.KeyData == Keys.Delete)
                simpleButtonRemove_Click(sender, null);
        }

        /// <summary>
        /// Wired to the available grid's double-click; this adds the selected rows, or the focused
        /// row when nothing is selected.
        /// </summary>
        private void gridControlBudgetList_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            simpleButtonAdd_Click(this, null);
        }

        /// <summary>
        /// Double-clicking the chosen grid removes in the same way; the button's Enabled guard
        /// stops it when that grid is empty.
        /// </summary>
        private void gridControlSelectedTypeList_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            simpleButtonRemove_Click(this, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.splitArtifactList = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControlTypeList = new DevExpress.XtraGrid.GridControl();
            this.gridViewTypeList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnTypeList = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridViewSelectedBudgetList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControlSelectedTypeList = new DevExpress.XtraGrid.GridControl();
            this.gridViewSelectedTypeList = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnSelectedTypes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControlNavigationButtons = new DevExpress.XtraEditors.PanelControl();
            this.simpleButtonAdd = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitArtifactList)).BeginInit();
            this.splitArtifactList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTypeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTypeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSelectedBudgetList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSelectedTypeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSelectedTypeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlNavigationButtons)).BeginInit();
            this.panelControlNavigationButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitArtifactList
            // 
            this.splitArtifactList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitArtifactList.Location = new System.Drawing.Point(0, 0);
            this.splitArtifactList.Name = "splitArtifactList";
            // 
            // splitArtifactList.Panel1
            // 
            this.splitArtifactList.Panel1.Controls.Add(this.gridControlTypeList);
            this.splitArtifactList.Panel1.Text = "Panel1";
            // 
            // splitArtifactList.Panel2
            // 
            this.splitArtifactList.Panel2.Controls.Add(this.gridControlSelectedTypeList);
            this.splitArtifactList.Panel2.Controls.Add(this.panelControlNavigationButtons);
            this.splitArtifactList.Panel2.Text = "Panel2";
            this.splitArtifactList.Size = new System.Drawing.Size(620, 451);
            this.splitArtifactList.SplitterPosition = 261;
            this.splitArtifactList.TabIndex = 10;
            this.splitArtifactList.Text = "splitArtifactList";
            // 
            // gridControlTypeList
            // 
            this.gridControlTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlTypeList.EmbeddedNavigator.Name = "";
            this.gridControlTypeList.Location = new System.Drawing.Point(0, 0);
            this.gridControlTypeList.MainView = this.gridViewTypeList;
            this.gridControlTypeList.Name = "gridControlTypeList";
            this.gridControlTypeList.Size = new System.Drawing.Size(257, 447);
            this.gridControlTypeList.TabIndex = 0;
            this.gridControlTypeList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																												this.gridViewTypeList,
																												this.gridViewSelectedBudgetList});
            this.gridControlTypeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridControlBudgetList_MouseDoubleClick);
            // 
            // gridViewTypeList
            // 
            this.gridViewTypeList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																									this.gridColumnTypeList});
            this.gridViewTypeList.GridControl = this.gridControlTypeList;
            this.gridViewTypeList.GroupFormat = "[#image]{1} {2}";
            this.gridViewTypeList.Name = "gridViewTypeList";
            this.gridViewTypeList.OptionsBehavior.Editable = false;
            this.gridViewTypeList.OptionsSelection.MultiSelect = true;
            this.gridViewTypeList.OptionsView.ShowAutoFilterRow = true;
            this.gridViewTypeList.OptionsView.ShowGroupPanel = false;
            this.gridViewTypeList.OptionsView.ShowIndicator = false;
            // 
            // gridColumnTypeList
            // 
            this.gridColumnTypeList.Caption = "Name";
            this.gridColumnTypeList.FieldName = "Name";
            this.gridColumnTypeList.Name = "gridColumnTypeList";
            this.gridColumnTypeList.Visible = true;
            this.gridColumnTypeList.VisibleIndex = 0;
            // 
            // gridViewSelectedBudgetList
            // 
            this.gridViewSelectedBudgetList.GridControl = this.gridControlTypeList;
            this.gridViewSelectedBudgetList.Name = "gridViewSelectedBudgetList";
            // 
            // gridControlSelectedTypeList
            // 
            this.gridControlSelectedTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlSelectedTypeList.EmbeddedNavigator.Name = "";
            this.gridControlSelectedTypeList.Location = new System.Drawing.Point(39, -2);
            this.gridControlSelectedTypeList.MainView = this.gridViewSelectedTypeList;
            this.gridControlSelectedTypeList.Name = "gridControlSelectedTypeList";
            this.gridControlSelectedTypeList.Size = new System.Drawing.Size(312, 451);
            this.gridControlSelectedTypeList.TabIndex = 8;
            this.gridControlSelectedTypeList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																															   this.gridViewSelectedTypeList});
            this.gridControlSelectedTypeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridControlSelectedTypeList_MouseDoubleClick);
            this.gridControlSelectedTypeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControlSelectedBudgetList_KeyDown);
            // 
            // gridViewSelectedTypeList
            // 
            this.gridViewSelectedTypeList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																											this.gridColumnSelectedTypes});
            this.gridViewSelectedTypeList.GridControl = this.gridControlSelectedTypeList;
            this.gridViewSelectedTypeList.GroupFormat = "[#image]{1} {2}";
            this.gridViewSelectedTypeList.Name = "gridViewSelectedTypeList";
            this.gridViewSelectedTypeList.OptionsBehavior.Editable = false;
            this.gridViewSelectedTypeList.OptionsSelection.MultiSelect = true;
            this.gridViewSelectedTypeList.OptionsView.ShowGroupPanel = false;
            this.gridViewSelectedTypeList.OptionsView.ShowIndicator = false;
            // 
            // gridColumnSelectedTypes
            // 
            this.gridColumnSelectedTypes.Caption = "Name";
            this.gridColumnSelectedTypes.FieldName = "Name";
            this.gridColumnSelectedTypes.Name = "gridColumnSelectedTypes";
            this.gridColumnSelectedTypes.Visible = true;
            this.gridColumnSelectedTypes.VisibleIndex = 0;
            // 
            // panelControlNavigationButtons
            // 
            this.panelControlNavigationButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
            this.panelControlNavigationButtons.Controls.Add(this.simpleButtonAdd);
            this.panelControlNavigationButtons.Controls.Add(this.simpleButtonRemove);
            this.panelControlNavigationButtons.Location = new System.Drawing.Point(2, 1);
            this.panelControlNavigationButtons.Name = "panelControlNavigationButtons";
            this.panelControlNavigationButtons.Size = new System.Drawing.Size(36, 445);
            this.panelControlNavigationButtons.TabIndex = 7;
            // 
            // simpleButtonAdd
            // 
            this.simpleButtonAdd.Location = new System.Drawing.Point(5, 165);
            this.simpleButtonAdd.Name = "simpleButtonAdd";
            this.simpleButtonAdd.Size = new System.Drawing.Size(26, 23);
            this.simpleButtonAdd.TabIndex = 5;
            this.simpleButtonAdd.Text = ">>";
            this.simpleButtonAdd.Click += new System.EventHandler(this.simpleButtonAdd_Click);
            // 
            // simpleButtonRemove
            // 
            this.simpleButtonRemove.Location = new System.Drawing.Point(5, 194);
            this.simpleButtonRemove.Name = "simpleButtonRemove";
            this.simpleButtonRemove.Size = new System.Drawing.Size(26, 23);
            this.simpleButtonRemove.TabIndex = 6;
            this.simpleButtonRemove.Text = "<<";
            this.simpleButtonRemove.Click += new System.EventHandler(this.simpleButtonRemove_Click);
            // 
            // PickTypeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitArtifactList);
            this.Name = "PickTypeControl";
            this.Size = new System.Drawing.Size(620, 451);
            ((System.ComponentModel.ISupportInitialize)(this.splitArtifactList)).EndInit();
            this.splitArtifactList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTypeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTypeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSelectedBudgetList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSelectedTypeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSelectedTypeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlNavigationButtons)).EndInit();
            this.panelControlNavigationButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
