using MySql.Data.MySqlClient;
using ZalvaRa.DatabaseLayer.MySqlDB;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class SubscribersGateway
    {
        /// <summary>
        /// Returns the subscriber row with this id.
        /// </summary>
        public static IDataReader Find(int subscriberID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM subscribers WHERE id = @id";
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

		/// <summary>
		/// An implicit join across three tables; only subscribers linked to this group come back,
		/// sorted by name.
		/// </summary>
		public static IDataReader GetByGroupID(int groupID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText =
                    "SELECT subscribers.* FROM subscribers, link_groups_and_subscribers, `groups`" +
					" WHERE `groups`.id = @group_id AND `groups`.id = link_groups_and_subscribers.id_group AND link_groups_and_subscribers.id_subscriber = subscribers.id ORDER BY name";
				command.Parameters.AddWithValue("@group_id", groupID);
				return command.ExecuteReader();
			}
		}
    }
}
