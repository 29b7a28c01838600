using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// Turns SqlWhere trees into MariaDB WHERE text with parameters. A leaf compares TableName.ColumnName with Value
    /// (a parameter; a column when ValueIsColumn); a node with Wheres is a bracketed group. Each item after the first
    /// is joined by its own Connection. Leaves without a column are skipped.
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
            return w.Connection.ToString().Equals("Or", StringComparison.OrdinalIgnoreCase);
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
            string sign = w.Search.ToString().Replace("_", "").ToLowerInvariant();
            object v = w.Value;
            if (sign == "in" || sign == "notin" || sign == "contain" || sign == "notcontain")
            {
                bool not = sign.StartsWith("not");
                if (v is string && !IsQuoted((string)v))
                    return col + (not ? " NOT LIKE " : " LIKE ") + Param(aCmd, "%" + v + "%");
                var list = new List<string>();
                foreach (object item in AsList(v)) list.Add(Param(aCmd, Unquote(item)));
                if (list.Count == 0) return not ? "1=1" : "1=0";
                return col + (not ? " NOT IN (" : " IN (") + string.Join(",", list) + ")";
            }
            string op;
            switch (sign)
            {
                case "equal": case "eq": op = "="; break;
                case "notequal": case "ne": op = "<>"; break;
                case "greaterthan": case "gt": op = ">"; break;
                case "lessthan": case "lt": op = "<"; break;
                case "greaterthanorequal": case "ge": op = ">="; break;
                case "lessthanorequal": case "le": op = "<="; break;
                case "like": op = " LIKE "; break;
                case "notlike": op = " NOT LIKE "; break;
                default: return "";
            }
            if (v == null) return col + (op == "<>" || op == " NOT LIKE " ? " IS NOT NULL" : " IS NULL");
            string rhs = w.ValueIsColumn ? Quote(w.TableName, Convert.ToString(v)) : Param(aCmd, v);
            return col + op + rhs;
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

        private static IEnumerable AsList(object v)
        {
            if (v is string || !(v is IEnumerable)) return new[] { v };
            return (IEnumerable)v;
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
