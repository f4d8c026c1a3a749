/*
 * Supplies Ukrainian text for the DevExpress XtraGrid control by deriving from GridLocalizer and
 * overriding Language and GetLocalizedString. A single switch maps GridStringId values to fixed
 * strings, and identifiers without a case fall through to the base GridLocalizer. It covers the
 * same identifiers as RussianGridLocalizer plus FilterPanelCustomizeButton and GridNewRowText.
 * Those two get Ukrainian text here, while the Russian localizer leaves them to the base class. No
 * state is kept, so calls are independent of each other.
 */
using DevExpress.XtraGrid.Localization;

namespace ZalvaRa.CommonUI.Localization
{
  /// <summary>
  /// Represents ukrainian localization for XtraGrid control.
  /// </summary>
  public class UkrainianGridLocalizer : GridLocalizer
  {
    /// <summary>
    /// Gets localizer language culture.
    /// </summary>
    public override string Language
    {
      // Returns the same display name as UkrainianEditorsLocalizer.Language, so the grid and
      // editor localizers report one language.
      get { return "Українська"; }
    }

    /// <summary>
    /// Gets localized string by name.
    /// </summary>
    /// <param name="id">String name.</param>
    /// <returns>Localized string.</returns>
    public override string GetLocalizedString(GridStringId id)
    {
      // Cases return directly with no fall-through; to translate another grid string, add a case
      // with its own return ahead of default.
      switch (id)
      {
        case GridStringId.CardViewNewCard:
          return "Нова картка";
        case GridStringId.ColumnViewExceptionMessage:
          return "Чи бажаете корегувати поле?";
        case GridStringId.CustomizationCaption:
          return "Налаштування";
        case GridStringId.CustomizationFormColumnHint:
          return "Перетягніть колонки сюди, щоб налаштувати ix розміщення";
        case GridStringId.FileIsNotFoundError:
          return "Файл не знайдено";
        case GridStringId.FilterBuilderApplyButton:
          return "Застосувати";
        case GridStringId.FilterBuilderCancelButton:
          return "Відмінити";
        case GridStringId.FilterBuilderCaption:
          return "Редактор фільтрів";
        case GridStringId.FilterBuilderOkButton:
          return "Ок";
        // Handled here but not in RussianGridLocalizer, which passes this identifier to the base
        // class.
        case GridStringId.FilterPanelCustomizeButton:
          return "Налаштувати";
        case GridStringId.GridGroupPanelText:
          return "Перетягніть колонку сюди щоб згрупувати";
        // Another identifier with no case in RussianGridLocalizer, so the Russian grid shows base
        // text for it.
        case GridStringId.GridNewRowText:
          return "Нова строка";
        case GridStringId.MenuColumnBestFit:
          return "Найкращий розмір";
        case GridStringId.MenuColumnBestFitAllColumns:
          return "Накращий розмір для усіх колонок";
        case GridStringId.MenuColumnClearFilter:
          return "Відмінити фільтр";
        case GridStringId.MenuColumnClearSorting:
          return "Відмінити сортування";
        case GridStringId.MenuColumnColumnCustomization:
          return "Обрати колонки";
        case GridStringId.MenuColumnFilter:
          return "Фільтр";
        // Same text as the FilterBuilderCaption case above; keep the two matching when editing
        // either.
        case GridStringId.MenuColumnFilterEditor:
          return "Редактор фільтрів";
        case GridStringId.MenuColumnGroup:
          return "Згрупувати";
        case GridStringId.MenuColumnGroupBox:
          return "Показати групи";
        case GridStringId.MenuColumnSortAscending:
          return "Сортувати за алфавитом";
        case GridStringId.MenuColumnSortDescending:
          return "Сортувати зворотньо";
        case GridStringId.MenuColumnUnGroup:
          return "Разгрупувати";
        case GridStringId.MenuGroupPanelClearGrouping:
          return "Відмінити групування";
        case GridStringId.MenuGroupPanelFullCollapse:
          return "Згорнути все";
        case GridStringId.MenuGroupPanelFullExpand:
          return "Разгорнути все";
        case GridStringId.PopupFilterAll:
          return "(усі)";
        case GridStringId.PopupFilterBlanks:
          return "(порожні)";
        case GridStringId.PopupFilterCustom:
          return "(спеціальні)";
        case GridStringId.PopupFilterNonBlanks:
          return "(не порожні)";
        case GridStringId.WindowErrorCaption:
          return "Помилка";
        // Unmatched identifiers get the base GridLocalizer text instead of a translation from this
        // class.
        default:
          return base.GetLocalizedString(id);
      }
    }
  }
}
