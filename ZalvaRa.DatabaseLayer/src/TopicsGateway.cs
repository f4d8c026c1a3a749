/*
 * Reads topic rows by id, by parent topic, by linked document or all at once, returning open
 * readers on Gateway's shared connection.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class TopicsGateway
    {
        public static IDataReader Find(int topicID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM topics WHERE TopicID = @id";
                command.Parameters.AddWithValue("@id", topicID);
                return command.ExecuteReader();
            }
        }

		public static IDataReader FindBySuperTopic(int superTopicID)
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				// Only direct subtopics, the rows whose SuperTopicID equals this id.
				command.CommandText = "SELECT * FROM topics WHERE SuperTopicID = @id_supertopic";
				command.Parameters.AddWithValue("@id_supertopic", superTopicID);
				return command.ExecuteReader();
			}
		}

        /// <summary>
        /// Every topic the document is linked to; when the document is missing or has no topic,
        /// the result is empty.
        /// </summary>
        public static IDataReader FindByDocument(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // The IN subquery returns each topic once even when documentstopics links it to
                // the document more than once, unlike a join.
                command.CommandText = "SELECT topics.*  FROM topics"+
                                      " WHERE topics.TopicID IN (SELECT documentstopics.TopicID FROM documentstopics WHERE documentstopics.DocumentID=@id_document)";
                command.Parameters.AddWithValue("@id_document", documentID);
                return command.ExecuteReader();
            }

        }

		public static IDataReader GetAll()
		{
			using (MySqlCommand command = Gateway.CreateCommand())
			{
				command.CommandText = "SELECT * FROM topics";
				return command.ExecuteReader();
			}
		}
    }
}
