using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using ZalvaRa.DatabaseLayer.Gateways;

namespace Domain.Tests
{
    /// <summary>
    /// The MariaDB of .ci/mariadb.sh on 127.0.0.1, at the address the program's gateway is given,
    /// and the rows a test inserts there and deletes again.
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

        /// <summary>Inserts a row and returns its new ID.</summary>
        public int Insert(string table, string columns, params object[] values)
        {
            string names = string.Join(",", values.Select((v, i) => "?p" + i));
            int id = Convert.ToInt32(Execute("INSERT INTO " + table + " (" + columns + ") VALUES (" + names + "); SELECT LAST_INSERT_ID()", values));
            inserted.Add(new KeyValuePair<string, int>(table, id));
            return id;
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
            return Run(sql, new MySqlParameter("v", value));
        }

        /// <summary>Runs the statement with the values as ?p0, ?p1… and returns its first value.</summary>
        public static object Execute(string sql, params object[] values)
        {
            return Run(sql, values.Select((v, i) => new MySqlParameter("p" + i, v)).ToArray());
        }

        /// <summary>
        /// On a connection of its own: the program's gateway keeps one connection for all its
        /// threads, and its command thread may be using it while a test reads or writes.
        /// </summary>
        private static object Run(string sql, params MySqlParameter[] parameters)
        {
            using (var connection = new MySqlConnection(Gateway.ConectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteScalar();
            }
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
