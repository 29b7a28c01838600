// 替身：代替宿主 SDK 的门面（Jwsem.MainSDK）：已登录账户读自 accounts.json，授权应答为
// “未购买、未付费”，宿主的授权/付款窗口改为普通消息框。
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
    /// 宿主客户端提供给各模块的功能。启动时创建一个，并把它的方法交给各模块的委托。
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

        /// <summary>设置某个产品的授权应答，仅供测试。传 null 恢复“未购买、未付费”。</summary>
        public static void SetPermissionForTest(EProduct aProduct, ResPermissions aPermissions)
        {
            if (aPermissions == null) testPermissions.TryRemove(aProduct, out _);
            else testPermissions[aProduct] = aPermissions;
        }

        /// <summary>账户列表的新副本（由调用方排序）。</summary>
        public List<ResGetAccList> GetAccountList()
        {
            return accounts.ToList();
        }

        /// <summary>360 账户 ID 为此值的账户，没有时为 null。</summary>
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
        /// 产品的授权：未购买（UT 为 Unknown，授权期未开始）且未付费，所有标志关闭，
        /// 除非测试设置了别的应答。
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

        /// <summary>此处不能付款：提示用户并返回 false（未付款）。</summary>
        public bool ShowPaymentWindow(string aSourceDesc)
        {
            MessageBox.Show("本版本不提供购买。", "购买");
            return false;
        }

        /// <summary>提示用户某功能未获授权；返回 false（不继续）。</summary>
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
