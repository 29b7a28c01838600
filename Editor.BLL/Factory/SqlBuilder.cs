using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// Turns SqlWhere trees into MariaDB WHERE text with parameters. A leaf compares TableName.ColumnName with Value
    /// (a parameter; a column when ValueIsColumn); a node with Wheres is a bracketed group. Each item after the first
    /// is joined by its own Connection. Leaves without a column are skipped. IN takes a list (or one value, or one
    /// 'quoted' literal); Like/NotLike (包含/不包含) match a text anywhere, or a list as IN/NOT IN.
    /// </summary>
    public static class SqlBuilder
    {
        /// <summary>Marks a SqlWhere whose Value is literal SQL (GetWhereCustom).</summary>
        internal const string CustomColumn = "#custom";

        /// <summary>"`a`" for a name, "`t`.`a`" with a table.</summary>
        public static string Quote(string aTable, string aColumn)
        {
            string c = "`" + aColumn.Replace("`", "") + "`";
            return string.IsNullOrEmpty(aTable) ? c : "`" + aTable.Replace("`", "") + "`." + c;
        }

        /// <summary>" WHERE ..." or "" when nothing applies.</summary>
        public static string Where(IEnumerable<SqlWhere> aWheres, MySqlCommand aCmd)
        {
            string s = Join(aWheres, aCmd);
            return s.Length == 0 ? "" : " WHERE " + s;
        }

        internal static string Join(IEnumerable<SqlWhere> aWheres, MySqlCommand aCmd)
        {
            var sb = new StringBuilder();
            if (aWheres == null) return "";
            foreach (SqlWhere w in aWheres)
            {
                if (w == null) continue;
                string part = One(w, aCmd);
                if (part.Length == 0) continue;
                if (sb.Length > 0) sb.Append(IsOr(w) ? " OR " : " AND ");
                sb.Append(part);
            }
            return sb.ToString();
        }

        private static bool IsOr(SqlWhere w)
        {
            return w.Connection == ESqlConnectionSign.OR;
        }

        private static string One(SqlWhere w, MySqlCommand aCmd)
        {
            if (w.Wheres != null && w.Wheres.Count > 0)
            {
                string inner = Join(w.Wheres, aCmd);
                return inner.Length == 0 ? "" : "(" + inner + ")";
            }
            if (string.IsNullOrEmpty(w.ColumnName)) return "";
            if (w.ColumnName == CustomColumn) return "(" + Brackets(Convert.ToString(w.Value)) + ")";
            string col = Quote(w.TableName, w.ColumnName);
            object v = w.Value;
            bool isList = v is IEnumerable && !(v is string);
            switch (w.Search)
            {
                case ESqlSearchSign.IN:
                case ESqlSearchSign.Like:
                case ESqlSearchSign.NotLike:
                    bool not = w.Search == ESqlSearchSign.NotLike;
                    if (!isList && !(v is string && IsQuoted((string)v)))
                    {
                        if (w.Search == ESqlSearchSign.IN) return col + "=" + Param(aCmd, v);
                        string text = Convert.ToString(ToDb(v)).Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
                        return col + (not ? " NOT LIKE " : " LIKE ") + Param(aCmd, "%" + text + "%");
                    }
                    var list = new List<string>();
                    foreach (object item in isList ? (IEnumerable)v : new[] { v }) list.Add(Param(aCmd, Unquote(item)));
                    if (list.Count == 0) return not ? "1=1" : "1=0";
                    return col + (not ? " NOT IN (" : " IN (") + string.Join(",", list) + ")";
                case ESqlSearchSign.AND:
                    return "";
            }
            string op;
            switch (w.Search)
            {
                case ESqlSearchSign.Equal: op = "="; break;
                case ESqlSearchSign.NotEqual: op = "<>"; break;
                case ESqlSearchSign.GreaterThan: op = ">"; break;
                case ESqlSearchSign.LessThan: op = "<"; break;
                case ESqlSearchSign.GreaterThanOrEqual: op = ">="; break;
                default: op = "<="; break;
            }
            if (v == null) return col + (op == "<>" ? " IS NOT NULL" : " IS NULL");
            return col + op + (w.ValueIsColumn ? Quote(w.TableName, Convert.ToString(v)) : Param(aCmd, v));
        }

        /// <summary>Adds a parameter (enums as numbers, bools as 1/0) and answers its name.</summary>
        public static string Param(MySqlCommand aCmd, object aValue)
        {
            string name = "@p" + aCmd.Parameters.Count;
            aCmd.Parameters.AddWithValue(name, ToDb(aValue));
            return name;
        }

        internal static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is Enum) return Convert.ToInt64(v);
            if (v is bool) return (bool)v ? 1 : 0;
            return v;
        }

        private static bool IsQuoted(string s)
        {
            return s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'';
        }

        /// <summary>'it''s' (a literal the callers quoted themselves) becomes it's.</summary>
        private static object Unquote(object v)
        {
            string s = v as string;
            return s != null && IsQuoted(s) ? s.Substring(1, s.Length - 2).Replace("''", "'") : v;
        }

        /// <summary>Custom SQL written with [name] quoting becomes `name`.</summary>
        private static string Brackets(string aSql)
        {
            return Regex.Replace(aSql ?? "", @"\[([A-Za-z_][A-Za-z0-9_]*)\]", "`$1`");
        }
    }
}
