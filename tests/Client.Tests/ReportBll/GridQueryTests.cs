/*
 * Drives the report database's virtual-grid path on rows each test inserts: GridSelectIndexCommand
 * filters and sorts a table and returns only row ids, then GridLoadData turns those ids into
 * display rows in the order asked for. With a single-day filter matching rows are listed one by
 * one, while with IsSingleDay false the rows of the range are summed into one row per plan. The
 * tests also check how SqlWhere connection signs combine, that an unknown column name is refused,
 * that every grid keeps all its columns and that the export commands return the same sums. Key and
 * AccountId come from the ReportDbTest base.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Report.Bll.BLLManager;
using Report.Bll.FengwuReport;
using Report.Bll.GroupReport;
using Report.Bll.IdeaReport;
using Report.Bll.InvalidClickReport;
using Report.Bll.KeywordReport;
using Report.Bll.PlanReport;
using Report.Bll.RegionReport;
using Report.Bll.ReportDB;
using Report.Bll.SingleQuerywordReport;
using Report.Model;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>虚拟表格的索引查询及由它驱动的分页加载，作用于测试插入的行。</summary>
    public class GridQueryTests : ReportDbTest
    {
        /// <summary>
        /// Three consecutive days; most filters cover D1 to D2, so rows on D3 are the ones that
        /// must be filtered out.
        /// </summary>
        private static readonly DateTime D1 = new DateTime(2024, 3, 1), D2 = D1.AddDays(1), D3 = D1.AddDays(2);
        /// <summary>
        /// The index commands are asked for just this id column, which ReadIds reads back as long
        /// values.
        /// </summary>
        private static readonly SqlColumn Id = new SqlColumn { ColumnName = "id" };

        private static List<long> ReadIds(DbCommand aCommand)
        {
            var ids = new List<long>();
            using (var r = aCommand.ExecuteReader())
                while (r.Read()) ids.Add(Convert.ToInt64(r["id"]));
            return ids;
        }

        private BaseReportFileFilter Filter(bool aSingleDay)
        {
            // Every filter covers D1 to D2 for the test account; aSingleDay picks per-day rows or
            // rows summed over the range.
            return new BaseReportFileFilter { AccountId = AccountId, AccountName = "acc", StartDate = D1, EndDate = D2, IsSingleDay = aSingleDay };
        }

        [Fact]
        public void AccountGrid_IndexFiltersByDateAndDeviceAndSorts_PageLoadsInIndexOrder()
        {
            var rows = new List<MAccountRpt>
            {
                new MAccountRpt { RDate = D1, RType = DeviceType.PC, RCost = 5, RClick = 1, RImpression = 10 },
                new MAccountRpt { RDate = D2, RType = DeviceType.PC, RCost = 9, RClick = 3, RImpression = 30 },
                new MAccountRpt { RDate = D2, RType = DeviceType.Mobile, RCost = 50 },
                new MAccountRpt { RDate = D3, RType = DeviceType.PC, RCost = 70 },
            };
            Assert.Equal(4, BAccountRpt.Insert(Key, rows));
            var wheres = new List<SqlWhere>
            {
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.DataRange, D1, D2),
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.DeviceType, DeviceType.PC),
            };
            var byCostDesc = new List<SqlSort> { new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName = MAccountRpt.TableName } };

            // Of the four rows only the D1 and D2 PC rows pass both conditions, and sorting by
            // cost descending yields the cost-9 row's id, then the cost-5 row's id.
            var ids = ReadIds(BAccountRpt.GridSelectIndexCommand(Key, Filter(true), wheres, byCostDesc, Id));
            Assert.Equal(2, ids.Count);
            var page = BAccountRpt.GridLoadData(Key, ids, Filter(true), null).Cast<VAccountRpt>().ToList();
            Assert.Equal(new[] { 9.0, 5.0 }, page.Select(v => v.RCost));
            // In single-day mode the range label is that row's own date, and VReportCtr is clicks
            // over impressions in percent: 3 / 30 = 10%, shown as "10".
            Assert.Equal(D2.ToShortDateString(), page[0].VDataRange);
            Assert.Equal("acc", page[0].VAccountName);
            Assert.Equal("10", page[0].VReportCtr);

            var ascending = new List<SqlSort> { new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Ascending } };
            // Sorting the other way must return exactly the same ids in reverse.
            Assert.Equal(ids.AsEnumerable().Reverse(), ReadIds(BAccountRpt.GridSelectIndexCommand(Key, Filter(true), wheres, ascending, Id)));

            // 分页保持所请求 id 的顺序
            var reversed = BAccountRpt.GridLoadData(Key, new List<long> { ids[1], ids[0] }, Filter(true), null).Cast<VAccountRpt>().ToList();
            Assert.Equal(new[] { 5.0, 9.0 }, reversed.Select(v => v.RCost));
        }

        [Fact]
        public void SummedGrid_OneRowPerPlanWithTheRangesSums_InTheGridAndTheExport()
        {
            BPlan.Insert(Key, new List<MPlan>
            {
                new MPlan { PlanName = "p1", RDate = D1, RType = DeviceType.PC, RCost = 1, RClick = 1, RImpression = 10 },
                new MPlan { PlanName = "p1", RDate = D2, RType = DeviceType.PC, RCost = 2, RClick = 2, RImpression = 20 },
                new MPlan { PlanName = "p1", RDate = D2, RType = DeviceType.Mobile, RCost = 4, RClick = 1, RImpression = 10 },
                new MPlan { PlanName = "p2", RDate = D1, RType = DeviceType.PC, RCost = 10, RClick = 5, RImpression = 50 },
                new MPlan { PlanName = "p2", RDate = D3, RType = DeviceType.PC, RCost = 100 },
            });
            // 汇总（IsSingleDay 为 false）：索引中每个计划一个 id，按汇总后的消费排序
            var wheres = BLLFactory.Plan.FilterWheres(D1, D2, DeviceType.All, null);
            var byCost = new List<SqlSort> { new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending } };
            // Within D1 to D2 and all devices p1 sums 1 + 2 + 4 = 7 cost, 4 clicks and 40
            // impressions, while p2 keeps only its D1 row (10) because its D3 row lies outside, so
            // p2 sorts first.
            var ids = ReadIds(BPlan.GridSelectIndexCommand(Key, Filter(false), wheres, byCost, Id));
            Assert.Equal(2, ids.Count);
            var page = BPlan.GridLoadData(Key, ids, Filter(false), null).Cast<VPlan>().ToList();
            Assert.Equal(new[] { "p2", "p1" }, page.Select(v => v.PlanName));
            Assert.Equal(new[] { 10.0, 7.0 }, page.Select(v => v.RCost));
            Assert.Equal(40, page[1].RImpression);
            // The summed row's CTR comes from the sums, 4 / 40 = 10%, and its range label joins
            // both end dates with "~".
            Assert.Equal("10", page[1].VReportCtr);
            Assert.Equal(DeviceType.All, page[1].RType); // 两种设备相加
            Assert.Equal(D1.ToShortDateString() + "~" + D2.ToShortDateString(), page[1].VDataRange);

            var exported = new List<double>();
            // The export command, given the same ids, must read the summed MPlan rows back in the
            // index order.
            BPlan.GetDataReader(BLLFactory.Plan.GetSelectSingleCommand(BLLFactory.DBManager.DbCon.GetConn(Key), Filter(false), ids, null, null, null),
                r => { while (r.Read()) { var m = new MPlan(); BPlan.ReaderToModel(r, m); exported.Add(m.RCost); } });
            Assert.Equal(new[] { 10.0, 7.0 }, exported);
        }

        [Fact]
        public void Wheres_JoinLeftToRight_TodayOrRangeThenDevice()
        {
            var today = DateTime.Today;
            BAccountRpt.Insert(Key, new List<MAccountRpt>
            {
                new MAccountRpt { RDate = today, RType = DeviceType.PC, RCost = 1 },
                new MAccountRpt { RDate = today, RType = DeviceType.Mobile, RCost = 2 },
                new MAccountRpt { RDate = D1, RType = DeviceType.PC, RCost = 3 },
                new MAccountRpt { RDate = D1, RType = DeviceType.Mobile, RCost = 4 },
            });
            // CenterAccountHelper 的“结束日期为今天”：(RDate = today OR RDate BETWEEN ...) AND RType = PC
            var wheres = new List<SqlWhere>
            {
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.Or, MAccountRpt.DataRange, today),
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.DataRange, D1, today.AddDays(-1)),
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.DeviceType, DeviceType.PC),
            };
            // The results come back in ascending cost: today's PC row (1), then the D1 PC row (3);
            // both Mobile rows fail the final device condition.
            var list = BAccountRpt.GetList(Key, wheres, new List<SqlSort> { new SqlSort { ColumnName = "RCost" } });
            Assert.Equal(new[] { 1.0, 3.0 }, list.Select(m => m.RCost));

            // CenterKeywordHelper 的“结束日期为今天”：NOT (RDate = today) AND RDate BETWEEN ...
            wheres = new List<SqlWhere>
            {
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.AndNot, MAccountRpt.DataRange, today),
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.None, MAccountRpt.DataRange, D1, today),
            };
            // The negated equality removes today's rows, leaving the two D1 rows of both devices.
            Assert.Equal(new[] { 3.0, 4.0 }, BAccountRpt.GetList(Key, wheres, new List<SqlSort> { new SqlSort { ColumnName = "RCost" } }).Select(m => m.RCost));
        }

        [Fact]
        public void UnknownWhereColumn_IsRefused()
        {
            // A column name outside the table's known columns must make GetList throw
            // ArgumentException.
            var wheres = new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, "RDate`; DROP TABLE x; --", 1) };
            Assert.Throws<ArgumentException>(() => BAccountRpt.GetList(Key, wheres));
        }

        /// <summary>
        /// Generic round trip for one grid: TB is the table class, TM its stored row type and TV
        /// the type GridLoadData must produce. Every writable string property of the PC row gets
        /// its own name plus "-x", and a second Mobile row must be excluded by the PC filter.
        /// Comparing TM's properties on the loaded row only works if that row is itself a TM.
        /// </summary>
        private void CheckGrid<TB, TM, TV>(ReportTable aTable) where TB : ReportDB<TB, TM>, new() where TM : ReportRow, new()
        {
            var pc = new TM { RDate = D1, RType = DeviceType.PC, RCost = 7, RClick = 2, RImpression = 4 };
            foreach (var p in typeof(TM).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                p.SetValue(pc, p.Name + "-x");
            Assert.Equal(2, ReportDB<TB, TM>.Insert(Key, new List<TM> { pc, new TM { RDate = D1, RType = DeviceType.Mobile, RCost = 8 } }));

            var wheres = aTable.FilterWheres(D1, D2, DeviceType.PC, null);
            var ids = ReadIds(ReportDB<TB, TM>.GridSelectIndexCommand(Key, Filter(true), wheres, null, Id));
            // Single checks that the index found exactly one row, and IsType that GridLoadData
            // built a TV.
            var row = Assert.IsType<TV>(Assert.Single(ReportDB<TB, TM>.GridLoadData(Key, ids, Filter(true), null)));
            foreach (var p in typeof(TM).GetProperties().Where(p => p.CanWrite))
                Assert.Equal(p.GetValue(pc), p.GetValue(row));
            Assert.Equal("acc", typeof(TV).GetProperty("VAccountName").GetValue(row));
        }

        [Fact]
        public void EveryGrid_StoresAllItsColumnsAndLoadsItsRowType()
        {
            // Eleven table, row and view triples, each with the BLLFactory table whose
            // FilterWheres builds its filter.
            CheckGrid<BAccountRpt, MAccountRpt, VAccountRpt>(BLLFactory.AccountRpt);
            CheckGrid<BPlan, MPlan, VPlan>(BLLFactory.Plan);
            CheckGrid<BGroup, MGroup, VGroup>(BLLFactory.Group);
            CheckGrid<BIdeaRpt, MIdeaRpt, VCreative>(BLLFactory.IdeaRpt);
            CheckGrid<BKeyword, MKeyword, VKeyword>(BLLFactory.Keyword);
            CheckGrid<BSublink, MSublinkRpt, VSublinkRpt>(BLLFactory.SublinkRpt);
            CheckGrid<BFengwuRpt, MFengwuRpt, VFengwuRpt>(BLLFactory.FengwuRpt);
            CheckGrid<BSingleQueryword, MSingleQueryword, VQueryword>(BLLFactory.SingleQueryword);
            CheckGrid<BInvalidClick, MInvalidClick, VInvalidateClick>(BLLFactory.InvalidClick);
            CheckGrid<BAccountRegion, MAccountRegion, VRegion>(BLLFactory.AccountRegion);
            CheckGrid<BCityReport, MCityReport, VCity>(BLLFactory.CityReport);
        }

        [Fact]
        public void ExportCommands_SingleReadsTheIds_AllSumsTheFilterRange()
        {
            BAccountRpt.Insert(Key, new List<MAccountRpt>
            {
                new MAccountRpt { RDate = D1, RType = DeviceType.PC, RCost = 1 },
                new MAccountRpt { RDate = D2, RType = DeviceType.Mobile, RCost = 2 },
                new MAccountRpt { RDate = D3, RType = DeviceType.PC, RCost = 3 },
            });
            var conn = BLLFactory.DBManager.DbCon.GetConn(Key);
            var all = new List<double>();
            // Over D1 to D3 with all devices the all-rows export sums everything into one row: 1 +
            // 2 + 3 = 6.
            BAccountRpt.GetDataReader(BLLFactory.AccountRpt.GetSelectAllCommand(conn, D1, D3, DeviceType.All, null, null, null),
                r => { while (r.Read()) { var m = new MAccountRpt(); BAccountRpt.ReaderToModel(r, m); all.Add(m.RCost); } });
            Assert.Equal(new[] { 6.0 }, all); // 账户导出的汇总：整个时间段一行
            // GetDataReader must leave the shared connection Closed; the same conn is used again
            // for the single-row export below.
            Assert.Equal(System.Data.ConnectionState.Closed, conn.State);

            // Two of the three rows are PC across the whole range D1 to D3.
            var pcIds = BAccountRpt.GetList(Key, BLLFactory.AccountRpt.FilterWheres(D1, D3, DeviceType.PC, null)).Count;
            Assert.Equal(2, pcIds);
            // With null filter and wheres the index covers all three rows, ordered by cost
            // descending: 3, 2, 1.
            var ids = ReadIds(BAccountRpt.GridSelectIndexCommand(Key, null, null, new List<SqlSort> { new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending } }, Id));
            var single = new List<double>();
            // The single-row export reads only the first two ids and keeps their order, giving 3
            // then 2.
            BAccountRpt.GetDataReader(BLLFactory.AccountRpt.GetSelectSingleCommand(conn, D1, D3, DeviceType.All, ids.Take(2).ToList(), null, null, null),
                r => { while (r.Read()) single.Add(Convert.ToDouble(r["RCost"])); });
            Assert.Equal(new[] { 3.0, 2.0 }, single);
        }

    }
}
