/*
 * Wraps a DocumentSelectorControl in a dialog for choosing artifacts. A caller seeds it with
 * setDocumentsAndSelections and reads getSelectedDocuments, while the two buttons close it with OK
 * or Cancel. Init runs when the form is shown, and Shutdown runs when it closes.
 */
namespace ZalvaRa.UI.Forms
{
    using ZalvaRa.DomainLogic.DomainModel;
    using ZalvaRa.UI.Controls;
    using DevExpress.XtraEditors;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class PickIssueForm : XtraForm
    {
        private SimpleButton simpleButton1;
        private SimpleButton simpleButton2;
        private DocumentSelectorControl documentSelectorControl1;
        private System.ComponentModel.IContainer components = null;

        public PickIssueForm()
        {
            this.InitializeComponent();
        }

        public List<Artifact> getSelectedDocuments() =>
            this.documentSelectorControl1.SelectedDocuments;

        /// <summary>
        /// The list is assigned directly to the selector's SelectedDocuments.
        /// </summary>
        public void setDocumentsAndSelections(List<Artifact> documents)
        {
            this.documentSelectorControl1.SelectedDocuments = documents;
        }

        /// <summary>
        /// This handler is attached to Shown, not Load, so Init runs once the form is displayed.
        /// </summary>
        private void PickIssueForm_Load(object sender, EventArgs e)
        {
            this.documentSelectorControl1.Init();
        }

        private void PickIssueForm_FormClosing(
            object sender,
            FormClosingEventArgs e
        )
        {
            // Shutdown runs however the dialog closes: through OK, Cancel or the window frame.
            this.documentSelectorControl1.Shutdown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickIssueForm));
            this.simpleButton1 = new SimpleButton();
            this.simpleButton2 = new SimpleButton();
            this.documentSelectorControl1 = new DocumentSelectorControl();
            this.SuspendLayout();
            // 
            // simpleButton1
            // 
            resources.ApplyResources(this.simpleButton1, "simpleButton1");
            this.simpleButton1.DialogResult = DialogResult.OK;
            this.simpleButton1.Name = "simpleButton1";
            // 
            // simpleButton2
            // 
            resources.ApplyResources(this.simpleButton2, "simpleButton2");
            this.simpleButton2.DialogResult = DialogResult.Cancel;
            this.simpleButton2.Name = "simpleButton2";
            // 
            // documentSelectorControl1
            // 
            resources.ApplyResources(this.documentSelectorControl1, "documentSelectorControl1");
            this.documentSelectorControl1.Name = "documentSelectorControl1";
            // 
            // PickIssueForm
            // 
            this.AcceptButton = this.simpleButton1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.simpleButton2;
            this.Controls.Add(this.documentSelectorControl1);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.MinimizeBox = false;
            this.Name = "PickIssueForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new EventHandler(this.PickIssueForm_Load);
            this.FormClosing += new FormClosingEventHandler(this.PickIssueForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
