using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;

namespace Domain.Tests
{
    /// <summary>
    /// The MariaDB of .ci/mariadb.sh on 127.0.0.1, reached through the program's gateway, and the
    /// rows a test inserts there and deletes again.
    /// </summary>
    public class TestRows
    {
        public static readonly string Root = FindRoot();
        public static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("ZALVARA_DB_PORT") ?? "26661");

        public static void StartDatabase()
        {
            Process.Start(new ProcessStartInfo("bash", Path.Combine(Root, ".ci", "mariadb.sh")) { UseShellExecute = false }).WaitForExit();
            Gateway.ConfigureConnectionString("127.0.0.1", Port);
        }

        private readonly List<KeyValuePair<string, int>> inserted = new List<KeyValuePair<string, int>>();

        /// <summary>Inserts a row through the program's gateway and returns its new ID.</summary>
        public int Insert(string table, string columns, params object[] values)
        {
            var ps = new List<SQLParam>();
            for (int i = 0; i < values.Length; i++)
                ps.Add(new SQLParam("p" + i, values[i]));
            string names = string.Join(",", ps.ConvertAll(p => "?" + p.Name));
            using (new Connection())
            {
                CommonGateway.ExecuteQuery("INSERT INTO " + table + " (" + columns + ") VALUES (" + names + ")", ps).Dispose();
                int id = CommonGateway.GetLastInsertedID(table);
                inserted.Add(new KeyValuePair<string, int>(table, id));
                return id;
            }
        }

        /// <summary>
        /// Deletes the rows Insert made (table Xs, key XID) with the images of their files, the
        /// topic links of their documents and the update history of their subscribers.
        /// </summary>
        public void DeleteInserted()
        {
            foreach (var row in inserted)
            {
                if (row.Key == "Files") Scalar("DELETE FROM Images WHERE FileID = ?v", row.Value);
                if (row.Key == "Documents") Scalar("DELETE FROM DocumentsTopics WHERE DocumentID = ?v", row.Value);
                if (row.Key == "Subscribers") Scalar("DELETE FROM UpdateHistory WHERE SubscriberID = ?v", row.Value);
                if (row.Key != "DocumentsTopics") Scalar("DELETE FROM " + row.Key + " WHERE " + row.Key.Substring(0, row.Key.Length - 1) + "ID = ?v", row.Value);
            }
            inserted.Clear();
        }

        public static object Scalar(string sql, object value)
        {
            using (new Connection())
            using (var r = CommonGateway.ExecuteQuery(sql, new List<SQLParam> { new SQLParam("v", value) }))
                return r.Read() ? r.GetValue(0) : null;
        }

        private static string FindRoot()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "ZalvaRa.slnx")))
                d = Path.GetDirectoryName(d);
            return d;
        }
    }
}
