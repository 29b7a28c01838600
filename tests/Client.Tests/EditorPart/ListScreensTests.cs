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
    /// <summary>The list screens' rows for a tree selection and their shared row commands (delete, paste, restore).</summary>
    public class ListScreensTests
    {
        // plan 1 { group 10 { row 100 }, group 11 { row 110 } }, plan 2 { group 20 { row 200 } }
        private static void Fill(EditorDb db, EDataType type)
        {
            BPlan.Add(db.Key, new[] { new MPlan { UUID = 1, Name = "p1" }, new MPlan { UUID = 2, Name = "p2" } });
            BGroup.Add(db.Key, new[] { new MGroup { UUID = 10, PlanUUID = 1, Name = "g10" }, new MGroup { UUID = 11, PlanUUID = 1, Name = "g11" }, new MGroup { UUID = 20, PlanUUID = 2, Name = "g20" } });
            if (type == EDataType.Plan || type == EDataType.Group) return;
            var t = CenterRowsQuery.RowType(type);
            var rows = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(t));
            foreach (long g in new long[] { 10, 11, 20 })
            {
                var r = (JW_Base)System.Activator.CreateInstance(t);
                r.UUID = g * 10;
                t.GetProperty("GroupUUID").SetValue(r, g);
                t.GetProperty("PlanUUID").SetValue(r, g / 10);
                rows.Add(r);
            }
            CenterRowsQuery.Call(type, "Add", db.Key, rows);
        }

        private static List<long> Uuids(EditorDb db, EDataType type, List<long> plans, List<long> groups)
        {
            return CenterRowsQuery.GetRows(db.Key, type, plans, groups, null, null, "UUID").Select(r => r.UUID).ToList();
        }

        [Theory]
        [InlineData(EDataType.Plan, "1", "1,2")]
        [InlineData(EDataType.Group, "10,11", "11")]
        [InlineData(EDataType.Keyword, "100,110", "110")]
        [InlineData(EDataType.Idea, "100,110", "110")]
        [InlineData(EDataType.Sublink, "100,110", "110")]
        [InlineData(EDataType.MobileShortSublinks, "100,110", "110")]
        [InlineData(EDataType.PCShortSublinks, "100,110", "110")]
        [InlineData(EDataType.ShortGuides, "100,110", "110")]
        [InlineData(EDataType.Guides, "100,110", "110")]
        [InlineData(EDataType.Links, "100,110", "110")]
        [InlineData(EDataType.Lists, "100,110", "110")]
        [InlineData(EDataType.Windows, "100,110", "110")]
        public void Rows_OfPlanSelection_AndOfGroupSelection(EDataType type, string ofPlan1, string ofGroup11)
        {
            using (var db = new EditorDb())
            {
                Fill(db, type);
                Assert.Equal(ofPlan1, string.Join(",", Uuids(db, type, new List<long> { 1 }, null)));
                Assert.Equal(ofGroup11, string.Join(",", Uuids(db, type, type == EDataType.Plan ? null : new List<long> { 1 }, type == EDataType.Plan ? null : new List<long> { 11 })));
            }
        }

        [Fact]
        public void QuickSearch_Sort_AndPage()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Group);
                var rows = CenterRowsQuery.GetRows(db.Key, EDataType.Group, null, null, "g1", null, "Name", true);
                Assert.Equal("g11,g10", string.Join(",", rows.Cast<MGroup>().Select(g => g.Name)));
                Assert.Equal(11L, CenterRowsQuery.GetPage(rows, 0, 1).Single().UUID);
                // the search box's lines (and the quick search text) are each one value
                Assert.Equal("g10,g20", string.Join(",", CenterRowsQuery.GetRows(db.Key, EDataType.Group, null, null, "g20\ng10\r\n", null, "Name").Cast<MGroup>().Select(g => g.Name)));
            }
        }

        [Fact]
        public void Delete_DropsLocalRows_AndMarksUploadedOnes()
        {
            using (var db = new EditorDb())
            {
                BKeyword.Add(db.Key, new[] { new MKeyword { UUID = 1, ID = 5, Word = "a" }, new MKeyword { UUID = 2, Word = "b", OperateStatus = EOperateStatus.Add } });
                Assert.Equal(2, DeleteCommand.Delete(db.Key, EDataType.Keyword, new List<long> { 1, 2 }));
                Assert.Equal(EOperateStatus.Delete, BKeyword.GetList(db.Key, new List<Editor.Domain.SQL.Model.SqlWhere>()).Single().OperateStatus);
            }
        }

        [Fact]
        public void Restore_PutsBackTheBackup_AndClearsTheChange()
        {
            using (var db = new EditorDb())
            {
                var k = new MKeyword { UUID = 1, ID = 5, Word = "old" };
                BKeyword.UpdateBak(k);
                BKeyword.Add(db.Key, new[] { k });
                BKeyword.Edit(db.Key, new List<long> { 1 }, "Word", "new");
                Assert.Equal(1, DeleteCommand.Restore(db.Key, EDataType.Keyword, new List<long> { 1 }));
                var back = BKeyword.GetByIndex(db.Key, 1);
                Assert.Equal("old", back.Word);
                Assert.Equal(EOperateStatus.None, back.OperateStatus);
            }
        }

        [Fact]
        public void DeleteReAdd_OfAPlan_CopiesItsGroupsAndTheirRows()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Keyword);
                var plan = DeleteCommand.DeleteReAdd(db.Key, EDataType.Plan, new List<long> { 1 }).Single();
                var groups = Uuids(db, EDataType.Group, new List<long> { plan }, null);
                Assert.Equal(2, groups.Count);
                var words = CenterRowsQuery.GetRows(db.Key, EDataType.Keyword, null, groups, null, null).Cast<MKeyword>().ToList();
                Assert.Equal(2, words.Count);
                Assert.All(words, k => Assert.Equal(plan, k.PlanUUID));
                Assert.All(words, k => Assert.Equal(EOperateStatus.Add, k.OperateStatus));
            }
        }

        [Fact]
        public void CutPaste_AddsNewRowsInTheTargetGroup_AndDeletesTheOriginals()
        {
            using (var db = new EditorDb())
            {
                Fill(db, EDataType.Idea);
                Assert.Equal(1, CopyCutPasteHelper.Cut(db.Key, EDataType.Idea, new List<long> { 100 }));
                var added = CopyCutPasteHelper.Paste(db.Key, EDataType.Idea, new List<long> { 20 });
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
