/*
 * Reads subscription rows by id, by edition or by subscriber, returning open readers on Gateway's
 * shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class SubscriptionsGateway
    {
        public static IDataReader Find(int subscriptionID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM subscriptions WHERE SubscriptionID = @id";
                command.Parameters.AddWithValue("@id", subscriptionID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader GetByEdition(int editionID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Every subscription to this edition; no match gives an empty reader.
				command.CommandText = "SELECT * FROM subscriptions WHERE EditionID = @id_edition";
				command.Parameters.AddWithValue("@id_edition", editionID);
				return command.ExecuteReader();
			}
		}

		public static IDataReader FindBySubscriber(int subscriberID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Every subscription of this subscriber, in the server's order.
				command.CommandText = "SELECT * FROM subscriptions WHERE SubscriberID = @id_subscriber";
				command.Parameters.AddWithValue("@id_subscriber", subscriberID);
				return command.ExecuteReader();
			}
		}
    }
}
