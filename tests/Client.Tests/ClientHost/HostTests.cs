using Editor.Domain.CommEnum;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Report.Bll.BCommons;
using Xunit;

namespace Client.Tests.ClientHost
{
    /// <summary>宿主的重新登录（编辑器 AccountManager.AccountRelogin → Host.Relogin）。</summary>
    public class HostTests
    {
        [Fact]
        public void Relogin_hands_the_report_part_the_token_and_the_panel_reads_online()
        {
            Host.Sdk = new HostSdk();
            var account = Host.Sdk.GetAccountList()[0];
            // 报告中心早先选中的同一账户，令牌是旧的
            BGlobalConfig.CurrentUser = new ResGetAccList { Id = account.Id, AccID = account.AccID, AccessToken = "old" };

            var relogged = Host.Relogin(account.AccID);

            Assert.Equal(account.AccessToken, BGlobalConfig.CurrentUser.AccessToken);
            // AccountEditHelper.Button_Relogin_Click 把它转成 EOnlineStatus 交给 ToSetStatus
            Assert.Equal(EOnlineStatus.在线, (EOnlineStatus)relogged.QH360Data.OnlineStatus);
        }
    }
}
