/*
 * Checks CommonOptions and Options against the current user's registry: first the defaults on a
 * missing key, then that values which are set read back in normalized form. Deleting the key tree
 * at the start and again at the end keeps the test from depending on or leaving behind stored
 * options.
 */
using Microsoft.Win32;
using Xunit;
using ZalvaRa.Options;

public class OptionsTests
{
    [Fact]
    public void DefaultsOnAFreshStoreThenKeepsWhatIsSet()
    {
        // a fresh machine: the SolroLia keys do not exist before the options are first used
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\SolroLia", false);

        Assert.Equal("ru", CommonOptions.CurrentLanguage);
        Assert.Equal(1, CommonOptions.ActiveEdition);
        Assert.False(CommonOptions.IsAutoUpdateEnabled);
        Assert.Equal(8080, CommonOptions.ProxyPort);

        // The language comes back in lower case, so "EN" reads as "en".
        CommonOptions.CurrentLanguage = "EN";
        CommonOptions.ActiveEdition = 3;
        CommonOptions.IsAutoUpdateEnabled = true;
        CommonOptions.OnlineUpdateDbUri = "http://127.0.0.1:8089/db";
        Assert.Equal("en", CommonOptions.CurrentLanguage);
        Assert.Equal(3, CommonOptions.ActiveEdition);
        Assert.True(CommonOptions.IsAutoUpdateEnabled);
        // A trailing slash is added to the stored update URI.
        Assert.Equal("http://127.0.0.1:8089/db/", CommonOptions.OnlineUpdateDbUri);
        // An unsupported language such as "de" throws, and the test expects exactly
        // System.Exception.
        Assert.Throws<System.Exception>(() => CommonOptions.CurrentLanguage = "de");

        Options.IsFirstRun = false;
        Assert.False(Options.IsFirstRun);
        Options.SetRibbonPage(2);
        Assert.Equal(2, Options.RibbonPage());
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\SolroLia", false);
    }
}
