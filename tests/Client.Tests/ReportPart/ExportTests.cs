/*
 * For each report grid, fills every field named by the export column keys with a distinct value.
 * It writes a header record and one content record to CSV in the same way the export does. It then
 * checks that each header title sits over the value of the field it names. Grids supplies each
 * case: the key list, the title map, an empty row model, and the function that turns a row into
 * its CSV cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using Report.Bll.Export;
using Report.MainReport.Model.Export;
using Report.MainReport.View.BaseReportControls;
using Report.Model;
using Report.Model.Common;
using Report.Model.ReportDB;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>每个表格的导出表头（ExportColumnConfig 的键 → ExportColumnSource 的标题）与其行（GetContentData）对应。</summary>
    public class ExportTests
    {
        /// <summary>
        /// Group-level filter passed to the helpers whose cells depend on the level: the
        /// invalid-click, city and region rows.
        /// </summary>
        private static readonly BaseReportFileFilter GroupLevel = new BaseReportFileFilter { ReportMold = ReportMold.General, ReportLevel = BaseReportLevel.Group };

        public static IEnumerable<object[]> Grids()
        {
            yield return G(ExportColumnConfig.AccountRpt, ExportColumnSource.AccountColumn, new VAccountRpt(), r => CenterAccountHelper.GetContentData((VAccountRpt)r));
            yield return G(ExportColumnConfig.PlanRpt, ExportColumnSource.PlanColumn, new VPlan(), r => CenterPlanHelper.GetContentData((VPlan)r));
            yield return G(ExportColumnConfig.GroupRpt, ExportColumnSource.GroupColumn, new VGroup(), r => CenterGroupHelper.GetContentData((VGroup)r));
            yield return G(ExportColumnConfig.KeywordRpt, ExportColumnSource.KeywordColumn, new VKeyword(), r => CenterKeywordHelper.GetContentData((VKeyword)r));
            yield return G(ExportColumnConfig.CreativeRpt, ExportColumnSource.CreativeColumn, new VCreative(), r => CenterCreativeHelper.GetContentData((VCreative)r));
            yield return G(ExportColumnConfig.SublinkRpt, ExportColumnSource.SublinkColumn, new VSublinkRpt(), r => CenterSublinkHelper.GetContentData((VSublinkRpt)r));
            yield return G(ExportColumnConfig.QuerywordRpt, ExportColumnSource.QuerywordColumn, new VQueryword(), r => CenterQuerywordHelper.GetContentData((VQueryword)r));
            yield return G(ExportColumnConfig.FengwuRpt, ExportColumnSource.FengwuColumn, new VFengwuRpt(), r => CenterFengwuHelper.GetContentData(ReportMold.General, (VFengwuRpt)r));
            yield return G(ExportColumnConfig.InvalidateRpt, ExportColumnSource.InvalidateColumn, new VInvalidateClick(), r => CenterInvalidateHelper.GetContentData((VInvalidateClick)r, GroupLevel));
            // City and region reuse the group column titles, so their keys must also be present in
            // that title map.
            yield return G(ExportColumnConfig.CityRpt, ExportColumnSource.GroupColumn, new VCity(), r => CenterCityHelper.GetContentData((VCity)r, GroupLevel));
            yield return G(ExportColumnConfig.RegionRpt, ExportColumnSource.GroupColumn, new VRegion(), r => CenterRegionHelper.GetContentData((VRegion)r, GroupLevel));
        }

        /// <summary>
        /// Packs one theory case, because MemberData expects each case as an object array in
        /// parameter order.
        /// </summary>
        private static object[] G(List<string> keys, Dictionary<string, ExportColumnItem> titles, object row, Func<object, List<string>> content)
        {
            return new object[] { keys, titles, row, content };
        }

        [Theory, MemberData(nameof(Grids))]
        public void ExportCsv_HeaderTitlesOverTheRowFieldsTheyName(List<string> keys, Dictionary<string, ExportColumnItem> titles, object row, Func<object, List<string>> content)
        {
            // 表头所列的每个字段各填一个不同的值（地区/城市行的 VDataRange/VReportCtr... 就用这些名称本身）
            var props = keys.Select(k => row.GetType().GetProperty(k) ?? row.GetType().GetProperty(k.Replace("Data", "Date").Replace("VReport", "VR").Replace("Province", "VProvince"))).ToList();
            for (int i = 0; i < props.Count; i++)
                if (props[i].CanWrite) props[i].SetValue(row, props[i].PropertyType == typeof(string) ? "s" + i : Convert.ChangeType(i + 10, props[i].PropertyType));
            var sw = new StringWriter();
            using (var csv = new CsvWriter(sw))
            {
                // The titles form one record and the content the next. NextRecord ends each line.
                ExportReport.SaveDataToCSV(keys.Select(k => titles[k].Title), csv); // ReportCommand.Export*：先写表头，再每行一条记录
                csv.NextRecord();
                ExportReport.SaveDataToCSV(content(row), csv);
                csv.NextRecord();
            }
            // Records are split on CRLF, and the empty entry after the final line break is
            // dropped.
            var lines = sw.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Splitting on commas relies on no title or value containing a comma or needing
            // quotes.
            Assert.Equal(keys.Select(k => titles[k].Title), lines[0].Split(','));
            // Each cell must equal the string form of its field's value in key order, which ties
            // the content order to the header order.
            Assert.Equal(props.Select(p => Convert.ToString(p.GetValue(row))), lines[1].Split(','));
        }

    }
}
