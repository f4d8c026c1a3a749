/*
 * Shows a two-list dialog for picking groups. SetGroups stores the full group list and the group
 * whose ID is 1, and SetSelectedGroups uses both fields to split the other groups into the
 * selected and available list boxes, so SetGroups must run first. Double-clicks and the add and
 * remove buttons move highlighted entries between the boxes, and each move then re-checks the OK
 * button. After the dialog closes, GetSelectedGroups unwraps the selected box back into
 * GroupArtifact objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.UserSkins;

using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.Forms
{
    public class RemoveSubscribersFromGroupsForm : XtraForm
    {
        private GroupArtifact defaultGroup; // can not be removed, because default
        private List<GroupArtifact> allGroups;
        private SubscribersManagementForm managementForm;

        #region Constructors

        public RemoveSubscribersFromGroupsForm()
        {
            InitializeComponent();
            BonusSkins.Register();
			OfficeSkins.Register();
        }

        #endregion

        public void SetGroups(List<GroupArtifact> x)
        {
            allGroups = x;
            // List.Find keeps only the first group with ID 1.
            defaultGroup = x.Find(delegate(GroupArtifact x1) { return x1.ID == 1; });
        }

        /// <summary>
        /// Contains uses GroupArtifact's default equality. With allGroups holding IDs 1, 2 and 3
        /// and x holding group 2, selected shows 2, available shows 3, and group 1 appears in
        /// neither box.
        /// </summary>
        public void SetSelectedGroups(List<GroupArtifact> x)
        {
            selectedGroupsListBox.Items.Clear();
            availableGroupsListBox.Items.Clear();

            foreach (GroupArtifact artifact in allGroups)
            {
                // Leaving this group out of both boxes means it is also absent from whatever
                // GetSelectedGroups returns.
                if (artifact.ID == defaultGroup.ID)
                {
                    continue;
                }

                if (x.Contains(artifact))
                    selectedGroupsListBox.Items.Add(new UI.Utils.GroupArtifactWrapper(artifact));
                else
                    availableGroupsListBox.Items.Add(new UI.Utils.GroupArtifactWrapper(artifact));
            }
        }

        /// <summary>
        /// Returns the groups in the selected box's current display order, and an empty list if
        /// that box is empty.
        /// </summary>
        public List<GroupArtifact> GetSelectedGroups()
        {
            List<GroupArtifact> list = new List<GroupArtifact>();
            foreach (UI.Utils.GroupArtifactWrapper wrapper in selectedGroupsListBox.Items)
            {
                list.Add(wrapper.GetGroup());    
            }
            return list;
        }

        public void SetManagementForm(SubscribersManagementForm x)
        {
            managementForm = x;
        }

        #region EventHandling
        private void MoveToSelected(object x, EventArgs y)
        {
            // The highlighted items are copied to a separate list first, because removing entries
            // from Items inside a loop over SelectedItems would change that collection while it is
            // being read.
            List<object> list = new List<object>();
            for (int i = 0; i < availableGroupsListBox.SelectedItems.Count; i++)
            {   
                list.Add(availableGroupsListBox.SelectedItems[i]);
            }

            // Each entry is appended at the end of the target box, so moved groups lose their
            // original position.
            foreach (object t in list)
            {
                selectedGroupsListBox.Items.Add(t);
                availableGroupsListBox.Items.Remove(t);
            }
        }

        private void MoveToAvailable(object x, EventArgs y)
        {
            List<object> list = new List<object>();
            for (int i = 0; i < selectedGroupsListBox.SelectedItems.Count; i++)
            {
                list.Add(selectedGroupsListBox.SelectedItems[i]);
            }

            foreach (object t in list)
            {
                availableGroupsListBox.Items.Add(t);
                selectedGroupsListBox.Items.Remove(t);
            }
        }

        private void availableGroupsListBox_DoubleClick(object x, EventArgs y)
        {
            MoveToSelected(x, y);
            // The check runs after the move so that the OK button reflects the new contents of the
            // selected box.
            UpdateOkButtonState();
        }

        private void selectedGroupsListBox_DoubleClick(object x, EventArgs y)
        {
            MoveToAvailable(x, y);
            UpdateOkButtonState();
        }

        private void addButton_Click(object x, EventArgs y)
        {
            MoveToSelected(x, y);
            UpdateOkButtonState();
        }

        private void removeButton_Click(object x, EventArgs y)
        {
            MoveToAvailable(x, y);
            UpdateOkButtonState();
        }

        private void okButton_Click(object x, EventArgs y)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object x, EventArgs y)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void UpdateOkButtonState()
        {
            // OK stays available only while at least one group is in the selected box.
            okButton.Enabled = selectedGroupsListBox.ItemCount > 0;
        }
        #endregion

        #region Component
        /// <summary>
        /// Disposes the designer container only when called from Dispose(), and not from the
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool x)
        {
            if (x && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(x);
        }

        private IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.LabelControl titleLabel;
        private DevExpress.XtraEditors.LabelControl selectedGroupsLabel;
        private DevExpress.XtraEditors.LabelControl availableGroupsLabel;
        private DevExpress.XtraEditors.SimpleButton removeButton;
        private DevExpress.XtraEditors.SimpleButton addButton;
        private DevExpress.XtraEditors.ListBoxControl selectedGroupsListBox;
        private DevExpress.XtraEditors.ListBoxControl availableGroupsListBox;

        /// <summary>
        /// Positions, texts and sizes come from the form's resources through ApplyResources. Both
        /// list boxes use MultiExtended selection, so Shift and Ctrl can pick several groups for a
        /// single move.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager x = new ComponentResourceManager(typeof(RemoveSubscribersFromGroupsForm));
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            okButton = new DevExpress.XtraEditors.SimpleButton();
            this.titleLabel = new DevExpress.XtraEditors.LabelControl();
            this.selectedGroupsLabel = new DevExpress.XtraEditors.LabelControl();
            this.availableGroupsLabel = new DevExpress.XtraEditors.LabelControl();
            this.removeButton = new DevExpress.XtraEditors.SimpleButton();
            this.addButton = new DevExpress.XtraEditors.SimpleButton();
            this.selectedGroupsListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.availableGroupsListBox = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.selectedGroupsListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.availableGroupsListBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            x.ApplyResources(this.cancelButton, "addButton");
            this.cancelButton.Name = "addButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            x.ApplyResources(this.okButton, "acceptButton");
            this.okButton.Name = "acceptButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // titleLabel
            // 
            x.ApplyResources(this.titleLabel, "cancelButton");
            this.titleLabel.Name = "cancelButton";
            // 
            // selectedGroupsLabel
            // 
            x.ApplyResources(this.selectedGroupsLabel, "registerCodeLabel");
            this.selectedGroupsLabel.Name = "registerCodeLabel";
            // 
            // availableGroupsLabel
            // 
            x.ApplyResources(this.availableGroupsLabel, "labelControl2");
            this.availableGroupsLabel.Name = "labelControl2";
            // 
            // removeButton
            // 
            x.ApplyResources(this.removeButton, "addSubscriberButton");
            this.removeButton.Name = "addSubscriberButton";
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // addButton
            // 
            x.ApplyResources(this.addButton, "addSubscriberButton1");
            this.addButton.Name = "addSubscriberButton1";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // selectedGroupsListBox
            // 
            x.ApplyResources(this.selectedGroupsListBox, "subscriberNameTextBox");
            this.selectedGroupsListBox.Name = "subscriberNameTextBox";
            this.selectedGroupsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.selectedGroupsListBox.DoubleClick += new System.EventHandler(this.selectedGroupsListBox_DoubleClick);
            // 
            // availableGroupsListBox
            // 
            x.ApplyResources(this.availableGroupsListBox, "subscriberCodeTextBox");
            this.availableGroupsListBox.Name = "subscriberCodeTextBox";
            this.availableGroupsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.availableGroupsListBox.DoubleClick += new System.EventHandler(this.availableGroupsListBox_DoubleClick);
            // 
            // frmAddSubscriber
            // 
            x.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.selectedGroupsLabel);
            this.Controls.Add(this.availableGroupsLabel);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.selectedGroupsListBox);
            this.Controls.Add(this.availableGroupsListBox);
            this.Name = "frmAddSubscriber";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.selectedGroupsListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.availableGroupsListBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
