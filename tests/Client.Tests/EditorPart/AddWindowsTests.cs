/*
 * Tests the add-window save path against a temporary account database from EditorDb. The first
 * test validates list input, builds the model, creates a plan with two groups, and has
 * AddCommand.AddToGroups insert one copy of the model per group. The second test checks that
 * CommandAddEditorData calls back with the new row UUIDs only when the insert succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.Command;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Pro.QH360API.Model.Request.FengWuRequest;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>添加窗口在界面之下的保存过程：窗口的校验、它的模型、AddCommand 在两个单元下的插入。</summary>
    public class AddWindowsTests
    {
        /// <summary>列表窗口：校验拒绝空输入、通过已填的输入；模型（按窗口的构建方式）在每个单元下各添加一次，标为 Add。</summary>
        [Fact]
        public void Lists_ValidateAndAddUnderEachGroup()
        {
            using (var db = new EditorDb())
            {
                var k = db.Key;
                var lists = new List<ListsType> { new ListsType { title = "课程", desc = "", text = "报名", url = "http://a.cn" } };
                // An empty list must fail validation; the filled list must pass, with the
                // validation message shown if it does not.
                Assert.True(ListsValidate.Validate(k, new List<ListsType>(), false).IsError);
                ValidResult filled = ListsValidate.Validate(k, lists, false);
                Assert.False(filled.IsError, filled.Message);
                MLists model = BLists.ConvertToDBModel(lists);
                BLists.SetAddDefault(k, model);
                BLists.UpdateRepeat(model);
                BLists.UpdateBak(model);
                var plan = new MPlan { Name = "计划" };
                BPlan.SetAddDefault(k, plan);
                var groups = new[] { new MGroup { Name = "单元1" }, new MGroup { Name = "单元2" } };
                foreach (MGroup g in groups)
                {
                    BGroup.SetAddDefault(k, g);
                    // Linking each group to the plan is what lets the inserted rows carry
                    // plan.UUID (checked below).
                    g.PlanUUID = plan.UUID;
                }
                BPlan.Add(k, new[] { plan });
                BGroup.Add(k, groups);

                // UUID 1 is not a created group, and the two expected rows show it produces no
                // row.
                List<long> added = AddCommand.AddToGroups(k, groups.Select(g => g.UUID).Concat(new[] { 1L }).ToList(), model);

                List<MLists> rows = BLists.GetList(k, added);
                Assert.Equal(2, rows.Count);
                Assert.All(rows, r => Assert.Equal(EOperateStatus.Add, r.OperateStatus));
                // Both sides are sorted, because the order in which rows are inserted is not part
                // of the check.
                Assert.Equal(groups.Select(g => g.UUID).OrderBy(u => u), rows.Select(r => r.GroupUUID).OrderBy(u => u));
                Assert.All(rows, r => Assert.Equal(plan.UUID, r.PlanUUID));
            }
        }

        /// <summary>各窗口的插入：回调（它关闭窗口）收到新行；插入失败时不执行回调。</summary>
        [Fact]
        public void CommandAddEditorData_CallsBackOnlyWhenTheInsertSucceeds()
        {
            using (var db = new EditorDb())
            {
                var group = new MGroup { Name = "单元" };
                BGroup.SetAddDefault(db.Key, group);
                BGroup.Add(db.Key, new[] { group });
                var parents = new List<long> { group.UUID };
                var done = new System.Threading.ManualResetEventSlim();
                List<long> added = null;
                AddCommand.CommandAddEditorData(db.Key, parents, new MPhone { Num = "13800138000" }, l => { added = l; done.Set(); });
                // The callback runs asynchronously, so the test waits for it before reading the
                // new phone row.
                Assert.True(done.Wait(10000));
                Assert.Single(BPhone.GetList(db.Key, added));

                done.Reset();
                // Dropping the phone table makes the next insert fail.
                db.Scalar("DROP TABLE `JW_Phone`");
                AddCommand.CommandAddEditorData(db.Key, parents, new MPhone { Num = "13800138001" }, l => done.Set());
                // The callback is expected never to run, so this wait must time out.
                Assert.False(done.Wait(3000));
            }
        }
    }
}
