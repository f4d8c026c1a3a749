/*
 * Handles the ribbon buttons of the main form that sit outside its designer code. Editor buttons
 * are turned into calls on the editor's event delegates, keyed by the clicked item's Name. The
 * group buttons open modal add and remove dialogs, and the chosen groups are passed back to
 * subscribersForm. The admin toggle shows or hides page groups from the button's Checked state.
 * The other buttons hand their work to form or program methods.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.Options;
using ZalvaRa.UI.Properties;
using ZalvaRa.UI.Utils;

namespace ZalvaRa.UI.Forms
{
    public partial class MainRibbonForm : RibbonForm, HistoryOriginator, IArtifactView,IMainWindow
    {
        /// <summary>
        /// The item name is kept in selectedMarker even when OnMarker has no handler, so the last
        /// clicked marker is stored either way.
        /// </summary>
        private void EditorButton_Click(object sender, ItemClickEventArgs e)
        {
            selectedMarker = e.Item.Name;
            if (OnMarker != null)
                OnMarker(selectedMarker);
        }
        
        /// <summary>
        /// The document editor's buttons (group rpgEditor on its page axf) and font box raise the
        /// editor's events, only while the editor's tab is the active one.
        /// </summary>
        private void EditorButton_ItemClick(object sender, EventArgs e)
        {
            if (!IsDocumentEditor()) return;
            // The font box is handled first and returns early, so its value never reaches the name
            // switch below.
            if (sender == cbFontEdit)
            {
                if (OnFontChange != null) OnFontChange(Convert.ToString(cbFontEdit.EditValue));
                return;
            }
            // The cast below expects an ItemClickEventArgs from every sender except the font box.
            // Unknown names and the link button leave click null, so the final call does nothing
            // for them.
            EditNoParameter click = null;
            switch (((ItemClickEventArgs)e).Item.Name)
            {
                case "btnEditorSave": click = SaveClick; break;
                case "btnEditorDelete": click = DeleteClick; break;
                case "btnEditorBold": click = boldClick; break;
                case "btnEditorItalic": click = italicClick; break;
                case "btnUnderline": click = underlineClick; break;
                case "_miAlignLeft": click = JLeftClick; break;
                case "_miCenter": click = JCenterClick; break;
                case "_miAlignRight": click = JRightClick; break;
                case "btnEditorJustify": click = JWidthClick; break;
                case "btnEditorDreamweaver": click = OpenInDreamweaverClick; break;
                // the link panel: its link button raises OnHyperInsert (InsertHyper)
                case "btnInsertHyperLink": HyperLinkDoc.Show(); break;
            }
            if (click != null) click();
        }

        private void addBtn_Click(object sender, ItemClickEventArgs e)
        {
            // The dialog offers subscribersForm's current groups and starts with an empty
            // selection, so nothing is ticked beforehand.
            var dlg = new AddSubscribersToGroupsForm();
            dlg.OfferedGroups = subscribersForm.GetGroups();
            dlg.SelectedGroups = new List<GroupArtifact>();
            dlg.ShowDialog(this);
            // Groups change only on OK, using the groups ticked in the dialog; cancelling changes
            // nothing.
            if (dlg.DialogResult == DialogResult.OK)
                subscribersForm.AddSelectedSubscribersToGroups(dlg.SelectedGroups);
        }

        private void removeBtn_Click(object sender, ItemClickEventArgs e)
        {
            // Works like the add dialog, but passes the groups in through setter methods instead
            // of properties.
            var dlg = new RemoveSubscribersFromGroupsForm();
            dlg.SetGroups(subscribersForm.GetGroups());
            dlg.SetSelectedGroups(new List<GroupArtifact>());
            dlg.ShowDialog(this);
            if (dlg.DialogResult == DialogResult.OK)
                subscribersForm.RemoveSelectedSuscribersFromGroups(dlg.GetSelectedGroups());
        }

        private void AdminButtonClick()
        {
            // Visibility follows Checked, so the admin groups show while the button is checked.
            bool visible = adminButton.Checked;
            gearsPageGroup.Visible = visible;
            filterPageGroup.Visible = visible;
            // The splitter group needs both the checked admin button and the active edition
            // Docs_for_Consult; otherwise it stays hidden.
            splitterPageGroup.Visible = visible && CommonOptions.ActiveEdition == (int)BalanceEditions.Docs_for_Consult;
            // The glyph follows the same Checked value: FlagCross while checked, Disc otherwise.
            adminButton.Glyph=adminButton.Checked ? Properties.Resources.FlagCross : Properties.Resources.Disc;
        }

        private void adminButton_Click(object sender, ItemClickEventArgs e)
        {
            // AdminButtonClick reads Checked when it runs, so it sees the state the click has just
            // set.
            AdminButtonClick();
        }
        
        private void RefreshButton_Click(object sender, ItemClickEventArgs e)
        {
            // Refreshing only asks the program's balance core to update its cache. No form state
            // is touched here.
            Program.GetBalanceCore().UpdateCache();
        }

        private void ActivateSubscriberButton_Click(object sender, ItemClickEventArgs e)
        {
            RegisterAndActivateSubscriber();
        }

        private void SubscriberPropertiesButton_Click(object sender, ItemClickEventArgs e)
        {
            // The sender and event args are passed on unchanged to the online status check.
            SubscriberOnlineStatusCheck(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, not from a finalizer,
            // and base disposal always follows.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
