/*
 * Gives each DBKey its own MariaDB database on one server, whose address and login come from
 * db.ini beside the program, with defaults for any missing setting. GetConn turns the key into a
 * database name. When that name is not yet recorded as ready, it asks UpdateDBHelper to create the
 * database. It then returns an unopened connection, which callers open themselves or through
 * TableDal.Use. Readiness is tracked per database name in a shared set that only SetReady changes,
 * and the server connection string is built once and reused.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using Editor.Domain.Common;
using MySqlConnector;
using Pro.Common.FileHelper;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 编辑器 MariaDB 数据库的连接，每个 DBKey 一个数据库，首次使用时创建（连同其表）。
    /// 服务器设置来自程序旁的 db.ini，[MariaDB] 节：Server、Port、User、Password。
    /// </summary>
    public class DBConn
    {
        public const string SettingFile = "db.ini";
        public const string Section = "MariaDB";
        /// <summary>
        /// Database names recorded by SetReady; GetConn skips the creation step only for names
        /// found here.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> _Ready = new ConcurrentDictionary<string, bool>();
        private readonly object _Lock = new object();
        private string _ServerConnStr;

        /// <summary>连到服务器、不指定数据库的连接串。</summary>
        public string ServerConnectionString
        {
            get
            {
                // Built on first read and cached, so later edits to db.ini are not seen by this
                // instance. A Port such as "abc" fails to parse and falls back to 3306.
                if (_ServerConnStr == null)
                {
                    var ini = new IniFileHelper(Path.Combine(AppContext.BaseDirectory, SettingFile));
                    var b = new MySqlConnectionStringBuilder
                    {
                        Server = ini.ReadString(Section, "Server", "127.0.0.1"),
                        Port = uint.TryParse(ini.ReadString(Section, "Port", "3306"), out uint port) ? port : 3306,
                        UserID = ini.ReadString(Section, "User", "client"),
                        Password = ini.ReadString(Section, "Password", "client"),
                        CharacterSet = "utf8mb4",
                        AllowUserVariables = true,
                    };
                    _ServerConnStr = b.ConnectionString;
                }
                return _ServerConnStr;
            }
        }

        /// <summary>键对应的数据库名：editor_{type}_{key}，小写，只含字母、数字和 '_'。</summary>
        public string GetDBName(DBKey aKey)
        {
            if (aKey == null) throw new ArgumentNullException("aKey");
            var sb = new StringBuilder("editor_").Append(DBTypeName(aKey)).Append('_');
            // Key "My-Shop.1" becomes "my_shop_1". Letters outside a–z, including non-Latin ones,
            // also become '_', and a null Key leaves the name ending in "editor_{type}_".
            foreach (char c in (aKey.Key ?? "").ToLowerInvariant())
                sb.Append((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') ? c : '_');
            // MariaDB limits database names to 64 characters, so longer names are cut to their
            // first 64.
            return sb.Length > 64 ? sb.ToString(0, 64) : sb.ToString();
        }

        /// <summary>该键数据库的（未打开的）连接；数据库及其表在首次使用时创建。</summary>
        public MySqlConnection GetConn(DBKey aKey)
        {
            string name = GetDBName(aKey);
            // The unlocked check lets ready databases skip the lock. The second check inside the
            // lock lets a thread that waited see a name another thread recorded meanwhile.
            if (!_Ready.ContainsKey(name))
            {
                lock (_Lock)
                {
                    if (!_Ready.ContainsKey(name))
                    {
                        // A false result ends here with an exception, so no connection is handed
                        // out for a database that could not be created.
                        if (!UpdateDB.UpdateDBHelper.ToUpdateDB(aKey)) throw new InvalidOperationException("database " + name + " could not be created");
                    }
                }
            }
            return Open(name, false);
        }

        internal MySqlConnection Open(string aDBName, bool aOpen)
        {
            // A null name yields a connection to the server alone, without selecting a database.
            var b = new MySqlConnectionStringBuilder(ServerConnectionString);
            if (aDBName != null) b.Database = aDBName;
            var conn = new MySqlConnection(b.ConnectionString);
            if (aOpen) conn.Open();
            return conn;
        }

        internal void SetReady(string aDBName, bool aReady)
        {
            // Marking not ready removes the name, so the next GetConn for it runs the creation
            // step again.
            if (aReady) _Ready[aDBName] = true;
            else _Ready.TryRemove(aDBName, out _);
        }

        private static string DBTypeName(DBKey aKey)
        {
            // The lower-cased enum member name forms the middle part of the database name.
            return aKey.DBType.ToString().ToLowerInvariant();
        }
    }

    /// <summary>连接工厂的持有者，沿用调用方的写法：DalFactory.DBManager.DBConn。</summary>
    public class DBManager
    {
        /// <summary>
        /// There is one factory per DBManager. DalFactory keeps a single static DBManager, so the
        /// readiness set and the cached connection string are shared process-wide.
        /// </summary>
        private readonly DBConn _DBConn = new DBConn();

        public DBConn DBConn
        {
            get { return _DBConn; }
        }
    }
}
