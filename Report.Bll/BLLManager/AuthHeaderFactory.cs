using Newtonsoft.Json.Linq;
using Pro.QH360API;

namespace Report.Bll.BLLManager
{
    /// <summary>The platform account a report download signs in with.</summary>
    public static class AuthHeaderFactory
    {
        /// <summary>The 360 platform's account of this id (id, name, balance, budget ...), or null when the platform does not know it.</summary>
        public static JObject GetAuthHeaderByID(long aAccountId)
        {
            return QH360Client.Default.GetAccount(aAccountId);
        }
    }
}
