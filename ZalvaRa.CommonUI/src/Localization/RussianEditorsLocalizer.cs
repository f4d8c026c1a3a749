/*
 * Supplies Russian texts for DevExpress editor strings and reports its language as Russian. It
 * maps a fixed set of StringId values to Russian words: error captions, date-edit buttons, the
 * text-edit context menu, message box buttons and filter clauses. Any id not listed falls through
 * to the base Localizer, so unlisted strings keep the library's default text.
 */
using DevExpress.XtraEditors.Controls;

namespace ZalvaRa.CommonUI.Localization
{
    public class RussianEditorsLocalizer : Localizer
    {
        #region Перевод компонентов
        public override string Language
        {
            get { return "Russian"; }
        }
        /// <summary>
        /// Each listed id returns a constant. Adding a case translates one more id, and removing a
        /// case restores the base text for that id.
        /// </summary>
        public override string GetLocalizedString(StringId id)
        {
            switch (id)
            {
                case StringId.None:
                    return "Пусто";
                case StringId.CaptionError:
                    return "Ошибка";
                case StringId.DateEditClear:
                    return "Очистить";
                case StringId.DateEditToday:
                    return "Сегодня";
                case StringId.TextEditMenuCopy:
                    return "Копировать";
                case StringId.TextEditMenuCut:
                    return "Вырезать";
                case StringId.TextEditMenuDelete:
                    return "Удалить";
                case StringId.TextEditMenuPaste:
                    return "Вставить";
                case StringId.TextEditMenuSelectAll:
                    return "Выделить все";
                case StringId.TextEditMenuUndo:
                    return "Отменить";
                case StringId.XtraMessageBoxCancelButtonText:
                    return "Отмена";
                case StringId.XtraMessageBoxAbortButtonText:
                    return "Отмена";
                case StringId.XtraMessageBoxIgnoreButtonText:
                    return "Пропустить";
                case StringId.XtraMessageBoxNoButtonText:
                    return "Нет";
                case StringId.XtraMessageBoxOkButtonText:
                    return "Ок";
                case StringId.XtraMessageBoxRetryButtonText:
                    return "Повторить";
                case StringId.XtraMessageBoxYesButtonText:
                    return "Да";
                case StringId.Cancel:
                    return "Отмена";
                case StringId.EditingFormBackButton:
                    return "Назад";
                case StringId.Error:
                    return "Ошибка";
                case StringId.FilterBuilderOkButton:
                    return "Применить";
                // Between and its And connector return empty strings, so those words are left out
                // of filter text instead of falling back to the base captions.
                case StringId.FilterClauseBetween:
                    return "";
                case StringId.FilterClauseBetweenAnd:
                    return "";
                case StringId.FilterClauseLike:
                    return "Как";
                case StringId.FilterClauseBeginsWith:
                    return "Начинается с";
                case StringId.FilterClauseContains:
                    return "Содержит";
                case StringId.FilterClauseDoesNotContain:
                    return "Не содержит";
                case StringId.FilterClauseDoesNotEqual:
                    return "Не равно";
                case StringId.FilterClauseEndsWith:
                    return "Оканчивается на";
                case StringId.FilterClauseEquals:
                    return "Равно";
                case StringId.FilterClauseGreater:
                    return "Больше";
                case StringId.FilterClauseGreaterOrEqual:
                    return "Больше либо равно";
                case StringId.FilterClauseIsNotNull:
                    return "Не равно нулю";
                case StringId.FilterClauseIsNull:
                    return "Равно нулю";
                case StringId.FilterClauseLess:
                    return "Меньше";
                case StringId.FilterClauseLessOrEqual:
                    return "Меньше либо равно";


            }
            // Reached for every id without a case above, which then gets the base Localizer's text
            // unchanged.
            return base.GetLocalizedString(id);
        }
        #endregion
    }
}
