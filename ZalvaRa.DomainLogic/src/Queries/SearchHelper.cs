/*
 * Turns a filled-in SearchParams into a document search. PreprocessParams first escapes the text
 * queries and moves end dates to the end of their day. Search then asks each part method for one
 * bracketed condition, skips those that return null for an unset filter, and joins the rest with
 * AND into the WHERE of a SELECT DISTINCT over documents. The edition condition is added last, in
 * front of that chain. Topic, file text, edition and publication date go through IN subqueries,
 * while title, identity number, type, publisher and document date test fields of the outer query
 * directly.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.Options;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.Queries
{
    #region Parameter classe
    public static class SearchHelper
    {
        /// <summary>
        /// Whole space-separated tokens equal to this word or to OR only switch the joining mode in
        /// TitlePart and TextPart; they are never searched for themselves.
        /// </summary>
        private static readonly string AND = "И";
        private static readonly string OR = "ИЛИ";

        /// <summary>
        /// A null or empty string, a null or empty list, a DateTime with year 1 or EditionID -1
        /// leaves that filter out of the query.
        /// </summary>
        public class SearchParams
        {
            public string TitleSearchQuery { get; set; }
            public string TextSearchQuery { get; set; }
            public string IdentityNumber { get; set; }

            #region Filter properties
            public DateTime DocDateStart { get; set; }
            public DateTime DocDateEnd { get; set; }

            public DateTime PublicationDateStart { get; set; }
            public DateTime PublicationDateEnd { get; set; }

            public int EditionID = -1;

            public List<int> TopicIDs = new List<int>();
            public List<int> TypeIDs = new List<int>();
            public List<int> PublisherIDs = new List<int>();
            #endregion
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Changes the caller's SearchParams in place. Backslashes are doubled before % is escaped,
        /// so the backslash added for % is not doubled again: "50%" becomes "50\%" and "a\b"
        /// becomes "a\\b".
        /// </summary>
        private static void PreprocessParams(SearchParams sp)
        {
            if(sp.TextSearchQuery!=null)
            sp.TextSearchQuery = sp.TextSearchQuery.Replace("\\", "\\\\").Replace("%", "\\%");
            if (sp.TitleSearchQuery != null) 
            sp.TitleSearchQuery = sp.TitleSearchQuery.Replace("\\", "\\\\").Replace("%", "\\%");
            // Moving the end to 23:59:59 of the same day lets the later <= test include the whole
            // end day; start dates keep their time.
            if (sp.DocDateEnd.Year != 1)
            {
                sp.DocDateEnd = new DateTime(sp.DocDateEnd.Year, sp.DocDateEnd.Month, sp.DocDateEnd.Day, 23, 59, 59);
            }
            if (sp.PublicationDateEnd.Year != 1)
            {
                sp.PublicationDateEnd = new DateTime(sp.PublicationDateEnd.Year, sp.PublicationDateEnd.Month, sp.PublicationDateEnd.Day, 23, 59, 59);
            }
        }

        private static char[] seps = new char[] { ' ' };

        /// <summary>
        /// Because PreprocessParams runs first, sp stays changed after the call. The order in which
        /// parts are added fixes the order of the AND chain and of the parameters in the SQL.
        /// </summary>
        public static SearchArtifact Search(SearchParams sp, string titleField, string fileField)
        {
            PreprocessParams(sp);
            var select = new ExprSelect(true);
            select.tables.Add(new ExprTable("documents"));

            var bool_conds = new List<Expression>();
            var title = TitlePart(sp,titleField);
            if (title != null) bool_conds.Add(title);
            var text = TextPart(sp,fileField);
            if (text != null) bool_conds.Add(text);
            var inum = IdentityNumberPart(sp);
            if (inum != null) bool_conds.Add(inum);
            var topic = TopicsPart(sp);
            if (topic != null) bool_conds.Add(topic);
            var type = TypesPart(sp);
            if (type != null) bool_conds.Add(type);
            var publisher = PublisherPart(sp);
            if (publisher != null) bool_conds.Add(publisher);
            // Document date uses the dDateAccept field and the dd prefix, so its parameters are
            // ddS and ddE.
            var docdate = DocDatePart(sp.DocDateStart, sp.DocDateEnd, "dDateAccept", "dd");
            if (docdate != null) bool_conds.Add(docdate);
            var pubdate = PublicationDatePart(sp);
            if (pubdate != null) bool_conds.Add(pubdate);

            // Folds to the left: with title, type and document date set the result is
            // AND(AND(title, type), docdate); with none set where_part stays null and ExprSelect
            // drops the WHERE.
            foreach (var x in bool_conds)
            {
                if (select.where_part == null)
                {
                    select.where_part = x;
                }
                else
                {
                    select.where_part = new ExprAnd(select.where_part, x);
                }
            }

            // Applied after the AND chain, so the edition condition wraps everything; with no
            // other filter it stands alone.
            select.where_part = EncloseWithEdition(sp.EditionID, select.where_part);

            var doc_builder = new QueryBuilder() { TopLevelExpression = select };
            var search = SearchArtifact.CreateSearch(doc_builder, typeof(DocumentArtifact));

            return search;
        }

        /// <summary>
        /// Reads tokens left to right and nests them to the left with no precedence; an operator
        /// word sets the mode for every later term until the other word appears. Example: "a b ИЛИ
        /// c d" gives ((a AND b) OR c) OR d, since the mode stays OR after c. Each term becomes a
        /// LIKE on titleField.
        /// </summary>
        private static Expression TitlePart(SearchParams sp, string titleField)
        {
            if (string.IsNullOrEmpty(sp.TitleSearchQuery)) return null;
            var parts = sp.TitleSearchQuery.Split(seps);
            Expression qp = null;

            bool orParsed = false;
            foreach (string p in parts)
            {
                if (p == AND)
                {
                    orParsed = false;
                }
                else if (p == OR)
                {
                    orParsed = true;
                }
                else if (qp == null)
                {
                    qp = new ExprLike(new ExprField(titleField), p);
                    continue;
                }
                else if (orParsed == true)
                {
                    qp = new ExprOr(qp, new ExprLike(new ExprField(titleField), p));
                    continue;
                }
                else
                {
                    qp = new ExprAnd(qp, new ExprLike(new ExprField(titleField), p));
                    continue;
                }
            }
            // If the query holds only operator words, qp stays null and so does the title part.
            return qp == null ? null : new ExprBracet(qp);
        }
        /// <summary>
        /// Same token rules as TitlePart, but the LIKE tests run on fileField inside a non-distinct
        /// SELECT fileID FROM Files, giving FileID IN (that subquery).
        /// </summary>
        private static Expression TextPart(SearchParams sp, string fileField)
        {
            if (string.IsNullOrEmpty(sp.TextSearchQuery)) return null;
            var select = new ExprSelect(false);
            select.fields.Add(new ExprField("fileID"));
            select.tables.Add(new ExprTable("Files"));

            var parts = sp.TextSearchQuery.Split(seps);
            Expression qp = null;

            bool orParsed = false;
            foreach (string p in parts)
            {
                if (p == AND)
                {
                    orParsed = false;
                }
                else if (p == OR)
                {
                    orParsed = true;
                }
                else if (qp == null)
                {
                    qp = new ExprLike(new ExprField(fileField), p);
                    continue;
                }
                else if (orParsed == true)
                {
                    qp = new ExprOr(qp, new ExprLike(new ExprField(fileField), p));
                    continue;
                }
                else
                {
                    qp = new ExprAnd(qp, new ExprLike(new ExprField(fileField), p));
                    continue;
                }
            }
            // With only operator words no text condition is added at all, instead of a subquery
            // with no WHERE.
            if (qp == null) return null;
            select.where_part = qp;
            return new ExprBracet(new ExprIn(new ExprField("FileID"), select));
        }
        private static Expression IdentityNumberPart(SearchParams sp)
        {
            // IdentityNumber is not escaped by PreprocessParams, so % and \ in it reach the LIKE
            // pattern unchanged.
            if (string.IsNullOrEmpty(sp.IdentityNumber)) return null;

            Expression qp = new ExprLike(new ExprField("IdentityNumber"), sp.IdentityNumber);

            return new ExprBracet(qp);
        }
        /// <summary>
        /// For ids 3 and 7 this builds DocumentID IN (SELECT DISTINCT DocumentID FROM
        /// documentstopics WHERE TopicID = ?t_3 OR TopicID = ?t_7), so any listed topic is enough.
        /// A repeated id gives two parameters with the same name.
        /// </summary>
        private static Expression TopicsPart(SearchParams sp)
        {
            if (sp.TopicIDs == null || sp.TopicIDs.Count == 0) return null;
            var select = new ExprSelect(true);
            select.tables.Add(new ExprTable("documentstopics"));
            select.fields.Add(new ExprField("DocumentID"));
            foreach (var t in sp.TopicIDs)
            {
                if (select.where_part == null)
                {
                    select.where_part = new ExprEqual(new ExprField("TopicID"), new ExprParam("t_" + t, t));
                }
                else
                {
                    select.where_part = new ExprOr(select.where_part, new ExprEqual(new ExprField("TopicID"), new ExprParam("t_" + t, t)));
                }
            }

            return new ExprBracet(new ExprIn(new ExprField("DocumentID"), select));
        }
        /// <summary>
        /// ORs equality tests on the outer query; ids 2 and 5 give (TypeID = ?type_2 OR TypeID =
        /// ?type_5).
        /// </summary>
        private static Expression TypesPart(SearchParams sp)
        {
            if (sp.TypeIDs == null || sp.TypeIDs.Count == 0) return null;
            Expression e = null;
            foreach (var t in sp.TypeIDs)
            {
                if (e == null)
                {
                    e = new ExprEqual(new ExprField("TypeID"), new ExprParam("type_" + t, t));
                }
                else
                {
                    e = new ExprOr(e, new ExprEqual(new ExprField("TypeID"), new ExprParam("type_" + t, t))); ;
                }
            }
            return new ExprBracet(e);
        }
        private static Expression PublisherPart(SearchParams sp)
        {
            if (sp.PublisherIDs == null || sp.PublisherIDs.Count == 0) return null;
            Expression e = null;
            foreach (var t in sp.PublisherIDs)
            {
                if (e == null)
                {
                    e = new ExprEqual(new ExprField("PublisherID"), new ExprParam("publisher_" + t, t));
                }
                else
                {
                    e = new ExprOr(e, new ExprEqual(new ExprField("PublisherID"), new ExprParam("publisher_" + t, t))); ;
                }
            }
            return new ExprBracet(e);
        }

        /// <summary>
        /// Puts IssueID IN (SELECT IssueID FROM Issues WHERE EditionID = ?editID) before the
        /// existing condition with AND, or returns it alone when enclosed is null. For -1, enclosed
        /// comes back unchanged, possibly null.
        /// </summary>
        private static Expression EncloseWithEdition(int editionID, Expression enclosed)
        {
            if (editionID == -1)
            {
                return enclosed;
            }
            var select = new ExprSelect(false);
            select.tables.Add(new ExprTable("Issues"));
            select.fields.Add(new ExprField("IssueID"));
            select.where_part = new ExprEqual(new ExprField("EditionID"), new ExprParam("editID", editionID));
            var bracket = new ExprBracet(new ExprIn(new ExprField("IssueID"), select));
            return enclosed == null ? (Expression)bracket : new ExprAnd(bracket, enclosed);
        }

        /// <summary>
        /// Returns null only when both years are 1; otherwise a bracket holding field &gt;= start,
        /// field &lt;= end, or both ANDed. Example: only an end gives (dDateAccept &lt;= ?ddE).
        /// </summary>
        private static Expression DocDatePart(DateTime start, DateTime end,string field,string paramPref)
        {
            if (start.Year == 1 && end.Year == 1) return null;
            Expression e1 = start == DateTime.MinValue ? null : new ExprGreaterEqual(new ExprField(field), new ExprParam(paramPref + "S", start));
            Expression e2 = end == DateTime.MinValue ? null : new ExprLessEqual(new ExprField(field), new ExprParam(paramPref + "E", end));

            if (e1 != null && e2 != null)
            {
                return new ExprBracet(new ExprAnd(e1, e2));
            }
            return new ExprBracet(e1 ?? e2);
        }

        /// <summary>
        /// Both dates set picks PubDateBoth; otherwise upper is true exactly when only the end is
        /// set.
        /// </summary>
        private static Expression PublicationDatePart(SearchParams sp)
        {
            if (sp.PublicationDateStart.Year == 1 && sp.PublicationDateEnd.Year == 1) return null;
            bool hasPubStart = sp.PublicationDateStart.Year != 1;
            bool hasPubEnd = sp.PublicationDateEnd.Year != 1;
            if (hasPubStart && hasPubEnd)
            {
                return PubDateBoth(sp);
            }
            else
            {
                bool upper = sp.PublicationDateStart.Year == 1;
                return PubDateOne(sp, upper);
            }

        }

        /// <summary>
        /// Publication date is read from Issues.dDate, so documents match through an IssueID
        /// subquery bounded by ?pdS and ?pdE.
        /// </summary>
        private static Expression PubDateBoth(SearchParams sp)
        {
            var select = new ExprSelect(false);
            select.tables.Add(new ExprTable("Issues"));
            select.fields.Add(new ExprField("IssueID"));
            select.where_part = new ExprAnd(new ExprGreaterEqual(new ExprField("dDate"), new ExprParam("pdS", sp.PublicationDateStart)),
                                            new ExprLessEqual(new ExprField("dDate"), new ExprParam("pdE", sp.PublicationDateEnd)));
            return new ExprBracet(new ExprIn(new ExprField("IssueID"), select));
        }
        /// <summary>
        /// upperLimit true tests only dDate &lt;= ?pdE; false tests only dDate &gt;= ?pdS.
        /// </summary>
        private static Expression PubDateOne(SearchParams sp, bool upperLimit)
        {
            var select = new ExprSelect(false);
            select.tables.Add(new ExprTable("Issues"));
            select.fields.Add(new ExprField("IssueID"));
            select.where_part = !upperLimit ? (Expression)new ExprGreaterEqual(new ExprField("dDate"), new ExprParam("pdS", sp.PublicationDateStart)) : new ExprLessEqual(new ExprField("dDate"), new ExprParam("pdE", sp.PublicationDateEnd));
            return new ExprBracet(new ExprIn(new ExprField("IssueID"), select));
        }
        #endregion
    }
}
