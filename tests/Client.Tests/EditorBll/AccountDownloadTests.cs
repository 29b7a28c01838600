using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Pro.QH360API.Common;
using Xunit;

namespace Client.Tests.EditorBll
{
    /// <summary>Account download from the platform stand-in (a copy of its data file per test).</summary>
    public class AccountDownloadTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "editorbll_" + Guid.NewGuid().ToString("N"));
        private readonly string _oldPath = QH360Client.DataFilePath;
        private readonly long _acc;

        public AccountDownloadTests()
        {
            Directory.CreateDirectory(_dir);
            string copy = Path.Combine(_dir, "qh360data.json");
            // the first account under an id of its own, so that its database is this test's alone
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qh360data.json")));
            _acc = 900000000L + new Random().Next(99999999);
            data["accounts"][0]["id"] = _acc;
            File.WriteAllText(copy, data.ToString());
            QH360Client.DataFilePath = copy;
        }

        public void Dispose()
        {
            QH360Client.DataFilePath = _oldPath;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void InitAccountData_FillsTheTablesOnce_AndAccountInfoRefreshes()
        {
            long acc = _acc;
            var api = QH360Client.Default;
            var key = new DBKey { DBType = EDBType.UserDB, Key = acc.ToString() };
            try
            {
                Assert.True(BAccount.InitAccountData(key, acc, "示例"));
                Assert.True(BAccount.InitAccountData(key, acc, "示例"));
                var none = new List<SqlWhere>();
                Assert.Equal(api.GetItems(acc, "campaign").Count, BPlan.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "keyword").Count, BKeyword.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "creative").Count, BIdea.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "lists").Count, BLists.GetList(key, none).Count);
                Assert.Equal(api.GetItems(acc, "image").Count, BImage.GetListById(key, 0).Count);

                MPlan paused = BPlan.GetList(key, none).Single(p => p.ID == 1002);
                Assert.Equal(EPause.Pause, paused.Pause);
                Assert.Equal(EOperateStatus.None, paused.OperateStatus);
                Assert.Equal("[0]", paused.RegionsBak);
                MKeyword word = BKeyword.GetList(key, none).Single(k => k.ID == 1023);
                MGroup group = BGroup.GetByIndex(key, word.GroupUUID);
                Assert.Equal(1012, group.ID);
                Assert.Equal(group.PlanUUID, word.PlanUUID);
                Assert.Equal(EMatchType.Broad, word.MatchType);
                MLists list = BLists.GetList(key, none).First();
                Assert.Equal("功能", list.Title1);
                Assert.NotEqual(0, list.GroupUUID);
                Assert.Contains("功能", list.Bak);

                MAccount account = BAccount.GetByAccountID(key, acc);
                Assert.Equal(12345.67, account.Balance);
                api.UpdateAccount(acc, new JObject { ["balance"] = 99.5 });
                BAccount.GetAccountInfo(acc, true);
                Assert.Equal(99.5, BAccount.GetByAccountID(key, acc).Balance);
                Assert.Equal("示例", BAccount.GetByAccountID(key, acc).Name);

                Assert.Equal(ResultStatus.Success, BAccount.ResetQuota(key).Status);
                Assert.Equal(90401, BAccount.ResetQuota(new DBKey { Key = "20180002" }).Failures[0].code);
            }
            finally
            {
                Editor.BLL.Factory.DalFactory.DBManager.DBConn.DropDatabase(key);
            }
        }
    }
}
