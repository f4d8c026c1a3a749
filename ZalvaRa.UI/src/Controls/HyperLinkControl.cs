/*
 * A drop panel from which the user inserts links into the document being edited. Dropping an
 * Artifact[] or a tree node that holds a bookmark shows a button for a document link. Any other
 * drop shows a button for an anchor at the selection of the active MDI child, provided that child
 * holds a document. Left-clicking the button asks the main form to insert the stored target while
 * a document editor is active; right-clicking removes the button, brings back the hint labels and
 * hides the HyperLinkDoc dock panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using ZalvaRa.UI.Properties;
using ZalvaRa.UI.Forms;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.DomainModel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Docking;
using DevExpress.Utils;

namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// готовит ссылку, формочку для создании ссылки
    /// </summary>
    public class HyperLinkControl : DevExpress.XtraEditors.XtraUserControl, ILocalizableControl
    {
        /// <summary>
        /// Holds either a DocumentArtifact or a boxed copy of the LinkToAnchor struct, whichever
        /// the last drop produced; it is passed to InsertHyper.
        /// </summary>
        private object ArtToInsert;
        private SimpleButton linkButton;
        private PanelControl pnl;
        private LabelControl lb1;
        private LabelControl lb2;
        private System.ComponentModel.IContainer components = null;

        public HyperLinkControl()
        {
            InitializeComponent();
            // The hint texts are English only for language 'en', and Russian for any other.
            lb1.Text = (Program.GetBalanceCore().ActiveLanguage == "en")? "Drag and drop" : "Перетащите сюда" ;
            lb2.Text = (Program.GetBalanceCore().ActiveLanguage == "en") ? "any document" : "любой документ";
            LabelsControl();
        }

        private MainRibbonForm GetMainWinForm()
        {
            return (MainRibbonForm)Program.GetBalanceCore().MainWindow; 
        }

        /// <summary>
        /// Accepts every drag as a copy; what is actually accepted is decided in CreateLink on
        /// drop.
        /// </summary>
        private void MyDragDropEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// One button is reused across drops: later drops only replace its text and image.
        /// </summary>
        private void CreateLink(System.Drawing.Bitmap image, string text)
        {
            if (linkButton == null)
            {
                linkButton = new SimpleButton();
                linkButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.linkButton_Mouse_Up);
                linkButton.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            linkButton.Text = text;
            linkButton.Image = image;
            // The panel starts with the two hint labels, so a count of 2 means there is no button
            // yet and it is added; at a count of 3 it is already there.
            if (!IsLinkFree())
                pnl.Controls.Add(linkButton);
        }

        private bool IsLinkFree()
        {
            if (pnl.Controls.Count == 2)
            {
                return false;
            }
            else return true;
        }

        private void CreateLinkDoc(string text, DocumentArtifact docArt)
        {
            CreateLink(ZalvaRa.UI.Properties.Resources.DocLink, text);
            ArtToInsert = docArt;
            lb1.Visible = false; 
            lb2.Visible = false;
        }

        private void CreateLinkAnchor(string text, DocumentArtifact document, int position)
        {
            CreateLink(ZalvaRa.UI.Properties.Resources.AnchorLink, text);
            LinkToAnchor linkToAnchor;
            linkToAnchor.document = document;
            linkToAnchor.position = position;

            ArtToInsert = linkToAnchor;
            lb1.Visible = false;
            lb2.Visible = false;
        }

        /// <summary>
        /// Симантика ссылки, оторый вставить в документ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateLink(object sender, DragEventArgs e)
        {
            // A drop counts only when the panel holds the two labels, with or without the button.
            if (pnl.Controls.Count != 2 && pnl.Controls.Count != 3)
                return;
            
            if (e.Data.GetDataPresent(typeof(Artifact[])))
            {
                // Only the first dragged artifact is used; one that is not a DocumentArtifact is
                // ignored.
                Artifact  a = (e.Data.GetData(typeof(Artifact[])) as Artifact[])[0];
                if (a is DocumentArtifact)
                {
                    DocumentArtifact docArt = a as DocumentArtifact;
                    string text = docArt.GetName(Program.GetBalanceCore().ActiveLanguage);
                    // Captions are cut to 40 characters plus '...', so a 52-character name shows
                    // its first 40 characters.
                    if (text.Length > 40)
                        text = text.Remove(40) + "...";
                    CreateLinkDoc(text, docArt);
                }
            }
            else if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode _node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                if (_node.Tag is FolderArtifact)
                {
                    return;
                }
                if (_node.Tag is BookmarkArtifact)
                {
                    BookmarkArtifact bookArtifact = _node.Tag as BookmarkArtifact;
                    // The bookmark's link target is the document stored under DocPropName.
                    DocumentArtifact docArt = bookArtifact[BookmarkArtifact.DocPropName] as DocumentArtifact;
                    string text = docArt.GetName(Program.GetBalanceCore().ActiveLanguage);
                    if (text.Length > 40)
                        text = text.Remove(40) + "...";
                    CreateLinkDoc(text, docArt);
                }
            }
            else if ((GetMainWinForm().ActiveMdiChild is ChildForm) && (GetMainWinForm().ActiveMdiChild as ChildForm).GetDocument() is DocumentArtifact)
            {
                DocumentArtifact docArt = (GetMainWinForm().ActiveMdiChild as ChildForm).GetDocument() as DocumentArtifact;
                int position = (GetMainWinForm().ActiveMdiChild as ChildForm).GetSelectPosition();
                string text = docArt.GetName(Program.GetBalanceCore().ActiveLanguage);
                if (text.Length > 40)
                    text = text.Remove(40) + "...";
                string pos = (GetMainWinForm().ActiveMdiChild as ChildForm).CurrentSelection().text;
                if (pos.Length > 35)
                    pos = pos.Remove(35);
                text += "   " + pos+ "...";
                CreateLinkAnchor(text, docArt, position);
            }
        }

        private void linkButton_Mouse_Up(object sender, EventArgs e)
        {
            // The cast holds because the handler is attached to MouseUp.
            MouseEventArgs mouseEvent = (MouseEventArgs)e;
            if (mouseEvent.Button == MouseButtons.Left)
            {
                if (GetMainWinForm().IsDocumentEditor())
                {
                    // Insertion is tried only while the main form reports a document editor; the
                    // button stays for further inserts.
                    bool ok = GetMainWinForm().InsertHyper(ArtToInsert);
                }
            }
            else if (mouseEvent.Button == MouseButtons.Right)
            {
                pnl.Controls.Remove((SimpleButton)sender);
                // After removal only the two labels remain, so the hints come back and the dock
                // panel is hidden.
                if (pnl.Controls.Count == 2)
                {
                    lb1.Visible = true;
                    lb2.Visible = true;
                    GetMainWinForm().HyperLinkDoc.Visibility = DockVisibility.Hidden;
                }
            }
        }

        /// <summary>
        /// центр контрола
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperLinkControl_Resize(object sender, EventArgs e)
        {
            LabelsControl();
        }


        private void LabelsControl()
        {
            // Centres each label horizontally using integer halves: a width of 327 and a label
            // width of 298 give Left = 163 - 149 = 14.
            lb1.Left = (Width / 2) - (lb1.Width / 2);
            lb2.Left = (Width / 2) - (lb2.Width / 2);

        }

        public void SetRussian()
        {
                lb1.Text = "Перетащите сюда";
                lb2.Text = "любой документ";
        }
        public void SetUkrainian()
        {
            lb1.Text = "Drag and drop";
            lb2.Text = "any document";
        }
        #region ILocalizableControl
        void ILocalizableControl.OnCultureChanged(string value)
        {
            // Only "ru" and "en" (the core's codes) are accepted. Any other value throws.
            switch (value)
            {
                case "ru":
                    SetRussian();
                    break;
                case "en":
                    // For 'en' this calls SetUkrainian, which sets the English texts; the labels
                    // are recentred afterwards.
                    SetUkrainian(); 
                    break;
                default:
                    throw new Exception();
            }
            LabelsControl();
        }
        #endregion

        private void HyperLinkControl_Load(object sender, EventArgs e)
        {

        }

        public void RegistreForLocalization()
        {
            // Hands this control to the main form's RegisterLocalizableControl.
            GetMainWinForm().RegisterLocalizableControl(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnl is the drop target: DragEnter runs MyDragDropEnter, and DragDrop runs
        /// CreateLink(object, DragEventArgs).
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl = new DevExpress.XtraEditors.PanelControl();
            this.lb2 = new DevExpress.XtraEditors.LabelControl();
            this.lb1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnl)).BeginInit();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.AllowDrop = true;
            this.pnl.Controls.Add(this.lb2);
            this.pnl.Controls.Add(this.lb1);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(327, 219);
            this.pnl.TabIndex = 0;
            this.pnl.DragDrop += new System.Windows.Forms.DragEventHandler(this.CreateLink);
            this.pnl.DragEnter += new System.Windows.Forms.DragEventHandler(this.MyDragDropEnter);
            // 
            // lb2
            // 
            this.lb2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lb2.Location = new System.Drawing.Point(134, 116);
            this.lb2.Name = "lb2";
            this.lb2.Size = new System.Drawing.Size(63, 13);
            this.lb2.TabIndex = 1;
            this.lb2.Text = "labelControl2";
            // 
            // lb1
            // 
            this.lb1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lb1.Appearance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lb1.Appearance.Options.UseFont = true;
            this.lb1.Location = new System.Drawing.Point(15, 95);
            this.lb1.Name = "lb1";
            this.lb1.Size = new System.Drawing.Size(298, 15);
            this.lb1.TabIndex = 0;
            this.lb1.Text = "labelControl1";
            // 
            // HyperLinkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnl);
            this.Name = "HyperLinkControl";
            this.Size = new System.Drawing.Size(327, 219);
            this.Load += new System.EventHandler(this.HyperLinkControl_Load);
            this.Resize += new System.EventHandler(this.HyperLinkControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pnl)).EndInit();
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
