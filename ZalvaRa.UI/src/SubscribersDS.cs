/*
 * Typed DataSet for the subscriber forms. It holds three unrelated tables, Subscribers,
 * Subscriptions and Groups, each a DataTable subclass whose overrides make NewRow build the
 * matching typed row. Row properties read and write columns by name and cast the stored value, so
 * most getters throw InvalidCastException on a DBNull cell; callers test with the Is...Null
 * methods first. The group property is the exception: it converts instead of casting, so a DBNull
 * group column reads as an empty string. No keys or relations link the tables.
 */
using System;
using System.Data;

namespace ZalvaRa.UI
{
    /// <summary>
    /// Типизированный набор данных форм абонентов: таблицы Subscribers, Subscriptions и Groups
    /// (только колонки и члены строк, которые вызывают формы).
    /// </summary>
    public class SubscribersDS : DataSet
    {
        /// <summary>
        /// The typed properties below look tables up by the names passed to the table constructors,
        /// so these names must stay the same.
        /// </summary>
        public SubscribersDS()
        {
            DataSetName = "SubscribersDS";
            Tables.Add(new SubscribersDataTable());
            Tables.Add(new SubscriptionsDataTable());
            Tables.Add(new GroupsDataTable());
        }

        /// <summary>
        /// The cast relies on the table under this name being the typed one added in the
        /// constructor. A removed table makes the property return null.
        /// </summary>
        public SubscribersDataTable Subscribers { get { return (SubscribersDataTable)Tables["Subscribers"]; } }
        public SubscriptionsDataTable Subscriptions { get { return (SubscriptionsDataTable)Tables["Subscriptions"]; } }
        public GroupsDataTable Groups { get { return (GroupsDataTable)Tables["Groups"]; } }

        /// <summary>
        /// Every column starts as DBNull on a new row, since no defaults are set. The group and
        /// subscriberArtifact columns are object-typed and can therefore hold domain objects.
        /// </summary>
        public class SubscribersDataTable : DataTable
        {
            public SubscribersDataTable() : base("Subscribers")
            {
                Columns.Add("ID", typeof(int));
                Columns.Add("email", typeof(string));
                Columns.Add("securityKey", typeof(string));
                Columns.Add("FIO", typeof(string));
                Columns.Add("company", typeof(string));
                Columns.Add("appointment", typeof(string));
                Columns.Add("lastUpdate", typeof(DateTime));
                Columns.Add("OKPO", typeof(string));
                Columns.Add("telephone", typeof(string));
                Columns.Add("requisites", typeof(string));
                Columns.Add("lastKeyUpdate", typeof(DateTime));
                Columns.Add("netLicense", typeof(int));
                Columns.Add("isEnabled", typeof(bool));
                // Колонка грида групп: редактор групп кладёт сюда список групп (GroupsList)
                Columns.Add("group", typeof(object));
                // Holds the subscriber's artifact as a plain object. DBNull marks a row without
                // one.
                Columns.Add("subscriberArtifact", typeof(object));
            }

            /// <summary>
            /// Together with NewRowFromBuilder, this makes NewRow return a SubscribersRow, which
            /// NewSubscribersRow relies on for its cast.
            /// </summary>
            protected override Type GetRowType() { return typeof(SubscribersRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SubscribersRow(builder); }
            /// <summary>
            /// Clone and Copy call this, so they produce the typed table with all its columns
            /// rather than a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance() { return new SubscribersDataTable(); }

            /// <summary>
            /// The row is detached until AddSubscribersRow attaches it.
            /// </summary>
            public SubscribersRow NewSubscribersRow() { return (SubscribersRow)NewRow(); }
            public void AddSubscribersRow(SubscribersRow row) { Rows.Add(row); }
            /// <summary>
            /// Rows.Remove is Delete followed by AcceptChanges, so the row disappears at once and
            /// is not left in the Deleted state for a later update to see.
            /// </summary>
            public void RemoveSubscribersRow(SubscribersRow row) { Rows.Remove(row); }
        }

        public class SubscribersRow : DataRow
        {
            /// <summary>
            /// Only the table's NewRowFromBuilder creates these rows.
            /// </summary>
            protected internal SubscribersRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A direct cast, so reading ID on a row where it was never set throws.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public string email { get { return (string)this["email"]; } set { this["email"] = value; } }
            public string securityKey { get { return (string)this["securityKey"]; } set { this["securityKey"] = value; } }
            public string FIO { get { return (string)this["FIO"]; } set { this["FIO"] = value; } }
            public string company { get { return (string)this["company"]; } set { this["company"] = value; } }
            public string appointment { get { return (string)this["appointment"]; } set { this["appointment"] = value; } }
            public DateTime lastUpdate { get { return (DateTime)this["lastUpdate"]; } set { this["lastUpdate"] = value; } }
            public string OKPO { get { return (string)this["OKPO"]; } set { this["OKPO"] = value; } }
            public string telephone { get { return (string)this["telephone"]; } set { this["telephone"] = value; } }
            public string requisites { get { return (string)this["requisites"]; } set { this["requisites"] = value; } }
            public DateTime lastKeyUpdate { get { return (DateTime)this["lastKeyUpdate"]; } set { this["lastKeyUpdate"] = value; } }
            public int netLicense { get { return (int)this["netLicense"]; } set { this["netLicense"] = value; } }
            public bool isEnabled { get { return (bool)this["isEnabled"]; } set { this["isEnabled"] = value; } }
            /// <summary>Текст колонки групп (та же колонка "group", что и groupList)</summary>
            public string group { get { return Convert.ToString(this["group"]); } set { this["group"] = value; } }
            /// <summary>Список групп абонента в колонке "group"</summary>
            public object groupList { get { return this["group"]; } set { this["group"] = value; } }
            public object subscriberArtifact { get { return this["subscriberArtifact"]; } set { this["subscriberArtifact"] = value; } }

