using Jwsem.MainSDK;
using Jwsem.MainSDK.Api;
using Jwsem.MainSDK.Models;
using Pro.Common.FileHelper;
using Pro.QH360API;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using ZXing;
using EditorAccounts = Editor.BLL.Factory.AccountManager;
using ReportAccounts = Report.Bll.BLLManager.AccountManager;
using ReportHost = Report.MainReport.Manage.MainManager;

namespace Client
{
    /// <summary>
    /// 宿主：读设置（db.ini 的 [Stubs] 节：QH360Data、Accounts、CloudFolder；数据库由各层自己读 [MariaDB]），
    /// 建宿主 SDK 替身并交给两个模块期望宿主设置的委托。
    /// </summary>
    public static class Host
    {
        public static HostSdk Sdk { get; internal set; }

        public static void Start()
        {
            // The settings file is looked up next to the executable, not in the current working
            // directory.
            var ini = new IniFileHelper(Path.Combine(AppContext.BaseDirectory, "db.ini"));
            string qh360 = ini.ReadString("Stubs", "QH360Data", "");
            // An empty or missing value leaves the client's own default path in place.
            if (qh360 != "") QH360Client.DataFilePath = qh360;
            string cloud = ini.ReadString("Stubs", "CloudFolder", "");
            if (cloud != "") AliyunService.ReportFolder = cloud;
            string accounts = ini.ReadString("Stubs", "Accounts", "");
            // An empty Accounts setting reaches HostSdk as null, not as an empty string.
            Sdk = new HostSdk(accounts == "" ? null : accounts);

            // Both modules call these delegates, so Start must run before either module asks for
            // accounts, permissions or windows.
            ReportAccounts.D_GetAccountList = Sdk.GetAccountList;
            ReportAccounts.D_GetAccountByOID = Sdk.GetAccountByOID;
            ReportAccounts.GetPermission = Sdk.GetPermission;
            ReportAccounts.GetUserInfo = Sdk.GetUserInfo;
            ReportAccounts.ShowPaymentWindow = () => PaymentWindow("report");
            // Only the account ID is used; the relogin flag is ignored.
            ReportAccounts.CheckClientLoginStatus = (id, relogin) => QH360Client.Default.CheckLogin(id);
            ReportAccounts.GetWeixinCode = id => ToImage(QH360Client.Default.GetWeixinCode(id));

            EditorAccounts.D_GetAccountList = Sdk.GetAccountList;
            EditorAccounts.D_GetAccountByOID = Sdk.GetAccountByOID;
            // The editor's permission delegate takes no product, so it is always asked for
            // QH360Edit.
            EditorAccounts.GetPermission = () => Sdk.GetPermission(EProduct.QH360Edit);
            EditorAccounts.ShowPaymentWindow = PaymentWindow;
            EditorAccounts.ShowPermissionDenied = Sdk.ShowPermissionDenied;
            EditorAccounts.ShowExpiredWindow = Sdk.ShowExpiredWindow;
            EditorAccounts.ShowLeft7DaysWindow = Sdk.ShowLeft7DaysWindow;
            EditorAccounts.CheckClientLoginStatus = (id, show) => QH360Client.Default.CheckLogin(id);
            // Banned status is answered by the same login check as login status.
            EditorAccounts.CheckClientBanedStatus = (id, show) => QH360Client.Default.CheckLogin(id);
            EditorAccounts.AccountRelogin = Relogin;
            EditorAccounts.GotoAccountManage = Sdk.GotoAccountManage;
        }

        /// <summary>两个模块打开的支付窗口；付款完成时通知报告中心刷新权限。</summary>
        private static bool PaymentWindow(string aSource)
        {
            bool paid = Sdk.ShowPaymentWindow(aSource);
            // The report center is told only when the payment window reports success.
            if (paid) ReportHost.F_ReportCenter_PaymentComplate();
            return paid;
        }

        /// <summary>编辑器重新登录账户后，把新令牌告诉报告中心。</summary>
        internal static ResGetAccList Relogin(long aAccID)
        {
            var account = Sdk.GetAccountByOID(aAccID);
            // When no account is found, the report center is not told and null is returned.
            if (account != null) ReportHost.F_Editor_RefreshToken(account.Id, account.AccessToken);
            return account;
        }

        /// <summary>把二维码内容画成图片。</summary>
        private static BitmapImage ToImage(string aText)
        {
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE };
            using (var bitmap = writer.Write(aText))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }
    }
}
