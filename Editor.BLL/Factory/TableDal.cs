/*
 * Gives each editor table two kinds of service. The first builds SqlWhere conditions tagged with
 * this table's name, which SqlBuilder renders later. The second reads and writes rows by matching
 * column names to an entity type's public simple properties, ignoring case. Every row method goes
 * through Use, so it accepts either an open or a closed connection. Column names per table and
 * property maps per type are cached in static dictionaries shared by all TableDal instances and
 * all databases.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.Factory
{
    /// <summary>表的一列，沿用筛选器的写法（DalFactory.EditorDB.Plan.GetName.Name）。</summary>
    public class DalColumn
    {
        public DalColumn(string aTable, string aName)
        {
            TableName = aTable;
            Name = aName;
        }

        public string TableName { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>
    /// 单个编辑器表的访问：供筛选器用的列和条件构造，以及 B* 类所依赖的简单行读写
    /// （行按列名映射到实体属性）。
    /// </summary>
    public class TableDal
    {
        /// <summary>
        /// Column names are keyed by table name only. The set read from the first database queried
        /// is reused for every other database that has that table.
        /// </summary>
        private static readonly ConcurrentDictionary<string, HashSet<string>> _Columns = new ConcurrentDictionary<string, HashSet<string>>();
        /// <summary>
        /// Property maps per entity type, built once each by Props.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> _Props = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();
        private readonly string _NameColumn;

        public TableDal(string aTableName, string aNameColumn)
        {
            TableName = aTableName;
            _NameColumn = aNameColumn;
        }

        public string TableName { get; private set; }

        /// <summary>存放行名称或主要文字的列。</summary>
        public DalColumn GetName
        {
            // Each call creates a new DalColumn, whose name is the one EditorDBTables passed to
            // the constructor.
            get { return new DalColumn(TableName, _NameColumn); }
        }

        /// <summary>本地修改列（EOperateStatus：0 无，1 新增，2 更新，3 删除）。</summary>
        public DalColumn GetLevel
        {
            get { return new DalColumn(TableName, "OperateStatus"); }
        }

        public DalColumn GetMatchType
        {
            get { return new DalColumn(TableName, "MatchType"); }
        }

        public SqlWhere GetWhereEqual(ESqlConnectionSign aConn, string aColumn, object aValue)
        {
            return Where(aConn, aColumn, ESqlSearchSign.Equal, aValue);
        }

        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConn, string aColumn, object aValue)
        {
            return Where(aConn, aColumn, ESqlSearchSign.NotEqual, aValue);
        }

        /// <summary>列值在这些值中（列表），或包含该文字（字符串）。</summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConn, string aColumn, object aValues)
        {
            // A string becomes a substring match and anything else an IN. A single non-list value
            // under IN renders as equality in SqlBuilder.
            return Where(aConn, aColumn, aValues is string ? ESqlSearchSign.Like : ESqlSearchSign.IN, aValues);
        }

        /// <summary>列值不在这些值中（列表），或不包含该文字（字符串）。</summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConn, string aColumn, object aValues)
        {
            // The sign is always NotLike. SqlBuilder renders a scalar as NOT LIKE '%text%' and a
            // list or quoted string as NOT IN.
            return Where(aConn, aColumn, ESqlSearchSign.NotLike, aValues);
        }

        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConn, string aColumn, string aPattern)
        {
            return Where(aConn, aColumn, ESqlSearchSign.NotLike, aPattern);
        }

        /// <summary>SQL 原文（可用 [name] 引用）。</summary>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConn, string aSql)
        {
            // No TableName is set. SqlBuilder recognises the CustomColumn marker and inserts the
            // text as SQL after turning [name] into `name`.
            return new SqlWhere { Connection = aConn, ColumnName = SqlBuilder.CustomColumn, Value = aSql };
        }

        private SqlWhere Where(ESqlConnectionSign aConn, string aColumn, ESqlSearchSign aSign, object aValue)
        {
            return new SqlWhere { Connection = aConn, TableName = TableName, ColumnName = aColumn, Search = aSign, Value = aValue };
        }

        // ---------------------------------------------------------------- 行

        /// <summary>以 T 返回行；给了有名称的列时只读这些列（加上 UUID），否则读全部列。</summary>
        public List<T> Select<T>(MySqlConnection aConn, IEnumerable<SqlWhere> aWheres, SqlColumn[] aColumns = null, string aOrder = null) where T : new()
        {
            return Use(aConn, conn =>
            {
                using (var cmd = new MySqlCommand("", conn))
                {
                    // Null entries and entries without a name are dropped; when none are left, the
                    // query reads every column.
                    var cols = aColumns == null ? new List<string>() : aColumns.Where(c => c != null && !string.IsNullOrEmpty(c.ColumnName)).Select(c => c.ColumnName).ToList();
                    string list = "*";
                    if (cols.Count > 0)
                    {
                        // UUID is added in front so every returned row keeps its key; asking for
                        // Name alone reads "UUID" and "Name".
                        if (!cols.Contains("UUID")) cols.Insert(0, "UUID");
                        list = string.Join(",", cols.Distinct().Select(c => SqlBuilder.Quote(TableName, c)));
                    }
                    // Where adds the condition parameters to this cmd, so it must be built on the
                    // same command that executes. aOrder is inserted as raw SQL.
                    cmd.CommandText = "SELECT " + list + " FROM `" + TableName + "`" + SqlBuilder.Where(aWheres, cmd) + (aOrder == null ? "" : " ORDER BY " + aOrder);
                    var result = new List<T>();
                    var props = Props(typeof(T));
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            var row = new T();
                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                PropertyInfo p;
                                // Result columns with no matching property, and NULL values, are
                                // skipped, so those properties keep whatever new T() gave them.
                                if (props.TryGetValue(r.GetName(i), out p) && !r.IsDBNull(i)) p.SetValue(row, FromDb(r.GetValue(i), p.PropertyType));
                            }
                            result.Add(row);
                        }
                    }
                    return result;
                }
            });
        }

        /// <summary>插入行（写入每个同时是表中列的属性）。</summary>
        public int Insert(MySqlConnection aConn, IEnumerable<object> aRows)
        {
            return Use(aConn, conn =>
            {
                int n = 0;
                foreach (object row in aRows)
                {
                    // Only properties that are also table columns are written. A column with no
                    // property is left out of the INSERT, so MariaDB applies its default. Columns
                    // runs inside Use with the connection already open, so it does not reopen it.
                    var cols = Columns(conn).Where(c => Props(row.GetType()).ContainsKey(c)).ToList();
                    using (var cmd = new MySqlCommand("", conn))
                    {
                        var values = cols.Select(c => SqlBuilder.Param(cmd, Props(row.GetType())[c].GetValue(row))).ToList();
                        cmd.CommandText = "INSERT INTO `" + TableName + "` (" + string.Join(",", cols.Select(c => "`" + c + "`")) + ") VALUES (" + string.Join(",", values) + ")";
                        // One INSERT is sent per row, and the sum of affected rows is returned, so
                        // two rows give 2.
                        n += cmd.ExecuteNonQuery();
                    }
                }
                return n;
            });
        }

        /// <summary>按 UUID 找到每一行，更新给定的列（为 null 时更新所有列）。</summary>
        public int Update(MySqlConnection aConn, IEnumerable<object> aRows, IEnumerable<string> aColumns = null)
        {
            return Use(aConn, conn =>
            {
                int n = 0;
                foreach (object row in aRows)
                {
                    var props = Props(row.GetType());
                    // A given column list is still filtered to names that are both row properties
                    // and table columns. UUID is never set because it identifies the row.
                    var cols = (aColumns ?? Columns(conn)).Where(c => c != "UUID" && props.ContainsKey(c) && Columns(conn).Contains(c)).ToList();
                    // A row with nothing to set sends no statement and adds nothing to the count.
                    if (cols.Count == 0) continue;
                    using (var cmd = new MySqlCommand("", conn))
                    {
                        var sets = cols.Select(c => "`" + c + "`=" + SqlBuilder.Param(cmd, props[c].GetValue(row))).ToList();
                        // The UUID parameter is added after the SET parameters, so its name
                        // follows theirs. The row type must have a UUID property, or the lookup
                        // throws KeyNotFoundException.
                        cmd.CommandText = "UPDATE `" + TableName + "` SET " + string.Join(",", sets) + " WHERE `UUID`=" + SqlBuilder.Param(cmd, props["UUID"].GetValue(row));
                        n += cmd.ExecuteNonQuery();
                    }
                }
                return n;
            });
        }

        /// <summary>在符合条件的行上设置一列。</summary>
        public int SetValue(MySqlConnection aConn, string aColumn, object aValue, IEnumerable<SqlWhere> aWheres)
        {
            // Backticks are stripped from the column name, and with no applicable conditions every
            // row of the table is updated.
            return Execute(aConn, cmd => "UPDATE `" + TableName + "` SET `" + aColumn.Replace("`", "") + "`=" + SqlBuilder.Param(cmd, aValue) + SqlBuilder.Where(aWheres, cmd));
        }

        /// <summary>删除符合条件的行（没有适用的条件时删除所有行）。</summary>
        public int Delete(MySqlConnection aConn, IEnumerable<SqlWhere> aWheres)
        {
            return Execute(aConn, cmd => "DELETE FROM `" + TableName + "`" + SqlBuilder.Where(aWheres, cmd));
        }

        /// <summary>执行一条针对该命令构造的语句（以便使用其参数）。</summary>
        public int Execute(MySqlConnection aConn, Func<MySqlCommand, string> aBuild)
        {
            return Use(aConn, conn =>
            {
                using (var cmd = new MySqlCommand("", conn))
                {
                    // The builder receives the command, so any parameters it adds are attached to
                    // the statement that runs.
                    cmd.CommandText = aBuild(cmd);
                    return cmd.ExecuteNonQuery();
                }
            });
        }

        /// <summary>表的列名（每表只读一次）。</summary>
        public HashSet<string> Columns(MySqlConnection aConn)
        {
            // When threads race, GetOrAdd can run the query more than once, but only one set is
            // stored. aConn is used only while the table is not cached yet.
            return _Columns.GetOrAdd(TableName, t => Use(aConn, conn =>
            {
                var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = new MySqlCommand("SHOW COLUMNS FROM `" + t + "`", conn))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) set.Add(r.GetString(0));
                return set;
            }));
        }

        /// <summary>在该连接上执行；调用方给的连接未打开时，负责打开和关闭。</summary>
        public static TR Use<TR>(MySqlConnection aConn, Func<MySqlConnection, TR> aWork)
        {
            // Only a connection this call opened is closed afterwards. Nested calls on the same
            // connection, such as Insert calling Columns, therefore leave it open for the outer
            // work.
            bool open = aConn.State != ConnectionState.Open;
            if (open) aConn.Open();
            try
            {
                return aWork(aConn);
            }
            finally
            {
                if (open) aConn.Close();
            }
        }

        internal static Dictionary<string, PropertyInfo> Props(Type aType)
        {
            // Names that differ only in case collapse into one entry. When a derived type hides a
            // base property with new, the one declared on the type itself wins.
            return _Props.GetOrAdd(aType, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(IsColumn)
                .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.OrderBy(p => p.DeclaringType == t ? 0 : 1).First(), StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>简单的可读写值属性；仅供界面用、类型在此无法加载的属性（测试中的 WPF 图片）不算。</summary>
        private static bool IsColumn(PropertyInfo p)
        {
            // Reading a property's type can require loading its assembly; if that file is absent,
            // the property is not treated as a column.
            try
            {
                return p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        private static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            // Accepts primitives such as int, long, double and bool, plus enums, string, decimal
            // and DateTime, each optionally nullable; Guid and other structs are not accepted.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        internal static object FromDb(object v, Type aType)
        {
            Type t = Nullable.GetUnderlyingType(aType) ?? aType;
            // Nullable targets are unwrapped first, so a boxed int from the reader fits an int?
            // property directly.
            if (t.IsInstanceOfType(v)) return v;
            // Numbers are converted through Int64, so a stored 2 becomes the enum member with
            // value 2; for bool, any nonzero value is true.
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
            if (t == typeof(bool)) return Convert.ToInt64(v) != 0;
            if (t == typeof(string)) return Convert.ToString(v, CultureInfo.InvariantCulture);
            // Other cases rely on IConvertible, for example an Int32 value into a long property or
            // a decimal into a double.
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }
    }
}
