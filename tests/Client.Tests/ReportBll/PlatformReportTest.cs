using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Report.Model.Common;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>
    /// The platform stand-in over a copy of its data file whose first account has this test's account id (so the downloads
    /// land in this test's database). QH360Client.DataFilePath is global: every test class that sets it joins this collection.
    /// </summary>
    [Collection("QH360Client.DataFilePath")]
    public abstract class PlatformReportTest : ReportDbTest, IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "reportdl_" + Guid.NewGuid().ToString("N"));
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

        /// <summary>The command a download runs in (as ReportCommand and CreateReportWindow make it: the account's key).</summary>
        protected TaskCommand Command()
        {
            return new TaskCommand(Key, "download", (c, a) => { });
        }

        public new void Dispose()
        {
            QH360Client.DataFilePath = mOldPath;
            Directory.Delete(mDir, true);
            base.Dispose();
        }
    }
}
