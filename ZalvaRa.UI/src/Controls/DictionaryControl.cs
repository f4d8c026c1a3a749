/*
 * Empty XtraUserControl subclass that adds no members or behaviour.
 */
namespace ZalvaRa.UI.Controls
{
    public class DictionaryControl : DevExpress.XtraEditors.XtraUserControl { }
}
