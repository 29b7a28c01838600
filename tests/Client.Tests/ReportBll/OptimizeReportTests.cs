/*
 * Builds optimisation reports as PPT, Excel and PDF files from report data downloaded for the test
 * account, then opens each file with the matching library and searches its text for figures
 * recomputed from the report database. The config compares the seven days ending yesterday with
 * the seven days before them. Account reports are downloaded over both periods and keyword reports
 * over the current one before CreateReportWork runs. Key, AccountId and Command come from the
 * PlatformReportTest base, and the produced file is deleted when the test ends.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Report.Bll.BCommons;
using Report.Bll.BReportFactory.DataFactory;
using Report.Bll.BReportFactory.OptimizeReport;
using Pro.Common;
using Report.Bll.KeywordReport;
using Report.Bll.ReportDB;
using Report.Bll.ReportDownload.Report;
using Report.Model;
using Report.Model.Common.CreateReport;
using Report.Model.MReportClient;
using UglyToad.PdfPig;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>ReportFileCreate 用已下载的行制作的报告文件（PPT、Excel、PDF）。</summary>
    public class OptimizeReportTests : PlatformReportTest
    {
        [Theory]
        [InlineData(FileExtension.PPT)]
        [InlineData(FileExtension.Excel)]
        [InlineData(FileExtension.PDF)]
        public void CreateReportWork_WritesTheDownloadedFigures(FileExtension aExtension)
        {
            DateTime start = DateTime.Today.AddDays(-7), end = DateTime.Today.AddDays(-1);
            var config = new OptimizeReportConfig
            {
                AccountID = AccountId, AccountName = "acc", FileName = "周报", Extension = aExtension, CurrentStartDate = start, CurrentEndDate = end,
                RelativeStartDate = start.AddDays(-7), RelativeEndDate = end.AddDays(-7), IsTotalView = true, IsBudget = true, IsCost = true,
                IsCostView = true, IsTopData = true, IsTopSearchword = true, IsCircleDate = true,
            };
            // Account data starts at RelativeStartDate so both the current and the previous week's
            // totals exist; keyword data is only needed for the current week's top list.
            new AccountReportManager(Command()).StartMission(config.RelativeStartDate, end);
            new KeywordReportManager(Command()).StartMission(start, end);
            var task = new TaskMate { TaskUuid = Guid.NewGuid().ToString("N"), TaskAccountID = AccountId, TaskReportConfig = config };
            string path = "";

            // Each format has its own CreateReportWork, which hands back the output path through
            // the ref argument.
            ActionResult result = aExtension == FileExtension.PPT ? OptimizeReportPPT.CreateReportWork(task, config, ref path)
                : aExtension == FileExtension.Excel ? OptimizeReportExcel.CreateReportWork(task, config, ref path)
                : OptimizeReportPDF.CreateReportWork(task, config, ref path);
            try
            {
                Assert.Equal(ResultStatus.Success, result.Status);
                // The file must land in BGlobalConfig.ReportFileFolder, named by the task UUID
                // plus the extension text bound to the FileExtension value.
                Assert.Equal(Path.Combine(BGlobalConfig.ReportFileFolder, task.TaskUuid + "." + aExtension.GetAttachBinderData()), path);
                string text = aExtension == FileExtension.PPT ? PptText(path) : aExtension == FileExtension.Excel ? XlsxText(path) : PdfText(path);
                // Figures go through OptimizeReportData.Num so they are compared as the same
                // strings the report is expected to contain.
                string cost = OptimizeReportData.Num(BAccountRpt.GetAccountReportFromDateRange(Key, DeviceType.All, start, end).RCost);
                string previous = OptimizeReportData.Num(BAccountRpt.GetAccountReportFromDateRange(Key, DeviceType.All, config.RelativeStartDate, config.RelativeEndDate).RCost);
                Assert.Contains(cost, text);
                Assert.Contains(previous, text);
                // The top keyword figure is the largest cost summed per keyword name, rounded to
                // two places.
                Assert.Contains(OptimizeReportData.Num(BKeyword.GetList(Key, null).GroupBy(k => k.KeywordName).Max(g => Math.Round(g.Sum(k => k.RCost), 2))), text);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static string PptText(string aPath)
        {
            // Joins the DrawingML text runs of all slides with "|".
            using (var doc = PresentationDocument.Open(aPath, false))
                return string.Join("|", doc.PresentationPart.SlideParts.SelectMany(s => s.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Text>()).Select(t => t.Text));
        }

        private static string XlsxText(string aPath)
        {
            // Single requires exactly one worksheet; cells with a CellValue give its text, others
            // such as inline-string cells give their inner text.
            using (var doc = SpreadsheetDocument.Open(aPath, false))
                return string.Join("|", doc.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>()
                    .Select(c => c.CellValue != null ? c.CellValue.Text : c.InnerText));
        }

        private static string PdfText(string aPath)
        {
            // PdfPig extracts each page's text, and the pages are joined with "|".
            using (var doc = PdfDocument.Open(aPath))
                return string.Join("|", doc.GetPages().Select(p => p.Text));
        }
    }
}
