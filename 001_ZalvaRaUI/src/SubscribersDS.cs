namespace ZalvaRa.UI
{
    public class SubscribersDS : System.Data.DataSet
    {
        public class SubscribersDataTable : System.Data.DataTable { }
        public class SubscribersRow : System.Data.DataRow { protected internal SubscribersRow(System.Data.DataRowBuilder b) : base(b) { } }
        public class SubscriptionsDataTable : System.Data.DataTable { }
        public class SubscriptionsRow : System.Data.DataRow { protected internal SubscriptionsRow(System.Data.DataRowBuilder b) : base(b) { } }
        public class GroupsDataTable : System.Data.DataTable { }
        public class GroupsRow : System.Data.DataRow { protected internal GroupsRow(System.Data.DataRowBuilder b) : base(b) { } }
    }
}
