using System;
using System.Collections;
using System.Data;
using ZalvaRa.DomainLogic.DomainModel;

namespace ZalvaRa.UI.UpdateDSTableAdapters {
    /// <summary>
    /// Typed DataSet of the update sender and the issue picker: document/issue/edition rows
    /// (Update) and subscriber/group rows (Subscriber). The artifact columns hold the artifacts.
    /// </summary>
    public class UpdateDS : DataSet {
        public class UpdateDataTable : DataTable, IEnumerable {
            public UpdateDataTable() : base("Update") {
                Columns.Add("Issue", typeof(object));
                Columns.Add("IssueName", typeof(string));
                Columns.Add("IssueID", typeof(int));
                Columns.Add("Edition", typeof(object));
                Columns.Add("EditionName", typeof(string));
                Columns.Add("EditionID", typeof(int));
                Columns.Add("Date", typeof(DateTime));
                Columns.Add("Document", typeof(object));
                Columns.Add("DocumentID", typeof(int));
                Columns.Add("DocumentName", typeof(string));
            }
            public int RowCount { get { return Rows.Count; } }
            public UpdateRow NewUpdateRow() { return (UpdateRow)NewRow(); }
            public void AddUpdateRow(UpdateRow row) { Rows.Add(row); }
            public void RemoveUpdateRow(UpdateRow row) { Rows.Remove(row); }
            public UpdateRow GetUpdateRowAt(int index) { return (UpdateRow)Rows[index]; }
            public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
            protected override DataTable CreateInstance() { return new UpdateDataTable(); }
            protected override Type GetRowType() { return typeof(UpdateRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UpdateRow(builder); }
        }

        public class UpdateRow : DataRow {
            protected internal UpdateRow(DataRowBuilder b) : base(b) { }
            public object Issue { get { return this["Issue"]; } set { this["Issue"] = value; } }
            public string IssueName { get { return (string)this["IssueName"]; } set { this["IssueName"] = value; } }
            public int IssueID { get { return (int)this["IssueID"]; } set { this["IssueID"] = value; } }
            public object Edition { get { return this["Edition"]; } set { this["Edition"] = value; } }
            public string EditionName { get { return (string)this["EditionName"]; } set { this["EditionName"] = value; } }
            public int EditionID { get { return (int)this["EditionID"]; } set { this["EditionID"] = value; } }
            public DateTime Date { get { return (DateTime)this["Date"]; } set { this["Date"] = value; } }
            public Artifact Document { get { return (Artifact)this["Document"]; } set { this["Document"] = value; } }
            public int DocumentID { get { return (int)this["DocumentID"]; } set { this["DocumentID"] = value; } }
            public string DocumentName { get { return (string)this["DocumentName"]; } set { this["DocumentName"] = value; } }
        }

        public class SubscriberDataTable : DataTable {
            public SubscriberDataTable() : base("Subscriber") {
                Columns.Add("Subscriber", typeof(object));
                Columns.Add("SubscriberID", typeof(int));
                Columns.Add("SubscriberName", typeof(string));
                Columns.Add("Group", typeof(object));
                Columns.Add("GroupID", typeof(int));
                Columns.Add("GroupName", typeof(string));
            }
            public SubscriberRow NewSubscriberRow() { return (SubscriberRow)NewRow(); }
            public void AddSubscriberRow(SubscriberRow row) { Rows.Add(row); }
            public void RemoveSubscriberRow(SubscriberRow row) { Rows.Remove(row); }
            protected override DataTable CreateInstance() { return new SubscriberDataTable(); }
            protected override Type GetRowType() { return typeof(SubscriberRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SubscriberRow(builder); }
        }

        public class SubscriberRow : DataRow {
            protected internal SubscriberRow(DataRowBuilder b) : base(b) { }
            public object Subscriber { get { return this["Subscriber"]; } set { this["Subscriber"] = value; } }
            public int SubscriberID { get { return (int)this["SubscriberID"]; } set { this["SubscriberID"] = value; } }
            public string SubscriberName { get { return (string)this["SubscriberName"]; } set { this["SubscriberName"] = value; } }
            public object Group { get { return this["Group"]; } set { this["Group"] = value; } }
            public int GroupID { get { return (int)this["GroupID"]; } set { this["GroupID"] = value; } }
            public string GroupName { get { return (string)this["GroupName"]; } set { this["GroupName"] = value; } }
        }
    }
}
