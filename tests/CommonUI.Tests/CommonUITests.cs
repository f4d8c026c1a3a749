/*
 * Checks three things without a database: the text-table parser of StringLocalizer, the Russian
 * DevExpress localizers and WelcomeForm's cancel button. Each localizer test writes its table to a
 * fresh temp file through WriteFile, so no file is shared between tests. The DevExpress test sets
 * the static Localizer.Active and GridLocalizer.Active, which stay set for any test that runs
 * later.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Localization;
using Xunit;
using ZalvaRa.CommonUI.Forms;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.CoreObjects;

public class CommonUITests
{
    static string WriteFile(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void StringLocalizerAnswersAKeyPerCulture()
    {
        var localizer = new StringLocalizer();
        // The text columns follow the order of the CULTURES row, ru then uk. The doubled backslash
        // writes a literal backslash and n into the file, and the TWO_LINES assertion expects a
        // real newline back.
        localizer.ParseLocalizationFile(WriteFile("# texts\nCULTURES | ru | uk\n\nERROR | Ошибка | Помилка\nTWO_LINES | раз\\nдва | один\\nдва\n"));

        Assert.Equal("Помилка", localizer.GetString("ERROR", "uk"));
        Assert.Equal("раз\nдва", localizer.GetString("TWO_LINES", "ru"));
        // An unknown key gives an empty string rather than an exception.
        Assert.Equal("", localizer.GetString("MISSING", "ru"));
    }

    [Fact]
    public void StringLocalizerRejectsARowWithoutATextPerCulture()
    {
        var localizer = new StringLocalizer();
        // SAVE has one text but the header names two cultures.
        var e = Assert.ThrowsAny<Exception>(() => localizer.ParseLocalizationFile(WriteFile("CULTURES | ru | uk\nSAVE | Зберегти\n")));
        Assert.Equal("LocalizationParseException", e.GetType().Name);
    }

    [Fact]
    public void RussianLocalizersAnswerThroughTheActiveLocalizers()
    {
        Localizer.Active = new RussianEditorsLocalizer();
        GridLocalizer.Active = new RussianGridLocalizer();

        Assert.Equal("Отмена", Localizer.Active.GetLocalizedString(StringId.Cancel));
        Assert.Equal("Новая карточка", GridLocalizer.Active.GetLocalizedString(GridStringId.CardViewNewCard));
    }

    [Fact]
    public void WelcomeFormCancelButtonClosesTheDialog()
    {
        // needs an X display (Xvfb, DISPLAY set)
        var form = new WelcomeForm(new BalanceCore());
        form.Show();
        var cancel = (SimpleButton)form.Controls.Find("btnCancel", true)[0];
        cancel.PerformClick();

        Assert.Equal(DialogResult.Cancel, form.DialogResult);
        // Closing a form opened with Show disposes it, so this shows that the button's handler
        // closed the form and did not just hide it.
        Assert.True(form.IsDisposed);
    }
}
