/*
 * Tests the data behind the editor's plan and group tree, built by TreeViewData.Load from an
 * account database that Fill prepares. Fill adds a live plan with a live, a paused and a locally
 * deleted group plus one keyword, and a paused plan with one live group. The tests check the
 * tree's shape, titles and parent links, and how each TreeViewSearchTask filter (keyword
 * existence, pause state, text) removes groups and then plans.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>编辑器树的数据（NavigateTreeHelper/TreeViewHelper 通过 TreeViewData 加载），取自账户库。</summary>
    public class TreeDataTests
    {
        private static void Fill(EditorDb db)
        {
            // Plan 2 is paused so its title can be checked, group 12 carries OperateStatus Delete
            // and must never appear, and only group 10 gets a keyword, which is what the existence
            // filter tests.
            BPlan.Add(db.Key, new[] { new MPlan { UUID = 1, ID = 11, Name = "品牌" }, new MPlan { UUID = 2, Name = "活动", Pause = EPause.Pause } });
            BGroup.Add(db.Key, new[]
            {
                new MGroup { UUID = 10, PlanUUID = 1, Name = "品牌词" },
                new MGroup { UUID = 11, PlanUUID = 1, Name = "竞品", Pause = EPause.Pause },
                new MGroup { UUID = 12, PlanUUID = 1, Name = "已删", OperateStatus = EOperateStatus.Delete },
                new MGroup { UUID = 20, PlanUUID = 2, Name = "节日" },
            });
            BKeyword.Add(db.Key, new[] { new MKeyword { UUID = 100, PlanUUID = 1, GroupUUID = 10, Word = "示例" } });
        }

        [Fact]
        public void Load_ShowsPlansWithTheirGroups_WithoutLocallyDeletedRows()
        {
            using (var db = new EditorDb())
            {
                Fill(db);
                TreeViewNode root = TreeViewData.Load(new TreeViewSearchTask { Key = db.Key });
                Assert.Equal(EDataType.Account, root.ItemType);
                // Plans come back as 1 then 2 and plan 1's groups as 10 then 11; group 12 is left
                // out because it is marked deleted locally.
                Assert.Equal(new[] { "品牌", "活动" }, root.Children.Select(p => p.Name));
                Assert.Equal(new[] { "品牌词", "竞品" }, root.Children[0].Children.Select(g => g.Name));
                Assert.Equal("活动 (暂停)", root.Children[1].Title);
                // A group's Parent is the same node object that lists it among its children.
                Assert.Same(root.Children[0], root.Children[0].Children[0].Parent);
            }
        }

        [Fact]
        public void Search_FiltersGroups_AndDropsPlansLeftEmpty()
        {
            using (var db = new EditorDb())
            {
                Fill(db);
                var noKeywords = new TreeViewSearchTask { Key = db.Key };
                noKeywords.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist { Type = EDataType.Keyword, ExistStatus = (int)TreeViewSearchExist.ExistType.NoExist };
                // The groups without any keyword are 11 and 20; group 10 has one and group 12 is
                // deleted, so neither appears.
                Assert.Equal(new long[] { 11, 20 }, TreeViewData.Load(noKeywords).All().Where(n => n.ItemType == EDataType.Group).Select(n => n.Index));

                var paused = new TreeViewSearchTask { Key = db.Key };
                paused.Search[TreeViewSearchType.Pause] = EPause.Pause;
                var root = TreeViewData.Load(paused);
                Assert.Equal(new[] { "竞品" }, root.All().Where(n => n.ItemType == EDataType.Group).Select(n => n.Name));
                // Only group 11 is paused; plan 2 is paused itself but its group is not, so that
                // plan is dropped for having no matching group left.
                Assert.Single(root.Children);

                var text = new TreeViewSearchTask { Key = db.Key };
                text.Search[TreeViewSearchType.Text] = "活动";
                // Text matching plan 2's name brings in that plan's group even though the group's
                // own name does not match.
                Assert.Equal(new[] { "节日" }, TreeViewData.Load(text).All().Where(n => n.ItemType == EDataType.Group).Select(n => n.Name));
            }
        }
    }
}
