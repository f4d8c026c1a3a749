/*
 * Supplies Ukrainian text for DevExpress XtraEditors controls by deriving from the editors
 * Localizer and overriding Language and GetLocalizedString. The switch maps StringId values to
 * fixed strings. These cover calculator buttons, check states, date edit buttons, filter clauses,
 * tab header buttons, text edit menu items and message box buttons. StringId.Apply is handled
 * inside the default branch rather than as its own case, and every identifier still unmatched
 * reaches the base Localizer after the switch. No state is kept, so each result depends only on
 * the argument.
 */
using DevExpress.XtraEditors.Controls;

namespace ZalvaRa.CommonUI.Localization
{
  /// <summary>
  /// Represents ukrainian localization for DevExpress.XtraEditors.
  /// </summary>
  public class UkrainianEditorsLocalizer: Localizer
  {
    /// <summary>
    /// Gets localizer language culture.
    /// </summary>
    public override string Language
    {
      // Returns the same display name that UkrainianGridLocalizer.Language returns.
      get { return "Українська"; }
    }

    /// <summary>
    /// Gets localized string by name.
    /// </summary>
    /// <param name="id">String name.</param>
    /// <returns>Localized string.</returns>
    public override string GetLocalizedString(StringId id)
    {
      switch (id)
      {
        case StringId.CalcButtonBack:
          return "Назад";
        case StringId.CalcButtonC:
          return "С";
        case StringId.CalcButtonCE:
          return "СE";
        // The memory button captions MC, MR, MS and Mx stay as Latin abbreviations, while words
        // such as Back and Sqrt get Ukrainian text.
        case StringId.CalcButtonMC:
          return "MC";
        case StringId.CalcButtonMR:
          return "MR";
        case StringId.CalcButtonMS:
          return "MS";
        case StringId.CalcButtonMx:
          return "Mx";
        case StringId.CalcButtonSqrt:
          return "Корень";
        case StringId.CalcError:
          return "Помилка";
        case StringId.Cancel:
          return "Відміна";
        case StringId.CaptionError:
          return "Помилка";
        case StringId.CheckChecked:
          return "Обрано";
        case StringId.CheckUnchecked:
          return "Не обрано";
        case StringId.DataEmpty:
          return "Очистити";
        case StringId.DateEditClear:
          return "Порожньо";
        case StringId.DateEditToday:
          return "Сьогодні";
        case StringId.FilterClauseAnyOf:
          return "Будь яка з";
        case StringId.FilterClauseBeginsWith:
          return "Починається з";
        case StringId.FilterClauseContains:
          return "Містить";
        case StringId.FilterClauseLike:
          return "Схоже на";
        case StringId.None:
          return "Жодний";
        case StringId.OK:
          return "Ок";
        case StringId.TabHeaderButtonClose:
          return "Закрити";
        case StringId.TabHeaderButtonNext:
          return "Наступний";
        case StringId.TabHeaderButtonPrev:
          return "Попередній";
        case StringId.TextEditMenuCopy:
          return "Скопіювати";
        case StringId.TextEditMenuCut:
          return "Вирізати";
        case StringId.TextEditMenuDelete:
          return "Видалити";
        case StringId.TextEditMenuPaste:
          return "Вставити";
        case StringId.TextEditMenuSelectAll:
          return "Обрати все";
        case StringId.TextEditMenuUndo:
          return "Відмінити";
        case StringId.XtraMessageBoxCancelButtonText :
          return "Відміна";
        // Shares its text with the Cancel and XtraMessageBoxCancelButtonText cases above.
        case StringId.XtraMessageBoxAbortButtonText :
          return "Відміна";
        case StringId.XtraMessageBoxIgnoreButtonText :
          return "Ігнорувати";
        case StringId.XtraMessageBoxNoButtonText :
          return "Ні";
        case StringId.XtraMessageBoxOkButtonText :
          return "Ок";
        case StringId.XtraMessageBoxRetryButtonText :
          return "Повторити";
        case StringId.XtraMessageBoxYesButtonText :
          return "Так";
        default:
          // Apply is tested inside default, which works the same as a separate case: Apply returns
          // its Ukrainian text and every other unmatched identifier breaks out of the switch.
          if (id == StringId.Apply)
            return "Застосувати";
          // Leaving the switch here sends the identifier on to the base call below instead of
          // returning from inside the switch.
          break;
      }

      // Reached only from the default branch for identifiers other than Apply, because every case
      // above returns; these get the base Localizer's text.
      return base.GetLocalizedString(id);
    }
  }
}
