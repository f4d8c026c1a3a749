namespace ZalvaRa.DomainLogic.Search
{
    /// <summary>
    /// A node of the SQL tree; Insert renders it, adding its values to the builder's parameters.
    /// </summary>
    public interface Expression
    {
        string Insert(QueryBuilder builder);
    }

    /// <summary>
    /// A whole statement (SELECT, DELETE, INSERT) that can also stand as a subquery.
    /// </summary>
    public interface ExprQuery : Expression
    {
    }
}
