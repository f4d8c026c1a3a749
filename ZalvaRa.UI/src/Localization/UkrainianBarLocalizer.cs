/*
 * Replaces the ribbon bar texts for five ribbon toolbar string ids with fixed strings. Every other
 * id falls back to the base localizer.
 */
using DevExpress.XtraBars.Localization;

namespace ZalvaRa.UI.Localization
{
    public class UkrainianBarLocalizer : BarLocalizer
    {
        public UkrainianBarLocalizer()
        {
        }

        /// <summary>
        /// The same literal is returned for each listed id on every call. For example,
        /// RibbonToolbarRemove gives back a prefix followed by its own id name.
        /// </summary>
        public override string GetLocalizedString(BarString id)
        {
            switch (id)
            {
                case BarString.RibbonToolbarAbove:
                    return "укр КЛосе";
                case BarString.RibbonToolbarBelow:
                    return "укр АППенд";
                case BarString.RibbonToolbarMinimizeRibbon:
                    return "укр Бар Менеджер";
                case BarString.RibbonToolbarAdd:
                    return "укр RibbonToolbarAdd";
                case BarString.RibbonToolbarRemove:
                    return "укр RibbonToolbarRemove";
                default:
                    return base.GetLocalizedString(id);
            }
        }
    }
}
