using System;
using System.IO;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Jwsem.MainSDK.Models;
using MySqlConnector;

namespace Editor.BLL.UpdateDB
{
    /// <summary>
    /// Creates or upgrades an editor database from the schema files shipped in Schema/Editor/*.sql (run in name order).
    /// Every statement is idempotent (CREATE ... IF NOT EXISTS, ADD COLUMN IF NOT EXISTS), so running it again changes nothing.
    /// </summary>
    public static class UpdateDBHelper
    {
        /// <summary>Folder of the schema files (beside the program).</summary>
        public static string SchemaFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Schema", "Editor"); }
        }

        /// <summary>Creates or upgrades the database of a signed-in account.</summary>
        public static bool ToUpdateDB(ResGetAccList aUser)
        {
            if (aUser == null) return false;
            return ToUpdateDB(new DBKey { DBType = EDBType.UserDB, Key = aUser.AccID.ToString() });
        }

        /// <summary>Creates or upgrades the database of a key; false (logged) when the server or a statement fails.</summary>
        public static bool ToUpdateDB(DBKey aKey)
        {
            DBConn dbConn = DalFactory.DBManager.DBConn;
            string name = null;
            try
            {
                name = dbConn.GetDBName(aKey);
                string[] files = Directory.Exists(SchemaFolder) ? Directory.GetFiles(SchemaFolder, "*.sql") : new string[0];
                if (files.Length == 0) throw new FileNotFoundException("no schema files in " + SchemaFolder);
                Array.Sort(files, StringComparer.Ordinal);
                using (var conn = dbConn.Open(null, true))
                {
                    Execute(conn, "CREATE DATABASE IF NOT EXISTS `" + name + "` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci");
                    conn.ChangeDatabase(name);
                    foreach (string file in files)
                    {
                        foreach (string statement in SplitStatements(File.ReadAllText(file)))
                            Execute(conn, statement);
                    }
                }
                dbConn.SetReady(name, true);
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("UpdateDBHelper.ToUpdateDB " + name, ex);
                return false;
            }
        }

        private static void Execute(MySqlConnection aConn, string aSql)
        {
            using (var cmd = new MySqlCommand(aSql, aConn)) cmd.ExecuteNonQuery();
        }

        /// <summary>Statements of a schema file: '--' comment lines dropped, split at ';'.</summary>
        internal static string[] SplitStatements(string aText)
        {
            var lines = aText.Replace("\r", "").Split('\n').Where(l => !l.TrimStart().StartsWith("--"));
            return string.Join("\n", lines).Split(';').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }
    }
}
