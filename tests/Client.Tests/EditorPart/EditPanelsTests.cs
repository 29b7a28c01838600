/*
 * Tests EditCommand's panel edits on rows of a fresh account database. Rows writes each row as
 * already downloaded: no local change and a current backup. ToRefresh is replaced by a recorder,
 * so each test can see which rows an edit asks the list to refresh. The pattern checked: selected
 * rows take the new value and Update status, others keep theirs with None, and the backup keeps
 * the old value.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.Command;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>编辑面板的写入（EditCommand），作用于新建账户库中的行。</summary>
    public class EditPanelsTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with an empty record.
        /// </summary>
        private readonly List<System.Tuple<DBKey, EDataType, List<long>>> _Refreshed = new List<System.Tuple<DBKey, EDataType, List<long>>>();

        public EditPanelsTests()
        {
            EditCommand.ToRefresh = (k, t, u) => _Refreshed.Add(System.Tuple.Create(k, t, u));
        }

        /// <summary>取这些值的两个已下载行（无本地改动，内容已备份）。</summary>
        private static List<long> Rows<T>(EditorDb aDb, params System.Action<T>[] aSet) where T : JW_Base, new()
        {
            // The values are set after SetAddDefault and before UpdateBak, so the backup holds
            // them. Status is set to None so the row shows no pending change.
            var rows = aSet.Select(set => { var r = new T(); BTable<T>.SetAddDefault(aDb.Key, r); set(r); r.OperateStatus = EOperateStatus.None; BTable<T>.UpdateBak(r); return r; }).ToList();
            BTable<T>.Add(aDb.Key, rows);
            return rows.Select(r => r.UUID).ToList();
        }

        [Theory]
        [InlineData("Idea", "Title", "Title")]
        [InlineData("Phone", "TextBox_Num", "Num")]
        public void Edit_WritesTheFieldOnTheSelectedRows_MarksThemChanged_KeepsTheBackup(string aKind, string aField, string aColumn)
        {
            // The model type is found from the kind, e.g. "Idea" gives MIdea. EditOne is then
            // called through reflection because the generic argument is known only at run time.
            var type = typeof(JW_Base).Assembly.GetType("Editor.Domain.EditorDB.M" + aKind);
            GetType().GetMethod(nameof(EditOne), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).MakeGenericMethod(type).Invoke(this, new object[] { aKind, aField, aColumn });
        }

        private void EditOne<T>(string aKind, string aField, string aColumn) where T : JW_Base, new()
        {
            var p = typeof(T).GetProperty(aColumn);
            using (var db = new EditorDb())
            {
                var uuids = Rows<T>(db, r => p.SetValue(r, "old"), r => p.SetValue(r, "old"));
                // A third row that is not passed to the edit checks that unselected rows stay
                // untouched.
                Rows<T>(db, r => p.SetValue(r, "other"));
                // The edit method is named after the kind, e.g. Phone_Edit. It takes the window's
                // field name, e.g. TextBox_Num, which maps to the Num column.
                typeof(EditCommand).GetMethod(aKind + "_Edit").Invoke(null, new object[] { db.Key, uuids, aField, "new" });
                foreach (T r in BTable<T>.GetList(db.Key, new List<SqlWhere>()))
                {
                    bool chosen = uuids.Contains(r.UUID);
                    Assert.Equal(chosen ? "new" : "other", p.GetValue(r));
                    Assert.Equal(chosen ? EOperateStatus.Update : EOperateStatus.None, r.OperateStatus);
                    // The backup is expected to hold the JSON-quoted value from before the edit.
                    Assert.Contains(chosen ? "\"old\"" : "\"other\"", r.Bak);
                }
                // 只刷新改过的这几行（列表保持选中）
                var refreshed = Assert.Single(_Refreshed);
                Assert.Equal(db.Key, refreshed.Item1);
                Assert.Equal(aKind, refreshed.Item2.ToString());
                Assert.Equal(uuids, refreshed.Item3);
            }
        }

        [Fact]
        public void GroupNegativeWords_ForSeveralGroups_AddAndDeleteOnEachGroupsOwnList()
        {
            using (var db = new EditorDb())
            {
                // Negative words are stored as a JSON array string per group.
                var uuids = Rows<MGroup>(db, g => g.Negative = "[\"免费\",\"a\"]", g => g.Negative = "[\"b\"]");
                var words = new NegativeWordModel { EditType = PlanEditType.Merge_Less, CommonNegativeAdd = new List<string> { "x" }, CommonNegativeDelete = new List<string> { "免费" } };
                EditCommand.Group_Edit(db.Key, uuids, JW_Group.UI_Negative_Common, words);
                // Merge_Less works on each group's own list. ["免费","a"] loses 免费 and gains x,
                // giving ["a","x"]. ["b"] has nothing to remove and becomes ["b","x"].
                Assert.Equal(new[] { "[\"a\",\"x\"]", "[\"b\",\"x\"]" }, uuids.Select(u => BGroup.GetByIndex(db.Key, u).Negative));
                Assert.All(uuids, u => Assert.Equal(EOperateStatus.Update, BGroup.GetByIndex(db.Key, u).OperateStatus));
            }
        }

        [Fact]
        public void ListsDelete5_EmptiesTheFifthEntryOnly()
        {
            using (var db = new EditorDb())
            {
                var uuids = Rows<MLists>(db, l => { l.Title4 = "t4"; l.Title5 = "t5"; l.Url5 = "http://a.cn"; l.ClickTitle5 = "c5"; });
                EditCommand.Lists_Delete5(db.Key, uuids);
                MLists row = BLists.GetByIndex(db.Key, uuids[0]);
                // Only the fifth entry's fields become empty strings; Title4 keeps its value.
                Assert.Equal(new[] { "t4", "", "", "" }, new[] { row.Title4, row.Title5, row.Url5, row.ClickTitle5 });
                Assert.Equal(EOperateStatus.Update, row.OperateStatus);
            }
        }

        [Fact]
        public void PriceButtons_SetEachKeywordsOwnFigure_KeywordsWithoutOneKeepTheirPrice()
        {
            using (var db = new EditorDb())
            {
                // The first two keywords have a PC left-three price (2.5 and 3), and the third has
                // only a lowest price.
                var uuids = Rows<MKeyword>(db, k => { k.Price = 1; k.PCLeftThreePrice = 2.5; }, k => { k.Price = 1; k.PCLeftThreePrice = 3; }, k => { k.Price = 1; k.PCLowestPrice = 0.5; });
                var cols = new[] { new SqlColumn { ColumnName = JW_Keyword.C_ONTHREEPRICEPIONEER, TableName = JW_Keyword.TableName } };
                EditCommand.Keyword_UseLowestPrice(db.Key, uuids, cols);
                var rows = uuids.Select(u => BKeyword.GetByIndex(db.Key, u)).ToList();
                // Using the left-three price column, the first two keywords take 2.5 and 3. The
                // third has no figure for that column, so it keeps its price of 1 and stays None.
                Assert.Equal(new[] { 2.5, 3, 1 }, rows.Select(k => k.Price));
                Assert.Equal(new[] { EOperateStatus.Update, EOperateStatus.Update, EOperateStatus.None }, rows.Select(k => k.OperateStatus));
            }
        }
    }
}
