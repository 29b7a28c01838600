/*
 * Runs the download managers against the platform and the account database, and checks the stored
 * rows against the platform's own numbers. Each test builds a command from the PlatformReportTest
 * base and reads results with raw SQL through Count or Scalar, or through the BAccountRpt queries.
 */
using System;
using System.Linq;
using Pro.QH360API;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Bll.ReportDownload.Report;
using Report.Model;
using Report.Model.Common;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>ReportCommand 和 ReportFileCreate 启动的下载管理器：把平台的行写入账户的报告表。</summary>
    public class ReportDownloadTests : PlatformReportTest
    {
        /// <summary>
        /// A three-day window ending yesterday: Start is three days back and End one day back.
        /// </summary>
        private static readonly DateTime End = DateTime.Today.AddDays(-1), Start = DateTime.Today.AddDays(-3);

        private object Count(ReportTable aTable, string aWhere)
        {
            // Qualifies the table with the account's database name, so the query does not depend
            // on the connection's current database.
            return Scalar("SELECT COUNT(*) FROM `" + DbCon.DatabaseName(Key) + "`.`" + aTable.TableName + "`" + aWhere);
        }

        [Fact]
        public void StartMission_StoresTheKeywordRowsOfTheDates_AndARedownloadReplacesThem()
        {
            var platform = QH360Client.Default.GetReport(AccountId, "keyword", null, Start, End);
            Assert.NotEmpty(platform);
            var command = Command();
            double progress = 0;
            command.ReportValueEvent += (c, v, max, d) => progress = v / max;

            Assert.True(new KeywordReportManager(command).StartMission(Start, End));
            // The second run must replace the first; the count checked below would double if the
            // delete did not take effect.
            Assert.True(new KeywordReportManager(command).StartMission(Start, End));

            ReportTable table = BLLFactory.Keyword;
            Assert.Equal((long)platform.Count, Convert.ToInt64(Count(table, "")));
            Assert.Equal(0L, Convert.ToInt64(Count(table, " WHERE RDate NOT BETWEEN '" + Start.ToString("yyyy-MM-dd") + "' AND '" + End.ToString("yyyy-MM-dd") + "'")));
            double cost = Convert.ToDouble(Scalar("SELECT SUM(RCost) FROM `" + DbCon.DatabaseName(Key) + "`.`" + table.TableName + "`"));
            // Compared to two decimal places after converting the platform's decimal costs.
            Assert.Equal((double)platform.Sum(r => (decimal)r["cost"]), cost, 2);
            // The final progress report is 100 of 100, so v / max ends at 1.0.
            Assert.Equal(1.0, progress);
        }

        [Fact]
        public void StartMission_OfACancelledCommand_StoresNothing()
        {
            var command = Command();
            command.IsCancel = true;
            // Cancelled before the download, so StartMission returns false at its first check and
            // writes nothing.
            Assert.False(new AccountReportManager(command).StartMission(Start, End));
            Assert.Empty(BAccountRpt.GetList(Key, null));
        }

        [Fact]
        public void StartMission_CancelledBetweenBatches_KeepsTheRowsOfTheDates()
        {
            // 300 rows in batches of 200 give two batches, so the progress event after the first
            // batch can cancel before the second.
            DateTime start = End.AddDays(-29); // 30 天 × 5 个关键词 × 2 种设备：两批
            Assert.True(new KeywordReportManager(Command()).StartMission(start, End));
            object stored = Count(BLLFactory.Keyword, "");
            var command = Command();
            // Cancelling in the progress event makes the next loop pass return false before
            // Commit, which rolls back the delete and the first batch.
            command.ReportValueEvent += (c, v, max, d) => c.IsCancel = true;

            Assert.False(new KeywordReportManager(command).StartMission(start, End));
            Assert.Equal(stored, Count(BLLFactory.Keyword, ""));
        }

        [Fact]
        public void OverviewTotals_SumTheRange_AndSevenDaysTakeBalanceFromThePlatform()
        {
            new AccountReportManager(Command()).StartMission(DateTime.Today.AddDays(-7), DateTime.Today);
            var rows = QH360Client.Default.GetReport(AccountId, "account", "mobile", Start, End);

            AccountSevenCost range = BAccountRpt.GetAccountReportFromDateRange(Key, DeviceType.Mobile, Start, End);
            Assert.Equal(rows.Sum(r => (long)r["clicks"]), range.RClick);
            Assert.Equal((double)rows.Sum(r => (decimal)r["cost"]), range.RCost, 2);

            AccountSevenCost seven = BAccountRpt.GetSevenDaysReport(Key);
            var week = QH360Client.Default.GetReport(AccountId, "account", null, DateTime.Today.AddDays(-7), DateTime.Today.AddDays(-1));
            // The seven-day average is the last seven days' platform cost divided by 7 and rounded
            // to two places.
            Assert.Equal(Math.Round((double)week.Sum(r => (decimal)r["cost"]) / 7, 2), seven.SevenCostAvg, 2);
            Assert.Equal((double)QH360Client.Default.GetAccount(AccountId)["balance"], seven.Blance);
        }
    }
}
