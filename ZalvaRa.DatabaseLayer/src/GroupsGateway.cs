/*
 * Reads group rows by id, all of them, or those a subscriber belongs to, returning open readers on
 * Gateway's shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class GroupsGateway
    {
        public static IDataReader Find(int groupID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM `groups` WHERE GroupID = @id";
                command.Parameters.AddWithValue("@id", groupID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Sorted by name.
				command.CommandText = "SELECT * FROM `groups` ORDER BY name";
				return command.ExecuteReader();
			}
		}

		public static IDataReader GetBySubscriber(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Joins through subscribersgroups, so only groups linked to this subscriber come
				// back, sorted by name.
				command.CommandText =
					"SELECT `groups`.* FROM `groups` JOIN subscribersgroups " +
					" on `groups`.GroupID = subscribersgroups.GroupID WHERE subscribersgroups.SubscriberID = ?id_subscriber ORDER BY name";
				command.Parameters.AddWithValue("id_subscriber", subscriberID);
				return command.ExecuteReader();
			}
		}
    }
}
