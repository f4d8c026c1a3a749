/*
 * Fills the document information popup of an InfoPanelControl for the document set through
 * OnDocumentDisplayed: type, pages, edition, issue, date, number, topics or publisher, inbound and
 * outbound links, every known version, and attachments. Each part reads a lazily loaded collection
 * of the document. If that collection is not loaded yet, loading is started and the part keeps a
 * placeholder; OnArtifactUpdated later re-runs every part whose collection has become loaded.
 * Initialize and Shutdown attach and detach the control handlers. Choosing a link or version makes
 * that document the active artifact, and attachments can be saved, opened or printed through files
 * on disk.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.CommonUI.Localization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.UI.Localization;
using System.ComponentModel;
using System.IO;
using System.ServiceProcess;
using ZalvaRa.Options;

namespace ZalvaRa.UI.ArtifactViews
{
    class InfoPanelArtifactView : IArtifactView
    {
        InfoPanelControl _owner;
        /// <summary>
        /// Null until the first OnDocumentDisplayed.
        /// </summary>
        private DocumentArtifact _curDoc = null;
        /// <summary>
        /// Handlers are attached separately by Initialize; UnregisterView undoes the registration.
        /// </summary>
        public InfoPanelArtifactView(InfoPanelControl owner)
        {
            Owner = owner;
            Program.GetBalanceCore().RegisterView(this);
        }

        private InfoPanelControl Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Текущий отображаемый документ. При установке панель заполняется заново
        /// </summary>
        private DocumentArtifact _CurDoc
        {
            get { return _curDoc; }
            // EnableDisableComponents runs last: it counts the items that LoadLinksInfo and
            // LoadAttachmentsInfo put into the controls, and it replaces the welcome text set by
            // LoadInfoText.
            set
            {
                _curDoc = value;
                LoadInfoText();
                LoadLinksInfo();
                FillVersions();
                LoadAttachmentsInfo();
                EnableDisableComponents();
            }
        }
        public void UnregisterView()
        {
            Program.GetBalanceCore().UnregisterView(this);
        }


        /// <summary>
        /// Assigning the same document again refills the whole panel, which OnCurentCultureChanged
        /// relies on.
        /// </summary>
        public void OnDocumentDisplayed(DocumentArtifact a)
        {
            _CurDoc = a;
        }

        /// <summary>
        /// fill basic info
        /// </summary>
        public void LoadInfoText()
        {
            // This text stays until EnableDisableComponents replaces it, which happens once
            // AllGraphLoaded is true.
            Owner.popupContainer.Text = StringLocalizer.Instance.GetString("WelcomePageText", Program.GetBalanceCore().ActiveLanguage);

            Owner.tTypes.Text = ((Artifact)_CurDoc["type"]).GetName(Program.GetBalanceCore().ActiveLanguage);

            // Документы без числа страниц (NULL) показывают "<?>"; Convert.ToString даёт "" для null.
            Owner.tPages.Text = string.IsNullOrEmpty(Convert.ToString(_CurDoc["PageCount"])) ? "<?>" :
                _CurDoc["PageCount"].ToString();

            // Get ref to Concrete Artifact
            Artifact refColl = (Artifact)_CurDoc["issue"];
            EditionArtifact edition = refColl["edition"] as EditionArtifact;
            Owner.tEdition.Text = ((Artifact)edition).GetName(Program.GetBalanceCore().ActiveLanguage);
            Owner.tIssue.Text = refColl.GetName(Program.GetBalanceCore().ActiveLanguage);

            // Edition IDs 1, 2, 3, 4, 10, 11, 12 and 15 show the edition row; only 1 to 4 also
            // show the issue row. For example, ID 12 shows the edition but hides the issue, and ID
            // 5 hides both.
            int editionID = ((Artifact)edition).ID;
            bool ia = editionID == 1 ||
                editionID == 2 ||
                editionID == 3 ||
                editionID == 4 ||
                editionID == 10 ||
                editionID == 11 ||
                editionID == 12 ||
                editionID == 15;
            bool nia = editionID == 1 ||
                editionID == 2 ||
                editionID == 3 ||
                editionID == 4;
            Owner.editionPanel.Visible = ia;
            Owner.issuePanel.Visible = nia;

            // The acceptance date is preferred; when dDateAccept is null the issue's dDate is
            // shown instead.
            Owner.tDate.Text = _CurDoc["dDateAccept"] == null ? ((DateTime)refColl["dDate"]).ToShortDateString() : ((DateTime)_CurDoc["dDateAccept"]).ToShortDateString();

            Owner.tNumber.Text = _CurDoc["IdentityNumber"] == null ? "<?>" : _CurDoc["IdentityNumber"].ToString();
            Owner.tTopic.Text = "...";
            // Topics read "..." until loaded; if loading starts here, OnArtifactUpdated calls
            // Artif_IssueTypeLoaded later.
            ArtifactCollection IssueTypeColl = (ArtifactCollection)_CurDoc["topics"];
            if (!IssueTypeColl.IsLoaded)
                IssueTypeColl.StartLoading();
            else
                Artif_IssueTypeLoaded();
        }

        /// <summary>
        /// issue types loaded
        /// </summary>
        private void Artif_IssueTypeLoaded()
        {
            
            // With active edition option 11, lType2 replaces lTopic and the publisher row is
            // shown.
            bool IALaw = CommonOptions.ActiveEdition == 11;

            ArtifactCollection issueTypeCollection = (ArtifactCollection)_CurDoc["topics"];
            // beginWrite is back to 1 after every pass (set to 0, then incremented), so each name
            // ends with a comma and a line break: topics A and B give "A,\r\nB,\r\n", which is
            // trimmed below to "A,\r\nB".
            int beginWrite = 1;
            Owner.tTopic.Text = string.Empty;
            foreach (Artifact issueType in issueTypeCollection.Artifacts)
            {
                Owner.tTopic.Text += issueType.GetName(Program.GetBalanceCore().ActiveLanguage) + ',';
                if (beginWrite == 1)
                {
                    Owner.tTopic.Text += "\r\n";
                    beginWrite = 0;
                }
                else
                    Owner.tTopic.Text += ' ';
                ++beginWrite;
            }
            // With no topics the text trims to empty and shows "<?>".
            Owner.tTopic.Text = Owner.tTopic.Text.TrimEnd(',', '\r', '\n', ' ');
            if (string.IsNullOrEmpty(Owner.tTopic.Text))
                Owner.tTopic.Text = "<?>";
            Owner.lType2.Visible = IALaw;
            Owner.lTopic.Visible = !IALaw;

            Owner.PublisherPanel.Visible = IALaw;
            // The publisher is the first topic's publisherRef; no topics, or any other edition,
            // shows "<?>".
            if (IALaw)
                Owner.tPublisher.Text = issueTypeCollection.Artifacts.Count == 0 ? "<?>" : ((Artifact)issueTypeCollection.Artifacts[0]["publisherRef"]).GetName(Program.GetBalanceCore().ActiveLanguage);
            else
                Owner.tPublisher.Text = "<?>";
        }

        /// <summary>
        /// Load inbound and outbound links. Simple
        /// </summary>
        private void LoadLinksInfo()
        {
            Owner.groupLinks.Enabled = true;

            ProcessLinkCombo(Owner.cbOutbound, "outbound");
            ProcessLinkCombo(Owner.cbInbound, "inbound");

            // The group is enabled if either direction has items; a combo whose collection is
            // still loading keeps its earlier Enabled value.
            Owner.groupLinks.Enabled = Owner.cbInbound.Enabled || Owner.cbOutbound.Enabled;
        }
        /// <summary>
        /// Clears the combo and then takes one of two paths. If the ele collection is not loaded,
        /// loading starts and the combo stays empty until OnArtifactUpdated refills it. Otherwise
        /// one ArtifactWrap is added per link and the text shows the localized RelaitedItems label
        /// plus the count, e.g. the label and " 3" for three links; an empty list disables the
        /// combo.
        /// </summary>
        private void ProcessLinkCombo(ComboBoxEdit c, string ele)
        {
            c.Text = string.Empty;
            c.Properties.Items.Clear();
            ArtifactCollection outRefs = (ArtifactCollection)_CurDoc[ele];
            if (!outRefs.IsLoaded)
                outRefs.StartLoading();
            else
            {
                foreach (Artifact art in outRefs.Artifacts)
                {
                    c.Properties.Items.Add(new ArtifactWrap(art));
                }
                c.Enabled = outRefs.Artifacts.Count != 0;
                c.Text = StringLocalizer.Instance.GetString("RelaitedItems",
                    Program.GetBalanceCore().ActiveLanguage) + ' ' + c.Properties.Items.Count.ToString();
            }
        }

        /// <summary>
        /// Load all sorted versions
        /// </summary>
        private void FillVersions()
        {
            // Until oldversions is loaded, the combo shows "..." and stays disabled.
            Owner.cbVersion.Properties.Items.Clear();
            Owner.cbVersion.Text = "...";
            Owner.cbVersion.Enabled = false;

            ArtifactCollection assocDocs = (ArtifactCollection)_CurDoc["oldversions"];
            if (!assocDocs.IsLoaded)
                assocDocs.StartLoading();
            else
            {
                // Collects the older-version chain, the newer-version chain and the current
                // document, sorts them with ArtifDateComparer and flags the current entry. A
                // document with no other versions gives a count of 1, which leaves the combo
                // disabled.
                List<Artifact> allArtifs = new List<Artifact>();
                ProcessAssDocsRecursive(assocDocs, allArtifs);
                ProcessRelationsRecursive((Artifact)_CurDoc, allArtifs);
                allArtifs.Add(_CurDoc);
                allArtifs.Sort(new ArtifDateComparer());

                foreach (Artifact artif in allArtifs)
                    Owner.cbVersion.Properties.Items.Add(new ArtifactWrapDate(artif, artif.Equals(_CurDoc)));
                Owner.cbVersion.Text = StringLocalizer.Instance.GetString("Versions",
                    Program.GetBalanceCore().ActiveLanguage) + ' ' + allArtifs.Count.ToString();
                Owner.cbVersion.Enabled = allArtifs.Count != 1;
            }
        }

        /// <summary>
        /// scan associated docs and fill recursive
        /// </summary>
        /// <param name="coll"></param>
        /// <param name="allArtifs"></param>
        private void ProcessAssDocsRecursive(ArtifactCollection coll, List<Artifact> allArtifs)
        {
            // Walks older versions depth first; Contains stops at artifacts already collected, so
            // shared or circular links are followed once. Deeper levels load synchronously and
            // block the caller; only the top collection loads asynchronously in FillVersions.
            foreach (Artifact ch in coll.Artifacts)
            {
                if (!allArtifs.Contains(ch))
                {
                    allArtifs.Add(ch);
                    ArtifactCollection assDocs = (ArtifactCollection)ch["oldversions"];
                    if (!assDocs.IsLoaded)
                        assDocs.StartLoadingSync();
                    ProcessAssDocsRecursive(assDocs, allArtifs);
                }
            }
        }

        /// <summary>
        /// Same walk along newversions starting from art; art's own collection also loads
        /// synchronously, and art itself is not added here.
        /// </summary>
        private void ProcessRelationsRecursive(Artifact art, List<Artifact> allArtifs)
        {
            ArtifactCollection coll = (ArtifactCollection)art["newversions"];
            if (!coll.IsLoaded)
                coll.StartLoadingSync();
            foreach (Artifact ch in coll.Artifacts)
            {
                if (!allArtifs.Contains(ch))
                {
                    allArtifs.Add(ch);
                    ProcessRelationsRecursive(ch, allArtifs);
                }
            }
        }

        private void LoadAttachmentsInfo()
        {
            // The list and group are left as they were until the attachments collection is loaded.
            ArtifactCollection attachColl = (ArtifactCollection)_CurDoc["attachments"];
            if (!attachColl.IsLoaded)
                attachColl.StartLoading();
            else
            {
                Owner.lbAttachments.Items.Clear();
                foreach (Artifact art in attachColl.Artifacts)
                {
                    Owner.lbAttachments.Items.Add(new ArtifactWrap(art));
                }
                Owner.groupAttachments.Enabled = Owner.lbAttachments.Items.Count != 0;
            }
        }

        /// <summary>
        /// True once any of topics, outbound, inbound and oldversions is loaded. With all four
        /// unloaded both halves are false; with any one loaded the negated conjunction is true.
        /// Attachments are not checked.
        /// </summary>
        private bool AllGraphLoaded()
        {
            return !(!((ArtifactCollection)_CurDoc["topics"]).IsLoaded &&
                !((ArtifactCollection)_CurDoc["outbound"]).IsLoaded &&
                !((ArtifactCollection)_CurDoc["inbound"]).IsLoaded &&
                !((ArtifactCollection)_CurDoc["oldversions"]).IsLoaded) ||
                ((ArtifactCollection)_CurDoc["outbound"]).IsLoaded;
        }

        private void EnableDisableComponents()
        {
            if (!AllGraphLoaded())
                return;
            // {0} becomes the inbound plus outbound item count and {1} the attachment count: 2
            // inbound, 3 outbound and 1 attachment give 5 and 1. The counts are read from the
            // controls, so they cover only the parts filled so far.
            string infoToPrint = StringLocalizer.Instance.GetString("NoDocText",
                Program.GetBalanceCore().ActiveLanguage);
            infoToPrint = infoToPrint.Replace("{0}", (Owner.cbInbound.Properties.Items.Count +
                Owner.cbOutbound.Properties.Items.Count).ToString());
            infoToPrint = infoToPrint.Replace("{1}", Owner.lbAttachments.Items.Count.ToString());
            Owner.popupContainer.Text = infoToPrint;
        }

        #region Event handlers
        /// <summary>
        /// A fixed name, unlike the numbered names of FrameArtifactView.
        /// </summary>
        public string Name
        {
            get { return "InfoPanelArtifactView"; }
        }


        /// <summary>
        /// The three combos share one handler, which tells them apart by sender.
        /// </summary>
        public void Initialize()
        {
            Owner.cbInbound.SelectedIndexChanged += new EventHandler(comboArtifSelectedIndexChanged);
            Owner.cbOutbound.SelectedIndexChanged += new EventHandler(comboArtifSelectedIndexChanged);
            Owner.cbVersion.SelectedIndexChanged += new EventHandler(comboArtifSelectedIndexChanged);

            Owner.lbAttachments.SelectedIndexChanged += new EventHandler(lbAttachments_SelectedIndexChanged);
            Owner.bOpenAttachment.Click += new EventHandler(bOpenAttachment_Click);
            Owner.bSaveAttachment.Click += new EventHandler(bSaveAttachment_Click);
            Owner.bPrint.Click += new EventHandler(bPrint_Click);
        }

        public void Shutdown()
        {
            // Removing new delegate instances works because delegates with the same target and
            // method compare equal.
            Owner.cbInbound.SelectedIndexChanged -= new EventHandler(comboArtifSelectedIndexChanged);
            Owner.cbOutbound.SelectedIndexChanged -= new EventHandler(comboArtifSelectedIndexChanged);
            Owner.cbVersion.SelectedIndexChanged -= new EventHandler(comboArtifSelectedIndexChanged);

            Owner.lbAttachments.SelectedIndexChanged -= new EventHandler(lbAttachments_SelectedIndexChanged);
            Owner.bOpenAttachment.Click -= new EventHandler(bOpenAttachment_Click);
            Owner.bSaveAttachment.Click -= new EventHandler(bSaveAttachment_Click);
            Owner.bPrint.Click -= new EventHandler(bPrint_Click);
        }

        public void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind kind)
        {
            // Refills only the parts whose collections are loaded; links are refilled if either
            // direction is loaded. Each part clears its controls before filling, so repeated
            // updates do not duplicate items.
            if (artifact.Equals(_CurDoc))
            {
                if (((ArtifactCollection)artifact["topics"]).IsLoaded)
                    Artif_IssueTypeLoaded();
                if (((ArtifactCollection)artifact["outbound"]).IsLoaded || ((ArtifactCollection)artifact["inbound"]).IsLoaded)
                    LoadLinksInfo();
                if (((ArtifactCollection)artifact["oldversions"]).IsLoaded)
                    FillVersions();
                if (((ArtifactCollection)artifact["attachments"]).IsLoaded)
                    LoadAttachmentsInfo();
                EnableDisableComponents();
            }
        }

        /// <summary>
        /// The panel changes document only through OnDocumentDisplayed, not through active-artifact
        /// notifications.
        /// </summary>
        public void OnActiveArtifactChanged(Artifact newArtifact, Artifact oldArtifact, IArtifactView initiator)
        {
        }

        public void OnCurentCultureChanged(string newLanguage, string oldLanguage)
        {
            // Reapplies InfoPanelControl resources to the popup controls, then refills the panel
            // so that StringLocalizer texts use the new language.
            RTLanguareSwitcher.ProcessContainer(Owner.Popup.Controls, new ComponentResourceManager(typeof(InfoPanelControl)));
            if (_CurDoc != null)
                OnDocumentDisplayed(_CurDoc);
        }

        private void bSaveAttachment_Click(object sender, EventArgs e)
        {
            // The popup closes before the dialog, which proposes the attachment's localized name;
            // lbAttachments_SelectedIndexChanged enables this button only while an item is
            // selected.
            Owner.popupContainer.ClosePopup();
            Artifact a = ((ArtifactWrap)Owner.lbAttachments.SelectedItem).Artif;
            Owner.saveFileDialog.FileName = a.GetName(Program.GetBalanceCore().ActiveLanguage);
            if (Owner.saveFileDialog.ShowDialog(Owner) == DialogResult.OK)
                SaveAttachmentToFile(a, Owner.saveFileDialog.FileName);
        }

        /// <summary>
        /// Returns where the file ended up. An AttachmentArtifact goes exactly to path; an
        /// ImageArtifact goes into path's directory under its own name, so dir\pic.png with name
        /// scan.jpg returns dir\scan.jpg. Other artifacts write nothing and return null.
        /// </summary>
        private string SaveAttachmentToFile(Artifact a, string path)
        {
            if (a is AttachmentArtifact)
            {
                FileArtifact attach = (FileArtifact)a["file"];
                if (!attach.Initialized)
                    attach.LoadSync(/* async = */ true);
                attach.SaveToDisk(path, Program.GetBalanceCore().ActiveLanguage);
                return path;
            }
            else
                if (a is ImageArtifact)
                {
                    ((ImageArtifact)a).SaveToDisk(Path.GetDirectoryName(path));
                    return Path.Combine(Path.GetDirectoryName(path), (string)a["name"]);
                }
            return null;
        }

        private void bOpenAttachment_Click(object sender, EventArgs e)
        {
            Owner.popupContainer.ClosePopup();
            StartSelectedAttachment(string.Empty);
        }

        /// <summary>
        /// Saves the selected attachment to the temporary folder and hands it to the system with
        /// the verb: "" opens it, "print" prints it.
        /// </summary>
        private void StartSelectedAttachment(string verb)
        {
            // The file goes to the temporary folder under the attachment's localized name; a null
            // result, for artifacts that are neither attachments nor images, starts nothing.
            Artifact a = ((ArtifactWrap)Owner.lbAttachments.SelectedItem).Artif;
            string attachPath = SaveAttachmentToFile(a, Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.BalanceTemporaryFolder, a.GetName(Program.GetBalanceCore().ActiveLanguage)));
            if (attachPath != null)
            {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(attachPath);
                info.Verb = verb;
                System.Diagnostics.Process.Start(info);
            }
        }

        private void lbAttachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Save and open follow the selection; the print button is not changed here.
            Owner.bSaveAttachment.Enabled = Owner.bOpenAttachment.Enabled = Owner.lbAttachments.SelectedIndex >= 0;
        }

        private void comboArtifSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxEdit c = (ComboBoxEdit)sender;
            // Nothing happens without a selection, or when the item is not one of the two wrapper
            // types.
            if (c.SelectedItem == null)
                return;
            if (!(c.SelectedItem is ArtifactWrap) && !(c.SelectedItem is ArtifactWrapDate))
                return;
            // Activation passes this view as initiator, so a FrameArtifactView acts on it only if
            // its form is showing.
            DocumentArtifact art = c.SelectedItem is
                ArtifactWrap ? (DocumentArtifact)((ArtifactWrap)c.SelectedItem).Artif : (DocumentArtifact)((ArtifactWrapDate)c.SelectedItem).Artif;
            Owner.popupContainer.ClosePopup();
            // order found document activation
            Program.GetBalanceCore().ActiveArtifact_Set(art, this);
        }

        private void bPrint_Click(object sender, EventArgs e)
        {
            // Uses the "print" verb and, unlike open and save, leaves the popup open.
            StartSelectedAttachment("print");
        }
        #endregion
    }
}
