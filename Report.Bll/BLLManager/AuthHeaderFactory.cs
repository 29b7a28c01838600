/*
 * Looks up an account through QH360Client.Default and returns the resulting JObject unchanged.
 */
using Newtonsoft.Json.Linq;
using Pro.QH360API;

namespace Report.Bll.BLLManager
{
    /// <summary>报表下载登录所用的平台账户。</summary>
    public static class AuthHeaderFactory
    {
        /// <summary>360 平台上该 id 的账户（id、名称、余额、预算等），平台不认识时为 null。</summary>
        public static JObject GetAuthHeaderByID(long aAccountId)
        {
            return QH360Client.Default.GetAccount(aAccountId);
        }
    }
}
