// Stand-in for the DevExpress library (not available here), written from the program's calls:
// tabbed MDI. The manager puts a tab strip at the top of its MDI parent with one tab per MDI
// child (shown maximized); Pages follow the children as they open and close, SelectedPage is the
// page of the active child, and choosing a tab or setting SelectedPage activates its child.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTabbedMdi
{
    public class XtraMdiTabPage
    {
        internal readonly TabPage Tab = new TabPage();
        internal XtraMdiTabPage(Form child) { MdiChild = child; Tab.Tag = this; Tab.Text = child.Text; ShowCloseButton = DefaultBoolean.Default; }
        public Form MdiChild { get; private set; }
        public string Text { get { return Tab.Text; } set { Tab.Text = value; } }
        public int ImageIndex { get { return Tab.ImageIndex; } set { Tab.ImageIndex = value; } }
        /// <summary>False keeps the page's child from being closed by the strip's close button.</summary>
        public DefaultBoolean ShowCloseButton { get; set; }
    }

    public class XtraMdiTabPageCollection : Collection<XtraMdiTabPage>
    {
        internal XtraMdiTabPageCollection() { }
        public XtraMdiTabPage this[Form child] { get { foreach (XtraMdiTabPage p in this) if (p.MdiChild == child) return p; return null; } }
    }

    public class MdiTabPageEventArgs : EventArgs
    {
        public MdiTabPageEventArgs(XtraMdiTabPage page) { Page = page; }
        public XtraMdiTabPage Page { get; private set; }
    }

    public delegate void MdiTabPageEventHandler(object sender, MdiTabPageEventArgs e);

    public class XtraTabbedMdiManager : Component, ISupportInitialize
    {
        readonly Panel strip = new Panel { Dock = DockStyle.Top, Height = 24 };
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        Form mdiParent;
        bool syncing;

        public XtraTabbedMdiManager()
        {
            Pages = new XtraMdiTabPageCollection();
            var close = new Button { Dock = DockStyle.Right, Width = 22, Text = "×", TabStop = false };
            close.Click += delegate
            {
                XtraMdiTabPage page = SelectedPage;
                if (page != null && page.ShowCloseButton != DefaultBoolean.False) page.MdiChild.Close();
            };
            strip.Controls.Add(tabs);
            strip.Controls.Add(close);
            strip.Visible = false;
            tabs.SelectedIndexChanged += delegate
            {
                if (syncing || tabs.SelectedTab == null) return;
                ((XtraMdiTabPage)tabs.SelectedTab.Tag).MdiChild.Activate();
            };
        }
        public XtraTabbedMdiManager(IContainer container) : this() { if (container != null) container.Add(this); }

        public XtraMdiTabPageCollection Pages { get; private set; }
        /// <summary>Images for the pages' ImageIndex.</summary>
        public ImageList Images { get { return tabs.ImageList; } set { tabs.ImageList = value; } }

        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                if (mdiParent != null) { mdiParent.MdiChildActivate -= OnMdiChildActivate; mdiParent.Controls.Remove(strip); }
                mdiParent = value;
                if (value == null) return;
                value.MdiChildActivate += OnMdiChildActivate;
                // A child gets its page when it is added, even before it is first activated.
                foreach (MdiClient client in value.Controls.OfType<MdiClient>())
                    client.ControlAdded += delegate { Sync(); };
                value.Controls.Add(strip);
                strip.BringToFront();
                Sync();
            }
        }

        public XtraMdiTabPage SelectedPage
        {
            get { return mdiParent == null || mdiParent.ActiveMdiChild == null ? null : Pages[mdiParent.ActiveMdiChild]; }
            set { if (value != null) value.MdiChild.Activate(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        public event MdiTabPageEventHandler PageRemoved;

        void OnMdiChildActivate(object sender, EventArgs e) { Sync(); }

        /// <summary>Adds pages for new children and brings the active child's tab to the front.</summary>
        void Sync()
        {
            syncing = true;
            try
            {
                foreach (Form child in mdiParent.MdiChildren)
                    if (Pages[child] == null && !child.IsDisposed) Add(child);
                XtraMdiTabPage selected = SelectedPage;
                if (selected != null) tabs.SelectedTab = selected.Tab;
            }
            finally { syncing = false; }
        }

        void Add(Form child)
        {
            var page = new XtraMdiTabPage(child);
            Pages.Add(page);
            tabs.TabPages.Add(page.Tab);
            strip.Visible = true;
            child.WindowState = FormWindowState.Maximized;
            child.TextChanged += delegate { page.Text = child.Text; };
            child.FormClosed += delegate { Remove(page); };
        }

        void Remove(XtraMdiTabPage page)
        {
            if (!Pages.Remove(page)) return;
            syncing = true;
            try { tabs.TabPages.Remove(page.Tab); }
            finally { syncing = false; }
            strip.Visible = Pages.Count > 0;
            if (PageRemoved != null) PageRemoved(this, new MdiTabPageEventArgs(page));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { MdiParent = null; strip.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
