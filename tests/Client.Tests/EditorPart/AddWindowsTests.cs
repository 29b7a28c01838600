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
        private static List<LinksType> L(int n) { return Enumerable.Range(1, n).Select(i => new LinksType { text = "链接" + i, url = "http://a.cn/" + i }).ToList(); }
        private static List<SublinksType> S(int n) { return L(n).Select(l => new SublinksType { text = l.text, url = l.url }).ToList(); }

        /// <summary>校验拒绝空输入、通过已填的输入；模型（按窗口的构建方式）在每个单元下各添加一次，标为 Add。</summary>
        private static void AddUnderTwoGroups<T>(EditorDb aDb, ValidResult aEmpty, ValidResult aFilled, T aModel, bool aFromFengWu = true) where T : JW_Base, new()
        {
            Assert.True(aEmpty.IsError);
            Assert.False(aFilled.IsError, aFilled.Message);
            if (aFromFengWu) BTable<T>.SetAddDefault(aDb.Key, aModel);
            BTable<T>.UpdateRepeat(aModel);
            BTable<T>.UpdateBak(aModel);
            var plan = new MPlan { Name = "计划" };
            BPlan.SetAddDefault(aDb.Key, plan);
            var groups = new[] { new MGroup { Name = "单元1" }, new MGroup { Name = "单元2" } };
            foreach (MGroup g in groups) { BGroup.SetAddDefault(aDb.Key, g); g.PlanUUID = plan.UUID; }
            BPlan.Add(aDb.Key, new[] { plan });
            BGroup.Add(aDb.Key, groups);

            List<long> added = AddCommand.AddToGroups(aDb.Key, groups.Select(g => g.UUID).Concat(new[] { 1L }).ToList(), aModel);

            List<T> rows = BTable<T>.GetList(aDb.Key, added);
            Assert.Equal(2, rows.Count);
            Assert.All(rows, r => Assert.Equal(EOperateStatus.Add, r.OperateStatus));
            Assert.Equal(groups.Select(g => g.UUID).OrderBy(u => u), rows.Select(r => (long)typeof(T).GetProperty("GroupUUID").GetValue(r)).OrderBy(u => u));
            Assert.All(rows, r => Assert.Equal(plan.UUID, (long)typeof(T).GetProperty("PlanUUID").GetValue(r)));
        }

        [Theory]
        [InlineData("Guides"), InlineData("Links"), InlineData("Lists"), InlineData("MobileShortSublinks"), InlineData("ShortGuides"), InlineData("PCShortSublinks"), InlineData("Windows")]
        public void FengWuWindows_ValidateAndAddUnderEachGroup(string aWindow)
        {
            using (var db = new EditorDb())
            {
                var k = db.Key;
                switch (aWindow)
                {
                    case "Guides":
                        var guides = new List<GuidesType> { new GuidesType { title = "课程", links = L(2) } };
                        AddUnderTwoGroups(db, GuidesValidate.Validate(k, new List<GuidesType>()), GuidesValidate.Validate(k, guides), BGuides.ConvertToDBModel(guides)); break;
                    case "Links":
                        AddUnderTwoGroups(db, LinksValidate.Validate(k, new List<LinksType>()), LinksValidate.Validate(k, L(2)), BLinks.ConvertToDBModel(L(2))); break;
                    case "Lists":
                        var lists = new List<ListsType> { new ListsType { title = "课程", desc = "", text = "报名", url = "http://a.cn" } };
                        AddUnderTwoGroups(db, ListsValidate.Validate(k, new List<ListsType>(), false), ListsValidate.Validate(k, lists, false), BLists.ConvertToDBModel(lists)); break;
                    case "MobileShortSublinks":
                        AddUnderTwoGroups(db, MobileShortSublinksValidate.Validate(k, new List<SublinksType>()), MobileShortSublinksValidate.Validate(k, S(2)), BMobileShortSublinks.ConvertToDBModel(S(2))); break;
                    case "ShortGuides":
                        var shortGuides = new List<ShortGuidesType> { new ShortGuidesType { title = "课程", links = L(1) }, new ShortGuidesType { title = "师资", links = L(1) } };
                        AddUnderTwoGroups(db, ShortGuidesValidate.Validate(k, new List<ShortGuidesType>()), ShortGuidesValidate.Validate(k, shortGuides), BShortGuides.ConvertToDBModel(shortGuides)); break;
                    case "PCShortSublinks":
                        AddUnderTwoGroups(db, PCShortSublinksValidate.Validate(k, new List<SublinksType>()), PCShortSublinksValidate.Validate(k, S(2)), BPCShortSublinks.ConvertToDBModel(S(2))); break;
                    case "Windows":
                        var windows = new List<WindowsType> { new WindowsType { title = "课程", desc = "名师授课", image = "http://a.cn/1.png", url = "http://a.cn" } };
                        AddUnderTwoGroups(db, WindowsValidate.Validate(k, new List<WindowsType>()), WindowsValidate.Validate(k, windows), BWindows.ConvertToDBModel(windows)); break;
                }
            }
        }

        [Theory]
        [InlineData("Idea"), InlineData("Phone")]
        public void IdeaAndPhone_ValidateAndAddUnderEachGroup(string aWindow)
        {
            using (var db = new EditorDb())
            {
                var k = db.Key;
                if (aWindow == "Idea")
                {
                    var idea = new MIdea { Title = "专业英语培训课程", Desc1 = "名师小班授课随到随学", VisitUrl = "http://a.cn", ShowUrl = "a.cn" };
                    BIdea.SetAddDefault(k, idea);
                    AddUnderTwoGroups(db, BIdea.ToValid(k, new MIdea(), null, false).FirstOrDefault(), BIdea.ToValid(k, idea, null, false).FirstOrDefault() ?? new ValidResult(), idea, false);
                }
                else
                {
                    var phone = new MPhone { Num = "13800138000" };
                    BPhone.SetAddDefault(k, phone);
                    AddUnderTwoGroups(db, BPhone.ToValid(k, new MPhone(), null, false).FirstOrDefault(), BPhone.ToValid(k, phone, null, false).FirstOrDefault() ?? new ValidResult(), phone, false);
                }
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
                Assert.True(done.Wait(10000));
                Assert.Single(BPhone.GetList(db.Key, added));

                done.Reset();
                db.Scalar("DROP TABLE `JW_Phone`");
                AddCommand.CommandAddEditorData(db.Key, parents, new MPhone { Num = "13800138001" }, l => done.Set());
                Assert.False(done.Wait(3000));
            }
        }
    }
}
