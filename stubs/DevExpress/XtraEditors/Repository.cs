// Stand-in for the DevExpress library (not available here), written from the program's calls:
// editor settings ("Properties"). Held by an editor they pass their values to it; as a grid
// column's editor they choose how the grid edits the cell.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        Control owner;
        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { if (owner != null) ApplyAppearance(owner); };
            Buttons = new EditorButtonCollection();
        }
        public string Name { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public bool AutoHeight { get; set; }
        /// <summary>
        /// NullText and AutoHeight are only stored in this stub. DevExpress shows NullText while
        /// EditValue is null and, with AutoHeight, sizes the editor to its font.
        /// </summary>
        public string NullText { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public EditorButtonCollection Buttons { get; private set; }
        /// <summary>The editor these settings belong to; null for grid column editors.</summary>
        public Control OwnerEdit { get { return owner; } internal set { owner = value; Apply(); } }
        protected virtual void ApplyAppearance(Control c) { Appearance.ApplyTo(c); }
        /// <summary>Passes the settings to the owner editor.</summary>
        protected virtual void Apply() { }
        internal void Update() { if (owner != null) Apply(); }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCollection : List<RepositoryItem> { }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        char passwordChar;
        bool readOnly;
        public RepositoryItemTextEdit() { Mask = new MaskProperties(); }
        public MaskProperties Mask { get; private set; }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; Update(); } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; Update(); } }
        protected override void Apply()
        {
            var tb = OwnerEdit as TextBox;
            if (tb == null) return;
            tb.PasswordChar = passwordChar;
            tb.ReadOnly = readOnly;
        }
        protected override void ApplyAppearance(Control c)
        {
            base.ApplyAppearance(c);
            var tb = c as TextBox;
            if (tb != null && Appearance.Options.UseTextOptions)
                tb.TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center
                    : Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit { }
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemImageEdit : RepositoryItemButtonEdit { }

    // Declared by the main form for editors it does not build; settings only.
    public class RepositoryItemColorEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemFontEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit { }
    public class RepositoryItemGridLookUpEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        TextEditStyles textEditStyle;
        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(); }
        public ComboBoxItemCollection Items { get; private set; }
        /// <summary>
        /// DropDownRows and Sorted are only stored in this stub and never reach the ComboBox, while
        /// in DevExpress they set how many rows the drop-down shows and sort the items.
        /// </summary>
        public int DropDownRows { get; set; }
        public bool Sorted { get; set; }
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; Update(); } }
        public event EventHandler Leave;
        internal void RaiseLeave(object sender) { if (Leave != null) Leave(sender, EventArgs.Empty); }
        protected override void Apply()
        {
            var cb = (ComboBox)OwnerEdit;
            Items.Owner = cb;
            cb.DropDownStyle = textEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit()
        {
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            VistaTimeProperties = new RepositoryItemTextEdit();
        }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public RepositoryItemTextEdit VistaTimeProperties { get; private set; }
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public bool CloseOnLostFocus { get; set; }
        public bool CloseOnOuterMouseClick { get; set; }
        public PopupContainerControl PopupControl { get; set; }
        public Size PopupFormMinSize { get; set; }
        public bool PopupSizeable { get; set; }
        public bool ShowPopupCloseButton { get; set; }
        /// <summary>Raised before the popup shows, for handlers to fill it.</summary>
        public event EventHandler Popup;
        /// <summary>Raised when the popup closes; handlers put the new value in e.Value.</summary>
        public event QueryResultValueEventHandler QueryResultValue;
        internal void RaisePopup(object sender) { if (Popup != null) Popup(sender, EventArgs.Empty); }
        internal object RaiseQueryResultValue(object sender, object value)
        {
            var e = new QueryResultValueEventArgs(value);
            if (QueryResultValue != null) QueryResultValue(sender, e);
            return e.Value;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption;
        public string Caption { get { return caption; } set { caption = value; if (OwnerEdit != null) OwnerEdit.Text = value; } }
        public CheckStyles CheckStyle { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public bool ShowMenu { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        int maximum = 100;
        public int Maximum { get { return maximum; } set { maximum = value; Update(); } }
        protected override void Apply() { ((ProgressBar)OwnerEdit).Maximum = maximum; }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem { }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection(); }
        public RadioGroupItemCollection Items { get; private set; }
    }
}
