using System;
using System.Collections.Generic;
using Jwsem.MainSDK.Models;
using Pro.PlatformQH360;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// The host's account, licence and payment services as the editor calls them. The program's start sets the
    /// delegates from the host SDK (stubs/Jwsem.MainSDK) and the platform login (stubs/Pro.QH360API); unset, the
    /// account list is empty and no account is found.
    /// </summary>
    public static class AccountManager
    {
        /// <summary>The signed-in user's accounts.</summary>
        public static Func<List<ResGetAccList>> D_GetAccountList;
        /// <summary>One account by its 360 account id (null when not signed in).</summary>
        public static Func<long, ResGetAccList> D_GetAccountByOID;

        /// <summary>The editor's licence (ResPermissions.Details is a PermissionQH360Edit).</summary>
        public static Func<ResPermissions> GetPermission;
        /// <summary>Purchase window, with where it was opened from; true when paid.</summary>
        public static Func<string, bool> ShowPaymentWindow;
        /// <summary>Not-licensed notice (source, content, title, offer payment); true to continue.</summary>
        public static Func<string, string, string, bool, bool> ShowPermissionDenied;
        public static Action ShowExpiredWindow;
        /// <summary>Licence ends in that many days.</summary>
        public static Action<int> ShowLeft7DaysWindow;
        /// <summary>Opens the host's account management.</summary>
        public static Action GotoAccountManage;

        /// <summary>Platform sign-in state of an account (account id, show the login window when needed).</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientLoginStatus;
        /// <summary>Whether the platform blocked the account (account id, show a notice).</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientBanedStatus;
        /// <summary>Signs the account in again; the account with its new online status, or null.</summary>
        public static Func<long, ResGetAccList> AccountRelogin;

        public static List<ResGetAccList> GetAccountList()
        {
            var list = D_GetAccountList == null ? null : D_GetAccountList();
            return list ?? new List<ResGetAccList>();
        }

        public static ResGetAccList GetAccountByID(long aAccountID)
        {
            return D_GetAccountByOID == null ? null : D_GetAccountByOID(aAccountID);
        }
    }
}
