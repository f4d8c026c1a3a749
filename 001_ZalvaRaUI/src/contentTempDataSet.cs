namespace ZalvaRa.UI
{
    public class contentTempDataSet : System.Data.DataSet
    {
        public class SearchDocumentDataTable : System.Data.DataTable { }
        public class SearchIssueDataTable : System.Data.DataTable { }
    }
}
