// Stand-in for the DevExpress library (not available here), written from the program's calls:
// dock panels. A DockPanel is a WinForms panel docked at an edge of its form, with a caption bar
// and a close button over its content (a ControlContainer). A panel whose Tabbed is set shows its
// child panels as tabs, ActiveChild being the tab in front. The DockManager lists the panels,
// activates one, and saves and restores which show and how large they are.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// This stub has only Visible and Hidden; DevExpress's DockVisibility also has AutoHide, which
    /// keeps a panel collapsed at the form's edge until it is pointed at.
    /// </summary>
    public enum DockVisibility { Visible, Hidden }
    public enum TabsPosition { Bottom, Top, Left, Right }

    /// <summary>
    /// This stub's collection is a writable List, so Add and Remove work on it directly;
    /// DevExpress's collection of this name offers no public Add or Remove.
    /// </summary>
    public class ReadOnlyPanelCollection : List<DockPanel>
    {
        public ReadOnlyPanelCollection() { }
        internal ReadOnlyPanelCollection(IEnumerable<DockPanel> panels) : base(panels) { }
        public DockPanel this[string name] { get { return Find(p => p.Name == name); } }
    }

    /// <summary>The content area of a dock panel.</summary>
    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    public class DockPanel : Panel
    {
        readonly Panel header = new Panel { Dock = DockStyle.Top, Height = 22, BackColor = SystemColors.ActiveCaption };
        readonly Label caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
        readonly List<DockPanel> children = new List<DockPanel>();
        DockVisibility visibility;
        bool tabbed, arranging;
        TabsPosition tabsPosition;
        TabPage tabPage;

        public DockPanel()
        {
            LookAndFeel = new UserLookAndFeel();
            var close = new Button { Dock = DockStyle.Right, Width = 22, Text = "×", TabStop = false, BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
            close.Click += delegate { Close(); };
            header.Controls.Add(caption);
            header.Controls.Add(close);
            Controls.Add(header);
            tabs.SelectedIndexChanged += delegate { if (!arranging && tabs.SelectedTab != null) ShowCaption(); };
        }

        public DockManager Manager { get; internal set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public ControlContainer ControlContainer { get { return Controls.OfType<ControlContainer>().FirstOrDefault(); } }
        /// <summary>The panel holding this one as a tab or part, or null for a root panel.</summary>
        public DockPanel ParentPanel { get; private set; }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                base.Visible = value != DockVisibility.Hidden;
                if (ParentPanel != null && ParentPanel.Tabbed) ParentPanel.Arrange();
            }
        }

        public void Close() { Visibility = DockVisibility.Hidden; }
        public new void Show() { Visibility = DockVisibility.Visible; if (ParentPanel != null) { ParentPanel.Show(); ParentPanel.ActiveChild = this; } }

        /// <summary>Shows child panels as tabs instead of side by side.</summary>
        public bool Tabbed { get { return tabbed; } set { tabbed = value; Arrange(); } }

        public TabsPosition TabsPosition
        {
            get { return tabsPosition; }
            set
            {
                tabsPosition = value;
                tabs.Alignment = value == TabsPosition.Top ? TabAlignment.Top : value == TabsPosition.Left ? TabAlignment.Left
                    : value == TabsPosition.Right ? TabAlignment.Right : TabAlignment.Bottom;
            }
        }

        public DockPanel ActiveChild
        {
            get { return tabbed && tabs.SelectedTab != null ? (DockPanel)tabs.SelectedTab.Tag : null; }
            set
            {
                if (value == null) return;
                foreach (TabPage page in tabs.TabPages) if (page.Tag == value) tabs.SelectedTab = page;
            }
        }

        public ReadOnlyPanelCollection ChildPanels { get { return new ReadOnlyPanelCollection(children); } }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); ShowCaption(); }

        void ShowCaption()
        {
            DockPanel active = ActiveChild;
            caption.Text = active != null ? active.Text : Text;
            if (ParentPanel == null) return;
            foreach (TabPage page in ParentPanel.tabs.TabPages) if (page.Tag == this) page.Text = Text;
            if (ParentPanel.ActiveChild == this) ParentPanel.caption.Text = Text;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var child = e.Control as DockPanel;
            if (child != null && !arranging && !children.Contains(child)) { children.Add(child); child.ParentPanel = this; Arrange(); }
            header.SendToBack();
        }

        /// <summary>Puts the child panels in tabs or back side by side, as Tabbed says.</summary>
        internal void Arrange()
        {
            if (arranging) return;
            arranging = true;
            try
            {
                DockPanel active = ActiveChild;
                var pages = new List<TabPage>();
                foreach (DockPanel child in children)
                {
                    child.header.Visible = !tabbed;
                    if (tabbed)
                    {
                        if (child.tabPage == null) child.tabPage = new TabPage { Tag = child };
                        child.tabPage.Text = child.Text;
                        if (child.Parent != child.tabPage) { child.Dock = DockStyle.Fill; child.tabPage.Controls.Add(child); }
                        if (child.visibility != DockVisibility.Hidden) pages.Add(child.tabPage);
                    }
                    else if (child.Parent != this) Controls.Add(child);
                }
                XtraBars.TabPages.Set(tabs, pages);
                if (tabbed && !Controls.Contains(tabs)) { Controls.Add(tabs); tabs.BringToFront(); }
                if (!tabbed && Controls.Contains(tabs)) Controls.Remove(tabs);
                if (active != null) ActiveChild = active;
                header.SendToBack();
            }
            finally { arranging = false; }
            caption.Text = ActiveChild != null ? ActiveChild.Text : Text;
        }
    }

    public class DockManager : Component, ISupportInitialize
    {
        DockPanel activePanel;

        public DockManager() { RootPanels = new ReadOnlyPanelCollection(); }
        public DockManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public ContainerControl Form { get; set; }
        public ReadOnlyPanelCollection RootPanels { get; private set; }

        /// <summary>Every panel: the root panels and the panels inside them.</summary>
        public ReadOnlyPanelCollection Panels
        {
            get
            {
                var all = new ReadOnlyPanelCollection();
                foreach (DockPanel root in RootPanels) Collect(root, all);
                return all;
            }
        }

        static void Collect(DockPanel panel, List<DockPanel> into)
        {
            into.Add(panel);
            foreach (DockPanel child in panel.ChildPanels) Collect(child, into);
        }

        /// <summary>Setting it shows the panel, brings its tab to the front and focuses it.</summary>
        public DockPanel ActivePanel
        {
            get { return activePanel; }
            set
            {
                activePanel = value;
                if (value == null) return;
                value.Show();
                value.Focus();
            }
        }

        public void BeginInit() { }
        public void EndInit() { foreach (DockPanel p in Panels) p.Manager = this; }

        /// <summary>Writes each panel's visibility and size.</summary>
        public void SaveLayoutToXml(string path)
        {
            new XElement("DockManager", Panels.Select(p => new XElement("Panel",
                new XAttribute("Name", p.Name ?? ""), new XAttribute("Visibility", p.Visibility),
                new XAttribute("Width", p.Width), new XAttribute("Height", p.Height)))).Save(path);
        }

        /// <summary>Reads a layout written by SaveLayoutToXml; a missing file throws FileNotFoundException.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            XElement root = LayoutFile.Load(path);
            ReadOnlyPanelCollection panels = Panels;
            foreach (XElement e in root.Elements("Panel"))
            {
                DockPanel panel = panels[(string)e.Attribute("Name")];
                if (panel == null) continue;
                // This stub sets only a panel's size and visibility, and a panel docked with Fill
                // keeps its size; a DevExpress layout file also restores where each panel is
                // docked or floating.
                if (panel.Dock != DockStyle.Fill) panel.Size = new Size((int)e.Attribute("Width"), (int)e.Attribute("Height"));
                panel.Visibility = (DockVisibility)Enum.Parse(typeof(DockVisibility), (string)e.Attribute("Visibility"));
            }
        }
    }
}
