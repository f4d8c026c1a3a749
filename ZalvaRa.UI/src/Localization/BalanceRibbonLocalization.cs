/*
 * Switches the user interface language while the program runs. The thread's UI culture is set
 * first, and then resource strings from a ComponentResourceManager are applied again to a ribbon
 * form's control tree, a subscriber form, the ribbon's pages, groups and items, and the dock panel
 * captions. The culture must come first, because GetString and ApplyResources called without a
 * culture look up the thread's current UI culture. The file also keeps one shared Russian and one
 * shared Ukrainian bar localizer. A list of localizable controls can be emptied by telling each
 * control the new culture.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars;
using ZalvaRa.UI.Forms;
using DevExpress.XtraBars.Ribbon;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Controls;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using System.Threading;

namespace ZalvaRa.UI.Localization
{
    internal static class BalanceRibbonLocalization
    {
        /// <summary>
        /// Both instances are created once, when the type is first used, and each getter returns
        /// the same object on every call.
        /// </summary>
        private static BarLocalizer _russian = new RussianBarLocalizer();
        private static BarLocalizer _ukrainian = new UkrainianBarLocalizer();

        public static BarLocalizer RussianRibbonLocalizer()
        {
            return _russian;
        }

        public static BarLocalizer UkrainianRibbonLocalizer()
        {
            return _ukrainian;
        }
    }



    internal static class RTLanguareSwitcher
    {
        /// <summary>
        /// The culture is set before any lookup, so that every string below comes from the new
        /// culture. Layout is held back from SuspendLayout until ResumeLayout(true), which then
        /// performs the pending layout.
        /// </summary>
        public static void SwitchLanguageInForm(RibbonForm x, SubscribersManagementForm y, DockManager dockManager, RibbonControl ribbonControl, string culture, ComponentResourceManager resourceManager)
        {
            x.SuspendLayout();
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);
            x.Text = resourceManager.GetString("AppTitle");

            // This walk skips dock panels and their children; their captions come from the dock
            // manager step below.
            ProcessContainer(x.Controls, resourceManager);

            // y may be null; that overload then returns without doing anything.
            SwitchLanguageInForm(y, resourceManager);
            SwitchLanguageInForm(ribbonControl, resourceManager);
            SwitchLanguageInForm(dockManager, resourceManager);

            x.ResumeLayout(true);
        }




        /// <summary>
        /// The culture argument is ignored, so captions are looked up in whatever UI culture the
        /// thread already has.
        /// </summary>
        public static void SwitchLanguageInForm(DockManager x, string culture, ComponentResourceManager resourceManager)
        {
            SwitchLanguageInForm(x, resourceManager);
        }

        /// <summary>
        /// A null form returns before the culture changes. Only the form's direct child controls
        /// are localized again, not the controls nested inside them.
        /// </summary>
        public static void SwitchLanguageInForm(XtraForm x, string culture, ComponentResourceManager resourceManager)
        {
            if (x == null) return;

            x.SuspendLayout();
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culture);
            x.Text = resourceManager.GetString("AppTitle");

            foreach (Control control in x.Controls)
            {
                resourceManager.ApplyResources(control, control.Name);
            }

            x.ResumeLayout(true);
        }

        /// <summary>
        /// Each pass calls OnCultureChanged on the first item and then removes it, so the caller's
        /// list is empty on return. If a call throws, the failing control stays at index 0 and the
        /// controls after it are not notified.
        /// </summary>
        public static void SwitchLangaageInControls(List<ILocalizableControl> controlsCollection, string culture)
        {
            while (controlsCollection.Count != 0)
            {
                controlsCollection[0].OnCultureChanged(culture);
                controlsCollection.RemoveAt(0);
            }
        }

        #region Archive

        /// <summary>
        /// Each caption is read from the key "&lt;Name&gt;.Text", so a panel named panelA reads
        /// "panelA.Text". ResourceManager.GetString returns null for a key it does not find.
        /// </summary>
        private static void SwitchLanguageInForm(DockManager x, ComponentResourceManager localizer)
        {
            foreach (DockPanel dockPanel in x.Panels)
            {
                dockPanel.Text = localizer.GetString(dockPanel.Name + ".Text");
            }
        }



        /// <summary>
        /// Walks the control tree depth first, applying resources to each control under its Name
        /// before its children. A DockPanel and its whole subtree are skipped.
        /// </summary>
        public static void ProcessContainer(Control.ControlCollection container, ComponentResourceManager localizer)
        {
            foreach (Control component in container)
            {
                DockPanel dockPanel = component as DockPanel;
                if (null == dockPanel)
                {
                    localizer.ApplyResources(component, component.Name);
                    ProcessContainer(component.Controls, localizer);
                }
            }
        }

        /// <summary>
        /// Pages and groups take their text from "&lt;Name&gt;.Text". Each bar item is localized
        /// through its link, so an item linked in two groups has its resources applied twice.
        /// </summary>
        private static void SwitchLanguageInForm(RibbonPageCollection pages, ComponentResourceManager localizer)
        {
            foreach (RibbonPage pivotPage in pages)
            {
                pivotPage.Text = localizer.GetString(pivotPage.Name + ".Text");

                foreach (RibbonPageGroup group in pivotPage.Groups)
                {
                    group.Text = localizer.GetString(group.Name + ".Text");
                    foreach (BarItemLink itemLink in group.ItemLinks)
                    {
                        localizer.ApplyResources(itemLink.Item, itemLink.Item.Name);
                    }
                }
            }
        }


        /// <summary>
        /// The ribbon control gets its own resources first. Then the pages of every page category
        /// are localized, and after them the ribbon's Pages collection.
        /// </summary>
        private static void SwitchLanguageInForm(RibbonControl ribbonControl, ComponentResourceManager localizer)
        {
            localizer.ApplyResources(ribbonControl, ribbonControl.Name);

            foreach (RibbonPageCategory pageCategory in ribbonControl.PageCategories)
            {
                SwitchLanguageInForm(pageCategory.Pages, localizer);
            }

            SwitchLanguageInForm(ribbonControl.Pages, localizer);
        }

        /// <summary>
        /// Applies resources to the item, then recurses into drop-down children that are
        /// ToolStripMenuItem. Other item types, and anything beneath them, are left unchanged.
        /// </summary>
        private static void SwitchLanguageInForm(ToolStripMenuItem contextMenuItem, ComponentResourceManager localizer)
        {
            localizer.ApplyResources(contextMenuItem, contextMenuItem.Name);

            foreach (ToolStripItem menuItem in contextMenuItem.DropDownItems)
            {
                ToolStripMenuItem subMenuItem = menuItem as ToolStripMenuItem;

                if (subMenuItem != null) SwitchLanguageInForm(subMenuItem, localizer);
            }
        }

        /// <summary>
        /// Only the form's direct child controls are localized; nested controls keep their current
        /// text.
        /// </summary>
        private static void SwitchLanguageInForm(SubscribersManagementForm x, ComponentResourceManager localizer)
        {
            if (x == null) return;

            foreach (Control control in x.Controls)
            {
                localizer.ApplyResources(control, control.Name);
            }
        }

        #endregion
    }
}
