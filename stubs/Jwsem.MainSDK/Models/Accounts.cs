// Stand-in for the host SDK (Jwsem.MainSDK.Models): account list entries and user info, read from accounts.json.
namespace Jwsem.MainSDK.Models
{
    /// <summary>One advertiser account of the signed-in user.</summary>
    public class ResGetAccList
    {
        /// <summary>Host record id.</summary>
        public long Id { get; set; }
        /// <summary>360 account id.</summary>
        public long AccID { get; set; }
        public string AccName { get; set; }
        /// <summary>Login name.</summary>
        public string LName { get; set; }
        public string AccessToken { get; set; }
        public QH360AccData QH360Data { get; set; }
        public ShenmaAccData ShenmaData { get; set; }
    }

    /// <summary>360 side of an account.</summary>
    public class QH360AccData
    {
        public string CompanyName { get; set; }
        /// <summary>1: cloud account, 0: local.</summary>
        public int IsCloud { get; set; }
        /// <summary>编辑器读作 EOnlineStatus：4 在线（已登录）。</summary>
        public int OnlineStatus { get; set; }
    }

    public class ShenmaAccData
    {
        /// <summary>1: cloud account, 0: local.</summary>
        public int IsCloud { get; set; }
    }

    /// <summary>Signed-in user's info.</summary>
    public class ResGetInfo
    {
        public string Mobile { get; set; }
    }
}
