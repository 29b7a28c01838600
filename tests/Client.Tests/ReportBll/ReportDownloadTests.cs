using System;
using System.Collections.Generic;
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
        private static readonly DateTime End = DateTime.Today.AddDays(-1), Start = DateTime.Today.AddDays(-3);

        private static readonly Dictionary<string, Func<TaskCommand, Func<DateTime, DateTime, bool>>> Managers =
            new Dictionary<string, Func<TaskCommand, Func<DateTime, DateTime, bool>>>
            {
                { "account", c => new AccountReportManager(c).StartMission }, { "campaign", c => new PlanReportManager(c).StartMission },
                { "group", c => new GroupReportDownload(c).StartMission }, { "keyword", c => new KeywordReportManager(c).StartMission },
                { "creative", c => new CreativeReportManager(c).StartMission }, { "sublink", c => new SublinkReportDownload(c).StartMission },
                { "fengwu", c => new FengwuReportDownload(c).StartMission }, { "queryword", c => new SingleQuerywordReportManager(c).StartMission },
                { "region", c => new RegionReportDownload(c).StartMission }, { "city", c => new CityReportManager(c).StartMission },
                { "invalidClick", c => new InvalidClickReportDownload(c).StartMission },
            };

        private static readonly Dictionary<string, ReportTable> Tables = new Dictionary<string, ReportTable>
        {
            { "account", BLLFactory.AccountRpt }, { "campaign", BLLFactory.Plan }, { "group", BLLFactory.Group }, { "keyword", BLLFactory.Keyword },
            { "creative", BLLFactory.IdeaRpt }, { "sublink", BLLFactory.SublinkRpt }, { "fengwu", BLLFactory.FengwuRpt },
            { "queryword", BLLFactory.SingleQueryword }, { "region", BLLFactory.AccountRegion }, { "city", BLLFactory.CityReport },
            { "invalidClick", BLLFactory.InvalidClick },
        };

        private object Count(ReportTable aTable, string aWhere)
        {
            return Scalar("SELECT COUNT(*) FROM `" + DbCon.DatabaseName(Key) + "`.`" + aTable.TableName + "`" + aWhere);
        }

        [Theory]
        [InlineData("account")] [InlineData("campaign")] [InlineData("group")] [InlineData("keyword")] [InlineData("creative")] [InlineData("sublink")]
        [InlineData("fengwu")] [InlineData("queryword")] [InlineData("region")] [InlineData("city")] [InlineData("invalidClick")]
        public void StartMission_StoresTheLevelsRowsOfTheDates_AndARedownloadReplacesThem(string aLevel)
        {
            var platform = QH360Client.Default.GetReport(AccountId, aLevel, null, Start, End);
            Assert.NotEmpty(platform);
            var command = Command();
            double progress = 0;
            command.ReportValueEvent += (c, v, max, d) => progress = v / max;

            Assert.True(Managers[aLevel](command)(Start, End));
            Assert.True(Managers[aLevel](command)(Start, End));

            ReportTable table = Tables[aLevel];
            Assert.Equal((long)platform.Count, Convert.ToInt64(Count(table, "")));
            Assert.Equal(0L, Convert.ToInt64(Count(table, " WHERE RDate NOT BETWEEN '" + Start.ToString("yyyy-MM-dd") + "' AND '" + End.ToString("yyyy-MM-dd") + "'")));
            double cost = Convert.ToDouble(Scalar("SELECT SUM(RCost) FROM `" + DbCon.DatabaseName(Key) + "`.`" + table.TableName + "`"));
            Assert.Equal((double)platform.Sum(r => (decimal)r["cost"]), cost, 2);
            Assert.Equal(1.0, progress);
        }

        [Fact]
        public void StartMission_OfACancelledCommand_StoresNothing()
        {
            var command = Command();
            command.IsCancel = true;
            Assert.False(new AccountReportManager(command).StartMission(Start, End));
            Assert.Empty(BAccountRpt.GetList(Key, null));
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
            Assert.Equal(Math.Round((double)week.Sum(r => (decimal)r["cost"]) / 7, 2), seven.SevenCostAvg, 2);
            Assert.Equal((double)QH360Client.Default.GetAccount(AccountId)["balance"], seven.Blance);
        }
    }
}
