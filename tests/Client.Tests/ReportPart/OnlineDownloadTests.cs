using System;
using System.Reflection;
using Client.Tests.ReportBll;
using Report.Bll.BLLManager;
using Report.MainReport.Command;
using Report.Model;
using Report.Model.Common;
using Report.Model.MReportClient;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>O6 下载在线报告（ReportCommand.DownLoadOnlineReport 的后台任务）。</summary>
    public class OnlineDownloadTests : PlatformReportTest
    {
        private static readonly DateTime Start = DateTime.Today.AddDays(-3);

        /// <summary>按 下载在线报告 的方式运行后台任务（含今天），返回任务的结果。</summary>
        private GaiLanReport Download()
        {
            TaskCommand cmd = Command();
            var filter = new ReportFileFilter { AccountId = AccountId, DeviceType = DeviceType.All, StartDate = Start, EndDate = DateTime.Today };
            typeof(ReportCommand).GetMethod("DownLoadOnlineReport", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { cmd, new object[] { filter, true, true } });
            return (GaiLanReport)cmd.Data;
        }

        private double Sum(string aTable, string aExpr, string aWhere = "")
        {
            return Convert.ToDouble(Scalar("SELECT IFNULL(SUM(" + aExpr + "),0) FROM `" + DbCon.DatabaseName(Key) + "`.`" + aTable + "`" + aWhere));
        }

        [Fact]
        public void DownLoadOnlineReport_TotalsAreTheDownloadedAccountRows()
        {
            GaiLanReport report = Download();
            Assert.True(report.R_Report.RClick > 0);
            Assert.Equal(Sum("AccountRpt", "RClick"), report.R_Report.RClick);
            Assert.Equal(Math.Round(Sum("AccountRpt", "RCost"), 2), report.R_Report.RCost, 2);
            Assert.Equal(Sum("AccountRpt", "RImpression", " WHERE RDate < CURDATE()"), report.L_Report.RImpression);
        }
    }
}
