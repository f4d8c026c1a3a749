// Stand-in for the DevExpress library (not available here), written from the program's calls:
// tab control and pages; a page with PageVisible false leaves the tabs and comes back in its place.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        internal readonly List<XtraTabPage> AllPages = new List<XtraTabPage>();
        public XtraTabPage SelectedTabPage { get { return SelectedTab as XtraTabPage; } set { SelectedTab = value; } }
        public int SelectedTabPageIndex { get { return SelectedIndex; } set { SelectedIndex = value; } }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var page = e.Control as XtraTabPage;
            if (page != null && !AllPages.Contains(page)) { AllPages.Add(page); page.Owner = this; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        internal XtraTabControl Owner;
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (value == pageVisible) return;
                pageVisible = value;
                if (Owner == null) return;
                if (!value) { Owner.TabPages.Remove(this); return; }
                int at = 0;
                foreach (var p in Owner.AllPages) { if (p == this) break; if (p.pageVisible) at++; }
                Owner.TabPages.Insert(at, this);
            }
        }
    }
}
