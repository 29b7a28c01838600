/*
 * Exercises the editor's local database layer on a throwaway database created by EditorDb. It
 * covers schema creation and a second run, the one-row-per-day log, the edit, restore and delete
 * status rules, the SQL where builders, repeat checks on converted models, and CSV export. NewPlan
 * builds a plan with defaults, a chosen OperateStatus, and a backup taken from its current values,
 * which is the state Restore later returns to.
 */
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.EditorReport;
using Editor.BLL.Factory;
using Editor.BLL.UpdateDB;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Xunit;

namespace Client.Tests.EditorBll
{
    public class EditorDataTests
    {
        /// <summary>
        /// Fingerprints the schema as the column count plus a sum of CRC32 over "table.column
        /// type". Any column that is added, dropped or retyped in the current database changes the
        /// string.
        /// </summary>
        private const string ColumnsSql = "SELECT CONCAT(COUNT(*), ':', SUM(CRC32(CONCAT(TABLE_NAME, '.', COLUMN_NAME, ' ', COLUMN_TYPE)))) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE()";

        [Fact]
        public void ToUpdateDB_CreatesTheTables_AndAgainChangesNothing()
        {
            using (var db = new EditorDb())
            {
                // On an empty database ToUpdateDB creates the tables. In the LIKE pattern, the C#
                // "JW\\_%" becomes JW\_% in SQL, so the underscore matches literally and 18 JW_
                // tables are expected.
                Assert.True(UpdateDBHelper.ToUpdateDB(db.Key));
                Assert.Equal(18L, System.Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME LIKE 'JW\\_%'")));
                string before = (string)db.Scalar(ColumnsSql);
                // A row is added before the second run so that the run can be shown to keep
                // existing data.
                BPlan.Add(db.Key, new[] { NewPlan(db, "p", EOperateStatus.None) });

                Assert.True(UpdateDBHelper.ToUpdateDB(db.Key));
                Assert.Equal(before, (string)db.Scalar(ColumnsSql));
                Assert.Single(BPlan.GetList(db.Key, new List<SqlWhere>()));
            }
        }

        [Fact]
        public void LogRpt_OneRowPerDay()
        {
            using (var db = new EditorDb())
            {
                // The time is 15:30. The second SetStatus uses 01:00 of the same date, so both
                // calls map to one daily row.
                var today = new System.DateTime(2024, 5, 6, 15, 30, 0);
                Assert.Null(BLogRpt.GetByIndex(DalFactory.DBManager.DBConn.GetConn(db.Key), today, new SqlColumn[] { }));
                BLogRpt.SetStatus(DalFactory.DBManager.DBConn.GetConn(db.Key), today, 0);
                BLogRpt.SetStatus(DalFactory.DBManager.DBConn.GetConn(db.Key), today.Date.AddHours(1), 1);
                // The later call overwrote the status with 1 instead of adding a row; the count of
                // 1 below confirms this.
                Assert.Equal(1, BLogRpt.GetByIndex(DalFactory.DBManager.DBConn.GetConn(db.Key), today, new SqlColumn[] { }).Status);
                // The next day has no row, and null columns are accepted as well as an empty
                // array.
                Assert.Null(BLogRpt.GetByIndex(DalFactory.DBManager.DBConn.GetConn(db.Key), today.AddDays(1), null));
                Assert.Equal(1L, System.Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM JW_LogRpt")));
            }
        }

        [Fact]
        public void Edit_MarksTheRow_AndRestoreBringsBackTheBackup()
        {
            using (var db = new EditorDb())
            {
                MPlan online = NewPlan(db, "品牌推广", EOperateStatus.None);
                MPlan added = NewPlan(db, "新计划", EOperateStatus.Add);
                BPlan.Add(db.Key, new[] { online, added });

                // Edit returns 2 because both rows changed. Only the row that was already online
                // switches to Update, and the pending Add stays Add.
                Assert.Equal(2, BPlan.Edit(db.Key, new List<long> { online.UUID, added.UUID }, "Name", "改名"));
                MPlan edited = BPlan.GetByIndex(db.Key, online.UUID);
                Assert.Equal("改名", edited.Name);
                Assert.Equal(EOperateStatus.Update, edited.OperateStatus);
                Assert.Equal(EOperateStatus.Add, BPlan.GetByIndex(db.Key, added.UUID).OperateStatus);
                // UUID cannot be set through Edit; trying throws ArgumentException.
                Assert.Throws<System.ArgumentException>(() => BPlan.Edit(db.Key, new List<long> { online.UUID }, "UUID", 1));

                // Restore counts 1. It reverts the Update row to its backup (name, budget 300,
                // status None), and the Add row keeps "改名".
                Assert.Equal(1, BPlan.Restore(db.Key, new List<long> { online.UUID, added.UUID }));
                MPlan restored = BPlan.GetByIndex(db.Key, online.UUID);
                Assert.Equal("品牌推广", restored.Name);
                Assert.Equal(300d, restored.Budget);
                Assert.Equal(EOperateStatus.None, restored.OperateStatus);
                Assert.Equal("改名", BPlan.GetByIndex(db.Key, added.UUID).Name);

                // 删除：从未上传的行直接删掉，在线的行等待上传
                BPlan.Delete(db.Key, new List<long> { online.UUID, added.UUID });
                Assert.Null(BPlan.GetByIndex(db.Key, added.UUID));
                Assert.Equal(EOperateStatus.Delete, BPlan.GetByIndex(db.Key, online.UUID).OperateStatus);
            }
        }

        /// <summary>
        /// The four plans have distinct names and statuses, so the sorted set of returned names
        /// shows exactly which rows each where list matched.
        /// </summary>
        [Fact]
        public void WhereBuilders_FilterAsTheCallersMeanThem()
        {
            using (var db = new EditorDb())
            {
                var plan = DalFactory.EditorDB.Plan;
                BPlan.Add(db.Key, new[]
                {
                    NewPlan(db, "a'b", EOperateStatus.None), NewPlan(db, "", EOperateStatus.Update),
                    NewPlan(db, "品牌_1", EOperateStatus.Add), NewPlan(db, "品牌X1", EOperateStatus.Delete),
                });
                // Runs a where list and returns the matching plan names in sorted order.
                System.Func<List<SqlWhere>, string[]> names = w => BPlan.GetList(db.Key, w).Select(p => p.Name).OrderBy(n => n).ToArray();

                // DefaultRegion / EditorShowRank：在线的计划（无本地改动，或只有修改）
                Assert.Equal(new[] { "", "a'b" }, names(new List<SqlWhere> { plan.GetWhereContain(ESqlConnectionSign.AND, plan.GetLevel.Name, new List<long> { 0, 2 }) }));
                // FilterManager：“有名称” OR “有改动” 的一组条件
                var group = new SqlWhere { Search = ESqlSearchSign.AND, Connection = ESqlConnectionSign.AND, Wheres = new List<SqlWhere>
                {
                    plan.GetWhereNotEqual(ESqlConnectionSign.AND, plan.GetName.Name, ""),
                    plan.GetWhereNotEqual(ESqlConnectionSign.OR, plan.GetLevel.Name, 0),
                } };
                // Name not empty OR Level not 0 matches all four plans: "" is Update, and the
                // others have names. Budget <> -1 holds for every plan because each budget is 300.
                Assert.Equal(4, names(new List<SqlWhere> { group, plan.GetWhereNotEqual(ESqlConnectionSign.AND, "Budget", -1) }).Length);
                // 文本“不包含”会转义 LIKE 通配符；IN 的带引号字面值照 FilterManager 的写法
                Assert.Equal(new[] { "", "a'b", "品牌X1" }, names(new List<SqlWhere> { plan.GetWhereNotContain(ESqlConnectionSign.AND, "Name", "_") }));
                // The value is inserted as written; 'a''b' is the SQL literal for a'b.
                Assert.Equal(new[] { "a'b" }, names(new List<SqlWhere> { new SqlWhere { TableName = JW_Plan.TableName, ColumnName = "Name", Search = ESqlSearchSign.IN, Value = "'a''b'" } }));
                // 用 [方括号] 写的自定义 SQL；空的 IN 列表什么都不匹配
                Assert.Equal(new[] { "品牌X1" }, names(new List<SqlWhere> { plan.GetWhereCustom(ESqlConnectionSign.AND, "[JW_Plan].[OperateStatus] = 3") }));
                Assert.Empty(names(new List<SqlWhere> { plan.GetWhereContain(ESqlConnectionSign.AND, "UUID", new List<long>()) }));
            }
        }

        [Fact]
        public void UpdateRepeat_MarksTextsUsedTwice_ConvertAndGroupList()
        {
            // The two titles "课程" and " 课程 " differ only by spaces, and the entries must be marked
            // Repeat.
            MWindows w = BWindows.ConvertToDBModel(new List<Pro.QH360API.Model.Request.FengWuRequest.WindowsType>
            {
                new Pro.QH360API.Model.Request.FengWuRequest.WindowsType { title = "课程", desc = "d", url = "http://a.cn" },
                new Pro.QH360API.Model.Request.FengWuRequest.WindowsType { title = " 课程 ", desc = "e", url = "http://a.cn" },
            });
            BWindows.UpdateRepeat(w);
            Assert.Equal(ERepeatStatus.Repeat, w.RepeatStatus);
            // Giving the second title a different text clears the repeat.
            w.Title2 = "师资";
            BWindows.UpdateRepeat(w);
            Assert.Equal(ERepeatStatus.NoRepeat, w.RepeatStatus);

            MShortGuides g = BShortGuides.ConvertToDBModel(new List<Pro.QH360API.Model.Request.FengWuRequest.ShortGuidesType>
            {
                new Pro.QH360API.Model.Request.FengWuRequest.ShortGuidesType { title = "A", links = new List<Pro.QH360API.Model.Request.FengWuRequest.LinksType> { new Pro.QH360API.Model.Request.FengWuRequest.LinksType { text = "x", url = "http://a.cn/1" } } },
                new Pro.QH360API.Model.Request.FengWuRequest.ShortGuidesType { title = "B", links = new List<Pro.QH360API.Model.Request.FengWuRequest.LinksType> { new Pro.QH360API.Model.Request.FengWuRequest.LinksType { text = "x", url = "http://a.cn/2" } } },
            });
            // Text21 holds "x", the link text that appears under both titles.
            Assert.Equal("x", g.Text21);
            BShortGuides.UpdateRepeat(g);
            Assert.Equal(ERepeatStatus.NoRepeat, g.RepeatStatus); // 同一链接文字出现在两个标题下是允许的

            using (var db = new EditorDb())
            {
                var ideas = Enumerable.Range(0, 3).Select(i => { var m = new MIdea { Title = "t" + i, GroupUUID = i < 2 ? 7 : 8 }; BIdea.SetAddDefault(db.Key, m); return m; }).ToList();
                BIdea.Add(db.Key, ideas);
                // Three ideas in groups 7, 7 and 8 give the distinct set {7, 8}. The list is
                // sorted because the order is not asserted.
                Assert.Equal(new List<long> { 7, 8 }, BIdea.GetGroupIDList(db.Key, ideas.Select(i => i.UUID).ToList()).OrderBy(x => x).ToList());
            }
        }

        [Fact]
        public void ExportCsv_WritesTheRowsWithTheirPlanAndGroup()
        {
            using (var db = new EditorDb())
            {
                MPlan plan = NewPlan(db, "品牌", EOperateStatus.None);
                BPlan.Add(db.Key, new[] { plan });
                var group = new MGroup { Name = "词组", PlanUUID = plan.UUID };
                BGroup.SetAddDefault(db.Key, group);
                BGroup.Add(db.Key, new[] { group });
                // The first word contains a comma and quotes to exercise CSV quoting. The third
                // word is deleted before export.
                var words = new[] { "a,b \"c\"", "普通", "已删" }.Select(w => { var k = new MKeyword { Word = w, Price = 1.5, PlanUUID = plan.UUID, GroupUUID = group.UUID }; BKeyword.SetAddDefault(db.Key, k); return k; }).ToList();
                BKeyword.Add(db.Key, words);
                BKeyword.Delete(db.Key, new List<long> { words[2].UUID });
                string file = System.IO.Path.GetTempFileName();
                try
                {
                    var data = new Editor.BLL.ImportExport.Export.ExportSelectModel { FilePath = file };
                    Assert.True(new Editor.BLL.ImportExport.Export.KeywordExportCsv(null, db.Key, null, data).ToKeywordExport());
                    string[] lines = System.IO.File.ReadAllLines(file);
                    // Three lines: the header and two keywords. The deleted word is left out.
                    Assert.Equal(3, lines.Length);
                    Assert.StartsWith("计划名称,单元名称,", lines[0]);
                    Assert.Contains("关键词", lines[0]);
                    Assert.StartsWith("品牌,词组,", lines[1]);
                    // The field is wrapped in double quotes, and each quote inside it is doubled.
                    Assert.Contains("\"a,b \"\"c\"\"\"", lines[1]);

                    // A UUID list limits the export to that word, giving the header plus one row;
                    // the same file is overwritten.
                    Assert.True(new Editor.BLL.ImportExport.Export.KeywordExportCsv(null, db.Key, new List<long> { words[1].UUID }, data).ToKeywordExport());
                    Assert.Equal(2, System.IO.File.ReadAllLines(file).Length);

                    // The account export overwrites the same file, and the text must contain the
                    // [Plan] and [MobileShortSublinks] section names and the kept word.
                    Assert.True(new Editor.BLL.ImportExport.Export.AccountExport(null, db.Key, data).ToAccountExport());
                    string all = System.IO.File.ReadAllText(file);
                    Assert.Contains("[Plan]", all);
                    Assert.Contains("[MobileShortSublinks]", all);
                    Assert.Contains("普通", all);
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// The order matters here. Defaults are set first, then the status is overridden, then
        /// UpdateBak captures these values, and Restore later returns to that backup.
        /// </summary>
        private static MPlan NewPlan(EditorDb db, string aName, EOperateStatus aStatus)
        {
            var p = new MPlan { Name = aName, Budget = 300, StartDate = new System.DateTime(2024, 1, 1) };
            BPlan.SetAddDefault(db.Key, p);
            p.OperateStatus = aStatus;
            BPlan.UpdateBak(p);
            return p;
        }
    }
}
