/*
 * Gives each test its own editor database. The key is "t" plus 12 hex characters from a new Guid.
 * Scalar opens a connection for that key and returns ExecuteScalar's first column of the first
 * row. Dispose and the static Drop remove the database by name over the server connection string.
 */
using System;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using MySqlConnector;

namespace Client.Tests.EditorBll
{
    /// <summary>本机 MariaDB 上新建的编辑器账户库（每次运行键唯一），结束时删除。</summary>
    public sealed class EditorDb : IDisposable
    {
        public EditorDb()
        {
            Key = new DBKey { DBType = EDBType.UserDB, Key = "t" + Guid.NewGuid().ToString("N").Substring(0, 12) };
        }

        public DBKey Key { get; private set; }

        public object Scalar(string aSql)
        {
            using (var conn = DalFactory.DBManager.DBConn.GetConn(Key))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(aSql, conn)) return cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Drop(Key);
        }

        /// <summary>删除某个键的库（每个测试用自己的键）。</summary>
        public static void Drop(DBKey aKey)
        {
            using (var conn = new MySqlConnection(DalFactory.DBManager.DBConn.ServerConnectionString))
            {
                conn.Open();
                // IF EXISTS lets Drop run for keys whose database was never created.
                using (var cmd = new MySqlCommand("DROP DATABASE IF EXISTS `" + DalFactory.DBManager.DBConn.GetDBName(aKey) + "`", conn)) cmd.ExecuteNonQuery();
            }
        }
    }
}
