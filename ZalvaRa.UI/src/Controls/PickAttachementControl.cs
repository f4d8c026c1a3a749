/*
 * Shows a list of attachment artifacts and chosen local file paths, and lets the user add a file,
 * mark an artifact excluded or included again, or save an artifact's file to disk. The state lives
 * in three lists: Attachments, Files and ExcludedAttachments. Each action edits one of them and
 * then calls Initialize, which rebuilds the list box from all three. Callers set the lists through
 * the properties, call Initialize before use and read the same lists back afterwards, because the
 * control changes them in place. The selected row decides which buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews;

namespace ZalvaRa.UI.Controls
{
    public partial class PickAttachementControl : XtraUserControl
    {
        /// <summary>
        /// Row formats: excluded artifacts and file rows get these, while other artifact rows keep
        /// the wrapper's own default.
        /// </summary>
        private const string disabledFormat = "{0}";
        private const string fileFormat = "{0}";

        /// <summary>
        /// Once set by a caller, these lists are shared with it; the control adds to and removes
        /// from Files and ExcludedAttachments directly.
        /// </summary>
        List<AttachmentArtifact> attachments;
        List<string> files;

        List<AttachmentArtifact> excluded;

        public PickAttachementControl()
        {
            InitializeComponent();
        }

        public List<AttachmentArtifact> Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }
        public List<string> Files
        {
            get { return files; }
            set { files = value; }
        }
        public List<AttachmentArtifact> ExcludedAttachments
        {
            get { return excluded; }
            set { excluded = value; }
        }
        /// <summary>
        /// Replaces any null list with an empty one, then lists artifacts first in Attachments
        /// order and files after them, so for 2 artifacts and 1 file the rows are artifact,
        /// artifact, file. Excluded artifacts stay in the list with a different format rather than
        /// being dropped. The list ends with no selection.
        /// </summary>
        public void Initialize()
        {
            if (Attachments == null)
                Attachments = new List<AttachmentArtifact>();
            if (Files == null)
                Files = new List<string>();
            if (ExcludedAttachments == null)
                ExcludedAttachments = new List<AttachmentArtifact>();

            listAttachments.Items.Clear();
            foreach (AttachmentArtifact a in Attachments)
            {
                if (ExcludedAttachments.Contains(a))
                {
                    listAttachments.Items.Add(new ArtifactWrap(a)
                                                  {Format = disabledFormat});

                }
                else
                    listAttachments.Items.Add(new ArtifactWrap(a));
            }
            foreach (string f in Files)
            {
                listAttachments.Items.Add(
                    new FileWrap(f)
                        {
                            Format = fileFormat
                        });
            }
            listAttachments.SelectedIndex = -1;
        }
        /// <summary>
        /// With no selection all three buttons are off. For an artifact row, Exclude is enabled
        /// only while it is not in ExcludedAttachments and Include only while it is. A file row
        /// enables both. Save as is enabled only for artifact rows.
        /// </summary>
        private void listAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listAttachments.SelectedIndex < 0)
                buttonExcludeAttachment.Enabled
                    = buttonIncludeAttachment.Enabled = buttonSaveAs.Enabled = false;
            else
            {
                buttonExcludeAttachment.Enabled
                    = listAttachments.SelectedItem is FileWrap
                      ||
                      !ExcludedAttachments.Contains(
                        (AttachmentArtifact) ((ArtifactWrap) listAttachments.SelectedItem).Artif);

                buttonIncludeAttachment.Enabled = listAttachments.SelectedItem is FileWrap
                                                  ||
                                                  ExcludedAttachments.Contains(
                                                      (AttachmentArtifact)((ArtifactWrap)listAttachments.SelectedItem).Artif);

                buttonSaveAs.Enabled = !(listAttachments.SelectedItem is FileWrap);
            }
        }
        private void buttonExcludeAttachment_Click(object sender, EventArgs e)
        {
            int index = listAttachments.SelectedIndex;
            buttonExcludeAttachment.Enabled = false;
            // A file row is removed from Files outright, while an artifact row only joins
            // ExcludedAttachments and so stays visible.
            if (listAttachments.SelectedItem is FileWrap)
                Files.Remove(((FileWrap) listAttachments.SelectedItem).FileName);
            else
                ExcludedAttachments.Add(
                    (AttachmentArtifact)((ArtifactWrap) listAttachments.SelectedItem).Artif);
            // Initialize rebuilds every list item from the three lists, so the row now reads from
            // the updated Files or ExcludedAttachments. The saved index is restored afterwards
            // because clearing the items drops the selection; removing a chosen file shortens the
            // list, so the index is clamped as in Include.
            Initialize();
            listAttachments.SelectedIndex = Math.Min(listAttachments.Items.Count - 1, index);
        }
        private void buttonIncludeAttachment_Click(object sender, EventArgs e)
        {
            int index = listAttachments.SelectedIndex;
            buttonIncludeAttachment.Enabled = false;
            if (listAttachments.SelectedItem is FileWrap)
                Files.Remove(((FileWrap) listAttachments.SelectedItem).FileName);
            else
                ExcludedAttachments.Remove(
                    (AttachmentArtifact)((ArtifactWrap) listAttachments.SelectedItem).Artif);
            
            Initialize();
            // If the last of 3 rows (index 2) was a file and was removed, 2 rows remain and the
            // selection moves to index 1.
            listAttachments.SelectedIndex = Math.Min(
                listAttachments.Items.Count - 1, index);
        }
        private void buttonSelectAttachment_Click(object sender, EventArgs e)
        {
            // Only one file is taken per dialog, and a cancelled dialog leaves Files unchanged.
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Files.Add(openFileDialog.FileName);
                Initialize();
            }
        }
        /// <summary>
        /// Only reachable with an artifact row selected, since Save as is disabled for file rows.
        /// The dialog is prefilled with the artifact's name in the active language. Its "file"
        /// entry is loaded synchronously if not yet initialized, then written to the chosen path.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            AttachmentArtifact att = (AttachmentArtifact)((ArtifactWrap)listAttachments.SelectedItem).Artif;
            saveFileDialog.FileName = att.GetName(Program.GetBalanceCore().ActiveLanguage);
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                FileArtifact file = (FileArtifact)att["file"];
                if (!file.Initialized)
                    file.LoadSync(true);
                file.SaveToDisk(saveFileDialog.FileName, Program.GetBalanceCore().ActiveLanguage);
            }
        }
    }
}
