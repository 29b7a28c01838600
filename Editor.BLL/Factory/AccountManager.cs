/*
 * Holds delegates that are set from outside and called by editor code. Invoking an unset delegate
 * throws a NullReferenceException, so callers of the other delegates must check them for null,
 * while the two account lookups below do that check themselves.
 */
using System;
using System.Collections.Generic;
using Jwsem.MainSDK.Models;
using Pro.PlatformQH360;

namespace Editor.BLL.Factory
{
    /// <summary>
    /// 宿主的账户、授权和付费服务，按编辑器的调用方式提供。程序启动时从宿主 SDK
    /// （stubs/Jwsem.MainSDK）和平台登录（stubs/Pro.QH360API）设置这些委托；未设置时
    /// 账户列表为空，也找不到任何账户。
    /// </summary>
    public static class AccountManager
    {
        /// <summary>已登录用户的账户。</summary>
        public static Func<List<ResGetAccList>> D_GetAccountList;
        /// <summary>按 360 账户 id 取一个账户（未登录时为 null）。</summary>
        public static Func<long, ResGetAccList> D_GetAccountByOID;

        /// <summary>编辑器的授权（ResPermissions.Details 为 PermissionQH360Edit）。</summary>
        public static Func<ResPermissions> GetPermission;
        /// <summary>购买窗口，参数为打开来源；已付费时返回 true。</summary>
        public static Func<string, bool> ShowPaymentWindow;
        /// <summary>未授权提示（来源、内容、标题、是否提供付费）；返回 true 表示继续。</summary>
        public static Func<string, string, string, bool, bool> ShowPermissionDenied;
        public static Action ShowExpiredWindow;
        /// <summary>授权将在该天数后到期。</summary>
        public static Action<int> ShowLeft7DaysWindow;
        /// <summary>打开宿主的账户管理。</summary>
        public static Action GotoAccountManage;

        /// <summary>账户在平台上的登录状态（账户 id，需要时是否显示登录窗口）。</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientLoginStatus;
        /// <summary>平台是否封禁了该账户（账户 id，是否显示提示）。</summary>
        public static Func<long, bool, CheckLoginResult> CheckClientBanedStatus;
        /// <summary>重新登录该账户；返回带新在线状态的账户，或 null。</summary>
        public static Func<long, ResGetAccList> AccountRelogin;

        public static List<ResGetAccList> GetAccountList()
        {
            // A delegate that returns null also yields an empty list, so callers can iterate
            // without a null check.
            var list = D_GetAccountList == null ? null : D_GetAccountList();
            return list ?? new List<ResGetAccList>();
        }

        public static ResGetAccList GetAccountByID(long aAccountID)
        {
            // An unset delegate gives the same null as an account that was not found.
            return D_GetAccountByOID == null ? null : D_GetAccountByOID(aAccountID);
        }
    }
}
