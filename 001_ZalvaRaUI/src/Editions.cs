namespace ZalvaRa.UI
{
    public class Editions : System.Data.DataSet
    {
        public class EditionsDataTable : System.Data.DataTable { }
    }
}
