/*
 * Points the static ReportConfig.ReportSettingFilePath at a per-account temp .ini file. The test
 * checks that with no saved setting the selected account loads as -1 and that a saved AccountId
 * loads back. The file is deleted even when an assertion fails.
 */
using System.IO;
using Report.MainReport.Manage;
using Report.Model.Config;
using Client.Tests.ReportBll;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>报告部分自己的非 WPF 代码，按 ReportMain 和 ReportListManage 调用它的方式。</summary>
    public class ReportPartTests : ReportDbTest
    {
        [Fact]
        public void StartSettings_SavedAccountIsReadBack()
        {
            ReportConfig.ReportSettingFilePath = Path.Combine(Path.GetTempPath(), "rp_" + AccountId + ".ini");
            try
            {
                Assert.Equal(-1, ReportSettingManager.LoadIsSelectSetting());
                ReportSettingManager.SaveIsSelectSetting(AccountId);
                Assert.Equal(AccountId, ReportSettingManager.LoadIsSelectSetting());
            }
            finally { File.Delete(ReportConfig.ReportSettingFilePath); }
        }
    }
}
