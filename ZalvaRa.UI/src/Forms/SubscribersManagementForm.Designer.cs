namespace ZalvaRa.UI.Forms
{
    partial class SubscribersManagementForm
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.PanelControl panelControl;
        private DevExpress.XtraEditors.GroupControl gSubscribersGroup;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraGrid.GridControl gSubscribers;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSubscribers;
        private ZalvaRa.UI.SubscribersDS subscribersDS;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colemail;
        private DevExpress.XtraGrid.Columns.GridColumn colsecuritykey;
        private DevExpress.XtraGrid.Columns.GridColumn colFIO;
        private DevExpress.XtraGrid.Columns.GridColumn colcompany;
        private DevExpress.XtraGrid.Columns.GridColumn colappointment;
        private DevExpress.XtraGrid.Columns.GridColumn collastUpdate;
        private DevExpress.XtraGrid.Columns.GridColumn colOKPO;
        private DevExpress.XtraGrid.Columns.GridColumn coltelephone;
        private DevExpress.XtraGrid.Columns.GridColumn colrequisites;
        private DevExpress.XtraGrid.Columns.GridColumn collastKeyUpdate;
        private DevExpress.XtraGrid.Columns.GridColumn colnetLicense;
        private DevExpress.XtraGrid.Columns.GridColumn colisEnabled;
        private DevExpress.XtraGrid.Columns.GridColumn col_group;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
        public DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemGroupEditor;
        private DevExpress.XtraEditors.GroupControl gSubscribtionsGroup;
        private DevExpress.XtraGrid.GridControl gSubscribtions;
        private DevExpress.XtraGrid.Views.Grid.GridView gvSubscribtions;
        private DevExpress.XtraGrid.Columns.GridColumn colEditionName;
        private DevExpress.XtraGrid.Columns.GridColumn colsubscribtedFrom;
        private DevExpress.XtraGrid.Columns.GridColumn colsubscribtedTo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscribersManagementForm));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.gSubscribers = new DevExpress.XtraGrid.GridControl();
            this.subscribersDS = new ZalvaRa.UI.SubscribersDS();
            this.gvSubscribers = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colemail = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colsecuritykey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFIO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colcompany = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colappointment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.collastUpdate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colOKPO = new DevExpress.XtraGrid.Columns.GridColumn();
            this.coltelephone = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colrequisites = new DevExpress.XtraGrid.Columns.GridColumn();
            this.collastKeyUpdate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colnetLicense = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colisEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.col_group = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemGroupEditor = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.gSubscribtionsGroup = new DevExpress.XtraEditors.GroupControl();
            this.gSubscribtions = new DevExpress.XtraGrid.GridControl();
            this.gvSubscribtions = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colEditionName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colsubscribtedFrom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colsubscribtedTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControl = new DevExpress.XtraEditors.PanelControl();
            this.gSubscribersGroup = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscribersDS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSubscribers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroupEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribtionsGroup)).BeginInit();
            this.gSubscribtionsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribtions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSubscribtions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).BeginInit();
            this.panelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribersGroup)).BeginInit();
            this.gSubscribersGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerControl
            // 
            resources.ApplyResources(this.splitContainerControl, "splitContainerControl");
            this.splitContainerControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.gSubscribers);
            resources.ApplyResources(this.splitContainerControl.Panel1, "splitContainerControl.Panel1");
            this.splitContainerControl.Panel2.Controls.Add(this.gSubscribtionsGroup);
            resources.ApplyResources(this.splitContainerControl.Panel2, "splitContainerControl.Panel2");
            this.splitContainerControl.SplitterPosition = 332;
            // 
            // gSubscribers
            // 
            resources.ApplyResources(this.gSubscribers, "gSubscribers");
            this.gSubscribers.Cursor = System.Windows.Forms.Cursors.Default;
            this.gSubscribers.DataSource = this.subscribersDS;
            this.gSubscribers.EmbeddedNavigator.Name = "";
            gridLevelNode1.RelationName = "Level1";
            this.gSubscribers.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gSubscribers.MainView = this.gvSubscribers;
            this.gSubscribers.Name = "gSubscribers";
            this.gSubscribers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit,
            this.repositoryItemGroupEditor});
            this.gSubscribers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSubscribers});
            // 
            // subscribersDS
            // 
            this.subscribersDS.DataSetName = "SubscribersDS";
            this.subscribersDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gvSubscribers
            // 
            resources.ApplyResources(this.gvSubscribers, "gvSubscribers");
            this.gvSubscribers.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colemail,
            this.colsecuritykey,
            this.colFIO,
            this.colcompany,
            this.colappointment,
            this.collastUpdate,
            this.colOKPO,
            this.coltelephone,
            this.colrequisites,
            this.collastKeyUpdate,
            this.colnetLicense,
            this.colisEnabled,
            this.col_group});
            this.gvSubscribers.GridControl = this.gSubscribers;
            this.gvSubscribers.Name = "gvSubscribers";
            this.gvSubscribers.OptionsSelection.MultiSelect = true;
            this.gvSubscribers.OptionsView.ColumnAutoWidth = false;
            this.gvSubscribers.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvSubscribers.OptionsView.ShowAutoFilterRow = true;
            this.gvSubscribers.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnSubscribersFocusedRowChanged);
            this.gvSubscribers.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnSubscribersSelectionChanged);
            this.gvSubscribers.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnSubscriptionValidate);
            this.gvSubscribers.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.OnSubscribersInitNewRow);
            this.gvSubscribers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSubscriptionKeyDown);
            this.gvSubscribers.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.OnSubscribersRowUpdated);
            this.gvSubscribers.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.OnSubscribersValidateRow);
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            this.colID.FieldName = "ID";
            this.colID.Name = "colID";
            this.colID.OptionsColumn.AllowEdit = false;
            this.colID.OptionsColumn.ReadOnly = true;
            // 
            // colemail
            // 
            resources.ApplyResources(this.colemail, "colemail");
            this.colemail.FieldName = "email";
            this.colemail.Name = "colemail";
            // 
            // colsecuritykey
            // 
            resources.ApplyResources(this.colsecuritykey, "colsecuritykey");
            this.colsecuritykey.FieldName = "securityKey";
            this.colsecuritykey.Name = "colsecuritykey";
            this.colsecuritykey.OptionsColumn.AllowEdit = false;
            this.colsecuritykey.OptionsColumn.ReadOnly = true;
            // 
            // colFIO
            // 
            resources.ApplyResources(this.colFIO, "colFIO");
            this.colFIO.FieldName = "FIO";
            this.colFIO.Name = "colFIO";
            // 
            // colcompany
            // 
            resources.ApplyResources(this.colcompany, "colcompany");
            this.colcompany.FieldName = "company";
            this.colcompany.Name = "colcompany";
            // 
            // colappointment
            // 
            resources.ApplyResources(this.colappointment, "colappointment");
            this.colappointment.FieldName = "appointment";
            this.colappointment.Name = "colappointment";
            // 
            // collastUpdate
            // 
            resources.ApplyResources(this.collastUpdate, "collastUpdate");
            this.collastUpdate.ColumnEdit = this.repositoryItemDateEdit;
            this.collastUpdate.FieldName = "lastUpdate";
            this.collastUpdate.Name = "collastUpdate";
            // 
            // repositoryItemDateEdit
            // 
            resources.ApplyResources(this.repositoryItemDateEdit, "repositoryItemDateEdit");
            this.repositoryItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit.Name = "repositoryItemDateEdit";
            this.repositoryItemDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // colOKPO
            // 
            resources.ApplyResources(this.colOKPO, "colOKPO");
            this.colOKPO.FieldName = "OKPO";
            this.colOKPO.Name = "colOKPO";
            // 
            // coltelephone
            // 
            resources.ApplyResources(this.coltelephone, "coltelephone");
            this.coltelephone.FieldName = "telephone";
            this.coltelephone.Name = "coltelephone";
            // 
            // colrequisites
            // 
            resources.ApplyResources(this.colrequisites, "colrequisites");
            this.colrequisites.FieldName = "requisites";
            this.colrequisites.Name = "colrequisites";
            // 
            // collastKeyUpdate
            // 
            resources.ApplyResources(this.collastKeyUpdate, "collastKeyUpdate");
            this.collastKeyUpdate.ColumnEdit = this.repositoryItemDateEdit;
            this.collastKeyUpdate.FieldName = "lastKeyUpdate";
            this.collastKeyUpdate.Name = "collastKeyUpdate";
            // 
            // colnetLicense
            // 
            resources.ApplyResources(this.colnetLicense, "colnetLicense");
            this.colnetLicense.FieldName = "netLicense";
            this.colnetLicense.Name = "colnetLicense";
            this.colnetLicense.OptionsColumn.AllowEdit = false;
            this.colnetLicense.OptionsColumn.ReadOnly = true;
            // 
            // colisEnabled
            // 
            resources.ApplyResources(this.colisEnabled, "colisEnabled");
            this.colisEnabled.FieldName = "isEnabled";
            this.colisEnabled.Name = "colisEnabled";
            // 
            // col_group
            // 
            resources.ApplyResources(this.col_group, "col_group");
            this.col_group.ColumnEdit = this.repositoryItemGroupEditor;
            this.col_group.FieldName = "group";
            this.col_group.Name = "col_group";
            this.col_group.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            // 
            // repositoryItemGroupEditor
            // 
            resources.ApplyResources(this.repositoryItemGroupEditor, "repositoryItemGroupEditor");
            this.repositoryItemGroupEditor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemGroupEditor.Name = "repositoryItemGroupEditor";
            this.repositoryItemGroupEditor.ShowPopupCloseButton = false;
            this.repositoryItemGroupEditor.Popup += new System.EventHandler(this.OnSubscribersRepositoryItemsPopup);
            this.repositoryItemGroupEditor.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(this.OnSubscribersRepositoryItemsQueryResultValue);
            // 
            // gSubscribtionsGroup
            // 
            resources.ApplyResources(this.gSubscribtionsGroup, "gSubscribtionsGroup");
            this.gSubscribtionsGroup.Controls.Add(this.gSubscribtions);
            this.gSubscribtionsGroup.Name = "gSubscribtionsGroup";
            // 
            // gSubscribtions
            // 
            resources.ApplyResources(this.gSubscribtions, "gSubscribtions");
            this.gSubscribtions.EmbeddedNavigator.Name = "";
            this.gSubscribtions.MainView = this.gvSubscribtions;
            this.gSubscribtions.Name = "gSubscribtions";
            this.gSubscribtions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvSubscribtions});
            // 
            // gvSubscribtions
            // 
            resources.ApplyResources(this.gvSubscribtions, "gvSubscribtions");
            this.gvSubscribtions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colEditionName,
            this.colsubscribtedFrom,
            this.colsubscribtedTo});
            this.gvSubscribtions.GridControl = this.gSubscribtions;
            this.gvSubscribtions.Name = "gvSubscribtions";
            this.gvSubscribtions.OptionsView.ShowGroupPanel = false;
            this.gvSubscribtions.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.OnSubscriptionRowUpdated);
            this.gvSubscribtions.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnSubscribersRowCellStyle);
            this.gvSubscribtions.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.OnSubscriptionValidateRow);
            // 
            // colEditionName
            // 
            resources.ApplyResources(this.colEditionName, "colEditionName");
            this.colEditionName.FieldName = "editionName";
            this.colEditionName.Name = "colEditionName";
            this.colEditionName.OptionsColumn.AllowEdit = false;
            this.colEditionName.OptionsColumn.ReadOnly = true;
            // 
            // colsubscribtedFrom
            // 
            resources.ApplyResources(this.colsubscribtedFrom, "subscribes");
            this.colsubscribtedFrom.FieldName = "begin";
            this.colsubscribtedFrom.Name = "subscribes";
            // 
            // colsubscribtedTo
            // 
            resources.ApplyResources(this.colsubscribtedTo, "subscribtos");
            this.colsubscribtedTo.FieldName = "end";
            this.colsubscribtedTo.Name = "subscribtos";
            // 
            // panelControl
            // 
            resources.ApplyResources(this.panelControl, "panelControl");
            this.panelControl.Controls.Add(this.gSubscribersGroup);
            this.panelControl.Name = "panelControl";
            // 
            // gSubscribersGroup
            // 
            resources.ApplyResources(this.gSubscribersGroup, "gSubscribersGroup");
            this.gSubscribersGroup.Controls.Add(this.splitContainerControl);
            this.gSubscribersGroup.Name = "gSubscribersGroup";
            // 
            // SubscribersManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl);
            this.Name = "SubscribersManagementForm";
            this.Load += new System.EventHandler(this.OnSubscribersFormLoad);
            this.Shown += new System.EventHandler(this.OnSubsribersFormShown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnSubscribersFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscribersDS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSubscribers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroupEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribtionsGroup)).EndInit();
            this.gSubscribtionsGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribtions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvSubscribtions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl)).EndInit();
            this.panelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gSubscribersGroup)).EndInit();
            this.gSubscribersGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
