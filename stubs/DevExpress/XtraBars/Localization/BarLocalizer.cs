// Stand-in for the DevExpress library (not available here), written from the program's calls:
// the bars' localizer. The ribbon's context menu takes its texts from BarLocalizer.Active.
namespace DevExpress.XtraBars.Localization
{
    public enum BarString { RibbonToolbarAbove, RibbonToolbarAdd, RibbonToolbarBelow, RibbonToolbarMinimizeRibbon, RibbonToolbarRemove }

    /// <summary>Texts of the bars. Subclasses override GetLocalizedString; Active is the one in use.
    /// The base answers with the id's name, having no texts of its own.</summary>
    public class BarLocalizer
    {
        static BarLocalizer active;
        public static BarLocalizer Active { get { return active ?? (active = new BarLocalizer()); } set { active = value; } }
        public virtual string Language { get { return ""; } }
        public virtual string GetLocalizedString(BarString id) { return id.ToString(); }
    }
}
