/*
 * Supplies Russian text for the DevExpress XtraGrid control by deriving from GridLocalizer and
 * overriding two members. Language returns a fixed display name, and GetLocalizedString maps a set
 * of GridStringId values to fixed Russian phrases through one switch. Identifiers without a case
 * fall through to the base GridLocalizer, so grid text not listed here keeps whatever the base
 * class supplies. The class holds no fields, so calls do not depend on each other or on their
 * order.
 */
using DevExpress.XtraGrid.Localization;

namespace ZalvaRa.CommonUI.Localization
{
  /// <summary>
  /// Представляет русификацию для XtraGrid контрола
  /// </summary>
  public class RussianGridLocalizer : GridLocalizer
  {
    /// <summary>
    /// Gets localizer culture
    /// </summary>
    public override string Language
    {
      // Returns the language's own name in Cyrillic, not a culture code such as ru-RU.
      get { return "Русский"; }
    }

    /// <summary>
    /// Gets localized string by string ID
    /// </summary>
    /// <param name="id">String identifier to localy</param>
    /// <returns>Localized string</returns>
    public override string GetLocalizedString(GridStringId id)
    {
      // Every case returns its literal directly, so no case falls through to another; a new
      // translation needs its own case with a return, placed before default.
      switch (id)
      {
        case GridStringId.CardViewNewCard:
          return "Новая карточка";
        case GridStringId.ColumnViewExceptionMessage:
          return "Вы хотите редактировать значение?";
        case GridStringId.CustomizationCaption:
          return "Настройка";
        case GridStringId.CustomizationFormColumnHint:
          return "Перетащите колонки сюда, чтобы настроить их размещение";
        case GridStringId.FileIsNotFoundError:
          return "Файл не найден";
        case GridStringId.FilterBuilderApplyButton:
          return "Применить";
        case GridStringId.FilterBuilderCancelButton:
          return "Отмена";
        case GridStringId.FilterBuilderCaption:
          return "Редактор фильтров";
        case GridStringId.FilterBuilderOkButton:
          return "Ок";
        case GridStringId.GridGroupPanelText:
          return "Перетащите сюда колонку, чтобы сгруппировать";
        case GridStringId.MenuColumnBestFit:
          return "Подогнать размер колонки";
        case GridStringId.MenuColumnBestFitAllColumns:
          return "Подогнать размеры всех колонок";
        case GridStringId.MenuColumnClearFilter:
          return "Убрать фильтр";
        case GridStringId.MenuColumnClearSorting:
          return "Убрать сортировку";
        case GridStringId.MenuColumnColumnCustomization:
          return "Выбрать колонки";
        case GridStringId.MenuColumnFilter:
          return "Фильтр";
        // Uses the same wording as the FilterBuilderCaption case; keep the two in step when
        // editing either.
        case GridStringId.MenuColumnFilterEditor:
          return "Редактор фильтров";
        case GridStringId.MenuColumnGroup:
          return "Сгруппировать";
        case GridStringId.MenuColumnGroupBox:
          return "Показать группы";
        // The sort items are worded as alphabetical and reverse order. The switch does not look at
        // the column, so numeric or date columns show the same text.
        case GridStringId.MenuColumnSortAscending:
          return "Сортировать в алфавитном порядке";
        case GridStringId.MenuColumnSortDescending:
          return "Сортировать в обратном порядке";
        case GridStringId.MenuColumnUnGroup:
          return "Убрать группу";
        case GridStringId.MenuGroupPanelClearGrouping:
          return "Сбросить группы";
        case GridStringId.MenuGroupPanelFullCollapse:
          return "Свернуть все группы";
        case GridStringId.MenuGroupPanelFullExpand:
          return "Развернуть все группы";
        case GridStringId.PopupFilterAll:
          return "(все)";
        case GridStringId.PopupFilterBlanks:
          return "(пустые)";
        case GridStringId.PopupFilterCustom:
          return "(критерий)";
        case GridStringId.PopupFilterNonBlanks:
          return "(не пустые)";
        case GridStringId.WindowErrorCaption:
          return "Ошибка";
        // Any identifier not matched above goes to the base localizer, so untranslated grid
        // strings get the base class text rather than anything from this class.
        default:
          return base.GetLocalizedString(id);
      }
    }
  }
}
