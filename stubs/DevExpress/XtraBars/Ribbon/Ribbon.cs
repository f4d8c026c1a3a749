// Stand-in for the DevExpress library (not available here), written from the program's calls:
// the ribbon. RibbonControl is a strip docked at the top of the form: a TabControl with one tab
// per visible page (the pages of visible categories follow the ribbon's own); each page shows its
// groups side by side, each group a captioned box around a ToolStrip of its item links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonBarManager : BarManager
    {
        internal RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; Form = ribbon; }
        public RibbonControl Ribbon { get; private set; }
    }

    /// <summary>Buttons shown above the page tabs; its layout is the list of linked items.</summary>
    public class RibbonQuickAccessToolbar
    {
        readonly RibbonControl ribbon;
        internal RibbonQuickAccessToolbar(RibbonControl ribbon, ToolStrip strip) { this.ribbon = ribbon; ItemLinks = new BarItemLinkCollection(strip, false); }
        public BarItemLinkCollection ItemLinks { get; private set; }

        public void SaveLayoutToXml(string path)
        {
            new XElement("Toolbar", ItemLinks.Select(l => new XElement("Item", l.Item.Name))).Save(path);
        }

        /// <summary>Links again the items named in the file; a missing file throws FileNotFoundException.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            XElement root = LayoutFile.Load(path);
            ItemLinks.Clear();
            foreach (XElement e in root.Elements("Item"))
            {
                BarItem item = ribbon.Items[e.Value];
                if (item != null) ItemLinks.Add(item);
            }
        }
    }

    public class RibbonControl : Control, ISupportInitialize
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly ToolStrip toolbarStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, Visible = false };
        bool minimized, initializing;
        const int ExpandedHeight = 132;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = ExpandedHeight;
            Manager = new RibbonBarManager(this);
            Pages = new RibbonPageCollection(this);
            PageCategories = new RibbonPageCategoryCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(this, toolbarStrip);
            Controls.Add(tabs);
            Controls.Add(toolbarStrip);
            toolbarStrip.ItemAdded += delegate { toolbarStrip.Visible = true; };
            tabs.MouseDoubleClick += delegate { Minimized = !Minimized; };
            tabs.MouseUp += (s, e) => ShowMenu(tabs, e, null);
            toolbarStrip.MouseUp += (s, e) => ShowMenu(toolbarStrip, e, Toolbar.ItemLinks);
        }

        /// <summary>The right-click menu, in BarLocalizer.Active's words: put the clicked item on or
        /// off the quick access toolbar, move that toolbar below or above, minimize the ribbon.</summary>
        internal void ShowMenu(Control strip, MouseEventArgs e, BarItemLinkCollection links)
        {
            if (e.Button != MouseButtons.Right) return;
            ToolStripItem clicked = strip is ToolStrip ? ((ToolStrip)strip).GetItemAt(e.Location) : null;
            BarItemLink link = links == null || clicked == null ? null : links.FirstOrDefault(l => l.ToolStripItem == clicked);
            BarLocalizer words = BarLocalizer.Active;
            var menu = new ContextMenuStrip();
            if (link != null && links == Toolbar.ItemLinks)
                menu.Items.Add(words.GetLocalizedString(BarString.RibbonToolbarRemove), null, delegate { Toolbar.ItemLinks.Remove(link); toolbarStrip.Visible = Toolbar.ItemLinks.Count > 0; });
            else if (link != null && !Toolbar.ItemLinks.Any(l => l.Item == link.Item))
                menu.Items.Add(words.GetLocalizedString(BarString.RibbonToolbarAdd), null, delegate { Toolbar.ItemLinks.Add(link.Item); });
            bool below = toolbarStrip.Dock == DockStyle.Bottom;
            menu.Items.Add(words.GetLocalizedString(below ? BarString.RibbonToolbarAbove : BarString.RibbonToolbarBelow), null,
                delegate { toolbarStrip.Dock = below ? DockStyle.Top : DockStyle.Bottom; });
            menu.Items.Add(new ToolStripMenuItem(words.GetLocalizedString(BarString.RibbonToolbarMinimizeRibbon), null,
                delegate { Minimized = !Minimized; }) { Checked = minimized });
            menu.Closed += delegate { menu.BeginInvoke((MethodInvoker)menu.Dispose); };
            menu.Show(strip, e.Location);
        }

        public RibbonBarManager Manager { get; private set; }
        public BarItems Items { get { return Manager.Items; } }
        public object Images { get { return Manager.Images; } set { Manager.Images = value; } }
        public object LargeImages { get { return Manager.LargeImages; } set { Manager.LargeImages = value; } }
        public RibbonPageCollection Pages { get; private set; }
        public RibbonPageCategoryCollection PageCategories { get; private set; }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        public RibbonStatusBar StatusBar { get; set; }

        public RibbonPage SelectedPage
        {
            get { return tabs.SelectedTab as RibbonPage; }
            set { if (value != null && tabs.TabPages.Contains(value)) tabs.SelectedTab = value; }
        }

        /// <summary>Minimized shows only the page tabs.</summary>
        public bool Minimized
        {
            get { return minimized; }
            set
            {
                if (minimized == value) return;
                minimized = value;
                Height = value ? tabs.ItemSize.Height + 6 + (toolbarStrip.Visible ? toolbarStrip.Height : 0) : ExpandedHeight;
                if (MinimizedChanged != null) MinimizedChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler MinimizedChanged;

        public void BeginInit() { initializing = true; }
        public void EndInit()
        {
            initializing = false;
            foreach (RibbonPage page in Pages.Concat(PageCategories.SelectMany(c => c.Pages)))
                foreach (RibbonPageGroup group in page.Groups)
                    foreach (BarItemLink link in group.ItemLinks)
                        if (link.Item.Manager == null) Items.Add(link.Item);
            Manager.Build();
            Rebuild();
        }

        /// <summary>Shows a tab for each visible page, keeping the selected one.</summary>
        internal void Rebuild()
        {
            if (initializing) return;
            var shown = Pages.Where(p => p.Visible).ToList();
            foreach (RibbonPageCategory category in PageCategories)
                if (category.Visible) shown.AddRange(category.Pages.Where(p => p.Visible));
            if (shown.SequenceEqual(tabs.TabPages.Cast<RibbonPage>())) return;
            TabPages.Set(tabs, shown.Cast<TabPage>().ToList());
        }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(RibbonPage[] pages) { foreach (RibbonPage p in pages) Add(p); }
        protected override void InsertItem(int index, RibbonPage page) { base.InsertItem(index, page); page.Owner = this; Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
        internal virtual void Changed() { if (ribbon != null) ribbon.Rebuild(); }
    }

    /// <summary>A ribbon tab: its groups stand side by side, scrolled when they are wider than the page.</summary>
    public class RibbonPage : TabPage
    {
        readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
        bool visible = true;
        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection(panel);
            Controls.Add(panel);
            panel.Resize += delegate { foreach (Control group in panel.Controls) group.Height = panel.ClientSize.Height - 2 - SystemInformation.HorizontalScrollBarHeight; };
        }
        public RibbonPage(string text) : this() { Text = text; }
        internal RibbonPageCollection Owner { get; set; }
        public RibbonPageGroupCollection Groups { get; private set; }
        public new bool Visible { get { return visible; } set { visible = value; if (Owner != null) Owner.Changed(); } }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        readonly Control panel;
        internal RibbonPageGroupCollection(Control panel) { this.panel = panel; }
        public void AddRange(RibbonPageGroup[] groups) { foreach (RibbonPageGroup g in groups) Add(g); }
        protected override void InsertItem(int index, RibbonPageGroup group)
        {
            base.InsertItem(index, group);
            group.Height = panel.ClientSize.Height - 2 - SystemInformation.HorizontalScrollBarHeight;
            panel.Controls.Add(group);
            panel.Controls.SetChildIndex(group, index);
        }
        protected override void RemoveItem(int index) { panel.Controls.Remove(this[index]); base.RemoveItem(index); }
        protected override void ClearItems() { foreach (RibbonPageGroup g in this) panel.Controls.Remove(g); base.ClearItems(); }
    }

    public class RibbonPageGroupItemLinkCollection : BarItemLinkCollection
    {
        internal RibbonPageGroupItemLinkCollection(ToolStrip strip) : base(strip, true) { }
    }

    /// <summary>A captioned box of large item buttons; it takes the width its buttons need.</summary>
    public class RibbonPageGroup : GroupBox
    {
        readonly ToolStrip strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill, CanOverflow = false, BackColor = Color.Transparent };
        bool visible = true;
        public RibbonPageGroup()
        {
            Height = 90;
            Margin = new Padding(2, 0, 2, 0);
            ItemLinks = new RibbonPageGroupItemLinkCollection(strip);
            strip.LayoutCompleted += delegate
            {
                int width = Math.Max(40, strip.PreferredSize.Width + Padding.Horizontal + 8);
                if (Width != width) Width = width;
            };
            // Mono leaves a strip's layout as it was while its page was hidden
            strip.VisibleChanged += delegate { if (strip.Visible) strip.PerformLayout(); };
            strip.MouseUp += (s, e) =>
            {
                Control ribbon = Parent;
                while (ribbon != null && !(ribbon is RibbonControl)) ribbon = ribbon.Parent;
                if (ribbon != null) ((RibbonControl)ribbon).ShowMenu(strip, e, ItemLinks);
            };
            Controls.Add(strip);
        }
        public RibbonPageGroup(string text) : this() { Text = text; }
        public RibbonPageGroupItemLinkCollection ItemLinks { get; private set; }
        public new bool Visible { get { return visible; } set { visible = value; base.Visible = value; } }
    }

    /// <summary>A set of pages that show together, after the ribbon's own pages, while Visible.</summary>
    public class RibbonPageCategory : Component
    {
        bool visible = true;
        public RibbonPageCategory() { Pages = new CategoryPageCollection(this); }
        public RibbonPageCategory(string text, Color color) : this() { Text = text; Color = color; }
        public string Name { get; set; }
        public string Text { get; set; }
        public Color Color { get; set; }
        public RibbonPageCollection Pages { get; private set; }
        internal RibbonControl Ribbon { get; set; }
        public bool Visible { get { return visible; } set { visible = value; if (Ribbon != null) Ribbon.Rebuild(); } }

        class CategoryPageCollection : RibbonPageCollection
        {
            readonly RibbonPageCategory category;
            public CategoryPageCollection(RibbonPageCategory category) : base(null) { this.category = category; }
            internal override void Changed() { if (category.Ribbon != null) category.Ribbon.Rebuild(); }
        }
    }

    public class RibbonPageCategoryCollection : Collection<RibbonPageCategory>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCategoryCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(RibbonPageCategory[] categories) { foreach (RibbonPageCategory c in categories) Add(c); }
        protected override void InsertItem(int index, RibbonPageCategory category) { base.InsertItem(index, category); category.Ribbon = ribbon; ribbon.Rebuild(); }
        protected override void RemoveItem(int index) { this[index].Ribbon = null; base.RemoveItem(index); ribbon.Rebuild(); }
    }

    /// <summary>The strip at the bottom of a ribbon form, showing item links.</summary>
    public class RibbonStatusBar : ToolStrip
    {
        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            GripStyle = ToolStripGripStyle.Hidden;
            ItemLinks = new BarItemLinkCollection(this, false);
        }
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
    }

    /// <summary>The menu under the ribbon's application button.</summary>
    public class ApplicationMenu : PopupMenu
    {
        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) : base(container) { }
    }

    /// <summary>A form whose Ribbon is the RibbonControl placed on it.</summary>
    public class RibbonForm : XtraForm
    {
        RibbonControl ribbon;
        public RibbonControl Ribbon
        {
            get { return ribbon ?? Controls.OfType<RibbonControl>().FirstOrDefault(); }
            set { ribbon = value; }
        }
        public RibbonStatusBar StatusBar { get; set; }
    }
}
