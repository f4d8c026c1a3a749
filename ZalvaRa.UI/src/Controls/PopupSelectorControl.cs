/*
 * Shows the editions as image cards in a carousel grid and lets the user pick one. Init stores the
 * main form and builds the cards from that form's edition list; createLayout copies each edition's
 * image into a row of a new typed data table and binds it to the grid. A double-click or the
 * search button reads the focused row handle as the edition index, passes it to the main form,
 * raises OnEditionChanged and returns focus to the ribbon. A culture change rebuilds the cards and
 * renames the exchange button, and resizing keeps the grid above a strip for the buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalvaRa.UI.Utils;
using DevExpress.XtraGrid.Columns;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Forms;
using ZalvaRa.UI.Properties;

namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// боковая панель выбора редакции
    /// </summary>
    public class PopupSelectorControl : DevExpress.XtraEditors.XtraUserControl,ILocalizableControl
    {
        /// <summary>
        /// список всех редакций
        /// </summary>
        private List<EditionKeeper> getEditions()
        {
            // The list is read from the main form on each call and is not kept here, so every
            // rebuild reflects the form's current editions.
            return getMainForm().GetEditionKeepers();
        }

        #region собития 

        /// <summary>
        /// событие - изменение активной редакции
        /// </summary>
        public event EditionChanged OnEditionChanged;

        /// <summary>
        /// делегат соответствующего события
        /// </summary>
        /// <param name="edition">индекс редакции</param>
        public delegate void EditionChanged(int edition);
        #endregion

        /// <summary>
        /// конструктор
        /// </summary>
        public PopupSelectorControl()
        {
            // After this the grid is bound to the designer's binding source and data set, until
            // createLayout binds its own table.
            InitializeComponent();
        }

        /// <summary>
        /// индекс активной редакции
        /// </summary>
        private int activeEdition;

        /// <summary>
        /// Holds the row handle from the last activation, and is zero until the first one.
        /// </summary>
        private int getActiveEdition()
        {
            return activeEdition;
        }

        private void setActiveEdition(int value)
        {
            // The value is stored as given, without checking it against the number of editions.
            activeEdition = value;
        }

        /// <summary>
        /// ссылка на MDI-родителя
        /// </summary>
        private MainRibbonForm mainForm;

        /// <summary>
        /// This is null until Init stores the parent form, so every caller depends on Init having
        /// run first.
        /// </summary>
        private MainRibbonForm getMainForm()
        {
            return mainForm;
        }

        private void setMainForm(MainRibbonForm value)
        {
            mainForm = value;
        }

        /// <summary>
        /// инициализация формы выбора редакций, получение от родительской формы
        /// обраобтанного списка всех редакций
        /// </summary>
        public void Init(MainRibbonForm parentForm)
        {
            // The main form must be stored before the cards are built, because the edition list is
            // read through it. Init must run before continueInit, a culture change or any
            // activation.
            setMainForm(parentForm);
            createLayout();
        }

        /// <summary>
        /// повторное построение списка редакций с учетом активного языка
        /// </summary>
        public void continueInit()
        {
            // Both branches end in the same rebuild, which re-reads the edition list and its
            // images from the main form.
            if (Program.GetBalanceCore().ActiveLanguage == "en")
            {
                createLayout();
            }
            else
            {
                createLayout();
            }
        }

        /// <summary>
        /// создание контейнера для списка редакций
        /// </summary>
        void createLayout()
        {
            // A fresh data set is built on every call, so the previous cards are replaced rather
            // than added to.
            Editions ds = new Editions();
            // _Editions is the typed table inside the new data set, and it is the only table
            // filled here.
            Editions.EditionsDataTable tableEditions = ds._Editions;
            Editions.EditionsRow newRow;
            // Rows are added in the order of the edition list, so a row handle in the view equals
            // that edition's index in the list.
            foreach (EditionKeeper curEdition in getEditions())
            {
                // The new row has the table's schema but is not part of the table until
                // AddEditionsRow adds it.
                newRow = tableEditions.NewEditionsRow();
                // The row gets its own Bitmap copy, so the card does not share the image object
                // held by the edition.
                newRow._Image = new Bitmap(curEdition.Image);
                // With three editions, the rows get handles 0, 1 and 2, which match list indices
                // 0, 1 and 2.
                tableEditions.AddEditionsRow(newRow);
            }
            // Binding the table directly replaces the designer's binding source as the grid's data
            // source.
            editionsGridControl.DataSource = tableEditions;
        }

        /// <summary>
        /// обработка активации редакции
        /// </summary>
        void activateEdition()
        {
            // The focused row handle is taken as the edition index. This holds only because rows
            // mirror the list order.
            setActiveEdition(editionsView.FocusedRowHandle);
            // The main form is updated before the event is raised, so handlers already see the new
            // edition there.
            getMainForm().setActiveEdition(getActiveEdition());
            // The event is raised without a null check, so at least one handler must be subscribed
            // before any activation.
            OnEditionChanged(getActiveEdition());
        }

        /// <summary>
        /// обработка активации редакции
        /// </summary>
        void editionsView_DoubleClick(object sender, EventArgs e)
        {
            // Activation finishes before the focus moves, so the main form and the event handlers
            // are updated first.
            activateEdition();
            // Focus goes back to the ribbon so the user continues in the main window after
            // choosing.
            getMainForm().mainRibbon.Focus();
        }

        /// <summary>
        /// обработка активации редакции
        /// </summary>
        void searchButton_Click(object sender, EventArgs e)
        {
            // The search button follows the same steps as a double-click on the view.
            activateEdition();
            getMainForm().mainRibbon.Focus();
        }

        /// <summary>
        /// переход к ленте главной формы
        /// </summary>
        void exchangeButton_Click(object sender, EventArgs e)
        {
            // This only moves the focus; the active edition stays the same and no event is raised.
            getMainForm().mainRibbon.Focus();
        }

        /// <summary>
        /// при изменении размеров перерисовать
        /// </summary>
        private void PopupSelectorControl_SizeChanged(object sender, EventArgs e)
        {
            // The grid fills the full width from the top-left corner and leaves a 30-pixel strip
            // at the bottom for the buttons. For example, a height of 400 gives a grid height of
            // 370.
            editionsGridControl.Width = Width;
            // The chained assignment sets Left to 0 and then Top to the same value.
            editionsGridControl.Top = editionsGridControl.Left = 0;
            // The buttons are not moved here; their positions come from the resources applied in
            // InitializeComponent.
            editionsGridControl.Height = Height - 30;
        }

        #region interface ILocalizableControl Members

        /// <summary>
        /// This is an explicit interface implementation, so it can be called only through an
        /// ILocalizableControl reference.
        /// </summary>
        void ILocalizableControl.OnCultureChanged(string cultureCode)
        {
            // Cards are rebuilt before the language switch, so they are refreshed even when the
            // code is neither "ru" nor "en" and the method then throws.
            createLayout();
            switch (cultureCode)
            {
                case "ru":
                    SetRussian();
                    break;
                case "en":
                    SetUkrainian();
                    break;
                // Only "ru" and "en" (BalanceCore's codes) are accepted. Any other culture code
                // raises an exception.
                default:
                    throw new Exception();
            }
        }


        /// <summary>
        /// Only the exchange button's caption changes; the search button keeps its text from the
        /// resources.
        /// </summary>
        public void SetRussian()
        {
            exchangeButton.Text = "Элемент";
        }

        public void SetUkrainian()
        {
            exchangeButton.Text = "Елемент";
        }

        private void PopupSelectorControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// зарегистрировать для перевода
        /// </summary>
        public void RegisterForLocalization()
        {
            ((MainRibbonForm)Program.GetBalanceCore().MainWindow).RegisterLocalizableControl(this);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The binding source and both image collections are created with this container, so
        /// Dispose releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // The components container owns the two image collections and the binding source, so
            // disposing it releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid's main view is the carousel layout view, with one read-only image column bound
        /// to the field "Image". The second view, gridView1, is registered but is not the main
        /// view. The handlers wired here are the view's double-click, both button clicks, Load and
        /// SizeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupSelectorControl));
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
            this.editionsGridControl = new DevExpress.XtraGrid.GridControl();
            this.editionsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.editions = new Editions();
            this.editionsView = new DevExpress.XtraGrid.Views.Layout.LayoutView();
            this.colImage = new DevExpress.XtraGrid.Columns.LayoutViewColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.layoutViewField_colImage = new DevExpress.XtraGrid.Views.Layout.LayoutViewField();
            this.layoutViewCard1 = new DevExpress.XtraGrid.Views.Layout.LayoutViewCard();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.searchButton = new DevExpress.XtraEditors.SimpleButton();
            this.exchangeButton = new DevExpress.XtraEditors.SimpleButton();
            this.EditionPicturesRus = new DevExpress.Utils.ImageCollection(this.components);
            this.EditionPicturesUkr = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.editionsGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editionsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editionsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditionPicturesRus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditionPicturesUkr)).BeginInit();
            this.SuspendLayout();
            // 
            // editionsGridControl
            // 
            this.editionsGridControl.AccessibleDescription = null;
            this.editionsGridControl.AccessibleName = null;
            resources.ApplyResources(this.editionsGridControl, "editionsGridControl");
            this.editionsGridControl.BackgroundImage = null;
            this.editionsGridControl.DataSource = this.editionsBindingSource;
            this.editionsGridControl.EmbeddedNavigator.AccessibleDescription = null;
            this.editionsGridControl.EmbeddedNavigator.AccessibleName = null;
            this.editionsGridControl.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("editionsGridControl.EmbeddedNavigator.Anchor")));
            this.editionsGridControl.EmbeddedNavigator.BackgroundImage = null;
            this.editionsGridControl.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("editionsGridControl.EmbeddedNavigator.BackgroundImageLayout")));
            this.editionsGridControl.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("editionsGridControl.EmbeddedNavigator.ImeMode")));
            this.editionsGridControl.EmbeddedNavigator.Name = "";
            this.editionsGridControl.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("editionsGridControl.EmbeddedNavigator.TextLocation")));
            this.editionsGridControl.EmbeddedNavigator.ToolTip = resources.GetString("editionsGridControl.EmbeddedNavigator.ToolTip");
            this.editionsGridControl.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("editionsGridControl.EmbeddedNavigator.ToolTipIconType")));
            this.editionsGridControl.EmbeddedNavigator.ToolTipTitle = resources.GetString("editionsGridControl.EmbeddedNavigator.ToolTipTitle");
            this.editionsGridControl.Font = null;
            gridLevelNode1.RelationName = "Level1";
            gridLevelNode2.RelationName = "Level2";
            this.editionsGridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1,
            gridLevelNode2});
            this.editionsGridControl.MainView = this.editionsView;
            this.editionsGridControl.Name = "editionsGridControl";
            this.editionsGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit1,
            this.repositoryItemPictureEdit1});
            this.editionsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.editionsView,
            this.gridView1});
            // 
            // editionsBindingSource
            // 
            this.editionsBindingSource.DataSource = this.editions;
            this.editionsBindingSource.Position = 0;
            // 
            // editions
            // 
            this.editions.DataSetName = "Editions";
            this.editions.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // editionsView
            // 
            this.editionsView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.editionsView, "editionsView");
            this.editionsView.CardHorzInterval = 25;
            this.editionsView.CardMinSize = new System.Drawing.Size(239, 138);
            this.editionsView.CardVertInterval = 19;
            this.editionsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.LayoutViewColumn[] {
            this.colImage});
            this.editionsView.GridControl = this.editionsGridControl;
            this.editionsView.Name = "editionsView";
            this.editionsView.OptionsBehavior.Editable = false;
            this.editionsView.OptionsCarouselMode.BottomCardAlphaLevel = 0.5F;
            this.editionsView.OptionsCarouselMode.BottomCardScale = 0.3F;
            this.editionsView.OptionsCarouselMode.CardCount = 19;
            this.editionsView.OptionsCarouselMode.FrameCount = 500;
            this.editionsView.OptionsCarouselMode.PitchAngle = 1.9F;
            this.editionsView.OptionsCarouselMode.Radius = 300;
            this.editionsView.OptionsCarouselMode.RollAngle = 3.3F;
            this.editionsView.OptionsHeaderPanel.EnableCustomizeButton = false;
            this.editionsView.OptionsHeaderPanel.ShowCustomizeButton = false;
            this.editionsView.OptionsSingleRecordMode.CardAlignment = DevExpress.XtraGrid.Views.Layout.CardsAlignment.Far;
            this.editionsView.OptionsView.CardsAlignment = DevExpress.XtraGrid.Views.Layout.CardsAlignment.Near;
            this.editionsView.OptionsView.ShowCardBorderIfCaptionHidden = false;
            this.editionsView.OptionsView.ShowCardCaption = false;
            this.editionsView.OptionsView.ShowCardExpandButton = false;
            this.editionsView.OptionsView.ShowFieldHints = false;
            this.editionsView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.editionsView.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.Carousel;
            this.editionsView.TemplateCard = this.layoutViewCard1;
            this.editionsView.DoubleClick += new System.EventHandler(this.editionsView_DoubleClick);
            // 
            // colImage
            // 
            resources.ApplyResources(this.colImage, "colImage");
            this.colImage.ColumnEdit = this.repositoryItemPictureEdit1;
            this.colImage.FieldName = "Image";
            this.colImage.LayoutViewField = this.layoutViewField_colImage;
            this.colImage.Name = "colImage";
            this.colImage.OptionsColumn.AllowEdit = false;
            this.colImage.OptionsColumn.ShowCaption = false;
            this.colImage.OptionsColumn.ShowInCustomizationForm = false;
            this.colImage.OptionsFilter.AllowAutoFilter = false;
            this.colImage.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.AccessibleDescription = null;
            this.repositoryItemPictureEdit1.AccessibleName = null;
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // layoutViewField_colImage
            // 
            this.layoutViewField_colImage.EditorPreferredWidth = 10;
            this.layoutViewField_colImage.Location = new System.Drawing.Point(0, 0);
            this.layoutViewField_colImage.Name = "layoutViewField_colImage";
            this.layoutViewField_colImage.Size = new System.Drawing.Size(235, 26);
            this.layoutViewField_colImage.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutViewField_colImage.TextSize = new System.Drawing.Size(0, 0);
            this.layoutViewField_colImage.TextToControlDistance = 0;
            this.layoutViewField_colImage.TextVisible = false;
            // 
            // layoutViewCard1
            // 
            resources.ApplyResources(this.layoutViewCard1, "layoutViewCard1");
            this.layoutViewCard1.ExpandButtonLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this.layoutViewCard1.GroupBordersVisible = false;
            this.layoutViewCard1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutViewField_colImage});
            this.layoutViewCard1.Name = "layoutViewTemplateCard";
            // 
            // repositoryItemImageEdit1
            // 
            this.repositoryItemImageEdit1.AccessibleDescription = null;
            this.repositoryItemImageEdit1.AccessibleName = null;
            resources.ApplyResources(this.repositoryItemImageEdit1, "repositoryItemImageEdit1");
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit1.Buttons"))))});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // gridView1
            // 
            resources.ApplyResources(this.gridView1, "gridView1");
            this.gridView1.GridControl = this.editionsGridControl;
            this.gridView1.Name = "gridView1";
            // 
            // searchButton
            // 
            this.searchButton.AccessibleDescription = null;
            this.searchButton.AccessibleName = null;
            resources.ApplyResources(this.searchButton, "searchButton");
            this.searchButton.BackgroundImage = null;
            this.searchButton.Name = "searchButton";
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // exchangeButton
            // 
            this.exchangeButton.AccessibleDescription = null;
            this.exchangeButton.AccessibleName = null;
            resources.ApplyResources(this.exchangeButton, "exchangeButton");
            this.exchangeButton.BackgroundImage = null;
            this.exchangeButton.Name = "exchangeButton";
            this.exchangeButton.Click += new System.EventHandler(this.exchangeButton_Click);
            // 
            // EditionPicturesRus
            // 
            resources.ApplyResources(this.EditionPicturesRus, "EditionPicturesRus");
            this.EditionPicturesRus.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("EditionPicturesRus.ImageStream")));
            // 
            // EditionPicturesUkr
            // 
            resources.ApplyResources(this.EditionPicturesUkr, "EditionPicturesUkr");
            this.EditionPicturesUkr.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("EditionPicturesUkr.ImageStream")));
            // 
            // PopupSelectorControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.exchangeButton);
            this.Controls.Add(this.searchButton);
            this.Controls.Add(this.editionsGridControl);
            this.Name = "PopupSelectorControl";
            this.Load += new System.EventHandler(this.PopupSelectorControl_Load);
            this.SizeChanged += new System.EventHandler(this.PopupSelectorControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.editionsGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editionsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editionsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewField_colImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutViewCard1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditionPicturesRus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EditionPicturesUkr)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The grid shows the cards, and createLayout replaces its data source on each rebuild.
        /// </summary>
        private DevExpress.XtraGrid.GridControl editionsGridControl;
        private DevExpress.XtraGrid.Views.Layout.LayoutView editionsView;
        private DevExpress.XtraGrid.Columns.LayoutViewColumn colImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.SimpleButton searchButton;
        private DevExpress.XtraEditors.SimpleButton exchangeButton;
        private System.Windows.Forms.BindingSource editionsBindingSource;
        /// <summary>
        /// This is the designer's typed data set, reached through editionsBindingSource until
        /// createLayout binds a new table.
        /// </summary>
        private Editions editions;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewField layoutViewField_colImage;
        private DevExpress.XtraGrid.Views.Layout.LayoutViewCard layoutViewCard1;
        /// <summary>
        /// These are public image collections filled from resource streams in InitializeComponent
        /// and owned by the components container.
        /// </summary>
        public DevExpress.Utils.ImageCollection EditionPicturesRus;
        public DevExpress.Utils.ImageCollection EditionPicturesUkr;

        #endregion
    }
}
