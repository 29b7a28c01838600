// 替身：代替宿主 SDK（Jwsem.MainSDK.Models）：账户列表项和用户信息，读自 accounts.json。
namespace Jwsem.MainSDK.Models
{
    /// <summary>已登录用户的一个广告主账户。</summary>
    public class ResGetAccList
    {
        /// <summary>宿主的记录 ID。</summary>
        public long Id { get; set; }
        /// <summary>360 账户 ID。</summary>
        public long AccID { get; set; }
        public string AccName { get; set; }
        /// <summary>登录名。</summary>
        public string LName { get; set; }
        public string AccessToken { get; set; }
        public QH360AccData QH360Data { get; set; }
        public ShenmaAccData ShenmaData { get; set; }
    }

    /// <summary>账户的 360 部分。</summary>
    public class QH360AccData
    {
        public string CompanyName { get; set; }
        /// <summary>1：云端账户，0：本地账户。</summary>
        public int IsCloud { get; set; }
        /// <summary>编辑器读作 EOnlineStatus：4 在线（已登录）。</summary>
        public int OnlineStatus { get; set; }
    }

    public class ShenmaAccData
    {
        /// <summary>1：云端账户，0：本地账户。</summary>
        public int IsCloud { get; set; }
    }

    /// <summary>已登录用户的信息。</summary>
    public class ResGetInfo
    {
        public string Mobile { get; set; }
    }
}
