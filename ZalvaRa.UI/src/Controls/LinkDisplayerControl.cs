/*
 * Displays two lists in a split container, with outbound items in the left panel and inbound items
 * in the right. The constructor builds the layout and then binds each list box to its BindingList.
 * Other code in the assembly fills Outbounds and Inbounds, and the list boxes follow those
 * changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalvaRa.UI.ArtifactViews;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout;


namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Shows the outbound and inbound links of an artifact side by side.
    /// </summary>
    public class LinkDisplayerControl : DevExpress.XtraEditors.XtraUserControl
    {
        private LabelControl label1;
        private LabelControl label2;
        private ListBoxControl InboundsList;
        private ListBoxControl OutboundsList;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        /// <summary>
        /// Field initializers run before the constructor body, so both lists exist when they are
        /// bound. Assigning new list objects later would leave the list boxes bound to the old
        /// ones.
        /// </summary>
        internal BindingList<ArtifactWrap> Outbounds = new BindingList<ArtifactWrap>();
        internal BindingList<ArtifactWrap> Inbounds = new BindingList<ArtifactWrap>();
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public LinkDisplayerControl()
        {
            // This call must come first because it creates the list boxes, which stay null until
            // it returns.
            InitializeComponent();
            InboundsList.DataSource = Inbounds;
            OutboundsList.DataSource = Outbounds;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.OutboundsList = new DevExpress.XtraEditors.ListBoxControl();
            this.InboundsList = new DevExpress.XtraEditors.ListBoxControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)(this.OutboundsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InboundsList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Исходящие";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(1, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Входящие";
            // 
            // OutboundsList
            // 
            this.OutboundsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.OutboundsList.Location = new System.Drawing.Point(1, 20);
            this.OutboundsList.Name = "OutboundsList";
            this.OutboundsList.Size = new System.Drawing.Size(323, 307);
            this.OutboundsList.TabIndex = 2;
            // 
            // InboundsList
            // 
            this.InboundsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.InboundsList.Location = new System.Drawing.Point(1, 20);
            this.InboundsList.Name = "InboundsList";
            this.InboundsList.Size = new System.Drawing.Size(348, 307);
            this.InboundsList.TabIndex = 3;
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add(this.OutboundsList);
            this.splitContainerControl1.Panel1.Controls.Add(this.label1);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.InboundsList);
            this.splitContainerControl1.Panel2.Controls.Add(this.label2);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(688, 332);
            this.splitContainerControl1.SplitterPosition = 328;
            this.splitContainerControl1.TabIndex = 4;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // LinkDisplayerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "LinkDisplayerControl";
            this.Size = new System.Drawing.Size(688, 332);
            ((System.ComponentModel.ISupportInitialize)(this.OutboundsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InboundsList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
