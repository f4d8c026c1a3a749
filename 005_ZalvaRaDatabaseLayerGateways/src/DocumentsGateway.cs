using ZalvaRa.DatabaseLayer.MySqlDB;
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    /// <summary>
    /// Each method borrows the shared connection from Gateway, so a connection must already be
    /// open, and the caller owns and must close the returned reader before the next command runs on
    /// that connection.
    /// </summary>
    public static class DocumentsGateway
    {
        public static IDataReader Find(int documentID)
        {
            // Disposing the command does not close the reader returned from inside this block; the
            // reader stays usable until the caller closes it.
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE id = @id";
                command.Parameters.AddWithValue("@id", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns every document whose id_issue equals the given id, and no rows when nothing
        /// matches.
        /// </summary>
        public static IDataReader GetByIssue(int issueID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE id_issue = @ID";
                command.Parameters.AddWithValue("@ID", issueID);
                return command.ExecuteReader();
            }
        }

        public static IDataReader GetByRubric(int rubricID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE id_rubric = @ID";
                command.Parameters.AddWithValue("@ID", rubricID);
                return command.ExecuteReader();
            }
        }

        public static IDataReader GetByTopic(int topicID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents"+
                                      " WHERE documents.id_topic = @ID";
                command.Parameters.AddWithValue("@ID", topicID);
                return command.ExecuteReader();
            }
        }
        
        public static IDataReader GetByUpdate(int updateID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE id_update=@ID";
                command.Parameters.AddWithValue("@ID", updateID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Matches the document on either side of the link, so a row comes back whichever document
        /// started the relation.
        /// </summary>
        public static IDataReader GetRelatedDocs(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT* FROM link_docs_and_docs"+
                                      " WHERE (link_docs_and_docs.id_initiator=@ID)OR(link_docs_and_docs.id_related=@ID)";
                                      
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// For a revision (a row whose id differs from id_primarydoc), gets the primary document's
        /// id and title through link rows where this id is id_inbound.
        /// </summary>
        public static IDataReader GetOutbounds(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // The inner query maps the revision to its primary document; the outer join keeps
                // only link rows whose id_revision is that revision.
                command.CommandText = "SELECT revs.id as 'id', revs.title as 'title'"  +
                " FROM link_docs_and_revisions"+
                " JOIN(SELECT newTable.id as 'id_doc', oldTable.id as 'id', oldTable.title as title" +
                " FROM(SELECT documents.id, documents.id_primarydoc FROM documents WHERE documents.id!=documents.id_primarydoc)as 'newTable' " +
                " JOIN(SELECT documents.id, documents.title FROM documents WHERE documents.id=documents.id_primarydoc) as 'oldTable'"+
                " ON newTable.id_primarydoc=oldTable.id" +
                " WHERE newTable.id=@ID)as 'revs'"+
                "ON revs.id_doc=link_docs_and_revisions.id_revision"+
                " WHERE link_docs_and_revisions.id_inbound=@ID";
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The same join as GetOutbounds, but filtered on id_outbound, so it reads the opposite
        /// direction of the same link table.
        /// </summary>
        public static IDataReader GetInbounds(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT revs.id as 'id', revs.title as 'title'" +
                " FROM link_docs_and_revisions" +
                " JOIN(SELECT newTable.id as 'id_doc', oldTable.id as 'id', oldTable.title as title" +
                " FROM(SELECT documents.id, documents.id_primarydoc FROM documents WHERE documents.id!=documents.id_primarydoc)as 'newTable' " +
                " JOIN(SELECT documents.id, documents.title FROM documents WHERE documents.id=documents.id_primarydoc) as 'oldTable'" +
                " ON newTable.id_primarydoc=oldTable.id" +
                " WHERE newTable.id=@ID)as 'revs'" +
                "ON revs.id_doc=link_docs_and_revisions.id_revision" +
                " WHERE link_docs_and_revisions.id_outbound=@ID";
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns at most one row: the nearest lower version that shares the same primary document
        /// and the same first version field.
        /// </summary>
        public static IDataReader GetOlderVersions(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // split_string takes dot-separated fields by position, so the version text must
                // keep the same field layout for these comparisons to hold.
                command.CommandText = "SELECT documents.id, documents.title " +
                                      "FROM (SELECT documents.* FROM documents WHERE documents.id = @ID) AS curDoc "+
                                      "JOIN documents ON cast(split_string(curDoc.version, '.', 1) as unsigned) = cast(split_string(documents.version, '.', 1) as unsigned) "+
                                      "WHERE curDoc.id_primarydoc = documents.id_primarydoc AND curDoc.id != documents.id AND "+
                                      "(cast(split_string(curDoc.version, '.', 3) as unsigned) > cast(split_string(documents.version, '.', 3) as unsigned) OR "+
                                      "(cast(split_string(curDoc.version, '.', 3) = cast(split_string(documents.version, '.', 3) as unsigned) AND "+
                                      "(cast(split_string(documents.version, '.', 5) as unsigned) >= cast(split_string(curDoc.version, '.', 5) as unsigned)) ))) " +
                                      "ORDER BY (cast(split_string(curDoc.version, '.', 3) as unsigned) - cast(split_string(documents.version, '.', 3) as unsigned))," +
                                      "(cast(split_string(curDoc.version, '.', 4) as unsigned) - cast(split_string(documents.version, '.', 4) as unsigned)) ASC LIMIT 1";
                // One @ID value is bound to both the inner and the outer use, so one parameter is
                // enough.
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The mirror of GetOlderVersions: the nearest higher version under the same primary
        /// document and the same first field, LIMIT 1.
        /// </summary>
        public static IDataReader GetNewerVersions(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // The ORDER BY takes the smallest field-3 gap first and field 4 second, so the
                // closest version sorts to the top.
                command.CommandText = "SELECT documents.id, documents.title "+
                                      "FROM (SELECT documents.* FROM documents WHERE documents.id = @ID) AS curDoc "+
                                      "JOIN documents ON cast(split_string(curDoc.version, '.', 1) as unsigned) = cast(split_string(documents.version, '.', 1) as unsigned) "+
                                      "WHERE curDoc.id_primarydoc = documents.id_primarydoc AND curDoc.id != documents.id AND "+
                                      "(cast(split_string(curDoc.version, '.', 3) as unsigned) < cast(split_string(documents.version, '.', 3) as unsigned) "+
                                      "OR (cast(split_string(curDoc.version, '.', 3) = cast(split_string(documents.version, '.', 3) as unsigned) AND cast(split_string(documents.version, '.', 5) as unsigned) > cast(split_string(curDoc.version, '.', 5) as unsigned)) )) " +
                                      "ORDER BY (cast(split_string(documents.version, '.', 3) as unsigned) - cast(split_string(curDoc.version, '.', 3) as unsigned))," +
                                      "(cast(split_string(documents.version, '.', 4) as unsigned) - cast(split_string(curDoc.version, '.', 4) as unsigned)) ASC LIMIT 1";

                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }
    }
}
