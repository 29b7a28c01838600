using System;
using System.IO;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;

namespace Report.Bll.BCommons
{
    /// <summary>The report part's current account, licence and report folder.</summary>
    public static class BGlobalConfig
    {
        /// <summary>The account chosen in the report centre.</summary>
        public static ResGetAccList CurrentUser;

        /// <summary>The host's account look-up by 360 account id.</summary>
        public static Func<long, ResGetAccList> GetAccountByOID;

        private static ResPermissions mReportPermission;

        /// <summary>The report licence: read from the host on first use and again by RefreshPermission.</summary>
        public static ResPermissions ReportPermission
        {
            get
            {
                if (mReportPermission == null) RefreshPermission();
                return mReportPermission;
            }
        }

        /// <summary>Folder of the made report files (ReportFile beside the program), created when missing.</summary>
        public static string ReportFileFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "ReportFile")).FullName; }
        }

        /// <summary>Reads the report licence again from the host.</summary>
        public static void RefreshPermission()
        {
            mReportPermission = AccountManager.GetPermission == null ? null : AccountManager.GetPermission(EProduct.QH360Report);
        }
    }
}
