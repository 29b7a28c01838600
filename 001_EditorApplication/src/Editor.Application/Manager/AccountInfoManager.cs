using System;
using System.Collections.Concurrent;
using System.Threading;
using Pro.Common;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    public class AccountInfoManager
    {
        private static ConcurrentDictionary<long, ETaskStatus> dict_task = new ConcurrentDictionary<long, ETaskStatus>();

        public static void ToGetInfo(long aAccountID, bool aForce = false)
        {
            try
            {
                lock (dict_task)
                {
                    if (dict_task.ContainsKey(aAccountID))
                    {
                        if (aForce == false) return;
                        if (dict_task[aAccountID] != ETaskStatus.Completed) return;
                    }

                    dict_task[aAccountID] = ETaskStatus.Executing;
                }

                ThreadPool.QueueUserWorkItem(QueueUserWorkItem);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }

            void QueueUserWorkItem(object o)
            {
                background_get(aAccountID);
            }
        }

        /// <summary>
        ///     加载账号曝光、流量、消费数据
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aForce">忽略状态</param>
        public static void ToGetInfo(DBKey aKey, bool aForce = false)
        {
            try
            {
                if (aKey == null) return;
                ToGetInfo(MyConvert.ToLong(aKey.Key), aForce);
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exd);
            }
        }

        private static void background_get(long accountID)
        {
            try
            {
#if DEBUG
                return;
#endif
                var previewResult = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus.Invoke(accountID, false);

                var pout = new DBKey
                {
                    DBType = EDBType.UserDB,
                    Key = accountID.ToString()
                };

                if (previewResult.ResultType == Pro.PlatformQH360.LoginResultType.Success ||
                    previewResult.ResultType == Pro.PlatformQH360.LoginResultType.TokenSuccAnotherUser)
                {
                    BAccount.GetAccountInfo(accountID, true);
                    MainManager.ToAccountLoadEditData(pout);
                    //登录检查通过：面板显示在线和重新登录
                    MainManager.ToAccountSetStatus(pout, EOnlineStatus.在线);
                }
                else
                {
                    MainManager.ToAccountSetStatus(pout, EOnlineStatus.账号异常);
                }
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exd);
            }
            finally
            {
                lock (dict_task)
                {
                    dict_task[accountID] = ETaskStatus.Completed;
                }
            }
        }
    }
}
