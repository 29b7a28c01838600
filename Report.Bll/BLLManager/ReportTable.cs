using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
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
    /// One table of the local report database, whose columns are `id` and the model's properties (same names): builds
    /// its parameterised SQL from SqlWhere/SqlSort/SqlColumn lists and maps its rows onto the model. Names the table
    /// does not have are refused in wheres and updates, and skipped in sorts and column lists.
    /// </summary>
    public class ReportTable
    {
        private readonly Dictionary<string, PropertyInfo> mColumns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

        public ReportTable(string aTableName, Type aModel)
        {
            TableName = aTableName;
            mColumns["id"] = null;
            foreach (var p in aModel.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                if (p.CanRead && p.CanWrite && p.GetCustomAttribute<NotMappedAttribute>() == null && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal)))
                    mColumns[p.Name] = p;
            }
        }

        public string TableName { get; private set; }

        /// <summary>The column of this name (any case), or null.</summary>
        public string Column(string aName)
        {
            PropertyInfo p;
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

        /// <summary>aColumn BETWEEN aStart AND aEnd.</summary>
        public SqlWhere GetWhereBetweenAnd(ESqlConnectionSign aConnection, string aColumn, object aStart, object aEnd)
        {
            return new SqlWhere { Connection = aConnection, ColumnName = aColumn, Search = ESqlSearchSign.Between, Value = aStart, EndValue = aEnd };
        }
        #endregion

        #region commands
        /// <summary>A command of the caller's SQL on the connection (opened when it runs, closed after).</summary>
        public DbCommand GetCustomCommand(DbConnection aConn, string aSql, params DbParameter[] aParams)
        {
            var cmd = new OwnedCommand(aConn, aSql);
            if (aParams != null) cmd.Parameters.AddRange(aParams);
            return cmd;
        }

        public DbDataReader ExecuteReader(DbCommand aCommand)
        {
            return aCommand.ExecuteReader();
        }

        public object ExecuteScalar(DbCommand aCommand)
        {
            return aCommand.ExecuteScalar();
        }

        /// <summary>
        /// The export's rows: the whole rows of these ids (picked in the filtered grid, so the filter is not applied again),
        /// in the ids' order unless sorted. Whole rows, as the exported views read more fields than the show columns name.
        /// </summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, BaseReportFileFilter aFilter, List<long> aIds, List<SqlWhere> aWheres,
            List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            // 汇总：这些 id 是表格按对象汇总的行（条件是表格最近一次的条件）
            return Select(aConn, IsSum(aFilter) ? GridWheres : aWheres, aSorts, aTop, null, aIds, IsSum(aFilter));
        }

        /// <summary>As the other GetSelectSingleCommand: the whole rows of these ids.</summary>
        public DbCommand GetSelectSingleCommand(DbConnection aConn, DateTime aStart, DateTime aEnd, DeviceType aDevice, List<long> aIds,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            return Select(aConn, aWheres, aSorts, aTop, null, aIds);
        }

        /// <summary>汇总导出：日期段和设备（DeviceType.All 为全部设备）内符合条件的行，按对象汇总。</summary>
        public DbCommand GetSelectAllCommand(DbConnection aConn, DateTime aStart, DateTime aEnd, DeviceType aDevice,
            List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, params SqlColumn[] aColumns)
        {
            return Select(aConn, FilterWheres(aStart, aEnd, aDevice, aWheres), aSorts, aTop, null, null, true);
        }

        /// <summary>汇总（非分日）：表格和导出按对象显示日期段的合计。</summary>
        internal static bool IsSum(BaseReportFileFilter aFilter)
        {
            return aFilter != null && !aFilter.IsSingleDay;
        }

        /// <summary>表格最近一次索引查询的条件（每张表只由一个表格显示）；汇总的行按它读。</summary>
        public List<SqlWhere> GridWheres { get; set; }

        /// <summary>Wheres for rows of the date range and device (all devices for DeviceType.All), then aWheres.</summary>
        public List<SqlWhere> FilterWheres(DateTime aStart, DateTime aEnd, DeviceType aDevice, List<SqlWhere> aWheres)
        {
            var wheres = new List<SqlWhere> { GetWhereBetweenAnd(ESqlConnectionSign.And, "RDate", aStart.Date, aEnd.Date) };
            if (aDevice != DeviceType.All) wheres.Add(GetWhereEqual(ESqlConnectionSign.And, "RType", aDevice));
            if (aWheres != null) wheres.AddRange(aWheres);
            return wheres;
        }

        /// <summary>
        /// SELECT the columns (all when none is given) WHERE the wheres [AND id IN ids] ORDER BY the sorts (or the ids' order) LIMIT top.
        /// aSum（汇总）：先按条件把行按对象汇总（见 SumFrom），再从汇总的行中选。
        /// </summary>
        public DbCommand Select(DbConnection aConn, List<SqlWhere> aWheres, List<SqlSort> aSorts, int? aTop, SqlColumn[] aColumns, List<long> aIds, bool aSum = false)
        {
            var cmd = new OwnedCommand(aConn, "");
            var cols = (aColumns ?? new SqlColumn[0]).Select(c => Column(c.ColumnName)).Where(c => c != null).Distinct().ToList();
            string where = Where(aWheres, cmd), order = OrderBy(aSorts);
            string from = Quote(TableName);
            if (aSum)
            {
                from = SumFrom(where);
                where = null;
            }
            var sql = new StringBuilder("SELECT " + (cols.Count == 0 ? "*" : string.Join(",", cols.Select(Quote))) + " FROM " + from);
            if (aIds != null)
            {
                string ids = aIds.Count == 0 ? "NULL" : string.Join(",", aIds);
                where = (where == null ? "" : "(" + where + ") AND ") + "`id` IN (" + ids + ")";
                if (order == "") order = " ORDER BY FIELD(`id`," + ids + ")";
            }
            if (where != null) sql.Append(" WHERE " + where);
            sql.Append(order);
            if (aTop != null) sql.Append(" LIMIT " + aTop.Value);
            cmd.CommandText = sql.ToString();
            return cmd;
        }

        /// <summary>Inserts the models' mapped properties as rows; the number of rows inserted.</summary>
        public int Insert<T>(DbConnection aConn, IEnumerable<T> aRows)
        {
            int count = 0;
            var cols = mColumns.Values.Where(p => p != null).ToList();
            foreach (T row in aRows)
            {
                var cmd = new OwnedCommand(aConn, "INSERT INTO " + Quote(TableName) + " (" + string.Join(",", cols.Select(c => Quote(c.Name)))
                    + ") VALUES (" + string.Join(",", cols.Select((c, i) => "@v" + i)) + ")");
                for (int i = 0; i < cols.Count; i++) AddParameter(cmd, "@v" + i, cols[i].GetValue(row));
                count += cmd.ExecuteNonQuery();
            }
            return count;
        }

        /// <summary>For each model, sets the named columns from it on the rows matching the wheres; the number of rows changed.</summary>
        public int Update<T>(DbConnection aConn, List<SqlWhere> aWheres, IEnumerable<T> aRows, string[] aColumns)
        {
            int count = 0;
            var cols = aColumns.Select(ColumnOrThrow).ToList();
            foreach (T row in aRows)
            {
                var cmd = new OwnedCommand(aConn, "");
                string where = Where(aWheres, cmd);
                cmd.CommandText = "UPDATE " + Quote(TableName) + " SET " + string.Join(",", cols.Select((c, i) => Quote(c) + "=@v" + i))
                    + (where == null ? "" : " WHERE " + where);
                for (int i = 0; i < cols.Count; i++) AddParameter(cmd, "@v" + i, mColumns[cols[i]].GetValue(row));
                count += cmd.ExecuteNonQuery();
            }
            return count;
        }

        /// <summary>Deletes the rows matching the wheres (all rows for none); the number deleted.</summary>
        public int Delete(DbConnection aConn, List<SqlWhere> aWheres)
        {
            var cmd = new OwnedCommand(aConn, "");
            string where = Where(aWheres, cmd);
            cmd.CommandText = "DELETE FROM " + Quote(TableName) + (where == null ? "" : " WHERE " + where);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>Reads all rows of the command into new models.</summary>
        public List<T> ReadList<T>(DbCommand aCommand) where T : new()
        {
            var list = new List<T>();
            using (var reader = aCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    var model = new T();
                    ReaderToModel(reader, model);
                    list.Add(model);
                }
            }
            return list;
        }
        #endregion

        #region rows to models
        /// <summary>Copies the current row's columns onto the model's properties of the same names (converting types, NULL left as is).</summary>
        public void ReaderToModel(DbDataReader aReader, object aModel)
        {
            for (int i = 0; i < aReader.FieldCount; i++)
            {
                PropertyInfo p;
                if (mColumns.TryGetValue(aReader.GetName(i), out p) && p != null && !aReader.IsDBNull(i))
                    p.SetValue(aModel, ConvertTo(aReader.GetValue(i), p.PropertyType));
            }
        }

        private static object ConvertTo(object aValue, Type aType)
        {
            Type t = Nullable.GetUnderlyingType(aType) ?? aType;
            if (t.IsInstanceOfType(aValue)) return aValue;
            if (t.IsEnum) return aValue is string ? Enum.Parse(t, (string)aValue, true) : Enum.ToObject(t, Convert.ToInt64(aValue));
            if (t == typeof(bool)) return Convert.ToInt64(aValue) != 0;
            return Convert.ChangeType(aValue, t, System.Globalization.CultureInfo.InvariantCulture);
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
            var groups = new List<string>();
            var cols = new List<string> { "MIN(`id`) AS `id`" };
            foreach (var p in mColumns.Values.Where(p => p != null))
            {
                string c = Quote(p.Name);
                if (SumColumns.Contains(p.Name)) cols.Add("SUM(" + c + ") AS " + c);
                else if (p.PropertyType == typeof(string) || p.PropertyType == typeof(long)) { cols.Add(c); groups.Add(c); }
                else if (p.PropertyType == typeof(double)) cols.Add("AVG(" + c + ") AS " + c);
                else cols.Add("IF(MIN(" + c + ")=MAX(" + c + "),MIN(" + c + "),NULL) AS " + c);
            }
            return "(SELECT " + string.Join(",", cols) + " FROM " + Quote(TableName) + (aWhere == null ? "" : " WHERE " + aWhere)
                + " GROUP BY " + (groups.Count == 0 ? "NULL" : string.Join(",", groups)) + ") AS " + Quote(TableName);
        }

        private static string Quote(string aName)
        {
            return "`" + aName.Replace("`", "``") + "`";
        }

        private static void AddParameter(DbCommand aCmd, string aName, object aValue)
        {
            var p = aCmd.CreateParameter();
            p.ParameterName = aName;
            p.Value = aValue == null ? DBNull.Value : aValue is Enum ? (object)Convert.ToInt64(aValue) : aValue;
            aCmd.Parameters.Add(p);
        }

        /// <summary>
        /// The conditions left to right, each joined to all before it by its connection: "(a OR b) AND c".
        /// Equal compares null-safely (&lt;=&gt;); a list value gives IN (...).
        /// </summary>
        private string Where(List<SqlWhere> aWheres, DbCommand aCmd)
        {
            string sql = null;
            foreach (var w in aWheres ?? new List<SqlWhere>())
            {
                string col = ColumnOrThrow(w.ColumnName);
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
                    cond = Quote(col) + " <=> " + name;
                }
                if (w.Connection == ESqlConnectionSign.AndNot) cond = "NOT (" + cond + ")";
                sql = sql == null ? cond : "(" + sql + ")" + (w.Connection == ESqlConnectionSign.Or ? " OR " : " AND ") + cond;
            }
            return sql;
        }

        private string OrderBy(List<SqlSort> aSorts)
        {
            var parts = (aSorts ?? new List<SqlSort>()).Where(s => Column(s.ColumnName) != null)
                .Select(s => Quote(Column(s.ColumnName)) + (s.Order == ESqlOrder.Descending ? " DESC" : " ASC"))
                .ToList();
            return parts.Count == 0 ? "" : " ORDER BY " + string.Join(",", parts) + ",`id`";
        }
        #endregion
    }
}
