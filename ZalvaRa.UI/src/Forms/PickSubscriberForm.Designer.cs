using System;

namespace ZalvaRa.UI.Forms {
    partial class PickSubscriberForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if ( disposing && ( components != null ) ) {
                components.Dispose ();
            }
            base.Dispose ( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( PickSubscriberForm ) );
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl ();
            this.gridControlUnselectedSubscribers = new DevExpress.XtraGrid.GridControl ();
            this.gridViewUnselectedSubscribers = new DevExpress.XtraGrid.Views.Grid.GridView ();
            this.clmName = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmLevelCaption = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmLLRs = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmActiveFrom = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmRecordAdmittedDate = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmClass = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmHGT = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmID = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCharterName = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCity = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCountryCode = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmAdmittedForFlightSet = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmIsSpareCertification = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmSubscriberName = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton ();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton ();
            this.gridControlSelectedSubscribers = new DevExpress.XtraGrid.GridControl ();
            this.gridViewSelectedSubscribers = new DevExpress.XtraGrid.Views.Grid.GridView ();
            this.clmName2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmLevelCaption2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmLLRs2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmActiveFrom2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmRecordAdmittedDate2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmClass2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmHGT2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmID2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCharterName2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCity2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmCountryCode2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmAdmittedForFlightSet2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmIsSpareCertification2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.clmSubscriberName2 = new DevExpress.XtraGrid.Columns.GridColumn ();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton ();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton ();
            this.checkButton1 = new DevExpress.XtraEditors.CheckButton ();
            ( (System.ComponentModel.ISupportInitialize) ( this.splitContainerControl1 ) ).BeginInit ();
            this.splitContainerControl1.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridControlUnselectedSubscribers ) ).BeginInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridViewUnselectedSubscribers ) ).BeginInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridControlSelectedSubscribers ) ).BeginInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridViewSelectedSubscribers ) ).BeginInit ();
            this.SuspendLayout ();
            // 
            // splitContainerControl1
            // 
            resources.ApplyResources ( this.splitContainerControl1, "splitContainerControl1" );
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add ( this.gridControlUnselectedSubscribers );
            resources.ApplyResources ( this.splitContainerControl1.Panel1, "splitContainerControl1.Panel1" );
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add ( this.simpleButton3 );
            this.splitContainerControl1.Panel2.Controls.Add ( this.simpleButton4 );
            this.splitContainerControl1.Panel2.Controls.Add ( this.gridControlSelectedSubscribers );
            resources.ApplyResources ( this.splitContainerControl1.Panel2, "splitContainerControl1.Panel2" );
            this.splitContainerControl1.SplitterPosition = 375;
            // 
            // gridControlUnselectedSubscribers
            // 
            resources.ApplyResources ( this.gridControlUnselectedSubscribers, "gridControlUnselectedSubscribers" );
            this.gridControlUnselectedSubscribers.EmbeddedNavigator.Name = "";
            this.gridControlUnselectedSubscribers.MainView = this.gridViewUnselectedSubscribers;
            this.gridControlUnselectedSubscribers.Name = "gridControlUnselectedSubscribers";
            this.gridControlUnselectedSubscribers.ViewCollection.AddRange ( new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUnselectedSubscribers} );
            this.gridControlUnselectedSubscribers.DoubleClick += new System.EventHandler ( this.gridControl1_DoubleClick );
            // 
            // gridViewUnselectedSubscribers
            // 
            this.gridViewUnselectedSubscribers.Columns.AddRange ( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.clmName,
            this.clmLevelCaption,
            this.clmLLRs,
            this.clmActiveFrom,
            this.clmRecordAdmittedDate,
            this.clmClass,
            this.clmHGT,
            this.clmID,
            this.clmCharterName,
            this.clmCity,
            this.clmCountryCode,
            this.clmAdmittedForFlightSet,
            this.clmIsSpareCertification,
            this.clmSubscriberName} );
            this.gridViewUnselectedSubscribers.GridControl = this.gridControlUnselectedSubscribers;
            this.gridViewUnselectedSubscribers.GroupCount = 1;
            this.gridViewUnselectedSubscribers.Name = "gridViewUnselectedSubscribers";
            this.gridViewUnselectedSubscribers.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridViewUnselectedSubscribers.OptionsSelection.MultiSelect = true;
            this.gridViewUnselectedSubscribers.OptionsView.ShowAutoFilterRow = true;
            this.gridViewUnselectedSubscribers.SortInfo.AddRange ( new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.clmSubscriberName, DevExpress.Data.ColumnSortOrder.Ascending)} );
            this.gridViewUnselectedSubscribers.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler ( this.gridView1_SelectionChanged );
            // 
            // clmName
            // 
            resources.ApplyResources ( this.clmName, "clmName" );
            this.clmName.FieldName = "FIO"; // поля Name нет ни в одной таблице: колонка таблицы Subscribers
            this.clmName.Name = "clmName";
            this.clmName.OptionsColumn.AllowEdit = false;
            this.clmName.OptionsColumn.ReadOnly = true;
            // 
            // clmLevelCaption
            // 
            resources.ApplyResources ( this.clmLevelCaption, "clmLevelCaption" );
            this.clmLevelCaption.FieldName = "LevelCaption";
            this.clmLevelCaption.Name = "clmLevelCaption";
            this.clmLevelCaption.OptionsColumn.AllowEdit = false;
            this.clmLevelCaption.OptionsColumn.ReadOnly = true;
            // 
            // clmLLRs
            // 
            resources.ApplyResources ( this.clmLLRs, "clmLLRs" );
            this.clmLLRs.FieldName = "LicenseNumber";
            this.clmLLRs.Name = "clmLLRs";
            this.clmLLRs.OptionsColumn.AllowEdit = false;
            this.clmLLRs.OptionsColumn.ReadOnly = true;
            // 
            // clmActiveFrom
            // 
            resources.ApplyResources ( this.clmActiveFrom, "clmActiveFrom" );
            this.clmActiveFrom.FieldName = "ActiveFrom";
            this.clmActiveFrom.Name = "clmActiveFrom";
            this.clmActiveFrom.OptionsColumn.AllowEdit = false;
            this.clmActiveFrom.OptionsColumn.ReadOnly = true;
            // 
            // clmRecordAdmittedDate
            // 
            resources.ApplyResources ( this.clmRecordAdmittedDate, "clmRecordAdmittedDate" );
            this.clmRecordAdmittedDate.FieldName = "ActiveTo";
            this.clmRecordAdmittedDate.Name = "clmRecordAdmittedDate";
            this.clmRecordAdmittedDate.OptionsColumn.AllowEdit = false;
            this.clmRecordAdmittedDate.OptionsColumn.ReadOnly = true;
            // 
            // clmClass
            // 
            resources.ApplyResources ( this.clmClass, "clmClass" );
            this.clmClass.FieldName = "pt_captionED";
            this.clmClass.Name = "clmClass";
            this.clmClass.OptionsColumn.AllowEdit = false;
            this.clmClass.OptionsColumn.ReadOnly = true;
            // 
            // clmHGT
            // 
            resources.ApplyResources ( this.clmHGT, "clmHGT" );
            this.clmHGT.FieldName = "HGT";
            this.clmHGT.Name = "clmHGT";
            this.clmHGT.OptionsColumn.AllowEdit = false;
            this.clmHGT.OptionsColumn.ReadOnly = true;
            // 
            // clmID
            // 
            resources.ApplyResources ( this.clmID, "clmID" );
            this.clmID.FieldName = "ID";
            this.clmID.Name = "clmID";
            this.clmID.OptionsColumn.AllowEdit = false;
            this.clmID.OptionsColumn.ReadOnly = true;
            // 
            // clmCharterName
            // 
            resources.ApplyResources ( this.clmCharterName, "clmCharterName" );
            this.clmCharterName.FieldName = "email"; // поля CharterName нет ни в одной таблице: колонка таблицы Subscribers
            this.clmCharterName.Name = "clmCharterName";
            this.clmCharterName.OptionsColumn.AllowEdit = false;
            this.clmCharterName.OptionsColumn.ReadOnly = true;
            // 
            // clmCity
            // 
            resources.ApplyResources ( this.clmCity, "clmCity" );
            this.clmCity.FieldName = "City";
            this.clmCity.Name = "clmCity";
            this.clmCity.OptionsColumn.AllowEdit = false;
            this.clmCity.OptionsColumn.ReadOnly = true;
            // 
            // clmCountryCode
            // 
            resources.ApplyResources ( this.clmCountryCode, "clmCountryCode" );
            this.clmCountryCode.FieldName = "Code";
            this.clmCountryCode.Name = "clmCountryCode";
            this.clmCountryCode.OptionsColumn.AllowEdit = false;
            this.clmCountryCode.OptionsColumn.ReadOnly = true;
            // 
            // clmAdmittedForFlightSet
            // 
            resources.ApplyResources ( this.clmAdmittedForFlightSet, "clmAdmittedForFlightSet" );
            this.clmAdmittedForFlightSet.FieldName = "fs_caption";
            this.clmAdmittedForFlightSet.Name = "clmAdmittedForFlightSet";
            this.clmAdmittedForFlightSet.OptionsColumn.AllowEdit = false;
            this.clmAdmittedForFlightSet.OptionsColumn.ReadOnly = true;
            // 
            // clmIsSpareCertification
            // 
            resources.ApplyResources ( this.clmIsSpareCertification, "clmIsSpareCertification" );
            this.clmIsSpareCertification.FieldName = "IsSpareCertification";
            this.clmIsSpareCertification.Name = "clmIsSpareCertification";
            this.clmIsSpareCertification.OptionsColumn.AllowEdit = false;
            this.clmIsSpareCertification.OptionsColumn.ReadOnly = true;
            // 
            // clmSubscriberName
            // 
            resources.ApplyResources ( this.clmSubscriberName, "clmSubscriberName" );
            this.clmSubscriberName.FieldName = "company"; // поля SubscriberName нет ни в одной таблице: колонка таблицы Subscribers
            this.clmSubscriberName.Name = "clmSubscriberName";
            this.clmSubscriberName.OptionsColumn.AllowEdit = false;
            this.clmSubscriberName.OptionsColumn.ReadOnly = true;
            // 
            // simpleButton3
            // 
            resources.ApplyResources ( this.simpleButton3, "simpleButton3" );
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Click += new System.EventHandler ( this.simpleButton3_Click );
            // 
            // simpleButton4
            // 
            resources.ApplyResources ( this.simpleButton4, "simpleButton4" );
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Click += new System.EventHandler ( this.simpleButton4_Click );
            // 
            // gridControlSelectedSubscribers
            // 
            resources.ApplyResources ( this.gridControlSelectedSubscribers, "gridControlSelectedSubscribers" );
            this.gridControlSelectedSubscribers.EmbeddedNavigator.Name = "";
            this.gridControlSelectedSubscribers.MainView = this.gridViewSelectedSubscribers;
            this.gridControlSelectedSubscribers.Name = "gridControlSelectedSubscribers";
            this.gridControlSelectedSubscribers.ViewCollection.AddRange ( new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSelectedSubscribers} );
            this.gridControlSelectedSubscribers.DoubleClick += new System.EventHandler ( this.gridControl2_DoubleClick );
            // 
            // gridViewSelectedSubscribers
            // 
            this.gridViewSelectedSubscribers.Columns.AddRange ( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.clmName2,
            this.clmLevelCaption2,
            this.clmLLRs2,
            this.clmActiveFrom2,
            this.clmRecordAdmittedDate2,
            this.clmClass2,
            this.clmHGT2,
            this.clmID2,
            this.clmCharterName2,
            this.clmCity2,
            this.clmCountryCode2,
            this.clmAdmittedForFlightSet2,
            this.clmIsSpareCertification2,
            this.clmSubscriberName2} );
            this.gridViewSelectedSubscribers.GridControl = this.gridControlSelectedSubscribers;
            this.gridViewSelectedSubscribers.GroupCount = 1;
            this.gridViewSelectedSubscribers.Name = "gridViewSelectedSubscribers";
            this.gridViewSelectedSubscribers.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridViewSelectedSubscribers.OptionsSelection.MultiSelect = true;
            this.gridViewSelectedSubscribers.OptionsView.ShowAutoFilterRow = true;
            this.gridViewSelectedSubscribers.SortInfo.AddRange ( new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.clmSubscriberName2, DevExpress.Data.ColumnSortOrder.Ascending)} );
            this.gridViewSelectedSubscribers.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler ( this.gridView1_SelectionChanged );
            // 
            // clmName2
            // 
            resources.ApplyResources ( this.clmName2, "Name" );
            this.clmName2.FieldName = "FIO"; // поля Name нет ни в одной таблице: колонка таблицы Subscribers
            this.clmName2.Name = "Name";
            this.clmName2.OptionsColumn.AllowEdit = false;
            this.clmName2.OptionsColumn.ReadOnly = true;
            // 
            // clmLevelCaption2
            // 
            resources.ApplyResources ( this.clmLevelCaption2, "LevelCaption" );
            this.clmLevelCaption2.FieldName = "LevelCaption";
            this.clmLevelCaption2.Name = "LevelCaption";
            this.clmLevelCaption2.OptionsColumn.AllowEdit = false;
            this.clmLevelCaption2.OptionsColumn.ReadOnly = true;
            // 
            // clmLLRs2
            // 
            resources.ApplyResources ( this.clmLLRs2, "LicenseNumber" );
            this.clmLLRs2.FieldName = "LicenseNumber";
            this.clmLLRs2.Name = "LicenseNumber";
            this.clmLLRs2.OptionsColumn.AllowEdit = false;
            this.clmLLRs2.OptionsColumn.ReadOnly = true;
            // 
            // clmActiveFrom2
            // 
            resources.ApplyResources ( this.clmActiveFrom2, "ActiveFrom" );
            this.clmActiveFrom2.FieldName = "ActiveFrom";
            this.clmActiveFrom2.Name = "ActiveFrom";
            this.clmActiveFrom2.OptionsColumn.AllowEdit = false;
            this.clmActiveFrom2.OptionsColumn.ReadOnly = true;
            // 
            // clmRecordAdmittedDate2
            // 
            resources.ApplyResources ( this.clmRecordAdmittedDate2, "ActiveTo" );
            this.clmRecordAdmittedDate2.FieldName = "ActiveTo";
            this.clmRecordAdmittedDate2.Name = "ActiveTo";
            this.clmRecordAdmittedDate2.OptionsColumn.AllowEdit = false;
            this.clmRecordAdmittedDate2.OptionsColumn.ReadOnly = true;
            // 
            // clmClass2
            // 
            resources.ApplyResources ( this.clmClass2, "pt_captionED" );
            this.clmClass2.FieldName = "pt_captionED";
            this.clmClass2.Name = "pt_captionED";
            this.clmClass2.OptionsColumn.AllowEdit = false;
            this.clmClass2.OptionsColumn.ReadOnly = true;
            // 
            // clmHGT2
            // 
            resources.ApplyResources ( this.clmHGT2, "HGT" );
            this.clmHGT2.FieldName = "HGT";
            this.clmHGT2.Name = "HGT";
            this.clmHGT2.OptionsColumn.AllowEdit = false;
            this.clmHGT2.OptionsColumn.ReadOnly = true;
            // 
            // clmID2
            // 
            resources.ApplyResources ( this.clmID2, "ID" );
            this.clmID2.FieldName = "ID";
            this.clmID2.Name = "ID";
            this.clmID2.OptionsColumn.AllowEdit = false;
            this.clmID2.OptionsColumn.ReadOnly = true;
            // 
            // clmCharterName2
            // 
            resources.ApplyResources ( this.clmCharterName2, "CharterName" );
            this.clmCharterName2.FieldName = "email"; // поля CharterName нет ни в одной таблице: колонка таблицы Subscribers
            this.clmCharterName2.Name = "CharterName";
            this.clmCharterName2.OptionsColumn.AllowEdit = false;
            this.clmCharterName2.OptionsColumn.ReadOnly = true;
            // 
            // clmCity2
            // 
            resources.ApplyResources ( this.clmCity2, "City" );
            this.clmCity2.FieldName = "City";
            this.clmCity2.Name = "City";
            this.clmCity2.OptionsColumn.AllowEdit = false;
            this.clmCity2.OptionsColumn.ReadOnly = true;
            // 
            // clmCountryCode2
            // 
            resources.ApplyResources ( this.clmCountryCode2, "Code" );
            this.clmCountryCode2.FieldName = "Code";
            this.clmCountryCode2.Name = "Code";
            this.clmCountryCode2.OptionsColumn.AllowEdit = false;
            this.clmCountryCode2.OptionsColumn.ReadOnly = true;
            // 
            // clmAdmittedForFlightSet2
            // 
            resources.ApplyResources ( this.clmAdmittedForFlightSet2, "fs_caption" );
            this.clmAdmittedForFlightSet2.FieldName = "fs_caption";
            this.clmAdmittedForFlightSet2.Name = "fs_caption";
            this.clmAdmittedForFlightSet2.OptionsColumn.AllowEdit = false;
            this.clmAdmittedForFlightSet2.OptionsColumn.ReadOnly = true;
            // 
            // clmIsSpareCertification2
            // 
            resources.ApplyResources ( this.clmIsSpareCertification2, "IsSpareCertification" );
            this.clmIsSpareCertification2.FieldName = "IsSpareCertification";
            this.clmIsSpareCertification2.Name = "IsSpareCertification";
            this.clmIsSpareCertification2.OptionsColumn.AllowEdit = false;
            this.clmIsSpareCertification2.OptionsColumn.ReadOnly = true;
            // 
            // clmSubscriberName2
            // 
            resources.ApplyResources ( this.clmSubscriberName2, "SubscriberName" );
            this.clmSubscriberName2.FieldName = "company"; // поля SubscriberName нет ни в одной таблице: колонка таблицы Subscribers
            this.clmSubscriberName2.Name = "SubscriberName";
            this.clmSubscriberName2.OptionsColumn.AllowEdit = false;
            this.clmSubscriberName2.OptionsColumn.ReadOnly = true;
            // 
            // simpleButton1
            // 
            resources.ApplyResources ( this.simpleButton1, "simpleButton1" );
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Click += new System.EventHandler ( this.simpleButton1_Click );
            // 
            // simpleButton2
            // 
            resources.ApplyResources ( this.simpleButton2, "simpleButton2" );
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Click += new System.EventHandler ( this.simpleButton2_Click );
            // 
            // checkButton1
            // 
            resources.ApplyResources ( this.checkButton1, "checkButton1" );
            this.checkButton1.Checked = true;
            this.checkButton1.Name = "checkButton1";
            this.checkButton1.CheckedChanged += new System.EventHandler ( this.checkButton1_CheckedChanged );
            // 
            // PickSubscriberForm
            // 
            resources.ApplyResources ( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add ( this.checkButton1 );
            this.Controls.Add ( this.simpleButton2 );
            this.Controls.Add ( this.simpleButton1 );
            this.Controls.Add ( this.splitContainerControl1 );
            this.Name = "PickSubscriberForm";
            this.Shown += new System.EventHandler ( this.SubscriberForm_Shown );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler ( this.PickSubscriberForm_FormClosing );
            ( (System.ComponentModel.ISupportInitialize) ( this.splitContainerControl1 ) ).EndInit ();
            this.splitContainerControl1.ResumeLayout ( false );
            ( (System.ComponentModel.ISupportInitialize) ( this.gridControlUnselectedSubscribers ) ).EndInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridViewUnselectedSubscribers ) ).EndInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridControlSelectedSubscribers ) ).EndInit ();
            ( (System.ComponentModel.ISupportInitialize) ( this.gridViewSelectedSubscribers ) ).EndInit ();
            this.ResumeLayout ( false );

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraGrid.GridControl gridControlUnselectedSubscribers;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewUnselectedSubscribers;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraGrid.Columns.GridColumn clmName;
        private DevExpress.XtraGrid.Columns.GridColumn clmLevelCaption;
        private DevExpress.XtraGrid.Columns.GridColumn clmLLRs;
        private DevExpress.XtraGrid.Columns.GridColumn clmActiveFrom;
        private DevExpress.XtraGrid.Columns.GridColumn clmRecordAdmittedDate;
        private DevExpress.XtraGrid.Columns.GridColumn clmClass;
        private DevExpress.XtraGrid.Columns.GridColumn clmHGT;
        private DevExpress.XtraGrid.Columns.GridColumn clmID;
        private DevExpress.XtraGrid.Columns.GridColumn clmCharterName;
        private DevExpress.XtraGrid.Columns.GridColumn clmCity;
        private DevExpress.XtraGrid.Columns.GridColumn clmCountryCode;
        private DevExpress.XtraGrid.Columns.GridColumn clmAdmittedForFlightSet;
        private DevExpress.XtraGrid.Columns.GridColumn clmIsSpareCertification;
        private DevExpress.XtraGrid.Columns.GridColumn clmSubscriberName;
        private DevExpress.XtraGrid.GridControl gridControlSelectedSubscribers;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSelectedSubscribers;
        private DevExpress.XtraGrid.Columns.GridColumn clmName2;
        private DevExpress.XtraGrid.Columns.GridColumn clmLevelCaption2;
        private DevExpress.XtraGrid.Columns.GridColumn clmLLRs2;
        private DevExpress.XtraGrid.Columns.GridColumn clmActiveFrom2;
        private DevExpress.XtraGrid.Columns.GridColumn clmRecordAdmittedDate2;
        private DevExpress.XtraGrid.Columns.GridColumn clmClass2;
        private DevExpress.XtraGrid.Columns.GridColumn clmHGT2;
        private DevExpress.XtraGrid.Columns.GridColumn clmID2;
        private DevExpress.XtraGrid.Columns.GridColumn clmCharterName2;
        private DevExpress.XtraGrid.Columns.GridColumn clmCity2;
        private DevExpress.XtraGrid.Columns.GridColumn clmCountryCode2;
        private DevExpress.XtraGrid.Columns.GridColumn clmAdmittedForFlightSet2;
        private DevExpress.XtraGrid.Columns.GridColumn clmIsSpareCertification2;
        private DevExpress.XtraGrid.Columns.GridColumn clmSubscriberName2;
        private DevExpress.XtraEditors.CheckButton checkButton1;
    }
}
