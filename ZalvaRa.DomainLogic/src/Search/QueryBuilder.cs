/*
 * Renders a tree of Expression nodes into MySQL-style SQL text with ?name placeholders. Each
 * node's Insert takes the shared QueryBuilder, calls Insert on its children and returns its own
 * text. ExprParam nodes register themselves in the builder while rendering, so the parameter list
 * fills in the order the placeholders appear. BuildString clears that list and renders from
 * TopLevelExpression, so ParameterList matches the text only when read after BuildString.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DatabaseLayer.Gateways;
using System.Linq;

namespace ZalvaRa.DomainLogic.Search
{
    public class QueryBuilder
    {
        public static readonly char ParamSymbol = '?';
        /// <summary>
        /// Filled only while rendering; cleared when the top expression is replaced and at the
        /// start of every BuildString.
        /// </summary>
        internal List<ExprParam> _stackParams = new List<ExprParam>();
        private Expression _TopLevelExpression;
        public Expression TopLevelExpression
        {
            get
            {
                return _TopLevelExpression;
            }
            set
            {
                _TopLevelExpression = value;
                _stackParams.Clear();
            }
        }
        /// <summary>
        /// A null value or an int -1 is replaced with DBNull.Value, and the change is written back
        /// to the ExprParam itself. Example: ExprParam("x", -1) is sent as NULL.
        /// </summary>
        public List<SQLParam> ParameterList
        {
            get
            {
                if (_stackParams == null) return null;
                var res = new List<SQLParam>();
                foreach (var p in _stackParams)
                {
                    if (p.value == null || (p.value.GetType() == typeof(int) && (int)p.value == -1))
                    {
                        p.value = DBNull.Value;
                    }
                    res.Add(new SQLParam() { Name = p.name, Value = p.value });
                }
                return res;
            }
        }

        internal void AddStackParam(ExprParam param)
        {
            _stackParams.Add(param);
        }
        internal void AddStackParam(List<ExprParam> param)
        {
            _stackParams.AddRange(param);
        }
        /// <summary>
        /// Clearing first matters because each ExprParam adds itself again on every render.
        /// </summary>
        public string BuildString()
        {
            _stackParams.Clear();
            return this.TopLevelExpression.Insert(this);
        }
    }
    public class ExprSelect : ExprQuery, Expression
    {
        public static readonly string template = "SELECT DISTINCT @fields FROM @tables WHERE @options";
        public bool distinct = true;
        public List<Expression> fields = new List<Expression>();
        public List<ExprTable> tables = new List<ExprTable>();
        public Expression where_part = null;

        public ExprSelect(bool distinct)
        {
            this.distinct = distinct;
        }

        /// <summary>
        /// Each fields entry is cast to ExprField, and tables needs at least one entry because the
        /// trailing ", " is cut with Remove. Example: distinct false, fields [fileID], tables
        /// [Files] and no where give "SELECT fileID FROM Files " with WHERE dropped.
        /// </summary>
        public string Insert(QueryBuilder builder)
        {
            //prepare fields part
            var q = distinct ? template : template.Replace(" DISTINCT", "");
            var f = "";
            // No fields renders as SELECT *.
            if (fields == null || fields.Count == 0)
            {
                f = "*";
            }
            else
            {
                foreach (ExprField x in fields)
                {
                    f += x.Insert(builder) + ", ";
                }
                f = f.Remove(f.Length - 2, 2);
            }
            q = q.Replace("@fields", f);
            //prepare from part
            var t = "";
            foreach (var x in tables)
            {
                t += x.Insert(builder) + ", ";
            }
            t = t.Remove(t.Length - 2, 2);
            q = q.Replace("@tables", t);
            //Setting where part 
            if (where_part == null)
            {
                q = q.Replace("WHERE @options", "");
            }
            else
            {
                q = q.Replace("@options", where_part.Insert(builder));
            }

            return q;
        }
    }
    public class ExprDelete : ExprQuery, Expression
    {
        public static readonly string template = "DELETE FROM @table WHERE @parameters";

        public ExprTable table;
        public List<Expression> parameters = new List<Expression>();

        /// <summary>
        /// table must be set; with no conditions the WHERE clause is dropped, so the statement
        /// covers every row of the table.
        /// </summary>
        public string Insert(QueryBuilder builder)
        {
            var q = template;

            q = q.Replace("@table", table.Insert(builder));
            if (parameters.Count == 0)
            {
                q = q.Replace(" WHERE @parameters", "");
            }
            else
            {
                var p = "";
                foreach (var x in parameters)
                {
                    // Conditions are joined by AND, so every entry must hold for a row to be
                    // deleted.
                    p += x.Insert(builder) + " AND ";
                }
                // Cuts the final " AND ", which is five characters.
                p = p.Remove(p.Length - 5, 5);
                q = q.Replace("@parameters", p);
            }

            return q;
        }
    }
    public class ExprInsert : ExprQuery, Expression
    {
        public static readonly string template = "INSERT INTO @table(@fields) VALUES(@vals) ON DUPLICATE KEY UPDATE @onduplicates";

        public ExprTable table;
        public List<ExprField> fields = new List<ExprField>();
        public List<ExprParam> values = new List<ExprParam>();
        public List<Expression> onDuplicates = new List<Expression>();

        /// <summary>
        /// fields and values must both be non-empty and are paired by position; the ON DUPLICATE
        /// KEY UPDATE clause is dropped when onDuplicates is empty.
        /// </summary>
        public string Insert(QueryBuilder builder)
        {
            var q = template;

            q = q.Replace("@table", table.Insert(builder));

            var f = "";
            foreach (var x in fields)
            {
                f += x.Insert(builder) + ", ";
            }
            f = f.Remove(f.Length - 2, 2);
            q = q.Replace("@fields", f);

            var v = "";
            foreach (var x in values)
            {
                v += x.Insert(builder) + ", ";
            }
            v = v.Remove(v.Length - 2, 2);
            q = q.Replace("@vals", v);

            if (onDuplicates.Count == 0)
            {
                q = q.Replace(" ON DUPLICATE KEY UPDATE @onduplicates", "");
            }
            else
            {
                var d = "";
                foreach (var x in onDuplicates)
                {
                    d += x.Insert(builder) + ", ";
                }
                d = d.Remove(d.Length - 2, 2);
                q = q.Replace("@onduplicates", d);
            }

            return q;
        }
    }

    public class ExprMax : Expression
    {
        public ExprField field;


        public ExprMax(ExprField field)
        {
            this.field = field;
        }

        public string Insert(QueryBuilder builder)
        {
            return "MAX( " + field.Insert(builder) + " )";
        }
    }
    /// <summary>
    /// The subquery renders with the same builder, so its parameters join the list where it appears
    /// in the text.
    /// </summary>
    public class ExprIn : Expression
    {
        public ExprField field;
        public ExprQuery subquery;

        public ExprIn(ExprField field, ExprQuery subquery)
        {
            this.field = field;
            this.subquery = subquery;
        }

        public string Insert(QueryBuilder builder)
        {
            return field.Insert(builder) + " IN ( " + subquery.Insert(builder) + " )";
        }
    }
    public class ExprNotIn : Expression
    {
        public ExprField field;
        public ExprQuery subquery;

        public ExprNotIn(ExprField field, ExprQuery subquery)
        {
            this.field = field;
            this.subquery = subquery;
        }

        public string Insert(QueryBuilder builder)
        {
            return field.Insert(builder) + " NOT IN ( " + subquery.Insert(builder) + " )";
        }
    }
    /// <summary>
    /// In MySQL's ON DUPLICATE KEY UPDATE, VALUES(field) refers to the value this insert tried to
    /// write for that column.
    /// </summary>
    public class ExprFromVals : Expression
    {
        public ExprField field;


        public ExprFromVals(ExprField field)
        {
            this.field = field;
        }

        public string Insert(QueryBuilder builder)
        {
            return "VALUES( " + field.Insert(builder) + " )";
        }
    }
    public class ExprTable : Expression
    {
        public string name;
        public string alias;

        public ExprTable(string name)
        {
            this.name = name;
            this.alias = null;
        }
        public ExprTable(string name,string alias)
        {
            this.name = name;
            this.alias = alias;
        }


        public string Insert(QueryBuilder builder)
        {
            if (alias != null)
                return name + " as " + alias;
            return name;
        }
    }
    public class ExprField : Expression
    {
        public static readonly ExprField ALL = new ExprField("*", null);

        public string param;
        public ExprTable table;

        public ExprField(string param)
        {
            this.param = param;
            this.table = null;
        }
        public ExprField(string param, ExprTable table)
        {
            this.param = param;
            this.table = table;
        }

        /// <summary>
        /// A field bound to a table is qualified by the table's alias, not its name.
        /// </summary>
        public string Insert(QueryBuilder builder)
        {
            if (table != null)
                return table.alias + "." + param;
            else
                return param;
        }
    }
    public class ExprParam : Expression
    {
        public string name;
        public object value;

        public ExprParam(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Returns ParamSymbol plus name, such as ?editID, so the placeholder and the SQLParam
        /// carry the same name.
        /// </summary>
        public string Insert(QueryBuilder builder)
        {
            builder.AddStackParam(this);
            return QueryBuilder.ParamSymbol + name;
        }
    }
}
