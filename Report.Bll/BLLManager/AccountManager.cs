using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Pro.PlatformQH360;

namespace Report.Bll.BLLManager
{
    /// <summary>宿主交给报表部分的内容：程序启动时由宿主 SDK 设置。</summary>
    public static class AccountManager
    {
        /// <summary>已登录用户的账户。</summary>
        public static Func<List<ResGetAccList>> D_GetAccountList;

        /// <summary>该 360 账户 id 对应的账户，没有则为 null。</summary>
        public static Func<long, ResGetAccList> D_GetAccountByOID;

        /// <summary>产品的授权。</summary>
        public static Func<EProduct, ResPermissions> GetPermission;

        /// <summary>打开宿主的付款窗口；已付款时返回 true。</summary>
        public static Func<bool> ShowPaymentWindow;

        /// <summary>已登录用户的信息。</summary>
        public static Func<ResGetInfo> GetUserInfo;

        /// <summary>账户在平台上的登录状态（账户 id，是否尝试登录）。</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientLoginStatus;

        /// <summary>客户 id 对应的微信二维码图片。</summary>
        public static Func<string, BitmapImage> GetWeixinCode;
    }
}
