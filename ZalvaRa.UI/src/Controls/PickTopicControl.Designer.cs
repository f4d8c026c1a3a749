using System;
namespace ZalvaRa.UI.Controls
{
  partial class PickTopicControl
  {
    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.gvSelectedTopics = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colStreamNameSelectedTopics = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colSelectedTopicName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colStreamSelectedTopics = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gcSelectedTopics = new DevExpress.XtraGrid.GridControl();
      this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
      this.tbSearchBar = new DevExpress.XtraEditors.TextEdit();
      this.gcTopics = new DevExpress.XtraGrid.GridControl();
      this.gvTopics = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colTopicName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colParentTopicName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colTopicIsTitle = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colStreamTopics = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.panel2 = new DevExpress.XtraEditors.PanelControl();
      this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
      this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
      this.panel3 = new DevExpress.XtraEditors.PanelControl();
      this.rbSupertopic = new DevExpress.XtraEditors.RadioGroup();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.spinner = new DevExpress.XtraEditors.SpinEdit();
      this.btnDeleteTopic = new DevExpress.XtraEditors.SimpleButton();
      this.btnEditTopic = new DevExpress.XtraEditors.SimpleButton();
      this.btnCreateTopic = new DevExpress.XtraEditors.SimpleButton();
      this.tbDescription = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.tbTitle = new DevExpress.XtraEditors.TextEdit();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.lblParentTopic = new DevExpress.XtraEditors.LabelControl();
      this.cbxTopic = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize)(this.gvSelectedTopics)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcSelectedTopics)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
      this.splitContainerControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tbSearchBar.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcTopics)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvTopics)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.panel3)).BeginInit();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rbSupertopic.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinner.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbDescription.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbTitle.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxTopic.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // gvSelectedTopics
      // 
      this.gvSelectedTopics.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colStreamNameSelectedTopics,
            this.colSelectedTopicName,
            this.colStreamSelectedTopics});
      this.gvSelectedTopics.GridControl = this.gcSelectedTopics;
      this.gvSelectedTopics.GroupCount = 1;
      this.gvSelectedTopics.GroupFormat = "{1} [#image]{2}";
      this.gvSelectedTopics.Name = "gvSelectedTopics";
      this.gvSelectedTopics.OptionsBehavior.Editable = false;
      this.gvSelectedTopics.OptionsSelection.MultiSelect = true;
      this.gvSelectedTopics.OptionsView.ShowGroupPanel = false;
      this.gvSelectedTopics.OptionsView.ShowIndicator = false;
      this.gvSelectedTopics.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colStreamNameSelectedTopics, DevExpress.Data.ColumnSortOrder.Ascending)});
      // 
      // colStreamNameSelectedTopics
      // 
      this.colStreamNameSelectedTopics.Caption = "Stream";
      this.colStreamNameSelectedTopics.FieldName = "ModifiedBy";
      this.colStreamNameSelectedTopics.Name = "colStreamNameSelectedTopics";
      // 
      // colSelectedTopicName
      // 
      this.colSelectedTopicName.Caption = "Title";
      this.colSelectedTopicName.FieldName = "Description";
      this.colSelectedTopicName.Name = "colSelectedTopicName";
      this.colSelectedTopicName.Visible = true;
      this.colSelectedTopicName.VisibleIndex = 1;
      this.colSelectedTopicName.Width = 190;
      // 
      // colStreamSelectedTopics
      // 
      this.colStreamSelectedTopics.Caption = "Order";
      this.colStreamSelectedTopics.FieldName = "Idx";
      this.colStreamSelectedTopics.Name = "colStreamSelectedTopics";
      this.colStreamSelectedTopics.Visible = true;
      this.colStreamSelectedTopics.VisibleIndex = 0;
      this.colStreamSelectedTopics.Width = 82;
      // 
      // gcSelectedTopics
      // 
      this.gcSelectedTopics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gcSelectedTopics.EmbeddedNavigator.Name = "";
      this.gcSelectedTopics.Location = new System.Drawing.Point(39, -2);
      this.gcSelectedTopics.MainView = this.gvSelectedTopics;
      this.gcSelectedTopics.Name = "gcSelectedTopics";
      this.gcSelectedTopics.Size = new System.Drawing.Size(276, 339);
      this.gcSelectedTopics.TabIndex = 8;
      this.gcSelectedTopics.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSelectedTopics});
      this.gcSelectedTopics.DoubleClick += new System.EventHandler(this.gcSelectedTopics_DoubleClick);
      this.gcSelectedTopics.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gcSelectedTopics_KeyDown);
      // 
      // splitContainerControl1
      // 
      this.splitContainerControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
      this.splitContainerControl1.Name = "splitContainerControl1";
      // 
      // splitContainerControl1.Panel1
      // 
      this.splitContainerControl1.Panel1.Controls.Add(this.tbSearchBar);
      this.splitContainerControl1.Panel1.Controls.Add(this.gcTopics);
      this.splitContainerControl1.Panel1.Text = "Topics";
      // 
      // splitContainerControl1.Panel2
      // 
      this.splitContainerControl1.Panel2.Controls.Add(this.gcSelectedTopics);
      this.splitContainerControl1.Panel2.Controls.Add(this.panel2);
      this.splitContainerControl1.Panel2.Text = "Selected";
      this.splitContainerControl1.Size = new System.Drawing.Size(584, 339);
      this.splitContainerControl1.SplitterPosition = 261;
      this.splitContainerControl1.TabIndex = 11;
      this.splitContainerControl1.Text = "splitContainerControl1";
      // 
      // tbSearchBar
      // 
      this.tbSearchBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbSearchBar.Location = new System.Drawing.Point(1, 1);
      this.tbSearchBar.Name = "tbSearchBar";
      this.tbSearchBar.Size = new System.Drawing.Size(256, 20);
      this.tbSearchBar.TabIndex = 1;
      this.tbSearchBar.EditValueChanged += new EventHandler(this.tbSearchBar_TextChanged);
      // 
      // gcTopics
      // 
      this.gcTopics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gcTopics.EmbeddedNavigator.Name = "";
      this.gcTopics.Location = new System.Drawing.Point(0, 27);
      this.gcTopics.MainView = this.gvTopics;
      this.gcTopics.Name = "gcTopics";
      this.gcTopics.Size = new System.Drawing.Size(257, 307);
      this.gcTopics.TabIndex = 0;
      this.gcTopics.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTopics,
            this.gridView3});
      this.gcTopics.DoubleClick += new System.EventHandler(this.gcTopics_DoubleClick);
      // 
      // gvTopics
      // 
      this.gvTopics.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTopicName,
            this.colParentTopicName,
            this.colTopicIsTitle,
            this.colStreamTopics});
      this.gvTopics.GridControl = this.gcTopics;
      this.gvTopics.GroupCount = 1;
      this.gvTopics.GroupFormat = "{1} [#image]{2}";
      this.gvTopics.Name = "gvTopics";
      this.gvTopics.OptionsBehavior.Editable = false;
      this.gvTopics.OptionsSelection.MultiSelect = true;
      this.gvTopics.OptionsView.ShowGroupPanel = false;
      this.gvTopics.OptionsView.ShowIndicator = false;
      this.gvTopics.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colTopicName, DevExpress.Data.ColumnSortOrder.Ascending)});
      this.gvTopics.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvTopics_FocusedRowChanged);
      // 
      // colTopicName
      // 
      this.colTopicName.Caption = "Stream";
      this.colTopicName.FieldName = "ModifiedBy";
      this.colTopicName.Name = "colTopicName";
      // 
      // colParentTopicName
      // 
      this.colParentTopicName.Caption = "Title";
      this.colParentTopicName.FieldName = "Description";
      this.colParentTopicName.Name = "colParentTopicName";
      this.colParentTopicName.Visible = true;
      this.colParentTopicName.VisibleIndex = 1;
      this.colParentTopicName.Width = 171;
      // 
      // colTopicIsTitle
      // 
      this.colTopicIsTitle.Caption = "Order";
      this.colTopicIsTitle.FieldName = "ID";
      this.colTopicIsTitle.Name = "colTopicIsTitle";
      this.colTopicIsTitle.Visible = true;
      this.colTopicIsTitle.VisibleIndex = 0;
      this.colTopicIsTitle.Width = 82;
      // 
      // colStreamTopics
      // 
      this.colStreamTopics.Caption = "colStreamTopics";
      this.colStreamTopics.FieldName = "StreamOrder";
      this.colStreamTopics.Name = "colStreamTopics";
      this.colStreamTopics.OptionsColumn.AllowEdit = false;
      this.colStreamTopics.OptionsColumn.AllowFocus = false;
      this.colStreamTopics.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
      this.colStreamTopics.OptionsColumn.AllowIncrementalSearch = false;
      this.colStreamTopics.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
      this.colStreamTopics.OptionsColumn.AllowMove = false;
      this.colStreamTopics.OptionsColumn.AllowSize = false;
      this.colStreamTopics.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
      this.colStreamTopics.OptionsColumn.ShowCaption = false;
      this.colStreamTopics.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // gridView3
      // 
      this.gridView3.GridControl = this.gcTopics;
      this.gridView3.Name = "gridView3";
      // 
      // panel2
      // 
      this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.panel2.Controls.Add(this.btnAdd);
      this.panel2.Controls.Add(this.btnRemove);
      this.panel2.Location = new System.Drawing.Point(2, 1);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(36, 333);
      this.panel2.TabIndex = 7;
      // 
      // btnAdd
      // 
      this.btnAdd.Location = new System.Drawing.Point(5, 165);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(26, 23);
      this.btnAdd.TabIndex = 5;
      this.btnAdd.Text = ">";
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // btnRemove
      // 
      this.btnRemove.Location = new System.Drawing.Point(5, 194);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(26, 23);
      this.btnRemove.TabIndex = 6;
      this.btnRemove.Text = "<";
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      // 
      // panel3
      // 
      this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.panel3.Controls.Add(this.rbSupertopic);
      this.panel3.Controls.Add(this.labelControl1);
      this.panel3.Controls.Add(this.spinner);
      this.panel3.Controls.Add(this.btnDeleteTopic);
      this.panel3.Controls.Add(this.btnEditTopic);
      this.panel3.Controls.Add(this.btnCreateTopic);
      this.panel3.Controls.Add(this.tbDescription);
      this.panel3.Controls.Add(this.labelControl2);
      this.panel3.Controls.Add(this.tbTitle);
      this.panel3.Controls.Add(this.labelControl3);
      this.panel3.Controls.Add(this.lblParentTopic);
      this.panel3.Controls.Add(this.cbxTopic);
      this.panel3.Location = new System.Drawing.Point(0, 345);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(584, 138);
      this.panel3.TabIndex = 12;
      // 
      // rbSupertopic
      // 
      this.rbSupertopic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.rbSupertopic.Location = new System.Drawing.Point(5, 5);
      this.rbSupertopic.Name = "rbSupertopic";
      this.rbSupertopic.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Supertopic"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Topic")});
      this.rbSupertopic.Size = new System.Drawing.Size(576, 26);
      this.rbSupertopic.TabIndex = 14;
      this.rbSupertopic.SelectedIndexChanged += new System.EventHandler(this.rbSupertopic_SelectedIndexChanged);
      // 
      // labelControl1
      // 
      this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelControl1.Location = new System.Drawing.Point(368, 42);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(94, 13);
      this.labelControl1.TabIndex = 13;
      this.labelControl1.Text = "Calendar Weeks:";
      // 
      // spinner
      // 
      this.spinner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.spinner.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.spinner.Location = new System.Drawing.Point(368, 56);
      this.spinner.Name = "spinner";
      this.spinner.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinner.Size = new System.Drawing.Size(120, 20);
      this.spinner.TabIndex = 12;
      // 
      // btnDeleteTopic
      // 
      this.btnDeleteTopic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDeleteTopic.Enabled = false;
      this.btnDeleteTopic.Location = new System.Drawing.Point(504, 106);
      this.btnDeleteTopic.Name = "btnDeleteTopic";
      this.btnDeleteTopic.Size = new System.Drawing.Size(75, 23);
      this.btnDeleteTopic.TabIndex = 11;
      this.btnDeleteTopic.Text = "Delete";
      this.btnDeleteTopic.Click += new System.EventHandler(this.btnDeleteTopic_Click);
      // 
      // btnEditTopic
      // 
      this.btnEditTopic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEditTopic.Enabled = false;
      this.btnEditTopic.Location = new System.Drawing.Point(504, 77);
      this.btnEditTopic.Name = "btnEditTopic";
      this.btnEditTopic.Size = new System.Drawing.Size(75, 23);
      this.btnEditTopic.TabIndex = 8;
      this.btnEditTopic.Text = "Edit";
      this.btnEditTopic.Click += new System.EventHandler(this.btnEditTopic_Click);
      // 
      // btnCreateTopic
      // 
      this.btnCreateTopic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCreateTopic.Location = new System.Drawing.Point(504, 48);
      this.btnCreateTopic.Name = "btnCreateTopic";
      this.btnCreateTopic.Size = new System.Drawing.Size(75, 23);
      this.btnCreateTopic.TabIndex = 7;
      this.btnCreateTopic.Text = "Create";
      this.btnCreateTopic.Click += new System.EventHandler(this.btnCreateTopic_Click);
      // 
      // tbDescription
      // 
      this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbDescription.Location = new System.Drawing.Point(161, 101);
      this.tbDescription.Name = "tbDescription";
      this.tbDescription.Size = new System.Drawing.Size(199, 20);
      this.tbDescription.TabIndex = 5;
      this.tbDescription.EditValueChanged += new System.EventHandler(this.cbxTopic_SelectedValueChanged);
      // 
      // labelControl2
      // 
      this.labelControl2.Location = new System.Drawing.Point(161, 82);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Size = new System.Drawing.Size(85, 13);
      this.labelControl2.TabIndex = 4;
      this.labelControl2.Text = "Remark (English):";
      // 
      // tbTitle
      // 
      this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tbTitle.Location = new System.Drawing.Point(161, 56);
      this.tbTitle.Name = "tbTitle";
      this.tbTitle.Size = new System.Drawing.Size(201, 20);
      this.tbTitle.TabIndex = 3;
      this.tbTitle.EditValueChanged += new System.EventHandler(this.cbxTopic_SelectedValueChanged);
      // 
      // labelControl3
      // 
      this.labelControl3.Location = new System.Drawing.Point(161, 37);
      this.labelControl3.Name = "labelControl3";
      this.labelControl3.Size = new System.Drawing.Size(84, 13);
      this.labelControl3.TabIndex = 2;
      this.labelControl3.Text = "Topic Title (Data):";
      // 
      // lblParentTopic
      // 
      this.lblParentTopic.Location = new System.Drawing.Point(5, 37);
      this.lblParentTopic.Name = "lblParentTopic";
      this.lblParentTopic.Size = new System.Drawing.Size(47, 13);
      this.lblParentTopic.TabIndex = 1;
      this.lblParentTopic.Text = "Supertopic";
      // 
      // cbxTopic
      // 
      this.cbxTopic.Location = new System.Drawing.Point(5, 56);
      this.cbxTopic.Name = "cbxTopic";
      this.cbxTopic.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Down)});
      this.cbxTopic.Properties.DropDownRows = 20;
      this.cbxTopic.Properties.Sorted = true;
      this.cbxTopic.Size = new System.Drawing.Size(150, 20);
      this.cbxTopic.TabIndex = 0;
      this.cbxTopic.EditValueChanged += new System.EventHandler(this.cbxTopic_SelectedValueChanged);
      // 
      // PickTopicControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.splitContainerControl1);
      this.Name = "PickTopicControl";
      this.Size = new System.Drawing.Size(584, 483);
      ((System.ComponentModel.ISupportInitialize)(this.gvSelectedTopics)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcSelectedTopics)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
      this.splitContainerControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tbSearchBar.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcTopics)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvTopics)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.panel3)).EndInit();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rbSupertopic.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinner.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbDescription.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbTitle.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbxTopic.Properties)).EndInit();
      this.ResumeLayout(false);

    }
		#endregion

    private DevExpress.XtraGrid.Views.Grid.GridView gvSelectedTopics;
    private DevExpress.XtraGrid.Columns.GridColumn colSelectedTopicName;
    private DevExpress.XtraGrid.GridControl gcSelectedTopics;
    private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
    private DevExpress.XtraGrid.GridControl gcTopics;
    private DevExpress.XtraGrid.Views.Grid.GridView gvTopics;
    private DevExpress.XtraGrid.Columns.GridColumn colParentTopicName;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
    private DevExpress.XtraEditors.PanelControl panel2;
    private DevExpress.XtraEditors.SimpleButton btnAdd;
    private DevExpress.XtraEditors.SimpleButton btnRemove;
    private DevExpress.XtraGrid.Columns.GridColumn colStreamTopics;
    private DevExpress.XtraEditors.PanelControl panel3;
    private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.SpinEdit spinner;
      private DevExpress.XtraEditors.SimpleButton btnDeleteTopic;
    private DevExpress.XtraEditors.SimpleButton btnEditTopic;
    private DevExpress.XtraEditors.SimpleButton btnCreateTopic;
    private DevExpress.XtraEditors.TextEdit tbDescription;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit tbTitle;
    private DevExpress.XtraEditors.LabelControl labelControl3;
      private DevExpress.XtraEditors.LabelControl lblParentTopic;
    private DevExpress.XtraEditors.ComboBoxEdit cbxTopic;
    private DevExpress.XtraEditors.RadioGroup rbSupertopic;
    private DevExpress.XtraGrid.Columns.GridColumn colStreamNameSelectedTopics;
    private DevExpress.XtraGrid.Columns.GridColumn colStreamSelectedTopics;
    private DevExpress.XtraEditors.TextEdit tbSearchBar;
    private DevExpress.XtraGrid.Columns.GridColumn colTopicName;
    private DevExpress.XtraGrid.Columns.GridColumn colTopicIsTitle;
  }
}
