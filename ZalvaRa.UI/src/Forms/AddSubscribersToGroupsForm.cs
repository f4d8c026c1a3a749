/*
 * Dialog that fills a checked list from OfferedGroups when it loads and writes the ticked groups
 * back to SelectedGroups when OK is clicked. Both properties must be set before the form is shown,
 * because OnLoad reads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.Utils;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Lets the user tick the groups the selected subscribers are added to. OfferedGroups holds
    /// the groups offered (the caller passes the management form's groups); SelectedGroups holds
    /// the ticked ones, and is read back after OK.
    /// </summary>
    public class AddSubscribersToGroupsForm : XtraForm
    {
        private CheckedListBox groupsListBox;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        public List<GroupArtifact> OfferedGroups { get; set; }
        public List<GroupArtifact> SelectedGroups { get; set; }

        public AddSubscribersToGroupsForm()
        {
            InitializeComponent();
            string lang = Program.GetBalanceCore().ActiveLanguage;
            Text = StringLocalizer.Instance.GetString("Forms.AddSubscribersToGroups.Caption", lang);
            cancelButton.Text = StringLocalizer.Instance.GetString("Forms.AskQuestion.Cancel", lang);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            groupsListBox.Items.Clear();
            // A group starts ticked when SelectedGroups already contains it; each group is wrapped
            // for display and unwrapped again with GetGroup.
            if (OfferedGroups != null)
                foreach (GroupArtifact group in OfferedGroups)
                    groupsListBox.Items.Add(new GroupArtifactWrapper(group), SelectedGroups != null && SelectedGroups.Contains(group));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A new list replaces SelectedGroups only on OK; after Cancel it keeps what the caller
            // set.
            SelectedGroups = new List<GroupArtifact>();
            foreach (GroupArtifactWrapper wrapper in groupsListBox.CheckedItems)
                SelectedGroups.Add(wrapper.GetGroup());
        }

        /// <summary>
        /// CheckOnClick lets a single click tick a group, and OK's DialogResult closes the form
        /// after okButton_Click has run.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupsListBox = new CheckedListBox();
            this.okButton = new SimpleButton();
            this.cancelButton = new SimpleButton();
            this.SuspendLayout();
            // groupsListBox
            this.groupsListBox.CheckOnClick = true;
            this.groupsListBox.Location = new Point(12, 12);
            this.groupsListBox.Size = new Size(300, 220);
            // okButton
            this.okButton.Location = new Point(126, 242);
            this.okButton.Size = new Size(90, 26);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // cancelButton
            this.cancelButton.Location = new Point(222, 242);
            this.cancelButton.Size = new Size(90, 26);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            // AddSubscribersToGroupsForm
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(324, 280);
            this.Controls.Add(this.groupsListBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
