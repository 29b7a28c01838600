using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CsvHelper;
using Report.Bll.BLLManager;
using Report.Bll.Export;
using Report.Bll.ReportDB;
using Report.MainReport.Manage;
using Report.Model;
using Report.Model.Config;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Client.Tests.ReportBll;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>The report part's own non-WPF code as ReportMain and ReportListManage reach it.</summary>
    public class ReportPartTests : ReportDbTest
    {
        [Fact]
        public void StartSettings_SavedAccountIsReadBack()
        {
            ReportConfig.ReportSettingFilePath = Path.Combine(Path.GetTempPath(), "rp_" + AccountId + ".ini");
            try
            {
                Assert.Equal(-1, ReportSettingManager.LoadIsSelectSetting());
                ReportSettingManager.SaveIsSelectSetting(AccountId);
                Assert.Equal(AccountId, ReportSettingManager.LoadIsSelectSetting());
            }
            finally { File.Delete(ReportConfig.ReportSettingFilePath); }
        }

        [Fact]
        public void ReportFiles_FilterByAccountAndDate_ThenDeleteByUuid()
        {
            var today = DateTime.Today;
            Report.Bll.BReportClient.BReportFile.Insert(Key, new List<Report.Model.MReportClient.MReportFile> {
                new Report.Model.MReportClient.MReportFile { FileUuid = "u1" + AccountId, AccountID = AccountId, FileName = "a", FileExtension = "pptx", FileCreateTime = today, ReportType = 1 },
                new Report.Model.MReportClient.MReportFile { FileUuid = "u2" + AccountId, AccountID = AccountId, FileName = "b", FileExtension = "pdf", FileCreateTime = today.AddDays(-40), ReportType = 1 } });
            // ReportListManage.GetFilterReportManager: account, date range, report type 0 = all
            var filter = new Report.Model.MReportClient.ReportFileFilter { AccountId = AccountId, StartDate = today.AddDays(-7), EndDate = today };
            Assert.Equal(new[] { "u1" + AccountId }, Report.Bll.BReportClient.BReportFile.GetReportFile(Key, filter).Select(f => f.FileUuid));
            // DeleteReportFile removes the row of the same FileUuid the list shows (and the file FileUuid.ext)
            Assert.True(Report.Bll.BReportClient.BReportFile.DeleteByUid(Key, "u1" + AccountId));
            Assert.Empty(Report.Bll.BReportClient.BReportFile.GetReportFile(Key, filter));
        }

        [Fact]
        public void OverviewPieQuery_SumsTheRangeByDevice()
        {
            var d = new DateTime(2024, 3, 1);
            BAccountRpt.Insert(Key, new List<MAccountRpt> {
                new MAccountRpt { RDate = d, RType = DeviceType.PC, RImpression = 100, RClick = 10 },
                new MAccountRpt { RDate = d.AddDays(1), RType = DeviceType.Mobile, RImpression = 50, RClick = 1 },
                new MAccountRpt { RDate = d.AddDays(5), RType = DeviceType.PC, RImpression = 999 } });
            // the where AccountViewPie/AccountCtrPie/AccountCostPie build on MAccountRpt.c_rDate
            var rows = BAccountRpt.GetList(Key, new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate, d, d.AddDays(1)) });
            Assert.Equal(100, rows.Where(r => r.RType == DeviceType.PC).Sum(r => r.RImpression));
            Assert.Equal(50, rows.Where(r => r.RType == DeviceType.Mobile).Sum(r => r.RImpression));
        }
    }
}
