/*
 * Opens and prepares per-account MariaDB databases. GetConn turns a DBKey into a database name
 * through DatabaseName. On first use it creates that database and runs the schema scripts through
 * EnsureDatabase, then returns an unopened connection built from server settings read lazily from
 * db.ini. mReady, shared by all calls on one instance, records which databases are ready so later
 * calls skip the scripts. OwnedCommand wraps a MySqlCommand so each execution opens its connection
 * if needed: scalar and non-query calls close what they opened, and readers close the connection
 * when they are closed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;
using Pro.Common.FileHelper;
using Report.Model.Common;

namespace Report.Bll.BLLManager
{
    /// <summary>
    /// 到程序目录下 db.ini 所指 MariaDB 服务器的连接（[MariaDB] 节的 Server、Port、User、Password）。
    /// 每个 DBKey（DBType + Key）一个数据库，首次使用时按 schema 创建。
    /// </summary>
    public class DbCon
    {
        /// <summary>
        /// Keyed by database name. A value is only ever set to true, so the presence of a key alone
        /// marks a database whose creation and scripts have completed.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> mReady = new ConcurrentDictionary<string, bool>();
        private MySqlConnectionStringBuilder mServer;

        /// <summary>服务器连接设置（不含数据库），从 db.ini 读取一次。</summary>
        public MySqlConnectionStringBuilder Server
        {
            get
            {
                // Built on first access and reused. A Port value that is not a number makes
                // uint.Parse throw here, and again on every later access, because mServer is still
                // null.
                if (mServer == null)
                {
                    var ini = new IniFileHelper(Path.Combine(AppContext.BaseDirectory, "db.ini"));
                    // Missing keys fall back to the defaults given here. AllowUserVariables lets
                    // SQL text, such as the schema scripts, use @variables without their being
                    // taken as parameters. ConvertZeroDateTime reads zero dates as
                    // DateTime.MinValue instead of failing.
                    mServer = new MySqlConnectionStringBuilder
                    {
                        Server = ini.ReadString("MariaDB", "Server", "127.0.0.1"),
                        Port = uint.Parse(ini.ReadString("MariaDB", "Port", "3306")),
                        UserID = ini.ReadString("MariaDB", "User", "client"),
                        Password = ini.ReadString("MariaDB", "Password", "client"),
                        CharacterSet = "utf8mb4",
                        ConvertZeroDateTime = true,
                        AllowUserVariables = true,
                    };
                }
                return mServer;
            }
        }

        /// <summary>键对应的数据库名：rpt_{DBType}_{Key}（类型名不是纯 ASCII 时用其数值）。</summary>
        public static string DatabaseName(DBKey aKey)
        {
            // A null key or an empty Key throws before any name is built.
            if (aKey == null || string.IsNullOrEmpty(aKey.Key)) throw new ArgumentException("A DBKey without a key names no database.");
            string type = aKey.DBType.ToString();
            // Enum names made of anything other than ASCII letters, digits or underscores fall
            // back to the enum's integer value.
            if (!Regex.IsMatch(type, "^[A-Za-z0-9_]+$")) type = Convert.ToInt32(aKey.DBType).ToString();
            // Every other character of the key becomes an underscore and the result is lowercased.
            // For example, key "12-AB" gives the suffix "12_ab", so keys that differ only in such
            // characters or in case share one database.
            return ("rpt_" + type + "_" + Regex.Replace(aKey.Key ?? "", "[^A-Za-z0-9_]", "_")).ToLowerInvariant();
        }

        /// <summary>
        /// 到该键数据库的（未打开的）连接，首次使用时创建数据库及其表。
        /// 本层创建的命令执行时打开（尚未打开的）连接，完成后关闭。
        /// </summary>
        public DbConnection GetConn(DBKey aKey)
        {
            string db = DatabaseName(aKey);
            // The check and the later mark are not one atomic step, so two callers can both run
            // EnsureDatabase for a new name. CREATE DATABASE IF NOT EXISTS lets the repeat pass.
            if (!mReady.ContainsKey(db)) EnsureDatabase(db);
            // 命令不必指定连接上的事务（下载在事务中替换行，见 ReportDownload.StartMission）
            return new MySqlConnection(new MySqlConnectionStringBuilder(Server.ConnectionString) { Database = db, IgnoreCommandTransaction = true }.ConnectionString);
        }

        /// <summary>数据库不存在时创建，并在其上执行每个 Schema/*.sql 脚本（每条语句都是幂等的）。</summary>
        internal void EnsureDatabase(string aDatabase)
        {
            // Connects without a database because the target may not exist yet. ChangeDatabase
            // then makes the scripts run inside it.
            using (var conn = new MySqlConnection(Server.ConnectionString))
            {
                conn.Open();
                using (var cmd = new MySqlCommand("CREATE DATABASE IF NOT EXISTS `" + aDatabase + "` CHARACTER SET utf8mb4", conn))
                    cmd.ExecuteNonQuery();
                conn.ChangeDatabase(aDatabase);
                // Each file's whole text runs as one command, so a file may hold several
                // statements. An exception from any script propagates and leaves the database
                // unmarked, so the next GetConn retries every script.
                foreach (string script in SchemaScripts.Value)
                    using (var cmd = new MySqlCommand(script, conn))
                        cmd.ExecuteNonQuery();
            }
            // Marked only after every script succeeded.
            mReady[aDatabase] = true;
        }

        /// <summary>
        /// Loaded once per process on first use and shared by all instances. Files run in ordinal
        /// path order, so "10_x.sql" sorts before "9_y.sql". If the Schema directory is missing,
        /// Lazy keeps the exception and every later access rethrows it.
        /// </summary>
        private static readonly Lazy<List<string>> SchemaScripts = new Lazy<List<string>>(() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Schema"), "*.sql")
                .OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText).ToList());
    }

    /// <summary>
    /// 使用独占连接的命令：执行时打开连接，其 reader 关闭时关闭连接，
    /// 因此只释放 reader 的调用方（表格的索引任务、图表）不会留下未关闭的连接。
    /// </summary>
    internal class OwnedCommand : DbCommand
    {
        private readonly MySqlCommand mInner;

        public OwnedCommand(DbConnection aConn, string aSql)
        {
            // The connection must be a MySqlConnection; any other DbConnection fails this cast.
            mInner = new MySqlCommand(aSql, (MySqlConnection)aConn);
        }

        /// <summary>打开连接；返回是否由本命令打开（调用方已打开的连接由调用方关闭）。</summary>
        private bool Open()
        {
            // A connection that is already open, such as one carrying a caller's transaction, is
            // used as is and left for the caller to close.
            if (mInner.Connection.State == ConnectionState.Open) return false;
            mInner.Connection.Open();
            return true;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Open();
            // CloseConnection is added whether or not this command opened the connection, so
            // closing the reader closes the connection in either case.
            return mInner.ExecuteReader(behavior | CommandBehavior.CloseConnection);
        }

        public override int ExecuteNonQuery()
        {
            bool opened = Open();
            try
            {
                return mInner.ExecuteNonQuery();
            }
            finally
            {
                // Closes only a connection this command opened, so a caller's open connection and
                // its transaction survive the call.
                if (opened) mInner.Connection.Close();
            }
        }

        public override object ExecuteScalar()
        {
            bool opened = Open();
            try
            {
                return mInner.ExecuteScalar();
            }
            finally
            {
                if (opened) mInner.Connection.Close();
            }
        }

        public override string CommandText
        {
            get { return mInner.CommandText; }
            set { mInner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return mInner.CommandTimeout; }
            set { mInner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return mInner.CommandType; }
            set { mInner.CommandType = value; }
        }

        /// <summary>
        /// Kept locally and not passed to the inner command.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return mInner.UpdatedRowSource; }
            set { mInner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return mInner.Connection; }
            set { mInner.Connection = (MySqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return mInner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return mInner.Transaction; }
            set { mInner.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel()
        {
            mInner.Cancel();
        }

        /// <summary>
        /// Does nothing, so commands always run unprepared.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return mInner.CreateParameter();
        }
    }
}
