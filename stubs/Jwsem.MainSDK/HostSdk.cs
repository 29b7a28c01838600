// Stand-in for the host SDK facade (Jwsem.MainSDK): signed-in accounts from accounts.json, licences that answer
// "not purchased, unpaid", and the host's licence/payment windows as plain message boxes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Jwsem.MainSDK.Models;
using Jwsem.MainSDK.Models.DetailPermission;
using Newtonsoft.Json.Linq;

namespace Jwsem.MainSDK
{
    /// <summary>
    /// What the hosting client offers the parts. The start creates one and hands its methods to the parts' delegates.
    /// </summary>
    public class HostSdk
    {
        private static readonly ConcurrentDictionary<EProduct, ResPermissions> testPermissions = new ConcurrentDictionary<EProduct, ResPermissions>();
        private readonly List<ResGetAccList> accounts;
        private readonly string mobile;
        private readonly string accountsFile;

        /// <summary>读取账户文件（默认程序旁的 accounts.json）：用户手机号 "Mobile"，账户列表 "Accounts"（ResGetAccList 数组，均已登录）。</summary>
        public HostSdk(string aAccountsFile = null)
        {
            string file = accountsFile = aAccountsFile ?? Path.Combine(AppContext.BaseDirectory, "accounts.json");
            JObject data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            accounts = data["Accounts"]?.ToObject<List<ResGetAccList>>() ?? new List<ResGetAccList>();
            mobile = (string)data["Mobile"] ?? "";
        }

        /// <summary>Sets the licence answer for one product; for tests only. Null restores "not purchased, unpaid".</summary>
        public static void SetPermissionForTest(EProduct aProduct, ResPermissions aPermissions)
        {
            if (aPermissions == null) testPermissions.TryRemove(aProduct, out _);
            else testPermissions[aProduct] = aPermissions;
        }

        /// <summary>A fresh list of the accounts (callers sort it).</summary>
        public List<ResGetAccList> GetAccountList()
        {
            return accounts.ToList();
        }

        /// <summary>The account with this 360 account id, or null.</summary>
        public ResGetAccList GetAccountByOID(long aAccID)
        {
            return accounts.FirstOrDefault(a => a.AccID == aAccID);
        }

        /// <summary>宿主的账户管理不在此重建：只告诉用户账户读自哪个文件。</summary>
        public void GotoAccountManage()
        {
            MessageBox.Show("账户列表读自 " + accountsFile + "，请在该文件中增删账户后重新启动程序。", "账户管理");
        }

        public ResGetInfo GetUserInfo()
        {
            return new ResGetInfo { Mobile = mobile };
        }

        /// <summary>
        /// Licence of a product: not purchased (UT Unknown, period not begun) and unpaid, every flag off,
        /// unless a test set another answer.
        /// </summary>
        public ResPermissions GetPermission(EProduct aProduct)
        {
            ResPermissions set;
            if (testPermissions.TryGetValue(aProduct, out set)) return set;
            return new ResPermissions
            {
                UT = EUserType.Unknown,
                CDate = DateTime.Now,
                BDate = DateTime.MaxValue,
                EDate = DateTime.MaxValue,
                Details = aProduct == EProduct.QH360Report ? (object)new PermissionQH360Report { ISB = false } : new PermissionQH360Edit()
            };
        }

        /// <summary>Payment is not possible here: tells so and answers false (nothing paid).</summary>
        public bool ShowPaymentWindow(string aSourceDesc)
        {
            MessageBox.Show("本版本不提供购买。", "购买");
            return false;
        }

        /// <summary>Tells the user that a feature is not licensed; answers false (do not continue).</summary>
        public bool ShowPermissionDenied(string aSource, string aContent, string aContentTitle, bool aWithPayCheck)
        {
            MessageBox.Show(string.IsNullOrEmpty(aContentTitle) ? aContent : aContentTitle + "\n" + aContent, aSource);
            return false;
        }

        public void ShowExpiredWindow()
        {
            MessageBox.Show("您的服务已过期。", "授权");
        }

        public void ShowLeft7DaysWindow(int aLeftDays)
        {
            MessageBox.Show(string.Format("您的服务{0}天之后过期。", aLeftDays), "授权");
        }
    }
}
