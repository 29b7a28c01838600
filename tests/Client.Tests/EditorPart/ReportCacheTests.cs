/*
 * Checks that the background account-report job writes daily totals into a per-account user
 * database and logs today's run, with QH360Client reading its account data from a JSON file. The
 * constructor copies the test data file, appends a clone of its first account under a random id
 * and points QH360Client.DataFilePath at the copy; Dispose restores the path and deletes the
 * folder. The test itself drops the account's user database when it ends.
 */
using System;
using System.IO;
using System.Linq;
using Editor.Application.Command;
using Editor.BLL.EditorReport;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>经平台替身的 7 天账户报告缓存（AccountReportManager → ReportCommand.Account_Report_Background）。</summary>
    [Collection("QH360Client.DataFilePath")]
    public class ReportCacheTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "reportcache_" + Guid.NewGuid().ToString("N"));
        private readonly string _oldPath = QH360Client.DataFilePath;
        /// <summary>
        /// A random id between 800000000 and 899999998 gives the cloned account, and so its user
        /// database key, a value unlikely to meet an existing one.
        /// </summary>
        private readonly long _acc = 800000000L + new Random().Next(99999999);

        public ReportCacheTests()
        {
            Directory.CreateDirectory(_dir);
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qh360data.json")));
            // DeepClone leaves the first account in the file untouched; only the copy receives the
            // new id.
            JObject acc = (JObject)data["accounts"][0].DeepClone();
            acc["id"] = _acc;
            ((JArray)data["accounts"]).Add(acc);
            string copy = Path.Combine(_dir, "qh360data.json");
            File.WriteAllText(copy, data.ToString());
            QH360Client.DataFilePath = copy;
        }

        public void Dispose()
        {
            QH360Client.DataFilePath = _oldPath;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void Background_StoresTheDailyTotals_AndMarksTodayDone()
        {
            var key = new DBKey { DBType = EDBType.UserDB, Key = _acc.ToString() };
            try
            {
                DateTime from = DateTime.Now.AddDays(-7), to = DateTime.Now;
                ReportCommand.Account_Report_Background(_acc, from, to);
                // Running the job twice over the same range checks that a second run adds no extra
                // rows: the cached day count below must still equal the number of distinct dates.
                ReportCommand.Account_Report_Background(_acc, from, to);

                var rows = QH360Client.Default.GetReport(_acc, "account", null, from.Date, to.Date);
                var days = ReportCommand.GetAccountReport(key, from);
                Assert.NotEmpty(days);
                // Dates are counted distinctly while clicks and cost are summed, so the cache must
                // hold exactly one total per date whose sums match the platform's; cost is
                // compared to two decimal places.
                Assert.Equal(rows.Select(r => (string)r["date"]).Distinct().Count(), days.Count);
                Assert.Equal(rows.Sum(r => (long)r["clicks"]), days.Sum(d => d.Clicks));
                Assert.Equal(rows.Sum(r => (double)r["cost"]), days.Sum(d => d.Cost), 2);
                // A log entry for today with Status 1 is what this test treats as today's report
                // being done.
                Assert.Equal(1, BLogRpt.GetByIndex(DalFactory.DBManager.DBConn.GetConn(key), DateTime.Now, null).Status);
            }
            finally
            {
                EditorBll.EditorDb.Drop(key);
            }
        }
    }
}
