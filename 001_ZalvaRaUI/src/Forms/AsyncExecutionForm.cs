namespace ZalvaRa.UI.Forms
{
    public class AsyncExecutionForm : DevExpress.XtraEditors.XtraForm { }
}
