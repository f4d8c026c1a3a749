// Stand-in for the DevExpress library (not available here), written from the program's calls:
// the grid's localizer.
namespace DevExpress.XtraGrid.Localization
{
    public enum GridStringId
    {
        CardViewNewCard, ColumnViewExceptionMessage, CustomizationCaption, CustomizationFormColumnHint, FileIsNotFoundError,
        FilterBuilderApplyButton, FilterBuilderCancelButton, FilterBuilderCaption, FilterBuilderOkButton, FilterPanelCustomizeButton,
        GridGroupPanelText, GridNewRowText, MenuColumnBestFit, MenuColumnBestFitAllColumns, MenuColumnClearFilter, MenuColumnClearSorting,
        MenuColumnColumnCustomization, MenuColumnFilter, MenuColumnFilterEditor, MenuColumnGroup, MenuColumnGroupBox,
        MenuColumnSortAscending, MenuColumnSortDescending, MenuColumnUnGroup, MenuGroupPanelClearGrouping, MenuGroupPanelFullCollapse,
        MenuGroupPanelFullExpand, PopupFilterAll, PopupFilterBlanks, PopupFilterCustom, PopupFilterNonBlanks, WindowErrorCaption
    }

    /// <summary>Texts of the grid. Subclasses override GetLocalizedString; Active is the one in use.
    /// The base answers with the id's name, having no texts of its own.</summary>
    public class GridLocalizer
    {
        static GridLocalizer active;
        public static GridLocalizer Active { get { return active ?? (active = new GridLocalizer()); } set { active = value; } }
        public virtual string Language { get { return ""; } }
        public virtual string GetLocalizedString(GridStringId id) { return id.ToString(); }
    }
}
