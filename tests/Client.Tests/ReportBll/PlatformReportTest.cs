/*
 * Gives each platform-backed test a private copy of the platform data file, in which the first
 * account carries this test's account ID, and points the global QH360Client.DataFilePath at that
 * copy. The constructor writes the copy into a fresh temp folder. Dispose puts the old path back,
 * deletes the folder, and then drops the account database through the base class.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Report.Model.Common;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>
    /// 平台替身，用其数据文件的一份副本，副本的第一个账户改用本测试的账户 ID（使下载的数据
    /// 落入本测试的库）。QH360Client.DataFilePath 是全局的：设置它的每个测试类都加入这个集合。
    /// </summary>
    [Collection("QH360Client.DataFilePath")]
    public abstract class PlatformReportTest : ReportDbTest, IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "reportdl_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body replaces the path, so this holds the
        /// previous value for Dispose.
        /// </summary>
        private readonly string mOldPath = QH360Client.DataFilePath;

        protected PlatformReportTest()
        {
            Directory.CreateDirectory(mDir);
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qh360data.json")));
            data["accounts"][0]["id"] = AccountId;
            string copy = Path.Combine(mDir, "qh360data.json");
            File.WriteAllText(copy, data.ToString());
            QH360Client.DataFilePath = copy;
        }

        /// <summary>下载在其中运行的命令（与 ReportCommand 和 CreateReportWindow 的做法相同：用账户的键）。</summary>
        protected TaskCommand Command()
        {
            return new TaskCommand(Key, "download", (c, a) => { });
        }

        /// <summary>
        /// Because this class declares IDisposable again, the interface maps to this method rather
        /// than to the hidden base one. The base cleanup runs last.
        /// </summary>
        public new void Dispose()
        {
            QH360Client.DataFilePath = mOldPath;
            Directory.Delete(mDir, true);
            base.Dispose();
        }
    }
}
