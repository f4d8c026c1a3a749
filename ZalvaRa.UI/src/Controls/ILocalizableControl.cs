/*
 * Contract for controls that change their displayed language at runtime.
 */
namespace ZalvaRa.UI.Controls
{
    public interface ILocalizableControl
    {
        void OnCultureChanged(string culture);
        void SetRussian();
        void SetUkrainian();
    }
}
