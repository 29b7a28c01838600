/*
 * Calls the private static ReportCommand.RunMission through reflection, passing a filter for a
 * report type and level. It then counts the rows in each report table of the account database,
 * checking that only the table for that combination received data. A second test checks that
 * account-level invalid clicks are stored one row per day and device, with sums matching the
 * platform, and that the grid query returns one total row.
 */
using System;
using System.Linq;
using System.Reflection;
using Client.Tests.ReportBll;
using Pro.QH360API;
using Report.Bll.BLLManager;
using Report.Bll.InvalidClickReport;
using Report.MainReport.Command;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>基础报告的类型和层级（BaseReportFileFilter）走到各自的下载（ReportCommand.RunMission）。</summary>
    public class BaseReportDownloadTests : PlatformReportTest
    {
        /// <summary>
        /// Every report table RunMission may fill. Each case expects exactly one of them to be
        /// non-empty.
        /// </summary>
        private static readonly string[] Tables = { "AccountRpt", "PlanRpt", "GroupRpt", "KeywordRpt", "IdeaRpt", "SublinkRpt", "FengwuRpt", "QuerywordRpt", "RegionRpt", "CityRpt", "InvalidClickRpt" };

        [Theory]
        [InlineData(ReportMold.General, BaseReportLevel.Account, "AccountRpt")] [InlineData(ReportMold.General, BaseReportLevel.Plan, "PlanRpt")]
        [InlineData(ReportMold.General, BaseReportLevel.Group, "GroupRpt")] [InlineData(ReportMold.General, BaseReportLevel.Word, "KeywordRpt")]
        [InlineData(ReportMold.General, BaseReportLevel.Creative, "IdeaRpt")] [InlineData(ReportMold.General, BaseReportLevel.Sublink, "SublinkRpt")]
        [InlineData(ReportMold.General, BaseReportLevel.Fengwu, "FengwuRpt")] [InlineData(ReportMold.Province, BaseReportLevel.Account, "RegionRpt")]
        [InlineData(ReportMold.City, BaseReportLevel.Account, "CityRpt")] [InlineData(ReportMold.InvalidClickReport, BaseReportLevel.Account, "InvalidClickRpt")]
        [InlineData(ReportMold.TriggerModeReport, BaseReportLevel.Account, "QuerywordRpt")] [InlineData(ReportMold.CreativeTypeReport, BaseReportLevel.Account, "FengwuRpt")]
        public void RunMission_FillsOnlyTheTableOfTheTypeAndLevel(ReportMold aMold, BaseReportLevel aLevel, string aTable)
        {
            var filter = new BaseReportFileFilter { AccountId = AccountId, ReportMold = aMold, ReportLevel = aLevel, StartDate = DateTime.Today.AddDays(-3), EndDate = DateTime.Today.AddDays(-1) };
            // RunMission is private and static, so it is fetched with NonPublic and Static binding
            // flags and invoked with a null target. An exception inside it arrives wrapped in
            // TargetInvocationException.
            typeof(ReportCommand).GetMethod("RunMission", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Command(), filter });
            // Tables are checked in the order of Tables, so exactly one non-empty table gives a
            // one-item sequence equal to the expected name.
            var filled = Tables.Where(t => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM `" + DbCon.DatabaseName(Key) + "`.`" + t + "`")) > 0);
            Assert.Equal(new[] { aTable }, filled);
        }

        /// <summary>账户层级的无效点击：分日每天每设备一行、汇总一行，为各计划之和。</summary>
        [Fact]
        public void RunMission_InvalidClicksOfTheAccountLevel_SumThePlansPerDayAndDevice()
        {
            var filter = new BaseReportFileFilter { AccountId = AccountId, ReportMold = ReportMold.InvalidClickReport, ReportLevel = BaseReportLevel.Account, StartDate = DateTime.Today.AddDays(-2), EndDate = DateTime.Today.AddDays(-1) };
            typeof(ReportCommand).GetMethod("RunMission", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Command(), filter });
            var platform = QH360Client.Default.GetReport(AccountId, "invalidClick", null, filter.StartDate, filter.EndDate);
            var rows = BInvalidClick.GetList(Key, null);
            // Two days times two devices gives 4 rows.
            Assert.Equal(4, rows.Count);
            Assert.Equal(platform.Sum(r => (long)r["invalidClicks"]), rows.Sum(r => r.InvalidClicks));
            int sums = 0;
            // Counts the rows that the grid's summary query returns for the filter; the account
            // level expects a single total row.
            BInvalidClick.GetDataReader(BInvalidClick.GridSelectIndexCommand(Key, filter, null, null, new SqlColumn { ColumnName = "id" }), r => { while (r.Read()) sums++; });
            Assert.Equal(1, sums);
        }
    }
}
