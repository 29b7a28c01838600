using System;
using System.Linq;
using System.Reflection;
using Client.Tests.ReportBll;
using Report.Bll.BLLManager;
using Report.MainReport.Command;
using Report.Model;
using Report.Model.Common;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>基础报告的类型和层级（BaseReportFileFilter）走到各自的下载（ReportCommand.RunMission）。</summary>
    public class BaseReportDownloadTests : PlatformReportTest
    {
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
            typeof(ReportCommand).GetMethod("RunMission", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { Command(), filter });
            var filled = Tables.Where(t => Convert.ToInt64(Scalar("SELECT COUNT(*) FROM `" + DbCon.DatabaseName(Key) + "`.`" + t + "`")) > 0);
            Assert.Equal(new[] { aTable }, filled);
        }
    }
}
