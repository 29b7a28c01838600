using System;
using System.Collections.Concurrent;
using System.Threading;
using Editor.Application.Command;
using Pro.Common;
using Editor.BLL.EditorReport;
using Editor.BLL.Factory;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    public class AccountReportManager
    {
        private static ConcurrentDictionary<long, string> dict_task = new ConcurrentDictionary<long, string>();

        /// <summary>
        ///     缓存报表
        /// </summary>
        /// <param name="aKey"></param>
        public static void ToBackgroundDownload(DBKey aKey)
        {
            if (aKey == null) return;
            ToBackgroundDownload(MyConvert.ToLong(aKey.Key));
        }

        /// <summary>
        ///     缓存报表
        /// </summary>
        /// <param name="accountID"></param>
        public static void ToBackgroundDownload(long accountID)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                Thread.Sleep(2000);
                background_cache(accountID);
            });
        }

        private static void background_cache(long accountID)
        {
            try
            {
#if DEBUG
                return;
#endif

                lock (dict_task)
                {
                    if (dict_task.ContainsKey(accountID)) return;
                    dict_task[accountID] = "";
                }

                DBKey key = new DBKey()
                {
                    DBType = Domain.CommEnum.EDBType.UserDB,
                    Key = accountID.ToString(),
                };
                var ss = BLogRpt.GetByIndex(
                    DalFactory.DBManager.DBConn.GetConn(key),
                    DateTime.Now, 
                    new Editor.Domain.SQL.Model.SqlColumn[] { }
                    );
                if (ss != null && ss.Status == 1) return;

                var result = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus.Invoke(accountID, false);
                if (result.ResultType != Pro.PlatformQH360.LoginResultType.Success
                    && result.ResultType != Pro.PlatformQH360.LoginResultType.TokenSuccAnotherUser) return;

                var time_from = DateTime.Now.AddDays(-7);
                var time_to = DateTime.Now;

                ReportCommand.Account_Report_Background(accountID, time_from, time_to);

                // 下载结束：所下载的是当前显示的账户时重新加载账户面板
                MainManager.ToAccountLoadReportData(key);
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exd);
            }
        }
    }
}
