// Stand-in for the DevExpress library (not available here), written from the program's calls:
// bar items. Each place an item is linked (toolbar, ribbon group, menu) shows it as a WinForms
// ToolStripItem; clicking it raises ItemClick with the item, and the item's Caption, Enabled,
// Visibility, Glyph and Hint follow on every link.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Only Always and Never exist in this stub, while DevExpress's BarItemVisibility also has
    /// OnlyInCustomizing and OnlyInRuntime.
    /// </summary>
    public enum BarItemVisibility { Always, Never }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>One place where an item shows: its ToolStripItem in a toolbar, ribbon group or menu.</summary>
    public class BarItemLink
    {
        internal BarItemLink(BarItem item, bool large) { Item = item; Large = large; }
        public BarItem Item { get; private set; }
        internal bool Large { get; private set; }
        internal ToolStripItem ToolStripItem { get; set; }
    }

    /// <summary>Links shown in one ToolStrip, in the same order as its items.</summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        readonly ToolStrip strip;
        readonly bool large;
        internal BarItemLinkCollection(ToolStrip strip, bool large) { this.strip = strip; this.large = large; }
        public BarItemLink Add(BarItem item) { var link = new BarItemLink(item, large); Add(link); return link; }
        public void AddRange(BarItem[] items) { foreach (BarItem item in items) Add(item); }
        public BarItemLink Insert(int index, BarItem item) { var link = new BarItemLink(item, large); Insert(index, link); return link; }
        protected override void InsertItem(int index, BarItemLink link)
        {
            base.InsertItem(index, link);
            link.ToolStripItem = link.Item.CreateLinkItem(link);
            link.Item.Links.Add(link);
            link.Item.UpdateLink(link);
            strip.Items.Insert(Math.Min(index, strip.Items.Count), link.ToolStripItem);
        }
        protected override void RemoveItem(int index)
        {
            Drop(this[index]);
            base.RemoveItem(index);
        }
        protected override void ClearItems()
        {
            foreach (BarItemLink link in this) Drop(link);
            base.ClearItems();
        }
        protected override void SetItem(int index, BarItemLink link) { RemoveItem(index); InsertItem(index, link); }
        void Drop(BarItemLink link)
        {
            link.Item.Links.Remove(link);
            strip.Items.Remove(link.ToolStripItem);
        }
    }

    public class BarItem : Component
    {
        string caption, hint;
        bool enabled = true;
        BarItemVisibility visibility;
        Image glyph;
        int imageIndex = -1, largeImageIndex = -1;
        SuperToolTip superTip;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        public string Name { get; set; } = "";
        public int Id { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public BarManager Manager { get; set; }
        public string Caption { get { return caption; } set { caption = value; UpdateLinks(); } }
        public string Hint { get { return hint; } set { hint = value; UpdateLinks(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; UpdateLinks(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; UpdateLinks(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; UpdateLinks(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; UpdateLinks(); } }
        public int LargeImageIndex { get { return largeImageIndex; } set { largeImageIndex = value; UpdateLinks(); } }
        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; UpdateLinks(); } }

        public event ItemClickEventHandler ItemClick;

        internal virtual void OnClick(BarItemLink link)
        {
            if (ItemClick != null) ItemClick(this, new ItemClickEventArgs(this, link));
        }

        /// <summary>The ToolStripItem that shows this item at one link.</summary>
        internal virtual ToolStripItem CreateLinkItem(BarItemLink link)
        {
            var button = new ToolStripButton();
            button.Click += delegate { OnClick(link); };
            return button;
        }

        internal void UpdateLinks() { foreach (BarItemLink link in Links) UpdateLink(link); }

        /// <summary>Replaces the ToolStripItem of every link by a new one.</summary>
        internal void RecreateLinks()
        {
            foreach (BarItemLink link in Links)
            {
                ToolStripItem old = link.ToolStripItem;
                link.ToolStripItem = CreateLinkItem(link);
                UpdateLink(link);
                ToolStrip owner = old.Owner;
                if (owner == null) continue;
                owner.Items.Insert(owner.Items.IndexOf(old), link.ToolStripItem);
                owner.Items.Remove(old);
            }
        }

        internal virtual void UpdateLink(BarItemLink link)
        {
            ToolStripItem t = link.ToolStripItem;
            t.Name = Name;
            t.Text = caption;
            t.Enabled = enabled;
            t.Visible = visibility != BarItemVisibility.Never;
            t.AccessibleName = AccessibleName;
            t.AccessibleDescription = AccessibleDescription;
            t.ToolTipText = !string.IsNullOrEmpty(hint) ? hint : superTip != null ? superTip.ToString() : caption;
            Image image = link.Large ? ImageAt(Manager == null ? null : Manager.LargeImages, largeImageIndex) : null;
            t.Image = image ?? glyph ?? ImageAt(Manager == null ? null : Manager.Images, imageIndex);
            t.DisplayStyle = t.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            t.TextImageRelation = link.Large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            if (link.Large) t.ImageScaling = ToolStripItemImageScaling.None;
        }

        internal static Image ImageAt(object images, int index)
        {
            var collection = images as ImageCollection;
            if (collection != null) return index >= 0 && index < collection.Images.Count ? collection.Images[index] : null;
            var list = images as ImageList;
            if (list != null) return index >= 0 && index < list.Images.Count ? list.Images[index] : null;
            return null;
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Manager = manager; Caption = caption; if (manager != null) manager.Items.Add(this); }
        /// <summary>
        /// LargeWidth is stored but never read in this stub, so no link's width follows it;
        /// DevExpress uses it as the item's width when the item is shown large.
        /// </summary>
        public int LargeWidth { get; set; }
    }

    /// <summary>A button that stays pressed: a click toggles Checked and raises CheckedChanged.</summary>
    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                UpdateLinks();
                if (CheckedChanged != null) CheckedChanged(this, new ItemClickEventArgs(this, null));
            }
        }
        public event ItemClickEventHandler CheckedChanged;
        internal override void OnClick(BarItemLink link) { Checked = !Checked; base.OnClick(link); }
        internal override void UpdateLink(BarItemLink link)
        {
            base.UpdateLink(link);
            ((ToolStripButton)link.ToolStripItem).Checked = isChecked;
        }
    }

    /// <summary>Text shown in a bar, such as a status line.</summary>
    public class BarStaticItem : BarItem
    {
        StringAlignment textAlignment;
        public StringAlignment TextAlignment { get { return textAlignment; } set { textAlignment = value; UpdateLinks(); } }
        internal override ToolStripItem CreateLinkItem(BarItemLink link) { return new ToolStripLabel(); }
        internal override void UpdateLink(BarItemLink link)
        {
            base.UpdateLink(link);
            link.ToolStripItem.TextAlign = textAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
                : textAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
        }
    }

    /// <summary>An editor in a bar: Edit chooses the control, EditValue is its value.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        int width = 100;
        bool syncing;

        RepositoryItem edit;
        /// <summary>The editor settings; setting them makes the linked editors again.</summary>
        public RepositoryItem Edit { get { return edit; } set { edit = value; RecreateLinks(); } }
        public int Width { get { return width; } set { width = value; UpdateLinks(); } }
        public object EditValue
        {
            get { return editValue; }
            set
            {
                // as DevExpress, EditValueChanged only for a value that differs
                bool changed = !Equals(editValue, value);
                editValue = value;
                UpdateLinks();
                if (changed && EditValueChanged != null) EditValueChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EditValueChanged;
        public void Refresh() { UpdateLinks(); }

        internal override ToolStripItem CreateLinkItem(BarItemLink link)
        {
            var panel = new Panel { Height = 22, Margin = Padding.Empty };
            var label = new Label { AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
            panel.Controls.Add(CreateEditor());
            panel.Controls.Add(label);
            return new Host(panel);
        }

        Control CreateEditor()
        {
            if (Edit is RepositoryItemCheckEdit)
            {
                var check = new CheckBox();
                check.CheckedChanged += delegate { Take(check.Checked); };
                return check;
            }
            if (Edit is RepositoryItemComboBox)
            {
                var items = ((RepositoryItemComboBox)Edit).Items;
                var combo = new ComboBox { DropDownStyle = ((RepositoryItemComboBox)Edit).TextEditStyle == XtraEditors.Controls.TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList };
                foreach (object item in items) combo.Items.Add(item);
                items.Owner = combo;
                combo.SelectedIndexChanged += delegate { Take(combo.SelectedItem); };
                combo.TextChanged += delegate { if (combo.DropDownStyle == ComboBoxStyle.DropDown) Take(combo.Text); };
                return combo;
            }
            if (Edit is RepositoryItemDateEdit)
            {
                var date = new DateTimePicker { ShowCheckBox = true, Format = DateTimePickerFormat.Short };
                date.ValueChanged += delegate { Take(date.Checked ? (object)date.Value : null); };
                return date;
            }
            if (Edit is RepositoryItemProgressBar)
                return new ProgressBar { Maximum = ((RepositoryItemProgressBar)Edit).Maximum };
            var text = new TextBox();
            var textEdit = Edit as RepositoryItemTextEdit;
            if (textEdit != null) { text.PasswordChar = textEdit.PasswordChar; text.ReadOnly = textEdit.ReadOnly; }
            text.TextChanged += delegate { Take(text.Text); };
            var popup = Edit as RepositoryItemPopupContainerEdit;
            if (popup != null)
            {
                var button = new Button { Dock = DockStyle.Right, Width = 20, Text = "…", TabStop = false };
                button.Click += delegate
                {
                    XtraEditors.PopupHost.Show(popup, this, text, new Rectangle(0, 0, text.Width, text.Height),
                        delegate { EditValue = popup.RaiseQueryResultValue(this, editValue); });
                };
                text.Controls.Add(button);
            }
            return text;
        }

        /// <summary>A value typed or picked in a linked editor.</summary>
        void Take(object value)
        {
            if (syncing || Equals(value, editValue)) return;
            EditValue = value;
        }

        internal override void UpdateLink(BarItemLink link)
        {
            var host = (Host)link.ToolStripItem;
            host.Enabled = Enabled;
            host.Visible = Visibility != BarItemVisibility.Never;
            host.Name = Name;
            host.ToolTipText = Hint;
            Control panel = host.Control;
            Control editor = panel.Controls[0];
            Control label = panel.Controls[1];
            label.Text = Caption;
            int height = Math.Max(label.PreferredSize.Height, editor.PreferredSize.Height);
            label.Location = new Point(0, (height - label.PreferredSize.Height) / 2);
            editor.Bounds = new Rectangle(label.PreferredSize.Width + 2, 0, width, editor.PreferredSize.Height);
            host.Fit(new Size(editor.Right, height));
            syncing = true;
            try
            {
                if (editor is CheckBox) ((CheckBox)editor).Checked = editValue is bool && (bool)editValue;
                else if (editor is DateTimePicker)
                {
                    var date = (DateTimePicker)editor;
                    date.Checked = editValue is DateTime;
                    if (editValue is DateTime && (DateTime)editValue >= date.MinDate && (DateTime)editValue <= date.MaxDate) date.Value = (DateTime)editValue;
                }
                else if (editor is ProgressBar)
                {
                    var bar = (ProgressBar)editor;
                    double v;
                    double.TryParse(Convert.ToString(editValue, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v);
                    bar.Value = (int)Math.Max(bar.Minimum, Math.Min(bar.Maximum, v));
                }
                else if (editor is ComboBox && ((ComboBox)editor).DropDownStyle == ComboBoxStyle.DropDownList)
                    ((ComboBox)editor).SelectedItem = editValue;
                else editor.Text = editValue == null ? "" : editValue.ToString();
            }
            finally { syncing = false; }
        }
    }

    /// <summary>A drop-down menu of other items.</summary>
    public class BarSubItem : BarItem
    {
        readonly ToolStripDropDownMenu menu = new ToolStripDropDownMenu();
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(menu, false); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        internal override ToolStripItem CreateLinkItem(BarItemLink link) { return new ToolStripDropDownButton { DropDown = menu }; }
    }

    /// <summary>Several small buttons shown side by side as one item.</summary>
    public class BarButtonGroup : BarItem
    {
        readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None, AutoSize = true, CanOverflow = false };
        public BarButtonGroup() { ItemLinks = new BarItemLinkCollection(strip, false); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        internal override ToolStripItem CreateLinkItem(BarItemLink link) { return new Host(strip); }
        internal override void UpdateLink(BarItemLink link)
        {
            ((Host)link.ToolStripItem).Fit(strip.PreferredSize);
            link.ToolStripItem.Enabled = Enabled;
            link.ToolStripItem.Visible = Visibility != BarItemVisibility.Never;
        }
    }

    /// <summary>
    /// In this stub this is only a plain button from BarItem with no list of its own; DevExpress's
    /// BarListItem shows its Strings as a list of entries to pick from.
    /// </summary>
    public class BarListItem : BarItem { }

    /// <summary>Hosts a control in a ToolStrip. Not finalized: WinForms on Mono disposes the hosted
    /// control from the finalizer thread, which fails once the display is gone.</summary>
    internal sealed class Host : ToolStripControlHost
    {
        Size want;
        public Host(Control control) : base(control) { GC.SuppressFinalize(this); AutoSize = false; Fit(control.Size); }
        /// <summary>Gives item and control this size; the strip's layout may move but not shrink the control.</summary>
        public void Fit(Size size) { want = size; Control.Size = size; Size = size; }
        public override Size GetPreferredSize(Size constrainingSize) { return want; }
        protected override void OnBoundsChanged() { Control.Size = want; base.OnBoundsChanged(); }
    }

    /// <summary>A link as a designer lists it for a bar.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
    }

    public class LinksInfo : List<LinkPersistInfo> { }
}
