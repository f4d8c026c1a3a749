/*
 * Replaces the ribbon bar texts for five ribbon toolbar string ids with fixed strings. Every other
 * id falls back to the base localizer.
 */
using DevExpress.XtraBars.Localization;

namespace ZalvaRa.UI.Localization
{
    public class RussianBarLocalizer : BarLocalizer
    {
        public RussianBarLocalizer()
        {
        }

        /// <summary>
        /// The same literal is returned for each listed id on every call. For example,
        /// RibbonToolbarAdd gives back its own id name as text.
        /// </summary>
        public override string GetLocalizedString(BarString id)
        {
            switch (id)
            {
                case BarString.RibbonToolbarAbove:
                    return "блиииин вернуть на руский";
                case BarString.RibbonToolbarBelow:
                    return "АППенд";
                case BarString.RibbonToolbarMinimizeRibbon:
                    return "Бар Менеджер";
                case BarString.RibbonToolbarAdd:
                    return "RibbonToolbarAdd";
                case BarString.RibbonToolbarRemove:
                    return "RibbonToolbarRemove";
                default:
                    return base.GetLocalizedString(id);
            }
        }
    }
}
