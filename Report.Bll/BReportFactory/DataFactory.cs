/*
 * Turns an account's stored daily, plan, keyword and search-term rows into text tables for the
 * optimisation report. Build always starts with an info table and then adds one table for each
 * enabled config flag. It queries the account database through the B* classes for the current
 * period and, for the overview, the comparison period. Sum groups rows by a text key and totals
 * impressions, clicks and cost, and Top ranks those totals and keeps at most ten. Every figure
 * passes through Num, so all three writers receive the same strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Bll.KeywordReport;
using Report.Bll.PlanReport;
using Report.Bll.ReportDB;
using Report.Bll.SingleQuerywordReport;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.ReportDB;

namespace Report.Bll.BReportFactory.DataFactory
{
    /// <summary>报告中的一张表：标题、列头及各行（单元格为文本，数值按 InvariantCulture 格式）。</summary>
    public class ReportSection
    {
        public string Title { get; set; }
        public string[] Headers { get; set; }
        public List<string[]> Rows { get; set; }
    }

    /// <summary>优化报告的数据，读自账户已下载的行；由 PPT、Excel 和 PDF 的写出类展示。</summary>
    public static class OptimizeReportData
    {
        private const int TopCount = 10;

        /// <summary>配置中开启的各部分所对应的报告表格。</summary>
        public static List<ReportSection> Build(OptimizeReportConfig aConfig)
        {
            // Queries go to the Account database, selected by the account id as text.
            var key = new DBKey { DBType = EDBType.Account, Key = aConfig.AccountID.ToString() };
            DateTime start = aConfig.CurrentStartDate, end = aConfig.CurrentEndDate;
            var list = new List<ReportSection>
            {
                Section("报告信息", new[] { "项目", "内容" },
                    new[] { "账户", aConfig.AccountName + " (" + aConfig.AccountID + ")" },
                    new[] { "本期", Day(start) + " ~ " + Day(end) },
                    new[] { "对比期", Day(aConfig.RelativeStartDate) + " ~ " + Day(aConfig.RelativeEndDate) },
                    new[] { "设备", EnumExtensions.GetAttachBinderData(aConfig.DeviceType) })
            };
            if (aConfig.IsTotalView)
            {
                AccountSevenCost cur = BAccountRpt.GetAccountReportFromDateRange(key, aConfig.DeviceType, start, end);
                AccountSevenCost pre = BAccountRpt.GetAccountReportFromDateRange(key, aConfig.DeviceType, aConfig.RelativeStartDate, aConfig.RelativeEndDate);
                // With IsCircleDate each row also gets the comparison value and the percent
                // change: 120 now against 100 before gives 20. A zero comparison value gives "-"
                // instead of a division by zero. Without the flag only the current value is shown.
                Func<string, double, double, string[]> row = (name, c, p) => aConfig.IsCircleDate
                    ? new[] { name, Num(c), Num(p), p == 0 ? "-" : Num(Math.Round((c - p) * 100 / p, 2)) } : new[] { name, Num(c) };
                list.Add(Section("账户概况", aConfig.IsCircleDate ? new[] { "指标", "本期", "对比期", "变化(%)" } : new[] { "指标", "本期" },
                    row("消费", cur.RCost, pre.RCost), row("展现", cur.RImpression, pre.RImpression), row("点击", cur.RClick, pre.RClick),
                    row("点击率(%)", cur.RCtr, pre.RCtr), row("平均点击价格", cur.RCpc, pre.RCpc)));
            }
            if (aConfig.IsBudget)
            {
                AccountSevenCost seven = BAccountRpt.GetSevenDaysReport(key);
                list.Add(Section("账户预算", new[] { "项目", "数值" }, new[] { "余额", Num(seven.Blance) }, new[] { "日预算", Num(seven.Budget) },
                    new[] { "近七天日均消费", Num(seven.SevenCostAvg) }, new[] { "余额可用天数", seven.LeftDaysString }));
            }
            // Either flag yields the same single daily table.
            if (aConfig.IsCost || aConfig.IsCostView)
            {
                var days = BAccountRpt.GetList(key, BLLFactory.AccountRpt.FilterWheres(start, end, aConfig.DeviceType, null));
                // Rows are grouped by their yyyy-MM-dd text, so several rows of one day merge, and
                // sorting that fixed-width text puts the days in date order.
                list.Add(Section("每日消费与展现", new[] { "日期", "展现", "点击", "消费" },
                    Sum(days, r => Day(r.RDate)).OrderBy(g => g.Key).Select(g => new[] { g.Key, Num(g.RImpression), Num(g.RClick), Num(g.RCost) }).ToArray()));
            }
            if (aConfig.IsTopData)
            {
                var plans = BPlan.GetList(key, BLLFactory.Plan.FilterWheres(start, end, aConfig.DeviceType, null));
                list.Add(Section("消费最高的计划", new[] { "计划", "展现", "点击", "消费" },
                    Top(Sum(plans, r => r.PlanName), g => g.RCost).Select(g => new[] { g.Key, Num(g.RImpression), Num(g.RClick), Num(g.RCost) }).ToArray()));
                var words = BKeyword.GetList(key, BLLFactory.Keyword.FilterWheres(start, end, aConfig.DeviceType, null));
                list.Add(Section("消费最高的关键词", new[] { "关键词", "展现", "点击", "消费" },
                    Top(Sum(words, r => r.KeywordName), g => g.RCost).Select(g => new[] { g.Key, Num(g.RImpression), Num(g.RClick), Num(g.RCost) }).ToArray()));
            }
            if (aConfig.IsTopSearchword)
            {
                var queries = BSingleQueryword.GetList(key, BLLFactory.SingleQueryword.FilterWheres(start, end, aConfig.DeviceType, null));
                // Search terms are ranked by clicks, while the plan and keyword tables above rank
                // by cost.
                list.Add(Section("点击最多的搜索词", new[] { "搜索词", "展现", "点击", "消费" },
                    Top(Sum(queries, r => r.Queryword), g => g.RClick).Select(g => new[] { g.Key, Num(g.RImpression), Num(g.RClick), Num(g.RCost) }).ToArray()));
            }
            return list;
        }

        /// <summary>报告中数值的写法：InvariantCulture，最多两位小数。</summary>
        public static string Num(double aValue)
        {
            // Rounds first, then "0.##" drops trailing zeros: 3.456 gives "3.46" and 12.0 gives
            // "12". InvariantCulture keeps the decimal point a dot whatever the server culture is.
            return Math.Round(aValue, 2).ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string Day(DateTime aDate)
        {
            return aDate.ToString("yyyy-MM-dd");
        }

        private static ReportSection Section(string aTitle, string[] aHeaders, params string[][] aRows)
        {
            return new ReportSection { Title = aTitle, Headers = aHeaders, Rows = aRows.ToList() };
        }

        private class Total
        {
            public string Key;
            public long RImpression, RClick;
            public double RCost;
        }

        private static IEnumerable<Total> Sum<T>(IEnumerable<T> aRows, Func<T, string> aKey) where T : ReportRow
        {
            // Rows with a null key join the group with an empty key. Cost is rounded to two places
            // only after the raw values are summed.
            return aRows.GroupBy(r => aKey(r) ?? "").Select(g => new Total
            {
                Key = g.Key, RImpression = g.Sum(r => r.RImpression), RClick = g.Sum(r => r.RClick), RCost = Math.Round(g.Sum(r => r.RCost), 2)
            });
        }

        private static IEnumerable<Total> Top(IEnumerable<Total> aTotals, Func<Total, double> aBy)
        {
            // Ties on the ranked value are broken by ordinal key order, so the same data always
            // gives the same list. With fewer than ten groups, all of them are returned.
            return aTotals.OrderByDescending(aBy).ThenBy(t => t.Key, StringComparer.Ordinal).Take(TopCount);
        }
    }
}
