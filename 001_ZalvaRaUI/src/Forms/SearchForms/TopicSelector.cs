namespace ZalvaRa.UI.Forms.SearchForms
{
    public class TopicSelector : DevExpress.XtraEditors.XtraForm { }
}
