/*
 * Reads update rows and runs the stored procedures that build and clean up updates, on Gateway's
 * shared connection. Readers from the CALL methods hold the procedures' result sets and must be
 * closed before the next command. ActiveSubscriptionsCount is the one method that returns a number
 * instead of a reader.
 */
using System.Linq;
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class UpdatesGateway
    {
        public static IDataReader Find(int updateID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `updates` WHERE UpdateID = @id";
                command.Parameters.AddWithValue("@id", updateID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetBySubscriber(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM `updates` WHERE SubscriberID = @id_subscriber";
				command.Parameters.AddWithValue("@id_subscriber", subscriberID);
				return command.ExecuteReader();
			}
		}
        
        /// <summary>
        /// Counts this subscriber's subscriptions in the current year or the year before, with a
        /// filter on issue number for the year before.
        /// </summary>
        public static int ActiveSubscriptionsCount(int subscriberID)
        {
            int res = 0;
			using (MySqlCommand command = Gateway.CreateCommand())
			{
                // AND binds tighter than OR, so this reads: rows of last year whose issue_num
                // exceeds the 0-or-1 result of the comparison, or any row of the current year.
                command.CommandText = "Select count(*) from subscriptions where SubscriberID=?subscriber_id and ( year=(year(now())-1)and issue_num > (19<month(now()) ) or (year=year(now())) )";

				command.Parameters.AddWithValue("subscriber_id", subscriberID);
                // count(*) always yields one row, so ExecuteScalar returns a value here even when
                // nothing matches.
                res = int.Parse(command.ExecuteScalar().ToString());
			}
            return res;
        }

		/// <summary>
		/// Runs the full update procedure for one subscriber and returns whatever result set it
		/// produces.
		/// </summary>
		public static IDataReader GenerateUpdateFull(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText =
					"CALL GenerateUpdateFull(@subscriber_id);";
				command.Parameters.AddWithValue("subscriber_id", subscriberID);
				return command.ExecuteReader();
			}
		}

		/// <summary>
		/// Same as GenerateUpdateFull but calls the fast procedure.
		/// </summary>
		public static IDataReader GenerateUpdateFast(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText =
					"CALL GenerateUpdateFast(@subscriber_id);";
				command.Parameters.AddWithValue("subscriber_id", subscriberID);
				return command.ExecuteReader();
			}
		}

		/// <summary>
		/// Runs the full cleanup procedure; it takes no parameter and returns no rows.
		/// </summary>
		public static void GenerateUpdateCleanupFull()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText =
					"CALL GenerateUpdateCleanupFull();";
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Runs the fast cleanup procedure, without parameters or rows.
		/// </summary>
		public static void GenerateUpdateCleanupFast()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText =
					"CALL GenerateUpdateCleanupFast();";
				command.ExecuteNonQuery();
			}
		}

        /// <summary>
        /// Runs the update procedure for one issue and returns its result set.
        /// </summary>
        public static IDataReader GenerateIssueUpdate(int issueID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "CALL GenerateIssueUpdate(@id_issue);";
                command.Parameters.AddWithValue("@id_issue", issueID);
                return command.ExecuteReader();
            }
        }

		/// <summary>
		/// Runs the procedure listing a subscriber's new issues and returns its result set.
		/// </summary>
		public static IDataReader GetSubscribersNewIssues(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "CALL GetSubscribersNewIssues(@subscriber_id);";
				command.Parameters.AddWithValue("@subscriber_id", subscriberID);
				return command.ExecuteReader();
			}
		}
    }
}
