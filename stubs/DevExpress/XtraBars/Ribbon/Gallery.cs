// Stand-in for the DevExpress library (not available here), written from the program's calls:
// image galleries. A gallery's groups of items show as a scrolling panel of pictures, in a
// ribbon group (RibbonGalleryBarItem) or in a drop-down (GalleryDropDown); clicking a picture
// raises GalleryItemClick with its item. Changing an item's image repaints it at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public enum GallerySizeMode { None, Both }

    public class GalleryItem
    {
        Image image;
        public GalleryItem() { }
        public GalleryItem(Image image, string caption, string description) { this.image = image; Caption = caption; Description = description; }
        public Image Image { get { return image; } set { image = value; if (Changed != null) Changed(this, EventArgs.Empty); } }
        public string Caption { get; set; }
        public string Description { get; set; }
        public object Tag { get; set; }
        internal event EventHandler Changed;
    }

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(BaseGallery gallery, GalleryItem item) { Gallery = gallery; Item = item; }
        public BaseGallery Gallery { get; private set; }
        public GalleryItem Item { get; private set; }
    }

    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryItemCollection : Collection<GalleryItem>
    {
        readonly GalleryItemGroup group;
        internal GalleryItemCollection(GalleryItemGroup group) { this.group = group; }
        public void AddRange(GalleryItem[] items) { foreach (GalleryItem i in items) Add(i); }
        protected override void InsertItem(int index, GalleryItem item) { base.InsertItem(index, item); group.Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); group.Changed(); }
        protected override void ClearItems() { base.ClearItems(); group.Changed(); }
    }

    public class GalleryItemGroup
    {
        public GalleryItemGroup() { Items = new GalleryItemCollection(this); }
        public string Caption { get; set; }
        public GalleryItemCollection Items { get; private set; }
        internal BaseGallery Gallery { get; set; }
        internal void Changed() { if (Gallery != null) Gallery.Refresh(); }
    }

    public class GalleryItemGroupCollection : Collection<GalleryItemGroup>
    {
        readonly BaseGallery gallery;
        internal GalleryItemGroupCollection(BaseGallery gallery) { this.gallery = gallery; }
        public void AddRange(GalleryItemGroup[] groups) { foreach (GalleryItemGroup g in groups) Add(g); }
        protected override void InsertItem(int index, GalleryItemGroup group) { base.InsertItem(index, group); group.Gallery = gallery; gallery.Refresh(); }
        protected override void RemoveItem(int index) { this[index].Gallery = null; base.RemoveItem(index); gallery.Refresh(); }
        protected override void ClearItems() { foreach (GalleryItemGroup g in this) g.Gallery = null; base.ClearItems(); gallery.Refresh(); }
    }

    public class GalleryAppearances
    {
        public GalleryAppearances() { GroupCaption = new AppearanceObject(); }
        public AppearanceObject GroupCaption { get; private set; }
    }

    /// <summary>Groups of items and how they are laid out; views show them.</summary>
    public class BaseGallery
    {
        readonly List<GalleryView> views = new List<GalleryView>();
        int lockCount;
        public BaseGallery()
        {
            Groups = new GalleryItemGroupCollection(this);
            Appearance = new GalleryAppearances();
            ColumnCount = 1;
            RowCount = 1;
        }
        public GalleryItemGroupCollection Groups { get; private set; }
        public GalleryAppearances Appearance { get; private set; }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
        public Size ImageSize { get; set; }
        public bool ShowGroupCaption { get; set; }
        public bool DrawImageBackground { get; set; }
        internal event GalleryItemClickEventHandler ItemClick;

        internal void BeginUpdate() { lockCount++; }
        internal void EndUpdate() { if (--lockCount <= 0) { lockCount = 0; Refresh(); } }
        internal void Refresh() { if (lockCount == 0) foreach (GalleryView v in views) v.Rebuild(); }
        internal void RaiseItemClick(GalleryItem item) { if (ItemClick != null) ItemClick(this, new GalleryItemClickEventArgs(this, item)); }

        internal GalleryView CreateView()
        {
            var view = new GalleryView(this);
            views.Add(view);
            view.Disposed += delegate { views.Remove(view); };
            view.Rebuild();
            return view;
        }

        /// <summary>Size that shows ColumnCount x RowCount pictures.</summary>
        internal Size ViewSize
        {
            get
            {
                Size cell = ImageSize.IsEmpty ? new Size(32, 32) : ImageSize;
                return new Size(Math.Max(1, ColumnCount) * (cell.Width + 4) + SystemInformation.VerticalScrollBarWidth + 2,
                    Math.Max(1, RowCount) * (cell.Height + 4) + 2);
            }
        }
    }

    public class InRibbonGallery : BaseGallery { }

    public class GalleryControlGallery : BaseGallery
    {
        public GalleryControlGallery() { AutoHideGallery = true; }
        public bool AllowFilter { get; set; }
        /// <summary>Whether the drop-down closes after an item is clicked.</summary>
        public bool AutoHideGallery { get; set; }
        public GallerySizeMode SizeMode { get; set; }
    }

    /// <summary>A scrolling panel with one picture per item of the gallery's groups.</summary>
    internal class GalleryView : FlowLayoutPanel
    {
        readonly BaseGallery gallery;
        readonly List<KeyValuePair<GalleryItem, EventHandler>> watched = new List<KeyValuePair<GalleryItem, EventHandler>>();

        public GalleryView(BaseGallery gallery)
        {
            this.gallery = gallery;
            AutoScroll = true;
            WrapContents = true;
            Size = gallery.ViewSize;
        }

        public void Rebuild()
        {
            Unwatch();
            SuspendLayout();
            while (Controls.Count > 0) Controls[0].Dispose();
            Size cell = gallery.ImageSize;
            foreach (GalleryItemGroup group in gallery.Groups)
            {
                if (gallery.ShowGroupCaption && !string.IsNullOrEmpty(group.Caption))
                {
                    var label = new Label { Text = group.Caption, AutoSize = true };
                    gallery.Appearance.GroupCaption.ApplyTo(label);
                    Controls.Add(label);
                    SetFlowBreak(label, true);
                }
                foreach (GalleryItem item in group.Items)
                {
                    GalleryItem current = item;
                    var picture = new PictureBox
                    {
                        Image = item.Image,
                        Size = cell.IsEmpty && item.Image != null ? item.Image.Size : cell.IsEmpty ? new Size(32, 32) : cell,
                        SizeMode = PictureBoxSizeMode.CenterImage,
                        Margin = new Padding(2),
                        BackColor = gallery.DrawImageBackground ? SystemColors.ControlLight : Color.Transparent,
                        Cursor = Cursors.Hand
                    };
                    picture.Click += delegate { gallery.RaiseItemClick(current); };
                    EventHandler changed = delegate { picture.Image = current.Image; };
                    item.Changed += changed;
                    watched.Add(new KeyValuePair<GalleryItem, EventHandler>(item, changed));
                    Controls.Add(picture);
                }
            }
            ResumeLayout();
            if (Dock == DockStyle.None) Size = gallery.ViewSize;
            if (Rebuilt != null) Rebuilt(this, EventArgs.Empty);
        }

        /// <summary>Raised after the pictures are made again, for a host to take the new size.</summary>
        public event EventHandler Rebuilt;

        void Unwatch()
        {
            foreach (var w in watched) w.Key.Changed -= w.Value;
            watched.Clear();
        }

        protected override void Dispose(bool disposing) { if (disposing) Unwatch(); base.Dispose(disposing); }
    }

    /// <summary>A drop-down that shows its Gallery.</summary>
    public class GalleryDropDown : PopupMenu
    {
        ToolStripDropDown dropDown;
        public GalleryDropDown() { Gallery = new GalleryControlGallery(); Gallery.ItemClick += OnItemClick; }
        public GalleryDropDown(IContainer container) : this() { if (container != null) container.Add(this); }
        public GalleryControlGallery Gallery { get; private set; }
        public event GalleryItemClickEventHandler GalleryItemClick;

        void OnItemClick(object sender, GalleryItemClickEventArgs e)
        {
            if (Gallery.AutoHideGallery && dropDown != null) dropDown.Close();
            if (GalleryItemClick != null) GalleryItemClick(this, e);
        }

        public void ShowPopup(Point screenPoint)
        {
            if (dropDown != null) dropDown.Close();
            GalleryView view = Gallery.CreateView();
            dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            dropDown.Items.Add(new Host(view) { Margin = Padding.Empty });
            ToolStripDropDown shown = dropDown;
            dropDown.Closed += delegate { shown.Dispose(); if (dropDown == shown) dropDown = null; };
            dropDown.Show(screenPoint);
        }

        protected override void Dispose(bool disposing) { if (disposing && dropDown != null) dropDown.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>A gallery in a ribbon group, with a button that opens GalleryDropDown when set.</summary>
    public class RibbonGalleryBarItem : BarItem
    {
        public RibbonGalleryBarItem()
        {
            Gallery = new InRibbonGallery();
            Gallery.ItemClick += delegate (object sender, GalleryItemClickEventArgs e)
            {
                if (GalleryItemClick != null) GalleryItemClick(this, e);
            };
        }
        public InRibbonGallery Gallery { get; private set; }
        public GalleryDropDown GalleryDropDown { get; set; }
        public bool AutoFillWidth { get; set; }
        public object EditValue { get; set; }
        public event GalleryItemClickEventHandler GalleryItemClick;

        public void BeginUpdate() { Gallery.BeginUpdate(); }
        public void EndUpdate() { Gallery.EndUpdate(); }

        internal override ToolStripItem CreateLinkItem(BarItemLink link)
        {
            GalleryView view = Gallery.CreateView();
            view.Dock = DockStyle.Fill;
            var panel = new Panel();
            var more = new Button { Dock = DockStyle.Right, Width = 16, Text = "▾", TabStop = false };
            more.Click += delegate
            {
                if (GalleryDropDown != null) GalleryDropDown.ShowPopup(panel.PointToScreen(new Point(0, panel.Height)));
            };
            panel.Controls.Add(view);
            panel.Controls.Add(more);
            var host = new Host(panel);
            EventHandler fit = delegate
            {
                Size size = Gallery.ViewSize;
                host.Fit(new Size(size.Width + more.Width, Math.Min(size.Height, 70)));
            };
            view.Rebuilt += fit;
            fit(null, EventArgs.Empty);
            return host;
        }

        internal override void UpdateLink(BarItemLink link)
        {
            link.ToolStripItem.Enabled = Enabled;
            link.ToolStripItem.Visible = Visibility != BarItemVisibility.Never;
            link.ToolStripItem.Name = Name;
        }
    }
}
