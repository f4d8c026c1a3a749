namespace ZalvaRa.UI.Forms {
	partial class ContentViewForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentViewForm));
			this.contentGrid = new DevExpress.XtraGrid.GridControl();
			this.contentBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.contentTempDataSet = new ZalvaRa.UI.contentTempDataSet();
			this.contentAView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colItem = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPage = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.colPublicationTitle = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colIssueTitle = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colArtifact = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPublishDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFirstNumber = new DevExpress.XtraGrid.Columns.GridColumn();
			((System.ComponentModel.ISupportInitialize)(this.contentGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentTempDataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentAView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// contentGrid
			// 
			this.contentGrid.DataSource = this.contentBindingSource;
			resources.ApplyResources(this.contentGrid, "contentGrid");
			this.contentGrid.EmbeddedNavigator.Name = "";
			this.contentGrid.LookAndFeel.SkinName = "Office 2007 Blue";
			this.contentGrid.MainView = this.contentAView;
			this.contentGrid.Name = "contentGrid";
			this.contentGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemMemoEdit});
			this.contentGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.contentAView});
			this.contentGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.contentGrid_MouseDoubleClick);
			this.contentGrid.DataSourceChanged += new System.EventHandler(this.contentGrid_DataSourceChanged);
			this.contentGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.contentGrid_MouseClick);
			this.contentGrid.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.contentAView_PreviewKeyDown);
			this.contentGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.contentGrid_MouseMove);
			// 
			// contentBindingSource
			// 
			this.contentBindingSource.DataMember = "SearchDocument";
			this.contentBindingSource.DataSource = this.contentTempDataSet;
			// 
			// contentTempDataSet
			// 
			this.contentTempDataSet.DataSetName = "contentTempDataSet";
			this.contentTempDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// contentAView
			// 
			this.contentAView.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.contentAView.Appearance.GroupRow.Options.UseFont = true;
			this.contentAView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colItem,
				this.colPage,
				this.colTitle,
				this.colPublicationTitle,
				this.colName,
				this.colIssueTitle,
				this.colArtifact,
				this.colPublishDate,
				this.colDate,
				this.colFirstNumber});
			this.contentAView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.contentAView.GridControl = this.contentGrid;
			resources.ApplyResources(this.contentAView, "contentAView");
			this.contentAView.GroupRowHeight = 30;
			this.contentAView.LevelIndent = 0;
			this.contentAView.Name = "contentAView";
			this.contentAView.OptionsBehavior.Editable = false;
			this.contentAView.OptionsCustomization.AllowColumnMoving = false;
			this.contentAView.OptionsCustomization.AllowFilter = false;
			this.contentAView.OptionsMenu.EnableColumnMenu = false;
			this.contentAView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.contentAView.OptionsSelection.MultiSelect = true;
			this.contentAView.OptionsView.RowAutoHeight = true;
			this.contentAView.OptionsView.ShowGroupPanel = false;
			this.contentAView.OptionsView.ShowHorzLines = false;
			this.contentAView.OptionsView.ShowIndicator = false;
			this.contentAView.OptionsView.ShowVertLines = false;
			this.contentAView.PreviewFieldName = "TitleRus";
			this.contentAView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowForFocusedRow;
			this.contentAView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colPublishDate, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.contentAView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.contentAView_SelectionChanged);
			this.contentAView.DoubleClick += new System.EventHandler(this.contentAView_DoubleClick);
			this.contentAView.Click += new System.EventHandler(this.contentAView_Click);
			this.contentAView.GroupLevelStyle += new DevExpress.XtraGrid.Views.Grid.GroupLevelStyleEventHandler(this.contentAView_GroupLevelStyle);
			this.contentAView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.contentAView_MouseMove);
			this.contentAView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.contentAView_CustomColumnSort);
			this.contentAView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.contentAView_MouseDown);
			this.contentAView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.contentAView_KeyPress);
			this.contentAView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.contentAView_KeyUp);
			this.contentAView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.contentAView_RowStyle);
			// 
			// colItem
			// 
			resources.ApplyResources(this.colItem, "colItem");
			this.colItem.FieldName = "ItemColumn";
			this.colItem.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.DisplayText;
			this.colItem.Name = "colItem";
			this.colItem.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			this.colItem.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			// 
			// colPage
			// 
			resources.ApplyResources(this.colPage, "colPage");
			this.colPage.FieldName = "PageColumn";
			this.colPage.Name = "colPage";
			// 
			// colTitle
			// 
			resources.ApplyResources(this.colTitle, "colTitle");
			this.colTitle.ColumnEdit = this.repositoryItemMemoEdit;
			this.colTitle.FieldName = "PublicationTitleRussian";
			this.colTitle.Name = "colTitle";
			// 
			// repositoryItemMemoEdit
			// 
			this.repositoryItemMemoEdit.Name = "repositoryItemMemoEdit";
			// 
			// colPublicationTitle
			// 
			resources.ApplyResources(this.colPublicationTitle, "colPublicationTitle");
			this.colPublicationTitle.FieldName = "PublicationTitleUkrainian";
			this.colPublicationTitle.Name = "colPublicationTitle";
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "NameUkr");
			this.colName.ColumnEdit = this.repositoryItemMemoEdit;
			this.colName.FieldName = "NameUkr";
			this.colName.Name = "NameUkr";
			// 
			// colIssueTitle
			// 
			resources.ApplyResources(this.colIssueTitle, "Title");
			this.colIssueTitle.FieldName = "Title";
			this.colIssueTitle.Name = "Title";
			// 
			// colArtifact
			// 
			this.colArtifact.FieldName = "Artifact";
			this.colArtifact.Name = "Artifact";
			resources.ApplyResources(this.colArtifact, "Artifact");
			// 
			// colPublishDate
			// 
			this.colPublishDate.FieldName = "PublishDateColumn";
			this.colPublishDate.Name = "colPublishDate";
			this.colPublishDate.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			resources.ApplyResources(this.colPublishDate, "colPublishDate");
			// 
			// colDate
			// 
			resources.ApplyResources(this.colDate, "colDate");
			this.colDate.FieldName = "IssueDate";
			this.colDate.Name = "colDate";
			// 
			// colFirstNumber
			// 
			resources.ApplyResources(this.colFirstNumber, "colFirstNumber");
			this.colFirstNumber.ColumnEdit = this.repositoryItemMemoEdit;
			this.colFirstNumber.FieldName = "FirstNumberColumn";
			this.colFirstNumber.Name = "colFirstNumber";
			// 
			// ContentViewForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.contentGrid);
			this.Name = "ContentViewForm";
			this.Load += new System.EventHandler(this.ContentViewForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ContentViewForm_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContentForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.contentGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentTempDataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentAView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraGrid.GridControl contentGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView contentAView;
		private System.Windows.Forms.BindingSource contentBindingSource;
		private ZalvaRa.UI.contentTempDataSet contentTempDataSet;
		private DevExpress.XtraGrid.Columns.GridColumn colItem;
		private DevExpress.XtraGrid.Columns.GridColumn colPage;
		private DevExpress.XtraGrid.Columns.GridColumn colTitle;
		private DevExpress.XtraGrid.Columns.GridColumn colPublicationTitle;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colIssueTitle;
		private DevExpress.XtraGrid.Columns.GridColumn colArtifact;
		private DevExpress.XtraGrid.Columns.GridColumn colPublishDate;
		private DevExpress.XtraGrid.Columns.GridColumn colDate;
		private DevExpress.XtraGrid.Columns.GridColumn colFirstNumber;
	}
}
