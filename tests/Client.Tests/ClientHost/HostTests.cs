/*
 * Checks that Host.Relogin refreshes the report side's current user. BGlobalConfig.CurrentUser
 * holds the same account with an old token, and relogin by AccID must copy the SDK account's token
 * into it.
 */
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
        public void Relogin_hands_the_report_part_the_token()
        {
            Host.Sdk = new HostSdk();
            var account = Host.Sdk.GetAccountList()[0];
            // 报告中心早先选中的同一账户，令牌是旧的
            BGlobalConfig.CurrentUser = new ResGetAccList { Id = account.Id, AccID = account.AccID, AccessToken = "old" };

            Host.Relogin(account.AccID);

            Assert.Equal(account.AccessToken, BGlobalConfig.CurrentUser.AccessToken);
        }
    }
}
