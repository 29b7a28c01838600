/*
 * Static hub that connects the report window, the account list and outside callers. Startup calls
 * ToLoadConfig, then ToInitControl, which stores the window, and then ToLoadControlData.
 * ToLoadControlData restores the selected account and runs the database update under a modal
 * progress dialog. The F_ methods forward events to Action fields registered elsewhere and skip
 * them when the field is null. The chosen account is persisted through ReportSettingManager and
 * mirrored into BGlobalConfig.CurrentUser. Any method that touches ReportMainControl needs
 * ToInitControl to have run first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Jwsem.MainSDK.Models;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.UpdateDB;
using Report.ExControls.Windows;
using Report.MainReport.CustomProgressBar;
using Report.MainReport.Log;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;

namespace Report.MainReport.Manage
{
    public class MainManager
    {
        /// <summary>
        /// Assigned by ToInitControl and dereferenced by the back-task pass-throughs and by the
        /// dialog shown when the database update fails.
        /// </summary>
        public static ReportMain ReportMainControl;


        #region 第三方调用

        /// <summary>
        /// Listener for newly added cloud accounts; it stays null until someone registers, and
        /// calls are then skipped.
        /// </summary>
        internal static Action<ResGetAccList> F_Editor_AddAccount_Click;

        internal static Action<List<long>> F_Editor_DeleteAccount_Click;

        internal static Action<bool> F_ReportCenter_HideReportPanel_Click;

        internal static Action F_ReportCenter_PaymentComplate_Click;

        /// <summary>
        /// Returns true whether or not a listener exists. An exception thrown by the listener is
        /// not caught here.
        /// </summary>
        public static bool F_Editor_DeleteAccount(List<long> arg)
        {
            if (F_Editor_DeleteAccount_Click != null)
            {
                F_Editor_DeleteAccount_Click(arg);
            }

            return true;
        }

        /// <summary>
        /// Only accounts whose QH360Data.IsCloud is 1 reach the listener, one call per account. For
        /// example, three accounts flagged 1, 0, 1 produce two calls. A null or empty list does
        /// nothing.
        /// </summary>
        public static void F_Editor_AddAccount(List<ResGetAccList> aAccList)
        {
            if (aAccList != null && aAccList.Count > 0)
            {
                foreach (var item in aAccList)
                {
                    if (item.QH360Data.IsCloud == 1)
                    {
                        if (F_Editor_AddAccount_Click != null)
                        {
                            F_Editor_AddAccount_Click(item);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// The token is replaced only when aAID matches the Id of the global current user; any
        /// other id is ignored. Errors are logged, not thrown.
        /// </summary>
        public static void F_Editor_RefreshToken(long aAID, string aToken)
        {
            try
            {
                if (BGlobalConfig.CurrentUser != null && BGlobalConfig.CurrentUser.Id == aAID)
                {
                    BGlobalConfig.CurrentUser.AccessToken = aToken;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("刷新token失败", ex);
            }
        }

        /// <summary>
        /// Errors thrown by the payment listener are logged and swallowed, so the caller never sees
        /// them.
        /// </summary>
        public static void F_ReportCenter_PaymentComplate()
        {
            try
            {
                if (F_ReportCenter_PaymentComplate_Click != null)
                {
                    F_ReportCenter_PaymentComplate_Click();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("支付完成刷新失败", ex);
            }
        }

        #endregion

        /// <summary>
        /// Routes BGlobalConfig's account lookup through AccountManager's delegate. It returns
        /// false only if that assignment throws.
        /// </summary>
        public static bool ToLoadConfig(string aUserIndex = null)
        {
            try
            {
                BGlobalConfig.GetAccountByOID = AccountManager.D_GetAccountByOID;

                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 初始化主控件
        /// </summary>
        /// <returns></returns>
        public static bool ToInitControl(ReportMain aReportWindow)
        {
            try
            {
                ReportMainControl = aReportWindow;

                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// 加载窗体数据
        /// </summary>
        /// <returns></returns>
        public static bool ToLoadControlData()
        {
            try
            {
                // The account is selected before the dialog opens, so the saved or fallback
                // account is already current while the update runs.
                var onlineAccount = GetCurrentAccount();
                if (onlineAccount != null)
                {
                    ToSelectAccount(onlineAccount.AccID);
                }

                // ShowDialog blocks until the task reports completion. ToUpdateDBWork completes it
                // in a finally block, so the dialog closes even when the update throws.
                TaskProgressBar taskProgressBar = new TaskProgressBar(new TaskCommand(null, "正在创建索引...", ToUpdateDBWork, ETaskType.Begin, true), false, false, true);
                taskProgressBar.ShowDialog();
                
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs as the progress dialog's work. It updates the local database against the current
        /// account list, then starts the expiry checks in the background.
        /// </summary>
        private static void ToUpdateDBWork(TaskCommand aComm, object[] aArgsList)
        {
            try
            {
                //1.检查是否需要更新DB
                var updateRest = UpdateDBHelper.ToUpdateDB(AccountManager.D_GetAccountList());

                // If the update fails, a message box is shown through ReportMainControl and the
                // process then exits with code 1.
                if (!updateRest)
                {
                    InvokeHelper.Invoke(ReportMainControl, () =>
                    {
                        MessageDialog.Show("本地数据出现异常，请联系客服人员进行在线恢复。");
                        Environment.Exit(1);
                    }, DispatcherPriority.Normal);
                }

                //2.检查是否过期
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    // The expiry checks run on a thread-pool thread after a 100 ms pause, so they
                    // don't keep the progress dialog open.
                    Thread.Sleep(100);

                    // Left7DaysCheck runs only when ExpiredCheck returns true.
                    var leftRest = CheckManager.ExpiredCheck();
                    if (!leftRest)
                    {
                        return;
                    }

                    CheckManager.Left7DaysCheck();
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                // Completing the task is what releases ShowDialog in ToLoadControlData.
                aComm.Complate(true);
            }
        }

        /// <summary>
        /// 获取当前账号
        /// </summary>
        public static ResGetAccList CurrentUser { get; set; }

        /// <summary>
        /// Returns null both when the list delegate is unset and when it throws. In the second case
        /// only a fixed message is logged, not the exception.
        /// </summary>
        public static List<ResGetAccList> GetOnlineAccountList()
        {
            try
            {
                List<ResGetAccList> aAccountList = null;
                if (AccountManager.D_GetAccountList != null)
                {
                    aAccountList = AccountManager.D_GetAccountList();
                }

                return aAccountList;
            }
            catch (Exception)
            {
                ReportLog.Report.Print.Error("GetOnlineAccountList,获取账号列表时发生异常。");
                return null;
            }
        }

        /// <summary>
        /// 保存当前账户到缓存
        /// </summary>
        /// <param name="aAccount"></param>
        private static void SaveCurrentAccount(ResGetAccList aAccount)
        {
            // The selected id is written to the settings file before the in-memory state changes.
            try
            {
                if (aAccount != null)
                {
                    ReportSettingManager.SaveIsSelectSetting(aAccount.AccID);

                    CurrentUser = aAccount;
                    BGlobalConfig.CurrentUser = aAccount;
                }
                else
                {
                    // Clearing the selection writes -1 and resets CurrentUser only, so
                    // BGlobalConfig.CurrentUser keeps its previous value.
                    ReportSettingManager.SaveIsSelectSetting(-1);

                    CurrentUser = null;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取当前账户
        /// </summary>
        /// <returns></returns>
        private static ResGetAccList GetCurrentAccount()
        {
            // Prefers the account id saved in settings. If that id is -1 or no longer in the list,
            // the list is sorted in place by AccName and the first entry is taken. Example: saved
            // id 7 is missing and the names are "b" and "a", so the account named "a" is returned.
            // An empty or null list, or any error, gives null.
            try
            {
                ResGetAccList aUserModel = null;

                var aAccountList = GetOnlineAccountList();
                if (aAccountList != null && aAccountList.Count > 0)
                {
                    //已保存账户
                    var _IsSelect = ReportSettingManager.LoadIsSelectSetting();
                    // -1 is the value the settings use for no saved selection.
                    if (_IsSelect != -1)
                    {
                        aUserModel = aAccountList.Find(u => u.AccID == _IsSelect);
                        if (aUserModel != null)
                        {
                            return aUserModel;
                        }
                    }

                    //默认取账户列表的第一个账户
                    aAccountList.Sort((x, y) => string.Compare(x.AccName, y.AccName));
                    aUserModel = aAccountList[0];

                    return aUserModel;
                }

                return null;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 选择账号令牌
        /// </summary>
        /// <param name="aID"></param>
        /// <param name="aSelectIndex"></param>
        /// <returns></returns>
        public static void ToSelectAccount(long? aID, List<long> aSelectIndex = null)
        {
            try
            {
                // A null id, or an id that D_GetAccountByOID cannot resolve, leaves the current
                // selection unchanged.
                if (aID != null)
                {
                    ResGetAccList userModel = AccountManager.D_GetAccountByOID(aID.Value);
                    if (userModel != null)
                    {
                        SaveCurrentAccount(userModel);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        #region 消息处理

        /// <summary>
        /// These pass-throughs dereference ReportMainControl, so they need ToInitControl to have
        /// run.
        /// </summary>
        public static void AddBackTask(TaskCommand command)
        {
            ReportMainControl.AddBackTask(command);
        }

        public static void RemoveBackTask(TaskCommand aComm)
        {
            ReportMainControl.RemoveBackTask(aComm);
        }

        public static void ReturenBackTask(TaskCommand aComm)
        {
            ReportMainControl.ReturenBackTask(aComm);
        }

        #endregion

        /// <summary>
        /// Forwards the flag to the registered panel listener, if there is one.
        /// </summary>
        public static void HideReportRightAD(bool b)
        {
            if (F_ReportCenter_HideReportPanel_Click != null)
            {
                F_ReportCenter_HideReportPanel_Click(b);
            }
        }
    }
}
