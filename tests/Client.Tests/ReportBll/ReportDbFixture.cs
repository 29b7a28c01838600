/*
 * Base class for tests that need their own account database. Each instance takes a unique account
 * ID and exposes the database key built from it. It offers raw SQL helpers on the server
 * connection and drops that database on dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MySqlConnector;
using Report.Bll.BLLManager;
using Report.Model.CommEnum;
using Report.Model.Common;

namespace Client.Tests.ReportBll
{
    /// <summary>每个测试一个新的账户 ID（重跑时不会遇到旧数据）；结束后删除它的库。</summary>
    public abstract class ReportDbTest : IDisposable
    {
        /// <summary>
        /// Seeded from the current UTC time in milliseconds, cut to eleven digits and multiplied by
        /// ten. A later run therefore normally starts above the IDs of earlier runs.
        /// </summary>
        private static long sNext = DateTime.UtcNow.Ticks / 10000 % 100000000000L * 10;

        /// <summary>
        /// Interlocked keeps the IDs distinct when test classes are constructed in parallel.
        /// </summary>
        protected readonly long AccountId = Interlocked.Increment(ref sNext);

        protected DBKey Key
        {
            get
            {
                return new DBKey { DBType = EDBType.Account, Key = AccountId.ToString() };
            }
        }

        /// <summary>
        /// Opens a new connection for each call and returns the first column of the first row. It
        /// also runs statements such as DROP that return no rows.
        /// </summary>
        protected static object Scalar(string aSql)
        {
            using (var conn = new MySqlConnection(BLLFactory.DBManager.DbCon.Server.ConnectionString))
            {
                conn.Open();
                return new MySqlCommand(aSql, conn).ExecuteScalar();
            }
        }

        /// <summary>该键的库中的表。</summary>
        protected List<string> Tables()
        {
            var list = new List<string>();
            using (var conn = new MySqlConnection(BLLFactory.DBManager.DbCon.Server.ConnectionString))
            {
                conn.Open();
                var cmd = new MySqlCommand("SELECT table_name FROM information_schema.tables WHERE table_schema = @db", conn);
                cmd.Parameters.AddWithValue("@db", DbCon.DatabaseName(Key));
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) list.Add(r.GetString(0));
            }
            return list;
        }

        public void Dispose()
        {
            // IF EXISTS lets a test that never created its database still dispose without an
            // error.
            Scalar("DROP DATABASE IF EXISTS `" + DbCon.DatabaseName(Key) + "`");
        }
    }
}
