// Stand-in for the DevExpress library (not available here), written from the program's calls:
// toolbars. A BarManager puts each Bar, a WinForms ToolStrip of the bar's links, into the
// BarDockControl on the edge the bar docks to; the dock controls are panels at the form's edges.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom }
    public enum BarCanDockStyle { All, Bottom }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A toolbar: a ToolStrip holding the links of LinksPersistInfo.</summary>
    public class Bar : Component
    {
        internal readonly ToolStrip Strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Top };
        public Bar()
        {
            OptionsBar = new BarOptions();
            LinksPersistInfo = new LinksInfo();
            ItemLinks = new BarItemLinkCollection(Strip, false);
            Strip.Tag = this;
        }
        public string BarName { get; set; }
        public string Text { get { return Strip.Text; } set { Strip.Text = value; } }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; private set; }
        public LinksInfo LinksPersistInfo { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public BarManager Manager { get; internal set; }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; Strip.Visible = value; if (Strip.Parent is BarDockControl) ((BarDockControl)Strip.Parent).Fit(); }
        }
        bool visible = true;

        /// <summary>Makes the links listed by the designer and puts the strip on its edge.</summary>
        internal void Attach(BarManager manager)
        {
            Manager = manager;
            if (ItemLinks.Count == 0)
                foreach (LinkPersistInfo info in LinksPersistInfo) ItemLinks.Add(info.Item);
            bool vertical = DockStyle == BarDockStyle.Left || DockStyle == BarDockStyle.Right;
            Strip.LayoutStyle = OptionsBar.MultiLine && !vertical ? ToolStripLayoutStyle.Flow
                : vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            Strip.Dock = vertical ? System.Windows.Forms.DockStyle.Left : System.Windows.Forms.DockStyle.Top;
            BarDockControl dock = manager.DockControlFor(DockStyle);
            if (dock != null && Strip.Parent != dock) { dock.Controls.Add(Strip); dock.Fit(); }
        }
    }

    /// <summary>The panel on one edge of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { Size = Size.Empty; }
        public BarManager Manager { get; internal set; }

        internal void Fit()
        {
            int extent = 0;
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            foreach (Control c in Controls)
            {
                var bar = c.Tag as Bar;
                if (bar != null && !bar.Visible) continue;
                extent += vertical ? c.PreferredSize.Width : c.PreferredSize.Height;
            }
            if (vertical) Width = extent; else Height = extent;
        }
    }

    /// <summary>The four dock controls, taken in the designer's order: top, bottom, left, right.</summary>
    public class BarDockControls : Collection<BarDockControl>
    {
        static readonly DockStyle[] edges = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, BarDockControl item)
        {
            if (Count < edges.Length) item.Dock = edges[Count];
            item.Manager = manager;
            item.Fit();
            base.InsertItem(index, item);
        }
    }

    public class Bars : Collection<Bar>
    {
        public void AddRange(Bar[] bars) { foreach (Bar bar in bars) Add(bar); }
    }

    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (BarItem item in items) Add(item); }
        public BarItem this[string name] { get { foreach (BarItem i in this) if (i.Name == name) return i; return null; } }
        protected override void InsertItem(int index, BarItem item)
        {
            if (item.Manager == null) item.Manager = manager;
            base.InsertItem(index, item);
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        bool initializing;

        public BarManager()
        {
            Bars = new Bars();
            DockControls = new BarDockControls(this);
            Items = new BarItems(this);
        }
        public BarManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public Bars Bars { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public BarItems Items { get; private set; }
        public Control Form { get; set; }
        /// <summary>Images for the items' ImageIndex: an ImageCollection or an ImageList.</summary>
        public virtual object Images { get; set; }
        /// <summary>Images for the items' LargeImageIndex.</summary>
        public virtual object LargeImages { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Build(); }

        /// <summary>Shows the bars added so far; called when the designer's initialization ends.</summary>
        public void Build()
        {
            if (initializing) return;
            foreach (Bar bar in Bars) bar.Attach(this);
            foreach (BarItem item in Items) item.UpdateLinks();
        }

        internal BarDockControl DockControlFor(BarDockStyle style)
        {
            DockStyle edge = style == BarDockStyle.Bottom ? DockStyle.Bottom : style == BarDockStyle.Left ? DockStyle.Left
                : style == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
            foreach (BarDockControl dock in DockControls) if (dock.Dock == edge) return dock;
            return null;
        }

        /// <summary>Writes which bars show and where they dock.</summary>
        public virtual void SaveLayoutToXml(string path)
        {
            var root = new XElement("BarManager");
            foreach (Bar bar in Bars)
                root.Add(new XElement("Bar", new XAttribute("Name", bar.BarName ?? ""),
                    new XAttribute("Visible", bar.Visible), new XAttribute("DockStyle", bar.DockStyle)));
            root.Save(path);
        }

        /// <summary>Reads a layout written by SaveLayoutToXml; a missing file throws FileNotFoundException.</summary>
        public virtual void RestoreLayoutFromXml(string path)
        {
            XElement root = LayoutFile.Load(path);
            foreach (XElement e in root.Elements("Bar"))
                foreach (Bar bar in Bars)
                    if (bar.BarName == (string)e.Attribute("Name"))
                    {
                        bar.DockStyle = (BarDockStyle)Enum.Parse(typeof(BarDockStyle), (string)e.Attribute("DockStyle"));
                        bar.Visible = (bool)e.Attribute("Visible");
                        if (!initializing) bar.Attach(this);
                    }
        }
    }

    /// <summary>Brings a TabControl's pages to a given list without clearing it, moving focus out of
    /// pages that go first (WinForms on Mono fails when a focused page is removed).</summary>
    internal static class TabPages
    {
        public static void Set(TabControl tabs, IList<TabPage> pages)
        {
            Form form = tabs.FindForm();
            for (int i = tabs.TabPages.Count - 1; i >= 0; i--)
            {
                TabPage page = tabs.TabPages[i];
                if (pages.Contains(page)) continue;
                if (form != null && page.ContainsFocus) form.ActiveControl = null;
                tabs.TabPages.RemoveAt(i);
            }
            for (int i = 0; i < pages.Count; i++)
            {
                if (i < tabs.TabPages.Count && tabs.TabPages[i] == pages[i]) continue;
                if (tabs.TabPages.Contains(pages[i])) tabs.TabPages.Remove(pages[i]);
                tabs.TabPages.Insert(i, pages[i]);
            }
        }
    }

    internal static class LayoutFile
    {
        public static XElement Load(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("Layout file not found.", path);
            return XElement.Load(path);
        }
    }

    /// <summary>A context menu of item links.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        internal readonly ContextMenuStrip Menu = new ContextMenuStrip();
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(Menu, false); }
        public PopupMenu(IContainer container) : this() { if (container != null) container.Add(this); }
        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public void BeginInit() { }
        public void EndInit() { }
        protected override void Dispose(bool disposing) { if (disposing) Menu.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>Holds controls that a bar item shows in its drop-down.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        public PopupControlContainer() { Visible = false; }
        public void BeginInit() { }
        public void EndInit() { }
        public BarManager Manager { get; set; }
        public Ribbon.RibbonControl Ribbon { get; set; }
    }

    /// <summary>Shared look settings of bars and dock panels; the stand-in draws all alike.</summary>
    public class BarAndDockingController : Component
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { if (container != null) container.Add(this); }
    }
}
