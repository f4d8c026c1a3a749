/*
 * Expression tree nodes that render a SQL condition as text. Each node's Insert asks its children
 * to render themselves through the same QueryBuilder and joins their text with its own operator.
 * Binary nodes add no parentheses, so grouping follows SQL precedence unless an ExprBracet wraps a
 * subtree.
 */
using System;


namespace ZalvaRa.DomainLogic.Search
{
    public class ExprBracet: Expression
    {
        public Expression expr;

        public ExprBracet(Expression expr)
        {
            this.expr = expr;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            // Needed wherever SQL precedence differs from the tree's shape. ExprAnd(ExprOr(a, b),
            // c) renders "a OR b AND c", which SQL reads as a OR (b AND c); wrapping the ExprOr
            // gives "( a OR b ) AND c".
            return "( " + expr.Insert(builder) + " )";
        }

        #endregion
    }

    public class ExprNot : Expression
    {
        public Expression expr;

        public ExprNot(Expression expr)
        {
            this.expr = expr;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            // SQL binds NOT more loosely than comparisons, so over an ExprEqual this renders "NOT
            // x = y" and negates the whole comparison. Over an ExprAnd it negates only the left
            // operand unless that operand is bracketed.
            return "NOT " + expr.Insert(builder);
        }

        #endregion
    }

    public class ExprEqual : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprEqual(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            // Both sides are rendered with the same builder, left side first.
            return lhs.Insert(builder) + " = " + rhs.Insert(builder);

        }

        #endregion
    }

    public class ExprAnd : Expression
    {
        public Expression rhs;
        public Expression lhs;

        public ExprAnd(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " AND " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprOr : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprOr(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " OR " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprLess : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprLess(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " < " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprGreater : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprGreater(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " > " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprLessEqual : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprLessEqual(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " <= " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprGreaterEqual : Expression
    {
        public Expression rhs;
        public Expression lhs;
        public ExprGreaterEqual(Expression lhs, Expression rhs)
        {
            this.lhs = lhs;
            this.rhs = rhs;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            return lhs.Insert(builder) + " >= " + rhs.Insert(builder);
        }

        #endregion
    }

    public class ExprLike : Expression
    {
        public Expression field;
        /// <summary>
        /// Raw search text, escaped only when rendered.
        /// </summary>
        public string like;

        public ExprLike(Expression field, String like)
        {
            this.field = field;
            this.like = like;
        }

        #region Expression Members

        public String Insert(QueryBuilder builder)
        {
            // Always a substring match, because the value is wrapped in % wildcards; for example,
            // "abc" renders "field LIKE '%abc%'". A null value renders '%%', which matches every
            // non-null field. Any % or _ inside the value is not escaped, so it acts as a
            // wildcard.
            return field.Insert(builder) +
                " LIKE '%" + EscapeLiteral(like) + "%'";
        }
        #endregion

        private static string EscapeLiteral(string value)
        {
            if (value == null)
                return value;
            // Backslashes are doubled first, then single quotes; for example, a\b's becomes
            // a\\b''s, so a quote in the value stays inside the literal.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
