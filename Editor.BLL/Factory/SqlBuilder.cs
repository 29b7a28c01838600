/*
 * Turns a list of SqlWhere conditions into WHERE text for MariaDB and adds every value as a
 * parameter on the command that will run it. Join walks the list and recurses through nested
 * Wheres via One. One renders a single condition as a parenthesised group, raw custom SQL, an
 * IN/LIKE form or a plain comparison. Parameter names come from the command's current parameter
 * count (@p0, @p1, ...). All text for one statement must therefore be built against that same
 * command, in the order it is appended.
 */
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
    /// 把 SqlWhere 树转成带参数的 MariaDB WHERE 文本。叶节点用 TableName.ColumnName 与 Value 比较
    /// （Value 作为参数；ValueIsColumn 时为列）；带 Wheres 的节点是一个括号组。第一项之后的每一项
    /// 按它自己的 Connection 连接。没有列的叶节点跳过。IN 接受列表（或单个值，或一个
    /// 单引号括起的字面量）；Like/NotLike（包含/不包含）匹配文字中的任意位置，列表则按 IN/NOT IN。
    /// </summary>
    public static class SqlBuilder
    {
        /// <summary>标记 Value 为 SQL 原文的 SqlWhere（GetWhereCustom）。</summary>
        internal const string CustomColumn = "#custom";

        /// <summary>只有名称时为 "`a`"，带表时为 "`t`.`a`"。</summary>
        public static string Quote(string aTable, string aColumn)
        {
            // Backticks in names are removed, not escaped: Quote("t", "a`b") gives "`t`.`ab`".
            string c = "`" + aColumn.Replace("`", "") + "`";
            return string.IsNullOrEmpty(aTable) ? c : "`" + aTable.Replace("`", "") + "`." + c;
        }

        /// <summary>" WHERE ..."；没有适用的条件时为 ""。</summary>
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
                // The joiner comes from the later condition, and the first condition's Connection
                // is never used. Items A, B(OR), C(AND) give "A OR B AND C", which SQL evaluates
                // as A OR (B AND C) because AND binds tighter.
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
                // A group whose members all render empty yields "", and the caller drops it
                // instead of emitting "()".
                return inner.Length == 0 ? "" : "(" + inner + ")";
            }
            if (string.IsNullOrEmpty(w.ColumnName)) return "";
            // This is raw SQL from GetWhereCustom, and no parameters are added for it.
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
                    // A plain scalar takes this branch. A list, or a string wrapped in single
                    // quotes, falls through to the IN form below, even for Like.
                    if (!isList && !(v is string && IsQuoted((string)v)))
                    {
                        if (w.Search == ESqlSearchSign.IN) return col + "=" + Param(aCmd, v);
                        // Escapes LIKE wildcards with MariaDB's default backslash escape so the
                        // value matches literally: "50%_off" becomes the pattern "%50\%\_off%".
                        string text = Convert.ToString(ToDb(v)).Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
                        return col + (not ? " NOT LIKE " : " LIKE ") + Param(aCmd, "%" + text + "%");
                    }
                    var list = new List<string>();
                    foreach (object item in isList ? (IEnumerable)v : new[] { v }) list.Add(Param(aCmd, Unquote(item)));
                    // An empty list matches no rows for IN and Like, and every row for NotLike.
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
            // Every operator except <> turns a null value into IS NULL, because comparing with
            // NULL in SQL is never true.
            if (v == null) return col + (op == "<>" ? " IS NOT NULL" : " IS NULL");
            // 枚举以数字的文字比较：数字列照样按数值比较，文字列（如 KeywordGroup）按文字比较，'1对1辅导' 不等于 '1'
            if (v is Enum && !w.ValueIsColumn) v = Convert.ToInt64(v).ToString();
            // With ValueIsColumn the value names another column of the same table: Value "Budget"
            // on table t with Equal gives `t`.`Col`=`t`.`Budget`.
            return col + op + (w.ValueIsColumn ? Quote(w.TableName, Convert.ToString(v)) : Param(aCmd, v));
        }

        /// <summary>添加一个参数（枚举按数字，bool 按 1/0）并返回参数名。</summary>
        public static string Param(MySqlCommand aCmd, object aValue)
        {
            // Parameters.Count is read before adding, so a command that already holds two
            // parameters gets "@p2".
            string name = "@p" + aCmd.Parameters.Count;
            aCmd.Parameters.AddWithValue(name, ToDb(aValue));
            return name;
        }

        internal static object ToDb(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is Enum) return Convert.ToInt64(v);
            // Booleans become 1/0 and enums their Int64 value, which matches how TableDal.FromDb
            // reads them back.
            if (v is bool) return (bool)v ? 1 : 0;
            return v;
        }

        private static bool IsQuoted(string s)
        {
            return s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'';
        }

        /// <summary>'it''s'（调用方自己加了引号的字面量）变为 it's。</summary>
        private static object Unquote(object v)
        {
            string s = v as string;
            // Only the outer quotes are removed and doubled quotes collapsed; other strings and
            // non-strings pass through unchanged.
            return s != null && IsQuoted(s) ? s.Substring(1, s.Length - 2).Replace("''", "'") : v;
        }

        /// <summary>用 [name] 引用的自定义 SQL 改为 `name`。</summary>
        private static string Brackets(string aSql)
        {
            // Only identifier-shaped names are rewritten: "[Price] > 1" becomes "`Price` > 1",
            // while "[1a]" is left as is.
            return Regex.Replace(aSql ?? "", @"\[([A-Za-z_][A-Za-z0-9_]*)\]", "`$1`");
        }
    }
}
