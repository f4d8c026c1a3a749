/*
 * Reads subscriber rows by id, all of them sorted by name, or those in one group, returning open
 * readers on Gateway's shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class SubscribersGateway
    {
        public static IDataReader Find(int subscriberID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM subscribers WHERE SubscriberID = @id";
                command.Parameters.AddWithValue("@id", subscriberID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
                command.CommandText = "SELECT * FROM subscribers ORDER BY name";
				return command.ExecuteReader();
			}
		}

		public static IDataReader GetByGroupID(int groupID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// The comma join with WHERE conditions works as an inner join over the three
				// tables, so only subscribers linked to this group through subscribersgroups are
				// returned, sorted by name.
				command.CommandText =
                    "SELECT subscribers.* FROM subscribers, subscribersgroups, `groups`" +
					" WHERE `groups`.GroupID = @group_id AND `groups`.GroupID = subscribersgroups.GroupID AND subscribersgroups.SubscriberID = subscribers.SubscriberID ORDER BY subscribers.name";
				command.Parameters.AddWithValue("@group_id", groupID);
				return command.ExecuteReader();
			}
		}
    }
}
