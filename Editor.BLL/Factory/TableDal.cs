using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.Factory
{
    /// <summary>A column of a table, as the filters name it (DalFactory.EditorDB.Plan.GetName.Name).</summary>
    public class DalColumn
    {
        public DalColumn(string aTable, string aName) { TableName = aTable; Name = aName; }
        public string TableName { get; private set; }
        public string Name { get; private set; }
    }

    /// <summary>
    /// Access to one editor table: column and where builders for the filters, and the plain row reads and writes
    /// (rows map to entity properties by column name) that the B* classes build on.
    /// </summary>
    public class TableDal
    {
        private static readonly ConcurrentDictionary<string, HashSet<string>> _Columns = new ConcurrentDictionary<string, HashSet<string>>();
        private static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> _Props = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();
        private readonly string _NameColumn;

        public TableDal(string aTableName, string aNameColumn)
        {
            TableName = aTableName;
            _NameColumn = aNameColumn;
        }

        public string TableName { get; private set; }

        /// <summary>The column holding the row's name or main text.</summary>
        public DalColumn GetName { get { return new DalColumn(TableName, _NameColumn); } }
        /// <summary>The local change column (EOperateStatus: 0 none, 1 add, 2 update, 3 delete).</summary>
        public DalColumn GetLevel { get { return new DalColumn(TableName, "OperateStatus"); } }
        public DalColumn GetMatchType { get { return new DalColumn(TableName, "MatchType"); } }

        public SqlWhere GetWhereEqual(ESqlConnectionSign aConn, string aColumn, object aValue) { return Where(aConn, aColumn, ESqlSearchSign.Equal, aValue); }
        public SqlWhere GetWhereNotEqual(ESqlConnectionSign aConn, string aColumn, object aValue) { return Where(aConn, aColumn, ESqlSearchSign.NotEqual, aValue); }
        /// <summary>Column IN the values (a list), or containing the text (a string).</summary>
        public SqlWhere GetWhereContain(ESqlConnectionSign aConn, string aColumn, object aValues) { return Where(aConn, aColumn, aValues is string ? ESqlSearchSign.Like : ESqlSearchSign.IN, aValues); }
        /// <summary>Column NOT IN the values (a list), or not containing the text (a string).</summary>
        public SqlWhere GetWhereNotContain(ESqlConnectionSign aConn, string aColumn, object aValues) { return Where(aConn, aColumn, ESqlSearchSign.NotLike, aValues); }
        public SqlWhere GetWhereNotLike(ESqlConnectionSign aConn, string aColumn, string aPattern) { return Where(aConn, aColumn, ESqlSearchSign.NotLike, aPattern); }
        /// <summary>Literal SQL ([name] quoting is accepted).</summary>
        public SqlWhere GetWhereCustom(ESqlConnectionSign aConn, string aSql)
        {
            return new SqlWhere { Connection = aConn, ColumnName = SqlBuilder.CustomColumn, Value = aSql };
        }

        private SqlWhere Where(ESqlConnectionSign aConn, string aColumn, ESqlSearchSign aSign, object aValue)
        {
            return new SqlWhere { Connection = aConn, TableName = TableName, ColumnName = aColumn, Search = aSign, Value = aValue };
        }

        // ---------------------------------------------------------------- rows

        /// <summary>Rows as T; only the given columns (plus UUID) when some have a name, else all.</summary>
        public List<T> Select<T>(MySqlConnection aConn, IEnumerable<SqlWhere> aWheres, SqlColumn[] aColumns = null, string aOrder = null) where T : new()
        {
            return Use(aConn, conn =>
            {
                using (var cmd = new MySqlCommand("", conn))
                {
                    var cols = aColumns == null ? new List<string>() : aColumns.Where(c => c != null && !string.IsNullOrEmpty(c.ColumnName)).Select(c => c.ColumnName).ToList();
                    string list = "*";
                    if (cols.Count > 0)
                    {
                        if (!cols.Contains("UUID")) cols.Insert(0, "UUID");
                        list = string.Join(",", cols.Distinct().Select(c => SqlBuilder.Quote(TableName, c)));
                    }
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
                                if (props.TryGetValue(r.GetName(i), out p) && !r.IsDBNull(i)) p.SetValue(row, FromDb(r.GetValue(i), p.PropertyType));
                            }
                            result.Add(row);
                        }
                    }
                    return result;
                }
            });
        }

        /// <summary>Inserts rows (every property that is a column of the table).</summary>
        public int Insert(MySqlConnection aConn, IEnumerable<object> aRows)
        {
            return Use(aConn, conn =>
            {
                int n = 0;
                foreach (object row in aRows)
                {
                    var cols = Columns(conn).Where(c => Props(row.GetType()).ContainsKey(c)).ToList();
                    using (var cmd = new MySqlCommand("", conn))
                    {
                        var values = cols.Select(c => SqlBuilder.Param(cmd, Props(row.GetType())[c].GetValue(row))).ToList();
                        cmd.CommandText = "INSERT INTO `" + TableName + "` (" + string.Join(",", cols.Select(c => "`" + c + "`")) + ") VALUES (" + string.Join(",", values) + ")";
                        n += cmd.ExecuteNonQuery();
                    }
                }
                return n;
            });
        }

        /// <summary>Updates the given columns (all columns when null) of each row, found by its UUID.</summary>
        public int Update(MySqlConnection aConn, IEnumerable<object> aRows, IEnumerable<string> aColumns = null)
        {
            return Use(aConn, conn =>
            {
                int n = 0;
                foreach (object row in aRows)
                {
                    var props = Props(row.GetType());
                    var cols = (aColumns ?? Columns(conn)).Where(c => c != "UUID" && props.ContainsKey(c) && Columns(conn).Contains(c)).ToList();
                    if (cols.Count == 0) continue;
                    using (var cmd = new MySqlCommand("", conn))
                    {
                        var sets = cols.Select(c => "`" + c + "`=" + SqlBuilder.Param(cmd, props[c].GetValue(row))).ToList();
                        cmd.CommandText = "UPDATE `" + TableName + "` SET " + string.Join(",", sets) + " WHERE `UUID`=" + SqlBuilder.Param(cmd, props["UUID"].GetValue(row));
                        n += cmd.ExecuteNonQuery();
                    }
                }
                return n;
            });
        }

        /// <summary>Sets one column on the rows that match.</summary>
        public int SetValue(MySqlConnection aConn, string aColumn, object aValue, IEnumerable<SqlWhere> aWheres)
        {
            return Execute(aConn, cmd => "UPDATE `" + TableName + "` SET `" + aColumn.Replace("`", "") + "`=" + SqlBuilder.Param(cmd, aValue) + SqlBuilder.Where(aWheres, cmd));
        }

        /// <summary>Deletes the rows that match (all rows when no where applies).</summary>
        public int Delete(MySqlConnection aConn, IEnumerable<SqlWhere> aWheres)
        {
            return Execute(aConn, cmd => "DELETE FROM `" + TableName + "`" + SqlBuilder.Where(aWheres, cmd));
        }

        /// <summary>Runs one statement built against the command (for its parameters).</summary>
        public int Execute(MySqlConnection aConn, Func<MySqlCommand, string> aBuild)
        {
            return Use(aConn, conn =>
            {
                using (var cmd = new MySqlCommand("", conn))
                {
                    cmd.CommandText = aBuild(cmd);
                    return cmd.ExecuteNonQuery();
                }
            });
        }

        /// <summary>The table's column names (read once per table).</summary>
        public HashSet<string> Columns(MySqlConnection aConn)
        {
            return _Columns.GetOrAdd(TableName, t => Use(aConn, conn =>
            {
                var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = new MySqlCommand("SHOW COLUMNS FROM `" + t + "`", conn))
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) set.Add(r.GetString(0));
                return set;
            }));
        }

        /// <summary>Runs on the connection, opening and closing it when the caller handed it closed.</summary>
        public static TR Use<TR>(MySqlConnection aConn, Func<MySqlConnection, TR> aWork)
        {
            bool open = aConn.State != System.Data.ConnectionState.Open;
            if (open) aConn.Open();
            try { return aWork(aConn); }
            finally { if (open) aConn.Close(); }
        }

        internal static Dictionary<string, PropertyInfo> Props(Type aType)
        {
            return _Props.GetOrAdd(aType, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(IsColumn)
                .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.OrderBy(p => p.DeclaringType == t ? 0 : 1).First(), StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>A plain read/write value property; view-only ones whose type cannot load here (WPF images in tests) are not.</summary>
        private static bool IsColumn(PropertyInfo p)
        {
            try { return p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType); }
            catch (System.IO.FileNotFoundException) { return false; }
        }

        private static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        internal static object FromDb(object v, Type aType)
        {
            Type t = Nullable.GetUnderlyingType(aType) ?? aType;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
            if (t == typeof(bool)) return Convert.ToInt64(v) != 0;
            if (t == typeof(string)) return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
