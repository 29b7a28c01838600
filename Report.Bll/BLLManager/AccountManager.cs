using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Pro.PlatformQH360;

namespace Report.Bll.BLLManager
{
    /// <summary>What the host hands the report part: the program's start sets these from the host SDK.</summary>
    public static class AccountManager
    {
        /// <summary>The signed-in user's accounts.</summary>
        public static Func<List<ResGetAccList>> D_GetAccountList;

        /// <summary>The account with this 360 account id, or null.</summary>
        public static Func<long, ResGetAccList> D_GetAccountByOID;

        /// <summary>The licence of a product.</summary>
        public static Func<EProduct, ResPermissions> GetPermission;

        /// <summary>Opens the host's payment window; true when paid.</summary>
        public static Func<bool> ShowPaymentWindow;

        /// <summary>The signed-in user's info.</summary>
        public static Func<ResGetInfo> GetUserInfo;

        /// <summary>Login state of an account on the platform (account id, whether to try signing in).</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientLoginStatus;

        /// <summary>The WeChat QR code image for a customer id.</summary>
        public static Func<string, BitmapImage> GetWeixinCode;
    }
}
