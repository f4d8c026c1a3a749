namespace ZalvaRa.UI.Controls
{
    public class SrchResultsControl : DevExpress.XtraEditors.XtraUserControl { }
}
