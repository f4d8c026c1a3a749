/*
 * Shows a document's images for the active language one at a time and prints or previews them
 * through one PrintDocument, one image per page. On load, the matching images from the file
 * artifact are written into a new temporary folder and read back as Image objects, and the print
 * handlers are attached. Depending on the constructor flag, a preview or a direct print is then
 * queued with BeginInvoke. Print and preview share _printDocument, the margin fields and the page
 * counter. Disposing the form releases the images and removes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using DevExpress.XtraEditors;
using ZalvaRa.UI.Utils;

namespace ZalvaRa.UI.Forms
{
    public class ImagePrintingForm : XtraForm
    {
        private XtraScrollableControl _xtraScrollableControl1;
        private PanelControl _panel;
        private PictureEdit _imagePictureEdit;
        private SimpleButton _printSimpleButton;
        private SimpleButton _zoomInSimpleButton;
        private SimpleButton _zoomOutSimpleButton;
        private SimpleButton _printPreviewSimpleButton;
        private SimpleButton _cancelSimpleButton;
        private SimpleButton _setupDocumentSimpleButton;
        private LabelControl _imageCounterLabelControl;
        private SimpleButton _setupMarginsSimpleButton;
        DocumentArtifact _currentDocument;
        /// <summary>
        /// Used with BeginInvoke so the preview or print starts only after the Load handler has
        /// returned.
        /// </summary>
        private delegate void ImagesLoadedFinishedDelegate();

        public ImagePrintingForm(DocumentArtifact document, bool loadImages)
        {
            _loadImages = loadImages;
            // A random name under the application's temporary folder gives each form instance its
            // own folder, which the Disposed handler deletes.
            _temporaryFolderPath = Path.Combine(FileUtility.BalanceTemporaryFolder, Path.GetRandomFileName());
            if (Directory.Exists(_temporaryFolderPath)) Directory.Delete(_temporaryFolderPath);
            Disposed += ImageViewingForm_Disposed;
            Directory.CreateDirectory(_temporaryFolderPath);
            Document = document;
            InitializeComponent();
        }

        #region Control events handling
        /// <summary>
        /// The images must be disposed before the folder is deleted, because Image.FromFile keeps
        /// each file locked. Failures are logged as a warning and not rethrown.
        /// </summary>
        void ImageViewingForm_Disposed(object sender, EventArgs e)
        {
            try
            {
                foreach (System.Drawing.Image image in _images)
                {
                    image.Dispose();
                }
                Directory.Delete(_temporaryFolderPath, true);
            }
            catch (Exception exception)
            {
                Logger.Warning(exception, "Не удалось удалить временную папку данных изображения");
            }
        }

        /// <summary>
        /// The order matters: paths must exist before images are loaded, and images before the
        /// first display. The preview or print is queued rather than called, so the form finishes
        /// loading first.
        /// </summary>
        void ImagePrintingForm_LoadFinished(object sender, EventArgs e)
        {
            LoadImagePaths();
            LoadImages();
            SetupPrinterSettings();
            DisplayImageNumber(0);
            if (_loadImages) BeginInvoke(new ImagesLoadedFinishedDelegate(OnPrintPreviewButtonClicked));
            else BeginInvoke(new ImagesLoadedFinishedDelegate(PrintImages));
        }

        void ZoomOutSimpleButton_Click(object sender, EventArgs e)
        {
            // Opens the print dialog.
            OnPrintButtonClicked();
        }

        void ZoomInSimpleButton_Click(object sender, EventArgs e)
        {
            // Opens the print preview.
            OnPrintPreviewButtonClicked();
        }

        void PrintSimpleButton_Click(object sender, EventArgs e)
        {
            // Shows the next image, wrapping from the last image to the first.
            DisplayImageNumber(CurrentImageNumber() + 1);
        }
        
        void PrintPreviewSimpleButton_Click(object sender, EventArgs e)
        {
            // Shows the previous image, wrapping from the first image to the last.
            DisplayImageNumber(CurrentImageNumber() - 1);
        }

        void SetupDocumentSimpleButton_Click(object sender, EventArgs e)
        {
            PrintImages();
        }

        void SetupMarginsSimpleButton_Click(object sender, EventArgs e)
        {
            SetupMargins();
        }

        #endregion

        #region Hidden area

        #region -- Property
        /// <summary>
        /// Becomes true once the print dialog is confirmed and stays true. Later prints and
        /// previews then skip the dialog.
        /// </summary>
        bool _isPrinted = false;
        PrintDocument _printDocument = new PrintDocument();
        string _temporaryFolderPath = string.Empty;
        bool _loadImages = false;
        List<string> _imagePaths = new List<string>();
        List<Image> _images = new List<Image>();
        // Margins
        float _marginLeft = 2;
        /// <summary>
        /// All four margins are in centimetres and are converted in PrintPage.
        /// </summary>
        float _marginRight = 3;
        float _marginTop = 4;
        float _marginBottom = 5;
        /// <summary>
        /// _imageNumber is the image shown on screen. _imagePageNumber is the next image to be
        /// drawn onto a page.
        /// </summary>
        int _imageNumber = 0;
        int _imagePageNumber = 0;
        #endregion

        DocumentArtifact Document { get => _currentDocument; set => _currentDocument = value; }

        int CurrentImageNumber()
        {
            return _imageNumber;
        }

        /// <summary>
        /// Wraps out-of-range indexes. With 3 images, -1 becomes 2 and 3 becomes 0.
        /// </summary>
        void DisplayImageNumber(int x)
        {
            if (x < 0) _imageNumber = _images.Count - 1;
            else if (x >= _images.Count) _imageNumber = 0;
            else _imageNumber = x;
            DisplayImageCounter(_imageNumber);
            DisplayImage(_imageNumber);
        }

        void DisplayImageCounter(int _currentImageNumber)
        {
            if (ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage == Language.RuLangName)
                _imageCounterLabelControl.Text = "Елемент " + (_currentImageNumber + 1).ToString() + " из " + _images.Count;
            else
                _imageCounterLabelControl.Text = "Item " + (_currentImageNumber + 1).ToString() + " of " + _images.Count;
        }

        void DisplayImage(int x)
        {
            if (x < 0 || x >= _images.Count) return;
            // The panel is 20 pixels larger than the image in each direction, so the scrollable
            // area fits the whole picture.
            _panel.Size = new Size(_images[x].Width + 20, _images[x].Height + 20);
            _imagePictureEdit.Image = _images[x];
        }

        void OnPrintButtonClicked()
        {
            PrintDialog dialog = new PrintDialog();
            dialog.Document = _printDocument;
            // The dialog edits _printDocument's printer settings in place. Only OK marks the
            // document as ready to print.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _isPrinted = true;
            }
        }

        void OnPrintPreviewButtonClicked()
        {
            // The preview opens even if the print dialog was cancelled.
            if (!_isPrinted) OnPrintButtonClicked();
            PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog();
            printPreviewDialog.Document = _printDocument;
            printPreviewDialog.ShowDialog();
        }

        void PrintImages()
        {
            if (!_isPrinted) OnPrintButtonClicked();
            // Prints only after the dialog has been confirmed, now or earlier.
            if (_isPrinted) _printDocument.Print();
        }

        /// <summary>
        /// Draws the image at _imagePageNumber and asks for another page until every image has been
        /// drawn. With 3 images, the third call sets HasMorePages to false.
        /// </summary>
        void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            PointF point = new PointF(0, 0);
            // Compensation
            if (sender is PrintDocument)
            {
                PrintDocument document = sender as PrintDocument;
                // With OriginAtMargins false, a printer's origin is the corner of the printable
                // area. In preview the origin is the corner of the page, so the hard margins are
                // added to line the two up.
                if (document.PrintController != null && document.PrintController.IsPreview)
                {
                    point = new PointF(e.PageSettings.HardMarginX, e.PageSettings.HardMarginY);
                }
            }
            // Each image is stretched to fill the printable area less the margins (cm, page units
            // are 1/100 inch), whatever its aspect ratio.
            float left = CmToInchAndCalcPixels(_marginLeft, 100), top = CmToInchAndCalcPixels(_marginTop, 100);
            // With the default margins, left is 2 / 2.54 * 100 ≈ 78.7 and right is ≈ 118.1, so the
            // width is the printable width minus about 196.8 hundredths of an inch.
            RectangleF bounds = new RectangleF(point.X + left, point.Y + top,
                e.PageSettings.PrintableArea.Width - left - CmToInchAndCalcPixels(_marginRight, 100),
                e.PageSettings.PrintableArea.Height - top - CmToInchAndCalcPixels(_marginBottom, 100));
            e.Graphics.DrawImage(_images[_imagePageNumber], bounds);
            _imagePageNumber++;
            if (_imagePageNumber == _images.Count) e.HasMorePages = false;
            else e.HasMorePages = true;
        }

        /// <summary>
        /// Converts centimetres to inches and multiplies by units per inch. With 100, 2.54 cm gives
        /// 100, matching the 1/100-inch page units.
        /// </summary>
        float CmToInchAndCalcPixels(float cm, float dpiResolution)
        {
            return (float)(cm / 2.54f * dpiResolution);
        }
       
        void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Resetting the page index lets a preview followed by a print, or repeated prints,
            // each start at the first image. A document with no images is cancelled before any
            // page is drawn.
            if (_images.Count == 0) e.Cancel = true;
            _imagePageNumber = 0;
        }

        /// <summary>
        /// Warns that there are no saved scans and closes the form when no images were loaded.
        /// </summary>
        void CheckImagesExisting()
        {
            if (_images.Count == 0)
            {
                XtraMessageBox.Show("Нет сохранённых сканов для просмотра", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Close();
            }
        }

        void SetupPrinterSettings()
        {
            _printDocument.BeginPrint += new PrintEventHandler(PrintDocument_BeginPrint);
            _printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
            // PrintPage's offset for previews relies on this setting.
            _printDocument.OriginAtMargins = false;
        }

        void LoadImages()
        {
            foreach (string imagePath in _imagePaths)
            {
                // Each file stays open until its Image is disposed in the Disposed handler.
                _images.Add(Image.FromFile(imagePath));
            }
        }

        void LoadImagePaths()
        {
            // The file artifact is loaded synchronously if it is not yet initialized, so its
            // Images list can be read.
            if (!((FileArtifact)Document[NamedFilesArtifactNames.FILE_ARTIFACT_NAME]).Initialized) ((FileArtifact)Document[NamedFilesArtifactNames.FILE_ARTIFACT_NAME]).LoadSync(true);
            List<ImageArtifact> images = ((FileArtifact)Document[NamedFilesArtifactNames.FILE_ARTIFACT_NAME]).Images;
            foreach (ImageArtifact image in images)
            {
                // Only images whose language property matches the active language are written out
                // and listed, in artifact order.
                if (image[ImageArtifactProperties.IMAGE_LANGUAGE].ToString() == ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage) _imagePaths.Add(GetPathToSaveImageData(image, _temporaryFolderPath));
            }
        }

        /// <summary>
        /// Writes the image into the folder and returns the folder combined with the image's TIFF
        /// file name property.
        /// </summary>
        string GetPathToSaveImageData(ImageArtifact imageToWrite, string path)
        {
            imageToWrite.SaveToDisk(path);
            return System.IO.Path.Combine(path, (string)imageToWrite[ImageArtifactProperties.TIFF_IMAGE_FILE_NAME]);
        }

        void SetupMargins()
        {
            // The dialog starts with the current margins. Cancelling it leaves them unchanged, and
            // new values take effect on the next page drawn.
            using (ImagePrintingBorderSetupForm form = new ImagePrintingBorderSetupForm(_marginLeft, _marginTop, _marginRight, _marginBottom))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _marginRight = (float)form.Right();
                    _marginBottom = (float)form.Bottom();
                    _marginLeft = (float)form.Left();
                    _marginTop = (float)form.Top();
                }
            }
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImagePrintingForm));
            this._xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this._panel = new DevExpress.XtraEditors.PanelControl();
            this._imagePictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this._printSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._zoomInSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._zoomOutSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._printPreviewSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._cancelSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._setupDocumentSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._imageCounterLabelControl = new DevExpress.XtraEditors.LabelControl();
            this._setupMarginsSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this._xtraScrollableControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._panel)).BeginInit();
            this._panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _xtraScrollableControl1
            // 
            resources.ApplyResources(this._xtraScrollableControl1, "_xtraScrollableControl1");
            this._xtraScrollableControl1.Appearance.BackColor = System.Drawing.Color.Gray;
            this._xtraScrollableControl1.Appearance.Options.UseBackColor = true;
            this._xtraScrollableControl1.Controls.Add(this._panel);
            this._xtraScrollableControl1.Name = "_xtraScrollableControl1";
            // 
            // _panel
            // 
            this._panel.Controls.Add(this._imagePictureEdit);
            resources.ApplyResources(this._panel, "_panel");
            this._panel.Name = "_panel";
            // 
            // _imagePictureEdit
            // 
            resources.ApplyResources(this._imagePictureEdit, "_imagePictureEdit");
            this._imagePictureEdit.Name = "_imagePictureEdit";
            this._imagePictureEdit.Properties.ShowMenu = false;
            // 
            // _printSimpleButton
            // 
            resources.ApplyResources(this._printSimpleButton, "_printSimpleButton");
            this._printSimpleButton.Name = "_printSimpleButton";
            this._printSimpleButton.Click += new System.EventHandler(this.PrintSimpleButton_Click);
            // 
            // _zoomInSimpleButton
            // 
            resources.ApplyResources(this._zoomInSimpleButton, "_zoomInSimpleButton");
            this._zoomInSimpleButton.Name = "_zoomInSimpleButton";
            this._zoomInSimpleButton.Click += new System.EventHandler(this.ZoomInSimpleButton_Click);
            // 
            // _zoomOutSimpleButton
            // 
            resources.ApplyResources(this._zoomOutSimpleButton, "_zoomOutSimpleButton");
            this._zoomOutSimpleButton.Name = "_zoomOutSimpleButton";
            this._zoomOutSimpleButton.Click += new System.EventHandler(this.ZoomOutSimpleButton_Click);
            // 
            // _printPreviewSimpleButton
            // 
            resources.ApplyResources(this._printPreviewSimpleButton, "_printPreviewSimpleButton");
            this._printPreviewSimpleButton.Name = "_printPreviewSimpleButton";
            this._printPreviewSimpleButton.Click += new System.EventHandler(this.PrintPreviewSimpleButton_Click);
            // 
            // _cancelSimpleButton
            // 
            resources.ApplyResources(this._cancelSimpleButton, "_cancelSimpleButton");
            this._cancelSimpleButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelSimpleButton.Name = "_cancelSimpleButton";
            // 
            // _setupDocumentSimpleButton
            // 
            resources.ApplyResources(this._setupDocumentSimpleButton, "_setupDocumentSimpleButton");
            this._setupDocumentSimpleButton.Name = "_setupDocumentSimpleButton";
            this._setupDocumentSimpleButton.Click += new System.EventHandler(this.SetupDocumentSimpleButton_Click);
            // 
            // _imageCounterLabelControl
            // 
            resources.ApplyResources(this._imageCounterLabelControl, "_imageCounterLabelControl");
            this._imageCounterLabelControl.Name = "_imageCounterLabelControl";
            // 
            // _setupMarginsSimpleButton
            // 
            resources.ApplyResources(this._setupMarginsSimpleButton, "_setupMarginsSimpleButton");
            this._setupMarginsSimpleButton.Name = "_setupMarginsSimpleButton";
            this._setupMarginsSimpleButton.Click += new System.EventHandler(this.SetupMarginsSimpleButton_Click);
            // 
            // ImagePrintingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelSimpleButton;
            this.Controls.Add(this._setupMarginsSimpleButton);
            this.Controls.Add(this._imageCounterLabelControl);
            this.Controls.Add(this._setupDocumentSimpleButton);
            this.Controls.Add(this._zoomOutSimpleButton);
            this.Controls.Add(this._cancelSimpleButton);
            this.Controls.Add(this._zoomInSimpleButton);
            this.Controls.Add(this._printPreviewSimpleButton);
            this.Controls.Add(this._printSimpleButton);
            this.Controls.Add(this._xtraScrollableControl1);
            this.MinimizeBox = false;
            this.Name = "ImagePrintingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.ImagePrintingForm_LoadFinished);
            this._xtraScrollableControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._panel)).EndInit();
            this._panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
