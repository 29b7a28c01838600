/*
 * Runs the report download the way the online-report command does and checks what it returns and
 * writes to the account's database. Download calls the non-public static DownLoadOnlineReport on
 * ReportCommand through reflection, with a filter from three days ago through today. It then reads
 * the GaiLanReport that the call leaves in the command's Data. The tests compare that result, and
 * the chart tables, with sums queried directly from the downloaded report tables.
 */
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
    /// <summary>下载在线报告（ReportCommand.DownLoadOnlineReport 的后台任务），以及它为 Top 图表写入的表。</summary>
    public class OnlineDownloadTests : PlatformReportTest
    {
        /// <summary>
        /// Evaluated once, when the class is first used, as three days before today; the filter
        /// ends today, so today's rows are included.
        /// </summary>
        private static readonly DateTime Start = DateTime.Today.AddDays(-3);

        /// <summary>按 下载在线报告 的方式运行后台任务（含今天），返回任务的结果。</summary>
        private GaiLanReport Download()
        {
            TaskCommand cmd = Command();
            var filter = new ReportFileFilter { AccountId = AccountId, DeviceType = DeviceType.All, StartDate = Start, EndDate = DateTime.Today };
            // The method is found by name, so renaming it makes GetMethod return null and Invoke
            // throw; the filter and two flags travel as one object array argument.
            typeof(ReportCommand).GetMethod("DownLoadOnlineReport", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { cmd, new object[] { filter, true, true } });
            return (GaiLanReport)cmd.Data;
        }

        private double Sum(string aTable, string aExpr, string aWhere = "")
        {
            // IFNULL turns an empty table's NULL sum into 0; aWhere is appended verbatim, so it
            // must start with a space, as in " WHERE RDate < CURDATE()".
            return Convert.ToDouble(Scalar("SELECT IFNULL(SUM(" + aExpr + "),0) FROM `" + DbCon.DatabaseName(Key) + "`.`" + aTable + "`" + aWhere));
        }

        [Fact]
        public void DownLoadOnlineReport_TotalsAreTheDownloadedAccountRows()
        {
            GaiLanReport report = Download();
            Assert.True(report.R_Report.RClick > 0);
            Assert.Equal(Sum("AccountRpt", "RClick"), report.R_Report.RClick);
            Assert.Equal(Math.Round(Sum("AccountRpt", "RCost"), 2), report.R_Report.RCost, 2);
            // L_Report is checked against rows dated before today only, while R_Report above uses
            // every row.
            Assert.Equal(Sum("AccountRpt", "RImpression", " WHERE RDate < CURDATE()"), report.L_Report.RImpression);
        }

        [Fact]
        public void DownLoadOnlineReport_FillsTheTopChartsTablesWithTheDownloadedFigures()
        {
            Download();
            const string today = " WHERE RDate = CURDATE()";
            Assert.True(Sum("PlanRpt", "RCost") > 0);
            // Each plan cost must reappear split into HandPrice and ServPrice, compared to six
            // decimal places.
            Assert.Equal(Sum("PlanRpt", "RCost"), Sum("R_BASE", "HandPrice") + Sum("R_BASE", "ServPrice"), 6);
            Assert.Equal(Sum("PlanRpt", "RCost", today), Sum("R_BASE_Local", "HandPrice"), 6);
            Assert.Equal(Sum("KeywordRpt", "RClick"), Sum("kt_keyword_statistics_table", "cc"));
            Assert.Equal(Sum("KeywordRpt", "RImpression"), Sum("kt_keyword_statistics_table", "pp"));
            Assert.Equal(Sum("KeywordRpt", "RCost"), Sum("kt_keyword_statistics_table", "sumcoat"), 6);
            // The keyword index table only matches today's keyword clicks.
            Assert.Equal(Sum("KeywordRpt", "RClick", today), Sum("kt_keyword_index_table", "totalcount"));
            Assert.Equal(Sum("QuerywordRpt", "RClick"), Sum("summary", "click"));
            Assert.Equal(Sum("QuerywordRpt", "RClick", " WHERE RType = 2"), Sum("summary", "click", " WHERE type = 2"));
        }
    }
}
