/*
 * Runs the editor's account download, upload and rank check against the JSON data file that
 * QH360Client reads. Each test instance points the static QH360Client.DataFilePath at a private
 * copy of that file. The constructor clones the first account under a random id, so the
 * per-account database the tests build and drop belongs to that instance alone. Dispose restores
 * the path and deletes the copy. Every test starts from BAccount.InitAccountData and drops the
 * databases it touched in finally; the xUnit collection attribute keeps tests that share the
 * static path from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.Setting;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Pro.QH360API.Common;
using Xunit;

namespace Client.Tests.EditorBll
{
    /// <summary>经平台替身的账户下载、上传和排名检查（每个测试用一份其数据文件的副本）。</summary>
    [Collection("QH360Client.DataFilePath")]
    public class AccountDownloadTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and its
        /// own copy of the data file.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "editorbll_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so that Dispose can put the static path back for whatever runs next.
        /// </summary>
        private readonly string _oldPath = QH360Client.DataFilePath;
        private readonly long _acc;

        public AccountDownloadTests()
        {
            Directory.CreateDirectory(_dir);
            string copy = Path.Combine(_dir, "qh360data.json");
            // 复制第一个账户并给它自己的 id，使它的库只属于本测试
            // （其他账户保持原样，供同时读取替身的其他测试使用）
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qh360data.json")));
            // Random.Next(99999999) yields 0..99999998, so the id lies in 900000000..999999998.
            // The tests treat _acc + 1 as an account that is absent from the data.
            _acc = 900000000L + new Random().Next(99999999);
            // DeepClone is used so that changing the id leaves the original first account
            // untouched; that account stays in the array as well.
            JObject copyOfFirst = (JObject)data["accounts"][0].DeepClone();
            copyOfFirst["id"] = _acc;
            ((JArray)data["accounts"]).Add(copyOfFirst);
            // The written copy holds every original account plus the clone appended at the end.
            File.WriteAllText(copy, data.ToString());
            QH360Client.DataFilePath = copy;
        }

        public void Dispose()
        {
            // The path is put back first, then the folder is removed; Directory.Delete with true
            // also deletes the copied file inside it.
            QH360Client.DataFilePath = _oldPath;
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Downloads the cloned account twice and checks that the tables match the platform item
        /// counts and the mapped fields. It then checks that a changed balance is picked up, what
        /// ResetQuota reports, and that an unknown account leaves no row.
        /// </summary>
        [Fact]
        public void InitAccountData_FillsTheTablesOnce_AndAccountInfoRefreshes()
        {
            long acc = _acc;
            var api = QH360Client.Default;
            var key = new DBKey { DBType = EDBType.UserDB, Key = acc.ToString() };
            var missing = new DBKey { DBType = EDBType.UserDB, Key = (acc + 1).ToString() };
            try
            {
                Assert.True(BAccount.InitAccountData(key, acc, "示例"));
                // The second call must also succeed and, judging by the counts checked below, must
                // not add duplicate rows.
                Assert.True(BAccount.InitAccountData(key, acc, "示例"));
                var none = new List<SqlWhere>();
                // An empty where list reads every row, and each local table must match its
                // platform item type: campaign to plan, creative to idea, and so on.
                Assert.Equal(api.GetItems(acc, "campaign").Count, BPlan.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "keyword").Count, BKeyword.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "creative").Count, BIdea.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "lists").Count, BLists.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "image").Count, BImage.GetListById(key, 0).Count);

                // Plan 1002 is paused in the data. It must arrive with no pending operation and
                // with RegionsBak stored as "[0]".
                MPlan paused = BPlan.GetList(key, none).Single(p => p.ID == 1002);
                Assert.Equal(EPause.Pause, paused.Pause);
                Assert.Equal(EOperateStatus.None, paused.OperateStatus);
                Assert.Equal("[0]", paused.RegionsBak);
                // Keyword 1023 links to its group by local UUID. That group must carry platform id
                // 1012 and share the keyword's PlanUUID.
                MKeyword word = BKeyword.GetList(key, none).Single(k => k.ID == 1023);
                MGroup group = BGroup.GetByIndex(key, word.GroupUUID);
                Assert.Equal(1012, group.ID);
                Assert.Equal(group.PlanUUID, word.PlanUUID);
                Assert.Equal(EMatchType.Broad, word.MatchType);
                // Lists rows must get a nonzero GroupUUID and keep their title text in Bak.
                MLists list = BLists.GetList(key, none).First();
                Assert.Equal("功能", list.Title1);
                Assert.NotEqual(0, list.GroupUUID);
                Assert.Contains("功能", list.Bak);

                MAccount account = BAccount.GetByAccountID(key, acc);
                Assert.Equal(12345.67, account.Balance);
                // The balance is changed on the platform side only. GetAccountInfo with true must
                // write it into the local row, while the name passed to InitAccountData stays.
                api.UpdateAccount(acc, new JObject { ["balance"] = 99.5 });
                BAccount.GetAccountInfo(acc, true);
                Assert.Equal(99.5, BAccount.GetByAccountID(key, acc).Balance);
                Assert.Equal("示例", BAccount.GetByAccountID(key, acc).Name);

                Assert.Equal(ResultStatus.Success, BAccount.ResetQuota(key).Status);
                // For key "20180002", the first failure returned by ResetQuota must carry code
                // 90401.
                Assert.Equal(90401, BAccount.ResetQuota(new DBKey { Key = "20180002" }).Failures[0].code);

                // 平台上没有的账户：不留空的账户行，下次打开时再下载
                Assert.False(BAccount.InitAccountData(missing, acc + 1, "无"));
                Assert.Null(BAccount.GetByAccountID(missing, acc + 1));
            }
            finally
            {
                // Drop issues DROP DATABASE IF EXISTS, so it does not fail for the missing
                // account's database, which was never kept.
                EditorDb.Drop(key);
                EditorDb.Drop(missing);
            }
        }

        /// <summary>
        /// Makes one local change of each kind and uploads them. It then checks what reached the
        /// platform data and which rows returned to no pending operation. It also checks that
        /// refused rows keep their pending state with the error recorded on the row.
        /// </summary>
        [Fact]
        public void Upload_SendsTheChanges_ClearsWhatWasTaken_RecordsRefusals()
        {
            var key = new DBKey { DBType = EDBType.UserDB, Key = _acc.ToString() };
            var stranger = new DBKey { DBType = EDBType.UserDB, Key = (_acc + 1).ToString() };
            // OnlineConfig.Upload is static, so it is saved here and restored in finally.
            var sizes = OnlineConfig.Upload;
            try
            {
                // Sets KeywordAddCount to 1. The assertions below expect the two valid new words
                // to be accepted while the third is refused.
                OnlineConfig.Upload = new UploadSetting { KeywordAddCount = 1 };
                Assert.True(BAccount.InitAccountData(key, _acc, "示例"));
                var none = new List<SqlWhere>();
                MKeyword edited = BKeyword.GetList(key, none).Single(k => k.ID == 1023);
                // Edit takes the property name and the new value; it applies to every UUID in the
                // list.
                BKeyword.Edit(key, new List<long> { edited.UUID }, "Word", "新词");
                MPlan plan = BPlan.GetList(key, none).Single(p => p.ID == 1001);
                BPlan.Edit(key, new List<long> { plan.UUID }, "Precise", EPrecise.On);
                BLists.Edit(key, new List<long> { BLists.GetList(key, none).Single(x => x.ID == 1061).UUID }, "ClickTitle1", "1");
                BIdea.Edit(key, new List<long> { BIdea.GetList(key, none).Single(x => x.ID == 1031).UUID }, "Title", "[官方]推广助手");
                var group = new MGroup { Name = "新单元", PlanUUID = plan.UUID, Price = 1 };
                BGroup.SetAddDefault(key, group);
                BGroup.Add(key, new[] { group });
                // The word "孤儿" gets GroupUUID 12345 instead of the new group's UUID, and it is
                // the single error expected after the upload.
                var words = new[] { "新词一", "新词二", "孤儿" }.Select(w => { var k = new MKeyword { Word = w, GroupUUID = w == "孤儿" ? 12345 : group.UUID, PlanUUID = plan.UUID }; BKeyword.SetAddDefault(key, k); return k; }).ToList();
                BKeyword.Add(key, words);
                MSublink sublink = BSublink.GetList(key, none).Single(x => x.ID == 1041);
                // Sublink 1041 came from the platform, so deleting it marks it for upload instead
                // of removing the row.
                BSublink.Delete(key, new List<long> { sublink.UUID });

                // Upload returns the errors it met. A TaskCommand is passed here, and null is
                // passed in the later calls.
                var errors = BSync.Upload(new TaskCommand(key, "upload", null), key);

                Assert.Equal("孤儿", errors.Single().Name);
                // The refused word keeps its Add status, which is why the second upload below
                // reports it again.
                Assert.Equal(EOperateStatus.Add, BKeyword.GetByIndex(key, words[2].UUID).OperateStatus);
                MKeyword after = BKeyword.GetByIndex(key, edited.UUID);
                Assert.Equal(EOperateStatus.None, after.OperateStatus);
                // After upload the row is back to None, and Bak is refreshed to include the new
                // word.
                Assert.Contains("新词", after.Bak);
                Assert.Equal("新词", (string)QH360Client.Default.GetItems(_acc, "keyword").Single(k => (long)k["id"] == 1023)["word"]);
                // 面板写的计划字段和凤舞的点击标题也上传到平台
                Assert.Equal(1, (int)QH360Client.Default.GetItems(_acc, "campaign").Single(c => (long)c["id"] == 1001)["precise"]);
                Assert.Equal("1", (string)QH360Client.Default.GetItems(_acc, "lists").Single(x => (long)x["id"] == 1061)["content"][0]["clickTitle"]);
                // 以 [ 开头的文字照原样上传，不当作 JSON 数组
                Assert.Equal("[官方]推广助手", (string)QH360Client.Default.GetItems(_acc, "creative").Single(x => (long)x["id"] == 1031)["title"]);
                // The new group received a platform id from the upload. On the platform it hangs
                // under campaign 1001 because its PlanUUID is plan 1001's.
                long groupId = BGroup.GetByIndex(key, group.UUID).ID;
                Assert.NotEqual(0, groupId);
                Assert.Equal(1001, (long)QH360Client.Default.GetItems(_acc, "group").Single(g => (long)g["id"] == groupId)["campaignId"]);
                // Collects the words the platform now has under the new group. Sorting makes the
                // comparison independent of upload order.
                var sent = QH360Client.Default.GetItems(_acc, "keyword").Where(k => (long)k["groupId"] == groupId).Select(k => (string)k["word"]).OrderBy(w => w);
                Assert.Equal(new[] { "新词一", "新词二" }, sent);
                Assert.All(BKeyword.GetList(key, words.Take(2).Select(w => w.UUID).ToList()), k => Assert.Equal(EOperateStatus.None, k.OperateStatus));
                // An uploaded delete removes both the local row and the platform item.
                Assert.Null(BSublink.GetByIndex(key, sublink.UUID));
                Assert.DoesNotContain(QH360Client.Default.GetItems(_acc, "sublink"), x => (long)x["id"] == 1041);
                // A second upload with a null command sends nothing new, and the only error left
                // is the orphan word again.
                Assert.DoesNotContain(BSync.Upload(null, key), e => e.Name != "孤儿");

                // 平台拒绝它不认识的账户的一切：拒绝记在行上
                var p2 = new MPlan { Name = "外" };
                // The stranger key uses _acc + 1, which is not in the data file, so everything
                // uploaded for it is refused.
                BPlan.SetAddDefault(stranger, p2);
                BPlan.Add(stranger, new[] { p2 });
                var refused = BSync.Upload(null, stranger).Single();
                MPlan kept = BPlan.GetByIndex(stranger, p2.UUID);
                Assert.Equal(EOperateStatus.Add, kept.OperateStatus);
                // LocalStatus holds a JSON list of LocalStatusModel. Its single entry must carry
                // the same ErrorCode as the error Upload returned.
                Assert.Equal(refused.ErrorCode, Pro.Common.MyJson.Deserialize<List<LocalStatusModel>>(kept.LocalStatus).Single().ErrorCode);
            }
            finally
            {
                // Restores the static upload sizes even when an assertion failed above.
                OnlineConfig.Upload = sizes;
                EditorDb.Drop(key);
                EditorDb.Drop(stranger);
            }
        }

        /// <summary>
        /// Queries ranks for every downloaded keyword, then writes the results back in rank mode
        /// and in price mode. It checks which keyword columns each mode fills.
        /// </summary>
        [Fact]
        public void RankCheck_StoresTheRank_AndAPriceQueryThePrices()
        {
            var key = new DBKey { DBType = EDBType.UserDB, Key = _acc.ToString() };
            try
            {
                Assert.True(BAccount.InitAccountData(key, _acc, "示例"));
                var words = BKeyword.GetList(key, new List<SqlWhere>());
                // One request per keyword, all for region "北京", carrying both the local UUID and
                // the platform id.
                var ranks = words.Select(k => new Editor.BLL.CheckRank.MKeywordRank { DBkey = key, AccountId = _acc, UUID = k.UUID, KeywordId = k.ID, Keyword = k.Word, Region = "北京" }).ToList();
                // IDResultRankDit is static, so it is cleared first so that results from earlier
                // queries cannot leak into this check.
                Editor.BLL.CheckRank.QueryActuality.ClearDictionary();
                Assert.True(Editor.BLL.CheckRank.QueryActuality.QueryPriceRank(new TaskCommand(key, "rank", null), key, ranks, EQueryType.Rank));
                var results = Editor.BLL.CheckRank.QueryActuality.IDResultRankDit;
                // 只有平台数据中有排名的词有结果；其他词没有排名，也没有价格
                long ranked = words.Single(k => k.Word == "推广助手").UUID;
                // Only "推广助手" gets a result, and its rank is 1.
                Assert.Equal(new[] { ranked }, results.Keys);
                Assert.Equal(1, results[ranked].Rank);

                // Rank mode writes TargetRank, RankRegion and RankTime on the ranked word only,
                // and leaves PCLeftPrice at 0.
                Assert.True(BKeyword._EditRank(null, key, results, EQueryType.Rank));
                // 排名记在有结果的词上；没有结果的词不变
                Assert.All(BKeyword.GetList(key, new List<SqlWhere>()), k => { Assert.Equal(0d, k.PCLeftPrice); Assert.Equal(k.UUID == ranked ? 1 : 0, k.TargetRank); Assert.Equal(k.UUID == ranked ? "北京" : null, k.RankRegion); Assert.Equal(k.UUID == ranked, k.RankTime != null); });
                // The same results in Price mode set PCLeftPrice to 3.2 and PCLowestPrice to 0.9
                // on the ranked word. Neither mode marks the row for upload.
                Assert.True(BKeyword._EditRank(null, key, results, EQueryType.Price));
                Assert.All(BKeyword.GetList(key, new List<SqlWhere>()), k => Assert.Equal(k.UUID == ranked ? 3.2 : 0d, k.PCLeftPrice));
                MKeyword first = BKeyword.GetByIndex(key, ranked);
                Assert.Equal(0.9, first.PCLowestPrice);
                Assert.Equal(EOperateStatus.None, first.OperateStatus);
            }
            finally
            {
                EditorDb.Drop(key);
            }
        }
    }
}
