/*
 * Exercises the list screen's row query and its shared row commands against a throwaway editor
 * database. Each test fills the database through Fill, which always adds the same two plans and
 * three groups and, for a row type, one row per group. It then drives CenterRowsQuery,
 * DeleteCommand or CopyCutPasteHelper and reads the outcome back through the same query. The
 * clipboard's Clear and HasData take no database key, so a test that copies clears it afterwards,
 * while a cut is expected to be used up by its paste.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.Center;
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>列表页按树的选择显示的行，以及它们共用的行命令（粘贴）。</summary>
    public class ListScreensTests
    {
        // 计划 1 { 单元 10 { 行 100 }, 单元 11 { 行 110 } }, 计划 2 { 单元 20 { 行 200 } }
        private static void Fill(EditorDb db, EDataType type)
        {
            BPlan.Add(db.Key, new[] { new MPlan { UUID = 1, Name = "p1" }, new MPlan { UUID = 2, Name = "p2" } });
            BGroup.Add(db.Key, new[] { new MGroup { UUID = 10, PlanUUID = 1, Name = "g10" }, new MGroup { UUID = 11, PlanUUID = 1, Name = "g11" }, new MGroup { UUID = 20, PlanUUID = 2, Name = "g20" } });
            if (type == EDataType.Plan || type == EDataType.Group) return;
            // The row class is looked up at run time, so one helper fills keywords, ideas or any
            // row type that has GroupUUID and PlanUUID properties; for a type without them the
            // GetProperty calls below fail.
            var t = CenterRowsQuery.RowType(type);
            var rows = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
            foreach (long g in new long[] { 10, 11, 20 })
            {
                var r = (JW_Base)System.Activator.CreateInstance(t);
                // Row ids follow their group: group 10 gets row 100, 11 gets 110 and 20 gets 200,
                // and integer division of the group id by 10 gives the owning plan (11 / 10 = 1,
                // 20 / 10 = 2).
                r.UUID = g * 10;
                t.GetProperty("GroupUUID").SetValue(r, g);
                t.GetProperty("PlanUUID").SetValue(r, g / 10);
                rows.Add(r);
            }
            // Add is called by name through CenterRowsQuery because the business class differs per
            // row type and the list is only known here as an IList.
            CenterRowsQuery.Call(type, "Add", db.Key, rows);
        }

        private static List<long> Uuids(EditorDb db, EDataType type, List<long> plans, List<long> groups)
        {
            // Passes no search text and sorts by UUID, so the joined id strings in the asserts
            // come out in a fixed order.
            return CenterRowsQuery.GetRows(db.Key, type, plans, groups, null, null, "UUID").Select(r => r.UUID).ToList();
        }

        [Fact]
        public void Rows_OfPlanSelection_AndOfGroupSelection()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Keyword);
                // Plan 1 alone yields the rows of both its groups; adding group 11 to the
                // selection narrows the result to that group's single row.
                Assert.Equal("100,110", string.Join(",", Uuids(db, EDataType.Keyword, new List<long> { 1 }, null)));
                Assert.Equal("110", string.Join(",", Uuids(db, EDataType.Keyword, new List<long> { 1 }, new List<long> { 11 })));
            }
        }

        [Fact]
        public void QuickSearch_Sort_AndPage()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Group);
                // Quick search "g1" matches g10 and g11 but not g20, and sorting by Name
                // descending puts g11 first, so a page of size 1 starting at 0 holds only UUID 11.
                var rows = CenterRowsQuery.GetRows(db.Key, EDataType.Group, null, null, "g1", null, "Name", true);
                Assert.Equal("g11,g10", string.Join(",", rows.Cast<MGroup>().Select(g => g.Name)));
                Assert.Equal(11L, CenterRowsQuery.GetPage(rows, 0, 1).Single().UUID);
                // 搜索框的每一行（以及快速搜索文字）各是一个值
                Assert.Equal("g10,g20", string.Join(",", CenterRowsQuery.GetRows(db.Key, EDataType.Group, null, null, "g20\ng10\r\n", null, "Name").Cast<MGroup>().Select(g => g.Name)));
            }
        }

        [Fact]
        public void DeleteReAdd_OfAPlan_CopiesItsGroupsAndTheirRows()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Keyword);
                // Pausing row 110 before the copy lets the last assert tell whether the re-added
                // rows keep each original's pause state.
                BKeyword.Edit(db.Key, new List<long> { 110 }, "Pause", EPause.Pause);
                // DeleteReAdd returns the UUIDs of the new copies; Single checks that one plan in
                // gives one plan back, and its groups and rows are then found only through that
                // new UUID.
                var plan = DeleteCommand.DeleteReAdd(db.Key, EDataType.Plan, new List<long> { 1 }).Single();
                var groups = Uuids(db, EDataType.Group, new List<long> { plan }, null);
                Assert.Equal(2, groups.Count);
                var words = CenterRowsQuery.GetRows(db.Key, EDataType.Keyword, null, groups, null, null).Cast<MKeyword>().ToList();
                Assert.Equal(2, words.Count);
                Assert.All(words, k => Assert.Equal(plan, k.PlanUUID));
                Assert.All(words, k => Assert.Equal(EOperateStatus.Add, k.OperateStatus));
                // 副本保留原行的暂停状态
                Assert.Equal(1, words.Count(k => k.Pause == EPause.Pause));
            }
        }

        [Fact]
        public void Delete_OfAPastedGroup_RemovesItsNeverUploadedRows()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Keyword);
                CopyCutPasteHelper.Copy(db.Key, EDataType.Group, new List<long> { 10 });
                long group = CopyCutPasteHelper.Paste(db.Key, EDataType.Group, new List<long> { 2 }).Single();
                CopyCutPasteHelper.Clear();
                // Pasting group 10 into plan 2 copied its one row, so before the delete plan 2
                // holds row 200 plus that copy; Delete then reports one deleted group.
                Assert.Equal(2, Uuids(db, EDataType.Keyword, new List<long> { 2 }, null).Count);
                Assert.Equal(1, DeleteCommand.Delete(db.Key, EDataType.Group, new List<long> { group }));
                // 从未上传的单元删去后，其下的副本也不再留下
                Assert.Equal("200", string.Join(",", Uuids(db, EDataType.Keyword, new List<long> { 2 }, null)));
            }
        }

        [Fact]
        public void CutPaste_AddsNewRowsInTheTargetGroup_AndDeletesTheOriginals()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Idea);
                // Cut returns how many rows it took, here the single idea 100 of group 10.
                Assert.Equal(1, CopyCutPasteHelper.Cut(db.Key, EDataType.Idea, new List<long> { 100 }));
                var added = CopyCutPasteHelper.Paste(db.Key, EDataType.Idea, new List<long> { 20 });
                // The pasted idea takes its plan from the target group (group 20 belongs to plan
                // 2), and the original stays in the database marked Delete instead of being
                // removed.
                var copy = BIdea.GetByIndex(db.Key, added.Single());
                Assert.Equal(20L, copy.GroupUUID);
                Assert.Equal(2L, copy.PlanUUID);
                Assert.Equal(EOperateStatus.Add, copy.OperateStatus);
                Assert.Equal(EOperateStatus.Delete, BIdea.GetByIndex(db.Key, 100).OperateStatus);
                Assert.False(CopyCutPasteHelper.HasData(EDataType.Idea));
            }
        }
    }
}
