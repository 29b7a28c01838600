/*
 * Maps one model type onto a SQL table and builds its commands. The constructor records id and
 * every public read/write property of a scalar type as a column. Where, OrderBy and the column
 * list resolve caller-supplied names against that map and quote them, while values always travel
 * as parameters. Select combines conditions, an optional id list, sorting and LIMIT, optionally
 * over the per-object aggregate from SumFrom. Insert, Update and Delete run one OwnedCommand per
 * row or call, and ReaderToModel converts result cells back into property types. GridWheres lets
 * summed exports read with the grid's last conditions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.BLLManager
{
    /// <summary>
    /// 本地报表数据库的一张表，其列为 `id` 及模型的各属性（同名）：由 SqlWhere/SqlSort/SqlColumn 列表
    /// 生成参数化 SQL，并把行映射到模型上。表中没有的列名
    /// 在条件和更新中被拒绝，在排序和列列表中被跳过。
    /// </summary>
    public class ReportTable
    {
        /// <summary>
        /// Maps column names to properties, ignoring case. The id entry maps to null, marking a
        /// column that can be filtered and sorted but is never read into or written from a model.
        /// </summary>
        private readonly Dictionary<string, PropertyInfo> mColumns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

        public ReportTable(string aTableName, Type aModel)
        {
            TableName = aTableName;
            // Added first, so a model property named Id (in any case) replaces this entry with
            // that property.
            mColumns["id"] = null;
            foreach (var p in aModel.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // Only scalar types map: primitives, enums, string, DateTime, decimal and their
                // nullable forms. Collections, nested models and properties marked NotMapped are
                // skipped.
                if (p.CanRead && p.CanWrite && p.GetCustomAttribute<NotMappedAttribute>() == null && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal)))
                    mColumns[p.Name] = p;
            }
        }

        public string TableName { get; private set; }

        /// <summary>该名称（不区分大小写）对应的列名，没有则为 null。</summary>
        public string Column(string aName)
        {
            PropertyInfo p;
            // Returns the model's own spelling, so "rclick" resolves to "RClick" when the model
            // has that property. Plain id resolves to "id".
            return aName != null && mColumns.TryGetValue(aName, out p) ? (p == null ? "id" : p.Name) : null;
        }

        private string ColumnOrThrow(string aName)
        {
            return Column(aName) ?? throw new ArgumentException("No column " + aName + " in " + TableName);
        }

        #region where conditions
        public SqlWhere GetWhereEqual(ESqlConnectionSign aConnection, string aColumn, object aValue)
        {
            return new SqlWhere { Connection = aConnection, ColumnName = aColumn, Search = ESqlSearchSign.Equal, Value = aValue };
        }

        /// <summary>条件 aColumn BETWEEN aStart AND aEnd。</summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnection, string aColumn, object aStart, object aEnd)
        {
            return new SqlWhere { Connection = aConnection, ColumnName = aColumn, Search = ESqlSearchSign.Between, Value = aStart, EndValue = aEnd };
        }
        #endregion

        #region commands
        /// <summary>在该连接上执行调用方 SQL 的命令（执行时打开连接，之后关闭）。</summary>
        public DbCommand GetCustomCommand(DbConnection aConn, string aSql, params DbParameter[] aParams)
        {
            var cmd = new OwnedCommand(aConn, aSql);
            // A null params array is allowed. Parameters are attached as given, so their names
            // must match the placeholders in aSql.
            if (aParams != null) cmd.Parameters.AddRange(aParams);
            return cmd;
        }

        public DbDataReader ExecuteReader(DbCommand aCommand)
        {
            // For an OwnedCommand, disposing the returned reader also closes the connection.
            return aCommand.ExecuteReader();
        }

        public object ExecuteScalar(DbCommand aCommand)
        {
            // For an OwnedCommand, the connection is opened and closed around this single call.
            return aCommand.ExecuteScalar();
        }

        /// <summary>
        /// 导出的行：这些 id 的整行（在已筛选的表格中选出，故不再应用筛选条件），
        /// 未指定排序时按 id 的顺序。取整行，因为导出的视图读取的字段多于显示列所列的字段。
        /// </summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter aFilter, List<long> aIds, List<SqlWhere> aWheres,
            List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            // 汇总：这些 id 是表格按对象汇总的行（条件是表格最近一次的条件）
            return Select(aConn, IsSum(aFilter) ? GridWheres : aWheres, aSorts, aTop, null, aIds, IsSum(aFilter));
        }

        /// <summary>同另一个 GetSelectSingleCommand：这些 id 的整行。</summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, DateTime aStart, DateTime aEnd, DeviceType aDevice, List<long> aIds,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            // Not summed: rows matching aWheres with id in aIds, ordered by aSorts or otherwise by
            // the order of aIds.
            return Select(aConn, aWheres, aSorts, aTop, null, aIds);
        }

        /// <summary>汇总导出：日期段和设备（DeviceType.All 为全部设备）内符合条件的行，按对象汇总。</summary>
        public DbCommand GetSelectAllCommand(DbConnection aConn, DateTime aStart, DateTime aEnd, DeviceType aDevice,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            // The date and device conditions go inside the GROUP BY subquery, so totals cover only
            // that range. With no id list, every group is returned.
            return Select(aConn, FilterWheres(aStart, aEnd, aDevice, aWheres), aSorts, aTop, null, null, true);
        }

        /// <summary>汇总（非分日）：表格和导出按对象显示日期段的合计。</summary>
        internal static bool IsSum(BaseReportFileFilter aFilter)
        {
            // A null filter counts as per-day, not summed.
            return aFilter != null && !aFilter.IsSingleDay;
        }

        /// <summary>表格最近一次索引查询的条件（每张表只由一个表格显示）；汇总的行按它读。</summary>
        public List<SqlWhere> GridWheres { get; set; }

        /// <summary>日期段和设备（DeviceType.All 为全部设备）内的行的条件，后接 aWheres。</summary>
        public List<SqlWhere> FilterWheres(DateTime aStart, DateTime aEnd, DeviceType aDevice, List<SqlWhere> aWheres)
        {
            // Both ends are reduced to their date part and BETWEEN includes both, so day 1 to day
            // 7 selects RDate values on days 1 through 7.
            var wheres = new List<SqlWhere> { GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", aStart.Date, aEnd.Date) };
            // The enum value goes through AddParameter, which sends it as its numeric value.
            if (aDevice != DeviceType.All) wheres.Add(GetWhereEqual(ESqlConnectionSign.And, "RType", aDevice));
            if (aWheres != null) wheres.AddRange(aWheres);
            return wheres;
        }

        /// <summary>
        /// SELECT 各列（未指定时为全部）WHERE 各条件 [AND id IN ids] ORDER BY 各排序（或 id 的顺序）LIMIT top。
        /// aSum（汇总）：先按条件把行按对象汇总（见 SumFrom），再从汇总的行中选。
        /// </summary>
        public DbCommand Select(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, SqlColumn[] aColumns, List<long> aIds, bool aSum = false)
        {
            var cmd = new OwnedCommand(aConn, "");
            // Unknown names are dropped and duplicates removed. If no columns remain, the query
            // selects *.
            var cols = (aColumns ?? new SqlColumn[0]).Select(c => Column(c.ColumnName)).Where(c => c != null).Distinct().ToList();
            // Where runs before any SQL text is built because it adds its parameters to cmd.
            string where = Where(aWheres, cmd), order = OrderBy(aSorts);
            string from = Quote(TableName);
            // When summing, the conditions move inside the subquery so they filter raw rows before
            // grouping; the outer query then filters only by id.
            if (aSum)
            {
                from = SumFrom(where);
                where = null;
            }
            var sql = new StringBuilder("SELECT " + (cols.Count == 0 ? "*" : string.Join(",", cols.Select(Quote))) + " FROM " + from);
            if (aIds != null)
            {
                // Ids are inlined as numbers. An empty list becomes IN (NULL), which matches
                // nothing, because IN () is not valid SQL.
                string ids = aIds.Count == 0 ? "NULL" : string.Join(",", aIds);
                where = (where == null ? "" : "(" + where + ") AND ") + "`id` IN (" + ids + ")";
                // With no explicit sort, rows follow the order of aIds; ids 9,3,5 come back as
                // 9,3,5 through FIELD.
                if (order == "") order = " ORDER BY FIELD(`id`," + ids + ")";
            }
            if (where != null) sql.Append(" WHERE " + where);
            sql.Append(order);
            // LIMIT applies after ordering; a null aTop returns every row.
            if (aTop != null) sql.Append(" LIMIT " + aTop.Value);
            cmd.CommandText = sql.ToString();
            return cmd;
        }

        /// <summary>将各模型中映射的属性作为行插入；返回插入的行数。</summary>
        public int Insert<T>(DbConnection aConn, IEnumerable<T> aRows)
        {
            int count = 0;
            // Every mapped property; id is included only when the model has its own Id property.
            var cols = mColumns.Values.Where(p => p != null).ToList();
            foreach (T row in aRows)
            {
                // One INSERT per row, each opening and closing the connection through
                // OwnedCommand. The count adds up the affected rows.
                var cmd = new OwnedCommand(aConn, "INSERT INTO " + Quote(TableName) + " (" + string.Join(",", cols.Select(c => Quote(c.Name)))
                    + ") VALUES (" + string.Join(",", cols.Select((c, i) => "@v" + i)) + ")");
                // Parameters are numbered by column position, so @v0 carries the first mapped
                // property.
                for (int i = 0; i < cols.Count; i++) AddParameter(cmd, "@v" + i, cols[i].GetValue(row));
                count += cmd.ExecuteNonQuery();
            }
            return count;
        }

        /// <summary>对每个模型，用其值设置符合条件的行的指定列；返回修改的行数。</summary>
        public int Update<T>(DbConnection aConn, List<SqlWhere> aWheres, IEnumerable<T> aRows, string[] aColumns)
        {
            int count = 0;
            // Unknown names throw here, before any row is changed.
            var cols = aColumns.Select(ColumnOrThrow).ToList();
            foreach (T row in aRows)
            {
                var cmd = new OwnedCommand(aConn, "");
                // The same conditions apply for every model, so with several models the last one's
                // values remain on the matching rows.
                string where = Where(aWheres, cmd);
                cmd.CommandText = "UPDATE " + Quote(TableName) + " SET " + string.Join(",", cols.Select((c, i) => Quote(c) + "=@v" + i))
                    + (where == null ? "" : " WHERE " + where);
                // Values are bound in the same order as cols, so @v0 sets the first named column.
                for (int i = 0; i < cols.Count; i++) AddParameter(cmd, "@v" + i, mColumns[cols[i]].GetValue(row));
                count += cmd.ExecuteNonQuery();
            }
            return count;
        }

        /// <summary>删除符合条件的行（无条件时删除全部行）；返回删除的行数。</summary>
        public int Delete(DbConnection aConn, List<SqlWhere> aWheres)
        {
            var cmd = new OwnedCommand(aConn, "");
            string where = Where(aWheres, cmd);
            // Where returns null for a null or empty list, which leaves the statement with no
            // WHERE clause.
            cmd.CommandText = "DELETE FROM " + Quote(TableName) + (where == null ? "" : " WHERE " + where);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>将命令读出的所有行读入新建的模型。</summary>
        public List<T> ReadList<T>(DbCommand aCommand) where T : new()
        {
            var list = new List<T>();
            // Disposing the reader also closes the OwnedCommand's connection.
            using (var reader = aCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    var model = new T();
                    // A new T per row. Unmapped columns and NULL cells leave the values set by T's
                    // constructor.
                    ReaderToModel(reader, model);
                    list.Add(model);
                }
            }
            return list;
        }
        #endregion

        #region rows to models
        /// <summary>将当前行的各列复制到模型的同名属性上（转换类型；值为 NULL 时保留属性原值）。</summary>
        public void ReaderToModel(DbDataReader aReader, object aModel)
        {
            for (int i = 0; i < aReader.FieldCount; i++)
            {
                PropertyInfo p;
                // Matches on the result column name, ignoring case. id and unknown columns are
                // skipped unless the model has an Id property.
                if (mColumns.TryGetValue(aReader.GetName(i), out p) && p != null && !aReader.IsDBNull(i))
                    p.SetValue(aModel, ConvertTo(aReader.GetValue(i), p.PropertyType));
            }
        }

        private static object ConvertTo(object aValue, Type aType)
        {
            Type t = Nullable.GetUnderlyingType(aType) ?? aType;
            // A value already of the target type (after unwrapping Nullable) is returned
            // unchanged.
            if (t.IsInstanceOfType(aValue)) return aValue;
            // Enums accept either a member name, matched case-insensitively, or a stored number
            // such as 2.
            if (t.IsEnum) return aValue is string ? Enum.Parse(t, (string)aValue, true) : Enum.ToObject(t, Convert.ToInt64(aValue));
            // Numeric cells map to bool, with any non-zero value becoming true.
            if (t == typeof(bool)) return Convert.ToInt64(aValue) != 0;
            // Everything else, for example a decimal cell into a double property, goes through
            // Convert with invariant culture.
            return Convert.ChangeType(aValue, t, CultureInfo.InvariantCulture);
        }
        #endregion

        #region SQL text
        /// <summary>汇总时相加的指标列。</summary>
        private static readonly string[] SumColumns = { "RImpression", "RClick", "RCost", "Clicks", "InvalidClicks", "InvalidCost" };

        /// <summary>
        /// 按对象汇总的子查询（别名仍是表名）：对象是文字列和长整数列（名称、地区代码），id 取最小的，指标相加，
        /// 平均排名取平均，其余列（日期、设备、小时）各行相同时取该值，不同时为 NULL（设备即“全部”）。
        /// </summary>
        private string SumFrom(string aWhere)
        {
            // groups collects the GROUP BY keys, and each mapped property lands in exactly one
            // branch below.
            var groups = new List<string>();
            var cols = new List<string> { "MIN(`id`) AS `id`" };
            foreach (var p in mColumns.Values.Where(p => p != null))
            {
                string c = Quote(p.Name);
                // Metric columns are summed, so two rows with RClick 3 and 4 give 7.
                if (SumColumns.Contains(p.Name)) cols.Add("SUM(" + c + ") AS " + c);
                else if (p.PropertyType == typeof(string) || p.PropertyType == typeof(long))
                {
                    cols.Add(c);
                    groups.Add(c);
                }
                else if (p.PropertyType == typeof(double)) cols.Add("AVG(" + c + ") AS " + c);
                else cols.Add("IF(MIN(" + c + ")=MAX(" + c + "),MIN(" + c + "),NULL) AS " + c);
            }
            // The subquery keeps the table name as its alias, so the outer WHERE and ORDER BY use
            // unchanged column names. With no grouping columns, GROUP BY NULL collapses all rows
            // into one.
            return "(SELECT " + string.Join(",", cols) + " FROM " + Quote(TableName) + (aWhere == null ? "" : " WHERE " + aWhere)
                + " GROUP BY " + (groups.Count == 0 ? "NULL" : string.Join(",", groups)) + ") AS " + Quote(TableName);
        }

        private static string Quote(string aName)
        {
            // Backticks inside a name are doubled, so a`b becomes `a``b`.
            return "`" + aName.Replace("`", "``") + "`";
        }

        private static void AddParameter(DbCommand aCmd, string aName, object aValue)
        {
            var p = aCmd.CreateParameter();
            p.ParameterName = aName;
            // null becomes DBNull and enums become their long value, so enum columns store
            // numbers.
            p.Value = aValue == null ? DBNull.Value : aValue is Enum ? (object)Convert.ToInt64(aValue) : aValue;
            aCmd.Parameters.Add(p);
        }

        /// <summary>
        /// 各条件从左到右，每个以其连接方式与之前的全部条件连接："(a OR b) AND c"。
        /// Equal 以 null 安全的方式比较（&lt;=&gt;）；值为列表时生成 IN (...)。
        /// </summary>
        private string Where(List<SqlWhere> aWheres, DbCommand aCmd)
        {
            string sql = null;
            // A null or empty list returns null, meaning no condition at all.
            foreach (var w in aWheres ?? new List<SqlWhere>())
            {
                string col = ColumnOrThrow(w.ColumnName);
                // Names come from the current parameter count, so they never collide. The first
                // condition uses @w0, and after a Between has added @w0a and @w0b, the next
                // condition uses @w2.
                string name = "@w" + aCmd.Parameters.Count, cond;
                if (w.Search == ESqlSearchSign.Between)
                {
                    AddParameter(aCmd, name + "a", w.Value);
                    AddParameter(aCmd, name + "b", w.EndValue);
                    cond = Quote(col) + " BETWEEN " + name + "a AND " + name + "b";
                }
                else if (w.Value is IEnumerable && !(w.Value is string))
                {
                    var items = ((IEnumerable)w.Value).Cast<object>().ToList();
                    for (int i = 0; i < items.Count; i++) AddParameter(aCmd, name + "_" + i, items[i]);
                    cond = Quote(col) + " IN (" + (items.Count == 0 ? "NULL" : string.Join(",", items.Select((x, i) => name + "_" + i))) + ")";
                }
                else
                {
                    AddParameter(aCmd, name, w.Value);
                    // With <=>, a null Value matches rows whose column is NULL, where = would
                    // match none.
                    cond = Quote(col) + " <=> " + name;
                }
                // AndNot negates only this condition, which is then joined with AND.
                if (w.Connection == ESqlConnectionSign.AndNot) cond = "NOT (" + cond + ")";
                // The first condition's Or or And is ignored, and only AndNot changes it. Each
                // later condition wraps everything before it in parentheses, so conditions combine
                // strictly left to right, whatever SQL operator precedence would do.
                sql = sql == null ? cond : "(" + sql + ")" + (w.Connection == ESqlConnectionSign.Or ? " OR " : " AND ") + cond;
            }
            return sql;
        }

        private string OrderBy(List<SqlSort> aSorts)
        {
            // Any Order other than Descending sorts ascending.
            var parts = (aSorts ?? new List<SqlSort>()).Where(s => Column(s.ColumnName) != null)
                .Select(s => Quote(Column(s.ColumnName)) + (s.Order == ESqlOrder.Descending ? " DESC" : " ASC"))
                .ToList();
            // id is appended as a final tie-breaker so rows with equal sort keys come back in a
            // fixed order. With no usable sorts, the empty string lets Select fall back to the
            // order of the id list.
            return parts.Count == 0 ? "" : " ORDER BY " + string.Join(",", parts) + ",`id`";
        }
        #endregion
    }
}
