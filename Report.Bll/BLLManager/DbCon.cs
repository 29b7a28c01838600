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
    /// Connections to the MariaDB server named in db.ini ([MariaDB] Server, Port, User, Password) beside the program.
    /// One database per DBKey (DBType + Key), created with the schema on first use.
    /// </summary>
    public class DbCon
    {
        private readonly ConcurrentDictionary<string, bool> mReady = new ConcurrentDictionary<string, bool>();
        private MySqlConnectionStringBuilder mServer;

        /// <summary>The server connection settings (no database), read once from db.ini.</summary>
        public MySqlConnectionStringBuilder Server
        {
            get
            {
                if (mServer == null)
                {
                    var ini = new IniFileHelper(Path.Combine(AppContext.BaseDirectory, "db.ini"));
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

        /// <summary>Database name of a key: rpt_{DBType}_{Key} (the type's number where its name is not plain ASCII).</summary>
        public static string DatabaseName(DBKey aKey)
        {
            if (aKey == null || string.IsNullOrEmpty(aKey.Key)) throw new ArgumentException("A DBKey without a key names no database.");
            string type = aKey.DBType.ToString();
            if (!Regex.IsMatch(type, "^[A-Za-z0-9_]+$")) type = Convert.ToInt32(aKey.DBType).ToString();
            return ("rpt_" + type + "_" + Regex.Replace(aKey.Key ?? "", "[^A-Za-z0-9_]", "_")).ToLowerInvariant();
        }

        /// <summary>
        /// A (closed) connection to the database of the key, creating the database and its tables on first use.
        /// Commands made by this layer open it when they run and close it when done.
        /// </summary>
        public DbConnection GetConn(DBKey aKey)
        {
            string db = DatabaseName(aKey);
            if (!mReady.ContainsKey(db)) EnsureDatabase(db);
            return new MySqlConnection(new MySqlConnectionStringBuilder(Server.ConnectionString) { Database = db }.ConnectionString);
        }

        /// <summary>Creates the database if missing and runs every Schema/*.sql script on it (each statement is idempotent).</summary>
        internal void EnsureDatabase(string aDatabase)
        {
            using (var conn = new MySqlConnection(Server.ConnectionString))
            {
                conn.Open();
                using (var cmd = new MySqlCommand("CREATE DATABASE IF NOT EXISTS `" + aDatabase + "` CHARACTER SET utf8mb4", conn))
                    cmd.ExecuteNonQuery();
                conn.ChangeDatabase(aDatabase);
                foreach (string script in SchemaScripts.Value)
                    using (var cmd = new MySqlCommand(script, conn))
                        cmd.ExecuteNonQuery();
            }
            mReady[aDatabase] = true;
        }

        private static readonly Lazy<List<string>> SchemaScripts = new Lazy<List<string>>(() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Schema"), "*.sql")
                .OrderBy(f => f, StringComparer.Ordinal).Select(File.ReadAllText).ToList());
    }

    /// <summary>
    /// A command on a connection of its own: it opens the connection when it runs and closes it when its reader closes,
    /// so callers that only dispose the reader (the grid's index task, the charts) leave no connection open.
    /// </summary>
    internal class OwnedCommand : DbCommand
    {
        private readonly MySqlCommand mInner;

        public OwnedCommand(DbConnection aConn, string aSql)
        {
            mInner = new MySqlCommand(aSql, (MySqlConnection)aConn);
        }

        private void Open()
        {
            if (mInner.Connection.State != ConnectionState.Open) mInner.Connection.Open();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Open();
            return mInner.ExecuteReader(behavior | CommandBehavior.CloseConnection);
        }

        public override int ExecuteNonQuery()
        {
            Open();
            try { return mInner.ExecuteNonQuery(); } finally { mInner.Connection.Close(); }
        }

        public override object ExecuteScalar()
        {
            Open();
            try { return mInner.ExecuteScalar(); } finally { mInner.Connection.Close(); }
        }

        public override string CommandText { get { return mInner.CommandText; } set { mInner.CommandText = value; } }
        public override int CommandTimeout { get { return mInner.CommandTimeout; } set { mInner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return mInner.CommandType; } set { mInner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return mInner.UpdatedRowSource; } set { mInner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return mInner.Connection; } set { mInner.Connection = (MySqlConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return mInner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return mInner.Transaction; } set { mInner.Transaction = (MySqlTransaction)value; } }
        public override void Cancel() { mInner.Cancel(); }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return mInner.CreateParameter(); }
    }
}
