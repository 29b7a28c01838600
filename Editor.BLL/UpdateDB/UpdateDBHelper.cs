/*
 * Creates or upgrades one MySQL database per key by running every .sql file in the schema folder
 * in ordinal file-name order. The account overload turns an account into a UserDB key and passes
 * it to ToUpdateDB(DBKey). That method resolves the database name, connects, creates the database,
 * switches to it and runs each statement from SplitStatements through Execute. SetReady is called
 * only after every statement has run. Any exception is logged with the database name and turned
 * into false.
 */
using System;
using System.IO;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Jwsem.MainSDK.Models;
using MySqlConnector;
using Pro.Common.LogCenter;

namespace Editor.BLL.UpdateDB
{
    /// <summary>
    /// 按程序附带的架构文件 Schema/Editor/*.sql（按文件名顺序执行）创建或升级编辑器数据库。
    /// 每条语句都是幂等的（CREATE ... IF NOT EXISTS、ADD COLUMN IF NOT EXISTS），重复执行不会改变任何东西。
    /// </summary>
    public static class UpdateDBHelper
    {
        /// <summary>架构文件所在目录（程序旁）。</summary>
        public static string SchemaFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Schema", "Editor"); }
        }

        /// <summary>创建或升级已登录账户的数据库。</summary>
        public static bool ToUpdateDB(ResGetAccList aUser)
        {
            // A null account returns false before any name lookup or server call.
            if (aUser == null) return false;
            return ToUpdateDB(new DBKey { DBType = EDBType.UserDB, Key = aUser.AccID.ToString() });
        }

        /// <summary>创建或升级某个键的数据库；服务器或某条语句出错时返回 false（记日志）。</summary>
        public static bool ToUpdateDB(DBKey aKey)
        {
            DBConn dbConn = DalFactory.DBManager.DBConn;
            string name = null;
            try
            {
                name = dbConn.GetDBName(aKey);
                // A missing folder is handled like an empty one: the throw below is caught and the
                // method returns false.
                string[] files = Directory.Exists(SchemaFolder) ? Directory.GetFiles(SchemaFolder, "*.sql") : new string[0];
                if (files.Length == 0) throw new FileNotFoundException("no schema files in " + SchemaFolder);
                // Ordinal order makes numeric prefixes work only when zero-padded: "002_a.sql"
                // runs before "010_b.sql", but "10.sql" would run before "2.sql".
                Array.Sort(files, StringComparer.Ordinal);
                using (var conn = dbConn.Open(null, true))
                {
                    Execute(conn, "CREATE DATABASE IF NOT EXISTS `" + name + "` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci");
                    // The switch must follow the CREATE DATABASE, so that the schema statements
                    // run inside the new or existing database.
                    conn.ChangeDatabase(name);
                    foreach (string file in files)
                    {
                        foreach (string statement in SplitStatements(File.ReadAllText(file)))
                            Execute(conn, statement);
                    }
                }
                // This is reached only if all files ran. If a statement fails partway, the earlier
                // statements stay applied, the database is not marked ready, and false is
                // returned.
                dbConn.SetReady(name, true);
                return true;
            }
            catch (Exception ex)
            {
                // name is still null here when GetDBName itself threw.
                LogHelper.Instance.Print.Error("UpdateDBHelper.ToUpdateDB " + name, ex);
                return false;
            }
        }

        private static void Execute(MySqlConnection aConn, string aSql)
        {
            using (var cmd = new MySqlCommand(aSql, aConn)) cmd.ExecuteNonQuery();
        }

        /// <summary>架构文件中的语句：去掉 '--' 注释行，按 ';' 分割。</summary>
        internal static string[] SplitStatements(string aText)
        {
            // Only whole lines whose first non-blank text is "--" are dropped, and "\r" is removed
            // first so CRLF files split the same way as LF files.
            var lines = aText.Replace("\r", "").Split('\n').Where(l => !l.TrimStart().StartsWith("--"));
            // Splitting is purely textual on ';', and blank pieces are discarded. For example, "--
            // note\nCREATE TABLE a(x int);\n\nALTER TABLE a ADD y int;\n" yields exactly two
            // statements.
            return string.Join("\n", lines).Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }
    }
}
