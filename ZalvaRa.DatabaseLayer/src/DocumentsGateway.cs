/*
 * Reads rows of the documents table, each method building one parameterized SELECT on the shared
 * connection from Gateway.CreateCommand and returning the open reader. Documents are found by
 * their own id, by the issue, rubric, topic or update they belong to, and through the
 * documentlinks table, where four public methods pass a relation name and a column pair to one
 * private query builder. Two more queries pick the nearest older or newer version of a document
 * from the pieces of its version string. The command is disposed on return but the reader stays
 * open on the connection, so the caller must read and close it before running the next command.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace ZalvaRa.DatabaseLayer.Gateways
{
    public static class DocumentsGateway
    {
        /// <summary>
        /// An id with no matching row gives an empty reader rather than an error.
        /// </summary>
        public static IDataReader Find(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE DocumentID = @id";
                command.Parameters.AddWithValue("@id", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns every document whose IssueID equals the given id, and no rows when nothing
        /// matches.
        /// </summary>
        public static IDataReader GetByIssue(int issueID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE IssueID = @ID";
                command.Parameters.AddWithValue("@ID", issueID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Same pattern as GetByIssue, keyed on RubricID; no match gives an empty reader.
        /// </summary>
        public static IDataReader GetByRubric(int rubricID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT * FROM documents WHERE RubricID = @ID";
                command.Parameters.AddWithValue("@ID", rubricID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The join goes through documentstopics, so a document comes back once for every link row
        /// it has to this topic; selecting documents.* keeps the join table's columns out of the
        /// result.
        /// </summary>
        public static IDataReader GetByTopic(int topicID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT documents.* FROM documents JOIN documentstopics ON documentstopics.DocumentID = documents.DocumentID"+
                                      " WHERE documentstopics.TopicID = @ID";
                command.Parameters.AddWithValue("@ID", topicID);
                return command.ExecuteReader();
            }
        }
        
        /// <summary>
        /// Like GetByTopic but through updatedocuments: each link row with this UpdateID yields the
        /// linked document's columns.
        /// </summary>
        public static IDataReader GetByUpdate(int updateID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT documents.* FROM documents JOIN updatedocuments ON updatedocuments.DocumentID = documents.DocumentID WHERE updatedocuments.UpdateID=@ID";
                command.Parameters.AddWithValue("@ID", updateID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns the documents at the other end of every link of this document, in either
        /// direction and of any relation.
        /// </summary>
        public static IDataReader GetRelatedDocs(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // The IF picks the far end of each link row: when this document is the source the
                // target is joined, otherwise the source. For a row 5→9, id 5 yields document 9
                // and id 9 yields document 5; a row linking 5 to itself yields document 5.
                command.CommandText = "SELECT documents.* FROM documentlinks JOIN documents ON documents.DocumentID=IF(documentlinks.DocIDSource=@ID, documentlinks.DocIDTarget, documentlinks.DocIDSource)"+
                                      " WHERE (documentlinks.DocIDSource=@ID)OR(documentlinks.DocIDTarget=@ID)";
                                      
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// The documents this one links to: OUTBOUND link rows with this id as the source.
        /// </summary>
        public static IDataReader GetOutbounds(int documentID)
        {
            return GetLinked(documentID, "OUTBOUND", "DocIDTarget", "DocIDSource");
        }

        /// <summary>
        /// The same link rows as GetOutbounds read the other way: documents linking to this one.
        /// </summary>
        public static IDataReader GetInbounds(int documentID)
        {
            return GetLinked(documentID, "OUTBOUND", "DocIDSource", "DocIDTarget");
        }

        /// <summary>
        /// The older versions this document is linked to: OLD_VERSION link rows with this id as
        /// the source, as OldVersionsCollection writes them.
        /// </summary>
        public static IDataReader GetLinkedOlderVersions(int documentID)
        {
            return GetLinked(documentID, "OLD_VERSION", "DocIDTarget", "DocIDSource");
        }

        /// <summary>
        /// The same link rows as GetLinkedOlderVersions read the other way: the newer versions.
        /// </summary>
        public static IDataReader GetLinkedNewerVersions(int documentID)
        {
            return GetLinked(documentID, "OLD_VERSION", "DocIDSource", "DocIDTarget");
        }

        /// <summary>
        /// The documents at the other side of this document's link rows of the relation.
        /// </summary>
        private static IDataReader GetLinked(int documentID, string relation, string otherSide, string thisSide)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // The column names are spliced into the text because they can't be bound as
                // parameters; the four callers pass only DocIDSource and DocIDTarget, while the id
                // and relation stay bound. Swapping otherSide and thisSide is what turns an
                // outbound reading into an inbound one.
                command.CommandText = "SELECT documents.* FROM documentlinks" +
                " JOIN documents ON documents.DocumentID=documentlinks." + otherSide +
                " WHERE documentlinks." + thisSide + "=@ID AND documentlinks.Relation=@Relation";
                command.Parameters.AddWithValue("@ID", documentID);
                command.Parameters.AddWithValue("@Relation", relation);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Picks the single closest older version: candidates share id_primarydoc and the first
        /// version piece, are a different row, and rank below the current row on the third piece,
        /// or tie there and rank below on the fifth.
        /// </summary>
        public static IDataReader GetOlderVersions(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                // Worked case: with a current third piece of 7 and candidates of 5 and 6, both
                // pass the filter, the differences 2 and 1 sort the 6 first and LIMIT 1 keeps only
                // it; a tie on the third piece leaves the fourth-piece difference, which the
                // filter doesn't constrain and can be negative, to decide.
                command.CommandText = "SELECT documents.* " +
                                      "FROM (SELECT documents.* FROM documents WHERE documents.DocumentID = @ID) AS curDoc "+
                                      "JOIN documents ON cast(split_string(curDoc.version, '.', 1) as unsigned) = cast(split_string(documents.version, '.', 1) as unsigned) "+
                                      "WHERE curDoc.id_primarydoc = documents.id_primarydoc AND curDoc.DocumentID != documents.DocumentID AND "+
                                      "(cast(split_string(curDoc.version, '.', 3) as unsigned) > cast(split_string(documents.version, '.', 3) as unsigned) OR "+
                                      "(cast(split_string(curDoc.version, '.', 3) as unsigned) = cast(split_string(documents.version, '.', 3) as unsigned) AND "+
                                      "(cast(split_string(documents.version, '.', 5) as unsigned) < cast(split_string(curDoc.version, '.', 5) as unsigned)) )) " +
                                      "ORDER BY (cast(split_string(curDoc.version, '.', 3) as signed) - cast(split_string(documents.version, '.', 3) as signed))," +
                                      "(cast(split_string(curDoc.version, '.', 4) as signed) - cast(split_string(documents.version, '.', 4) as signed)) ASC LIMIT 1";
                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }

        /// <summary>
        /// Mirror of GetOlderVersions: candidates rank above the current row on the third piece, or
        /// tie there and rank above on the fifth, and the smallest gap wins; no candidate, or no
        /// document with this id, gives an empty reader.
        /// </summary>
        public static IDataReader GetNewerVersions(int documentID)
        {
            using (MySqlCommand command = Gateway.CreateCommand())
            {
                command.CommandText = "SELECT documents.* "+
                                      "FROM (SELECT documents.* FROM documents WHERE documents.DocumentID = @ID) AS curDoc "+
                                      "JOIN documents ON cast(split_string(curDoc.version, '.', 1) as unsigned) = cast(split_string(documents.version, '.', 1) as unsigned) "+
                                      "WHERE curDoc.id_primarydoc = documents.id_primarydoc AND curDoc.DocumentID != documents.DocumentID AND "+
                                      "(cast(split_string(curDoc.version, '.', 3) as unsigned) < cast(split_string(documents.version, '.', 3) as unsigned) "+
                                      "OR (cast(split_string(curDoc.version, '.', 3) as unsigned) = cast(split_string(documents.version, '.', 3) as unsigned) AND cast(split_string(documents.version, '.', 5) as unsigned) > cast(split_string(curDoc.version, '.', 5) as unsigned)) ) " +
                                      "ORDER BY (cast(split_string(documents.version, '.', 3) as signed) - cast(split_string(curDoc.version, '.', 3) as signed))," +
                                      "(cast(split_string(documents.version, '.', 4) as signed) - cast(split_string(curDoc.version, '.', 4) as signed)) ASC LIMIT 1";

                command.Parameters.AddWithValue("@ID", documentID);
                return command.ExecuteReader();
            }
        }
    }
}
