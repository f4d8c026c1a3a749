/*
 * Builds a pop-up panel that shows an artifact's details, links and attachments. A drop-down
 * editor (popupContainer) opens the Popup container, in which flowLayoutPanel1 stacks three
 * groups: label rows of details, two link drop-downs, and an attachment list with its buttons.
 * Text, sizes and positions come from the control's resource file. The fields are public, and the
 * only behaviour wired here is the print button following the attachment selection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZalvaRa.UI.ArtifactViews;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;

namespace ZalvaRa.UI.Controls
{
	/// <summary>
	/// Pop-up panel with the information, links and attachments of an artifact.
	/// </summary>
	public class InfoPanelControl : System.Windows.Forms.UserControl
	{
		#region controls
        /// <summary>
        /// The panel stays open when focus is lost or the user clicks outside it, and it has no
        /// close button or sizing grip (set in InitializeComponent), so closing it is left to code.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit popupContainer;
		/// <summary>
		/// Shown by popupContainer when it opens; it is also added to this control's own Controls
		/// collection.
		/// </summary>
		public DevExpress.XtraEditors.PopupContainerControl Popup;
		private FlowLayoutPanel flowLayoutPanel1;
		public GroupControl groupInfo;
		/// <summary>
		/// Lays out the detail rows in the order they are added: edition, issue, type, pages, date,
		/// number, publisher, topic.
		/// </summary>
		private FlowLayoutPanel flowLayoutPanel0;
		/// <summary>
		/// Each row panel pairs a caption label with a value label, for example label0 with tTypes.
		/// </summary>
		public FlowLayoutPanel TypePanel;
		private DevExpress.XtraEditors.LabelControl label0;
        public DevExpress.XtraEditors.LabelControl tTypes;
		public FlowLayoutPanel PagesPanel;
		private DevExpress.XtraEditors.LabelControl label1;
		public DevExpress.XtraEditors.LabelControl tPages;
        public FlowLayoutPanel DatePanel;
        private DevExpress.XtraEditors.LabelControl label2;
        public DevExpress.XtraEditors.LabelControl tDate;
        public FlowLayoutPanel NumberPanel;
        private DevExpress.XtraEditors.LabelControl label3;
        public DevExpress.XtraEditors.LabelControl tNumber;
        public FlowLayoutPanel PublisherPanel;
        private DevExpress.XtraEditors.LabelControl label4;
        public DevExpress.XtraEditors.LabelControl tPublisher;
        /// <summary>
        /// Unlike the two-label rows, this row holds three labels: lTopic, lType2 and tTopic.
        /// </summary>
        public FlowLayoutPanel TopicPanel;
        public DevExpress.XtraEditors.LabelControl lTopic;
        public DevExpress.XtraEditors.LabelControl lType2;
		public DevExpress.XtraEditors.LabelControl tTopic;
		public DevExpress.XtraEditors.GroupControl groupLinks;
		private DevExpress.XtraEditors.LabelControl label5;
		/// <summary>
		/// Drop-down only: the text editor is hidden, so the user can pick a link but cannot type
		/// one.
		/// </summary>
		public DevExpress.XtraEditors.ComboBoxEdit cbInbound;
		private DevExpress.XtraEditors.LabelControl label6;
		/// <summary>
		/// Set up like cbInbound: no text editor and a 20-row drop-down.
		/// </summary>
		public DevExpress.XtraEditors.ComboBoxEdit cbOutbound;
		public DevExpress.XtraEditors.GroupControl groupAttachments;
		public DevExpress.XtraEditors.SimpleButton bOpenAttachment;
		public DevExpress.XtraEditors.ListBoxControl lbAttachments;
		public DevExpress.XtraEditors.SimpleButton bSaveAttachment;
		public System.Windows.Forms.SaveFileDialog saveFileDialog;
		/// <summary>
		/// Version picker, hosted on the control itself rather than inside Popup, so it stays
		/// visible while the panel is closed.
		/// </summary>
		public DevExpress.XtraEditors.ComboBoxEdit cbVersion;
        public DevExpress.XtraEditors.SimpleButton bPrint;
        public FlowLayoutPanel editionPanel;
        private DevExpress.XtraEditors.LabelControl label7;
        public DevExpress.XtraEditors.LabelControl tEdition;
        public FlowLayoutPanel issuePanel;
        private DevExpress.XtraEditors.LabelControl label8;
        public DevExpress.XtraEditors.LabelControl tIssue;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null unless set elsewhere, which is
        /// why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		#endregion

		#region initialization
		public InfoPanelControl()
		{
            // Every control field is null until this call returns.
            InitializeComponent();
		}
        /// <summary>
        /// Wired to lbAttachments.SelectedIndexChanged in InitializeComponent, so the print state
        /// follows the selected attachment.
        /// </summary>
        private void RefreshPrintEnablesState(object x, EventArgs y)
        {
            // Print is enabled only when an attachment is selected and it wraps an ImageArtifact;
            // every other artifact type, or no selection, disables it. The cast assumes the list
            // holds only ArtifactWrap items, and a different item type would throw here.
            bPrint.Enabled = lbAttachments.SelectedItem != null
                && ((ArtifactWrap)lbAttachments.SelectedItem).Artif is
                ZalvaRa.DomainLogic.DomainModel.Artifacts.ImageArtifact;
        }
		#endregion

		#region destroying
		/// <summary>
		/// Only the designer container is disposed here; child controls are disposed through the
		/// base class.
		/// </summary>
		protected override void Dispose(bool x)
		{
			// x is the standard disposing flag: true for an explicit Dispose call and false from a
			// finalizer.
			if (x)
				if (components != null)
					components.Dispose();
			base.Dispose(x);
		}
		#endregion

		#region layout
		/// <summary>
		/// Constructs every control, then calls BeginInit or SuspendLayout on each container before
		/// setting properties. It resumes them afterwards, so layout runs after all settings are in
		/// place. Each ApplyResources string key must match an entry in the resource file.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(InfoPanelControl));
            this.popupContainer = new DevExpress.XtraEditors.PopupContainerEdit();
			this.Popup = new DevExpress.XtraEditors.PopupContainerControl();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupInfo = new DevExpress.XtraEditors.GroupControl();
			this.flowLayoutPanel0 = new System.Windows.Forms.FlowLayoutPanel();
            this.issuePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this.tIssue = new DevExpress.XtraEditors.LabelControl();
            this.editionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.tEdition = new DevExpress.XtraEditors.LabelControl();
			this.TypePanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label0 = new DevExpress.XtraEditors.LabelControl();
            this.tTypes = new DevExpress.XtraEditors.LabelControl();
			this.PagesPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.tPages = new DevExpress.XtraEditors.LabelControl();
            this.DatePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.tDate = new DevExpress.XtraEditors.LabelControl();
            this.NumberPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.tNumber = new DevExpress.XtraEditors.LabelControl();
            this.PublisherPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.tPublisher = new DevExpress.XtraEditors.LabelControl();
            this.TopicPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.lTopic = new DevExpress.XtraEditors.LabelControl();
            this.lType2 = new DevExpress.XtraEditors.LabelControl();
            this.tTopic = new DevExpress.XtraEditors.LabelControl();
            this.groupLinks = new DevExpress.XtraEditors.GroupControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.cbInbound = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.cbOutbound = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupAttachments = new DevExpress.XtraEditors.GroupControl();
            this.bPrint = new DevExpress.XtraEditors.SimpleButton();
            this.bOpenAttachment = new DevExpress.XtraEditors.SimpleButton();
            this.lbAttachments = new DevExpress.XtraEditors.ListBoxControl();
            this.bSaveAttachment = new DevExpress.XtraEditors.SimpleButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.cbVersion = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Popup)).BeginInit();
            this.Popup.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupInfo)).BeginInit();
            this.groupInfo.SuspendLayout();
            this.flowLayoutPanel0.SuspendLayout();
            this.issuePanel.SuspendLayout();
            this.editionPanel.SuspendLayout();
            this.TypePanel.SuspendLayout();
            this.PagesPanel.SuspendLayout();
            this.DatePanel.SuspendLayout();
            this.NumberPanel.SuspendLayout();
            this.PublisherPanel.SuspendLayout();
            this.TopicPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupLinks)).BeginInit();
            this.groupLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbInbound.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOutbound.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupAttachments)).BeginInit();
            this.groupAttachments.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbAttachments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbVersion.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // popupContainer
            // 
            resources.ApplyResources(this.popupContainer, "popupContainer");
            this.popupContainer.Name = "popupContainer";
            this.popupContainer.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.popupContainer.Properties.Appearance.Options.UseBackColor = true;
            this.popupContainer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popupContainer.Properties.Buttons"))))});
            this.popupContainer.Properties.CloseOnLostFocus = false;
            this.popupContainer.Properties.CloseOnOuterMouseClick = false;
            this.popupContainer.Properties.PopupControl = this.Popup;
            this.popupContainer.Properties.PopupSizeable = false;
            this.popupContainer.Properties.ShowPopupCloseButton = false;
            // 
            // Popup
            // 
            resources.ApplyResources(this.Popup, "Popup");
			this.Popup.Controls.Add(this.flowLayoutPanel1);
			this.Popup.Name = "Popup";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.groupInfo);
            this.flowLayoutPanel1.Controls.Add(this.groupLinks);
            this.flowLayoutPanel1.Controls.Add(this.groupAttachments);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// groupInfo
			//
			// 
			resources.ApplyResources(this.groupInfo, "groupInfo");
			this.groupInfo.Controls.Add(this.flowLayoutPanel0);
			this.groupInfo.Name = "groupInfo";
			// 
			// flowLayoutPanel0
			//
			// 
			resources.ApplyResources(this.flowLayoutPanel0, "flowLayoutPanel0");
            this.flowLayoutPanel0.Controls.Add(this.editionPanel);
            this.flowLayoutPanel0.Controls.Add(this.issuePanel);
			this.flowLayoutPanel0.Controls.Add(this.TypePanel);
			this.flowLayoutPanel0.Controls.Add(this.PagesPanel);
			this.flowLayoutPanel0.Controls.Add(this.DatePanel);
            this.flowLayoutPanel0.Controls.Add(this.NumberPanel);
            this.flowLayoutPanel0.Controls.Add(this.PublisherPanel);
			this.flowLayoutPanel0.Controls.Add(this.TopicPanel);
			this.flowLayoutPanel0.Name = "flowLayoutPanel0";
            // 
            // issuePanel
            // 
            resources.ApplyResources(this.issuePanel, "issuePanel");
            this.issuePanel.Controls.Add(this.label8);
            this.issuePanel.Controls.Add(this.tIssue);
            this.issuePanel.Name = "issuePanel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tIssue
            // 
            resources.ApplyResources(this.tIssue, "tIssue");
            this.tIssue.Name = "tIssue";
            // 
            // editionPanel
            // 
            resources.ApplyResources(this.editionPanel, "editionPanel");
            this.editionPanel.Controls.Add(this.label7);
            this.editionPanel.Controls.Add(this.tEdition);
            this.editionPanel.Name = "editionPanel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tEdition
            // 
            resources.ApplyResources(this.tEdition, "tEdition");
            this.tEdition.Name = "tEdition";
            // 
            // TypePanel
            //
            // 
            resources.ApplyResources(this.TypePanel, "TypePanel");
            this.TypePanel.Controls.Add(this.label0);
			this.TypePanel.Controls.Add(this.tTypes);
			this.TypePanel.Name = "TypePanel";
			// 
			// label0
			//
			// 
			resources.ApplyResources(this.label0, "label0");
			this.label0.Name = "label0";
			// 
			// tTypes
			//
			// 
			resources.ApplyResources(this.tTypes, "tTypes");
			this.tTypes.Name = "tTypes";
			// 
			// PagesPanel
			//
			// 
            resources.ApplyResources(this.PagesPanel, "PagesPanel");
            this.PagesPanel.Controls.Add(this.label1);
			this.PagesPanel.Controls.Add(this.tPages);
			this.PagesPanel.Name = "PagesPanel";
			// 
			// label1
			//
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tPages
			//
			// 
			resources.ApplyResources(this.tPages, "tPages");
			this.tPages.Name = "tPages";
            // 
            // DatePanel
            // 
            resources.ApplyResources(this.DatePanel, "DatePanel");
            this.DatePanel.Controls.Add(this.label2);
            this.DatePanel.Controls.Add(this.tDate);
            this.DatePanel.Name = "DatePanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tDate
            // 
            resources.ApplyResources(this.tDate, "tDate");
            this.tDate.Name = "tDate";
            // 
            // NumberPanel
            // 
            resources.ApplyResources(this.NumberPanel, "NumberPanel");
            this.NumberPanel.Controls.Add(this.label3);
            this.NumberPanel.Controls.Add(this.tNumber);
            this.NumberPanel.Name = "NumberPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tNumber
            // 
            resources.ApplyResources(this.tNumber, "tNumber");
            this.tNumber.Name = "tNumber";
            // 
            // PublisherPanel
            // 
            resources.ApplyResources(this.PublisherPanel, "PublisherPanel");
            this.PublisherPanel.Controls.Add(this.label4);
            this.PublisherPanel.Controls.Add(this.tPublisher);
            this.PublisherPanel.Name = "PublisherPanel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tPublisher
            // 
            resources.ApplyResources(this.tPublisher, "tPublisher");
            this.tPublisher.Name = "tPublisher";
			// 
			// TopicPanel
			//
			// 
			resources.ApplyResources(this.TopicPanel, "TopicPanel");
            this.TopicPanel.Controls.Add(this.lTopic);
            this.TopicPanel.Controls.Add(this.lType2);
			this.TopicPanel.Controls.Add(this.tTopic);
			this.TopicPanel.Name = "TopicPanel";
			// 
			// lTopic
			//
			// 
			resources.ApplyResources(this.lTopic, "lTopic");
			this.lTopic.Name = "lTopic";
			// 
			// lType2
			//
			// 
			resources.ApplyResources(this.lType2, "lType2");
			this.lType2.Name = "lType2";
			// 
			// tTopic
			//
			// 
			resources.ApplyResources(this.tTopic, "tTopic");
			this.tTopic.Name = "tTopic";
			// 
			// groupLinks
			//
			// 
			resources.ApplyResources(this.groupLinks, "groupLinks");
			this.groupLinks.Controls.Add(this.label5);
			this.groupLinks.Controls.Add(this.cbInbound);
			this.groupLinks.Controls.Add(this.label6);
			this.groupLinks.Controls.Add(this.cbOutbound);
			this.groupLinks.Name = "groupLinks";
			// 
			// label5
			//
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// cbInbound
			//
			// 
			resources.ApplyResources(this.cbInbound, "cbInbound");
			this.cbInbound.Name = "cbInbound";
			this.cbInbound.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbInbound.Properties.Buttons"))))});
            this.cbInbound.Properties.DropDownRows = 20;
            this.cbInbound.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// label6
			//
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cbOutbound
			//
			// 
			resources.ApplyResources(this.cbOutbound, "cbOutbound");
			this.cbOutbound.Name = "cbOutbound";
            this.cbOutbound.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbOutbound.Properties.Buttons"))))});
            this.cbOutbound.Properties.DropDownRows = 20;
            this.cbOutbound.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// groupAttachments
			//
			resources.ApplyResources(this.groupAttachments, "groupAttachments");
            this.groupAttachments.Controls.Add(this.bPrint);
			this.groupAttachments.Controls.Add(this.bOpenAttachment);
			this.groupAttachments.Controls.Add(this.lbAttachments);
			this.groupAttachments.Controls.Add(this.bSaveAttachment);
			this.groupAttachments.Name = "groupAttachments";
            // 
            // bPrint
            // 
            resources.ApplyResources(this.bPrint, "bPrint");
            this.bPrint.Name = "bPrint";
            // 
			// bOpenAttachment
			//
			resources.ApplyResources(this.bOpenAttachment, "bOpenAttachment");
			this.bOpenAttachment.Name = "bOpenAttachment";
			// 
			// lbAttachments
			//
			// 
			resources.ApplyResources(this.lbAttachments, "lbAttachments");
			this.lbAttachments.Name = "lbAttachments";
            this.lbAttachments.SelectedIndexChanged += new System.EventHandler(this.RefreshPrintEnablesState);
			// 
			// bSaveAttachment
			//
			resources.ApplyResources(this.bSaveAttachment, "bSaveAttachment");
			this.bSaveAttachment.Name = "bSaveAttachment";
			// 
			// cbVersion
			//
			resources.ApplyResources(this.cbVersion, "cbVersion");
			this.cbVersion.Name = "cbVersion";
			this.cbVersion.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbVersion.Properties.Buttons"))))});
            this.cbVersion.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// InfoPanel
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbVersion);
			this.Controls.Add(this.popupContainer);
			this.Controls.Add(this.Popup);
			this.Name = "InfoPanel";
            ((System.ComponentModel.ISupportInitialize)(this.popupContainer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Popup)).EndInit();
			this.Popup.ResumeLayout(false);
			this.Popup.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupInfo)).EndInit();
			this.groupInfo.ResumeLayout(false);
			this.groupInfo.PerformLayout();
			this.flowLayoutPanel0.ResumeLayout(false);
			this.flowLayoutPanel0.PerformLayout();
            this.issuePanel.ResumeLayout(false);
            this.issuePanel.PerformLayout();
            this.editionPanel.ResumeLayout(false);
            this.editionPanel.PerformLayout();
			this.TypePanel.ResumeLayout(false);
			this.TypePanel.PerformLayout();
			this.PagesPanel.ResumeLayout(false);
			this.PagesPanel.PerformLayout();
            this.DatePanel.ResumeLayout(false);
            this.DatePanel.PerformLayout();
            this.NumberPanel.ResumeLayout(false);
            this.NumberPanel.PerformLayout();
            this.PublisherPanel.ResumeLayout(false);
            this.PublisherPanel.PerformLayout();
			this.TopicPanel.ResumeLayout(false);
			this.TopicPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupLinks)).EndInit();
			this.groupLinks.ResumeLayout(false);
			this.groupLinks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbInbound.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOutbound.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupAttachments)).EndInit();
			this.groupAttachments.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lbAttachments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbVersion.Properties)).EndInit();
			this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
