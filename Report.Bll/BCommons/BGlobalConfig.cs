/*
 * Static state for the report side: the selected account, a lookup delegate supplied by the host,
 * and report permissions cached lazily from AccountManager.GetPermission. Reading ReportPermission
 * triggers the first load, and RefreshPermission replaces the cached value.
 */
using System;
using System.IO;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;

namespace Report.Bll.BCommons
{
    /// <summary>报表部分的当前账户、授权及报表文件夹。</summary>
    public static class BGlobalConfig
    {
        /// <summary>报表中心所选的账户。</summary>
        public static ResGetAccList CurrentUser;

        /// <summary>宿主按 360 账户 id 查找账户。</summary>
        public static Func<long, ResGetAccList> GetAccountByOID;

        /// <summary>
        /// Null means the permissions are not loaded yet. A null answer from the host is therefore
        /// requested again on every read of ReportPermission.
        /// </summary>
        private static ResPermissions mReportPermission;

        /// <summary>报表授权：首次使用时从宿主读取，RefreshPermission 时重新读取。</summary>
        public static ResPermissions ReportPermission
        {
            get
            {
                if (mReportPermission == null) RefreshPermission();
                return mReportPermission;
            }
        }

        /// <summary>已生成报表文件的文件夹（程序目录下的 ReportFile），不存在时创建。</summary>
        public static string ReportFileFolder
        {
            // CreateDirectory returns the existing folder when it is already there, so every read
            // ensures the folder exists and yields its full path.
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "ReportFile")).FullName; }
        }

        /// <summary>从宿主重新读取报表授权。</summary>
        public static void RefreshPermission()
        {
            // When no host delegate is set, the permission stays null.
            mReportPermission = AccountManager.GetPermission == null ? null : AccountManager.GetPermission(EProduct.QH360Report);
        }
    }
}
