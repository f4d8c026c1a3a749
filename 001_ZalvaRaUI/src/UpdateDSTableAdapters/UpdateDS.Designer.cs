namespace ZalvaRa.UI.UpdateDSTableAdapters {
    public class UpdateDS {
        public class UpdateDataTable : System.Data.DataTable { }
        public class UpdateRow : System.Data.DataRow { protected internal UpdateRow(System.Data.DataRowBuilder b) : base(b) { } }
        public class SubscriberDataTable : System.Data.DataTable { }
        public class SubscriberRow : System.Data.DataRow { protected internal SubscriberRow(System.Data.DataRowBuilder b) : base(b) { } }
    }
}