            /// <summary>
            /// Each test is DataRow.IsNull on the column name, which is true for DBNull; every
            /// column holds DBNull until it is set.
            /// </summary>
            public bool IsemailNull() { return IsNull("email"); }
            public bool IsFIONull() { return IsNull("FIO"); }
            public bool IscompanyNull() { return IsNull("company"); }
            public bool IsappointmentNull() { return IsNull("appointment"); }
            public bool IslastUpdateNull() { return IsNull("lastUpdate"); }
            public bool IsOKPONull() { return IsNull("OKPO"); }
            public bool IstelephoneNull() { return IsNull("telephone"); }
            public bool IsrequisitesNull() { return IsNull("requisites"); }
            public bool IslastKeyUpdateNull() { return IsNull("lastKeyUpdate"); }
            public bool IsnetLicenseNull() { return IsNull("netLicense"); }
            public bool IsisEnabledNull() { return IsNull("isEnabled"); }
            public bool IssubscriberArtifactNull() { return IsNull("subscriberArtifact"); }
            /// <summary>
            /// Clears the artifact by storing DBNull, which is the value IssubscriberArtifactNull
            /// tests for.
            /// </summary>
            public void SetsubscriberArtifactNull() { this["subscriberArtifact"] = DBNull.Value; }
        }

        /// <summary>
        /// Each row holds an edition with its begin and end dates and two integer states. No column
        /// ties a row to a subscriber.
        /// </summary>
        public class SubscriptionsDataTable : DataTable
        {
            public SubscriptionsDataTable() : base("Subscriptions")
            {
                Columns.Add("editionID", typeof(int));
                Columns.Add("editionName", typeof(string));
                Columns.Add("begin", typeof(DateTime));
                Columns.Add("end", typeof(DateTime));
                Columns.Add("beginState", typeof(int));
                Columns.Add("endState", typeof(int));
            }

            protected override Type GetRowType() { return typeof(SubscriptionsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SubscriptionsRow(builder); }
            protected override DataTable CreateInstance() { return new SubscriptionsDataTable(); }

            public SubscriptionsRow NewSubscriptionsRow() { return (SubscriptionsRow)NewRow(); }
            public void AddSubscriptionsRow(SubscriptionsRow row) { Rows.Add(row); }
        }

        public class SubscriptionsRow : DataRow
        {
            protected internal SubscriptionsRow(DataRowBuilder builder) : base(builder) { }

            public int editionID { get { return (int)this["editionID"]; } set { this["editionID"] = value; } }
            public string editionName { get { return (string)this["editionName"]; } set { this["editionName"] = value; } }
            public DateTime begin { get { return (DateTime)this["begin"]; } set { this["begin"] = value; } }
            public DateTime end { get { return (DateTime)this["end"]; } set { this["end"] = value; } }
            public int beginState { get { return (int)this["beginState"]; } set { this["beginState"] = value; } }
            public int endState { get { return (int)this["endState"]; } set { this["endState"] = value; } }

            /// <summary>
            /// Only the dates and states have null tests. editionID and editionName are read by
            /// cast alone and throw if unset.
            /// </summary>
            public bool IsbeginNull() { return IsNull("begin"); }
            public bool IsendNull() { return IsNull("end"); }
            public bool IsbeginStateNull() { return IsNull("beginState"); }
            public bool IsendStateNull() { return IsNull("endState"); }
        }

        public class GroupsDataTable : DataTable
        {
            public GroupsDataTable() : base("Groups")
            {
                Columns.Add("groupArtifact", typeof(object));
                Columns.Add("NameRus", typeof(string));
            }

            protected override Type GetRowType() { return typeof(GroupsRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new GroupsRow(builder); }
            protected override DataTable CreateInstance() { return new GroupsDataTable(); }

            /// <summary>
            /// Creates, fills and attaches a row in one call and returns it. Duplicates are not
            /// checked, so the same group can be added twice.
            /// </summary>
            public GroupsRow AddGroupsRow(object groupArtifact, string NameRus)
            {
                GroupsRow row = (GroupsRow)NewRow();
                row.groupArtifact = groupArtifact;
                row.NameRus = NameRus;
                Rows.Add(row);
                return row;
            }
            public void RemoveGroupsRow(GroupsRow row) { Rows.Remove(row); }
        }

        public class GroupsRow : DataRow
        {
            protected internal GroupsRow(DataRowBuilder builder) : base(builder) { }

            public object groupArtifact { get { return this["groupArtifact"]; } set { this["groupArtifact"] = value; } }
            /// <summary>
            /// Cast getter, so a DBNull NameRus throws, unlike the string getters in
            /// contentTempDataSet, which use as.
            /// </summary>
            public string NameRus { get { return (string)this["NameRus"]; } set { this["NameRus"] = value; } }

            public void SetgroupArtifactNull() { this["groupArtifact"] = DBNull.Value; }
        }
    }
}
