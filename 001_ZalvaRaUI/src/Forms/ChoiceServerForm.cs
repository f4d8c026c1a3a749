namespace ZalvaRa.UI.Forms
{
    public class ChoiceServerForm : DevExpress.XtraEditors.XtraForm { }
}
