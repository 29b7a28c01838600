/*
 * Drives the account edit panel: it loads one account's data into the panel's text boxes and
 * buttons, shows the account's online status, and handles the budget, excluded-IP, quota, refresh
 * and relogin buttons. ToLoadData remembers the DBKey and an MAccount built from the stored record
 * plus the account manager's live data. The button handlers do nothing until both are set, and
 * ToClear drops them again. ToLoadData, ToSetStatus and ToClear take the same lock, and the
 * control updates made by ToLoadData, ToSetStatus, EnableControl and ClearControlData go through
 * InvokeHelper.Invoke on the control. Apart from ToClear, each method catches and logs exceptions
 * rather than letting them reach the caller.
 */
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.ToolResponse;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// Build one helper per AccountEdit control: the constructor subscribes the click handlers, so
    /// a second helper on the same control would run each handler twice per click.
    /// </summary>
    public class AccountEditHelper
    {
        AccountEdit AccEditControl;
        /// <summary>
        /// Key of the account currently shown. It is null before the first ToLoadData and after
        /// ToClear, and while it is null every button handler returns early.
        /// </summary>
        Editor.Domain.Common.DBKey CurrentKey;
        /// <summary>
        /// Stored record merged with the live account fields. It stays null when the account
        /// manager has no account for the key, so the buttons do nothing even though CurrentKey is
        /// set.
        /// </summary>
        MAccount CurrentData;
        /// <summary>
        /// Lock shared by ToLoadData, ToSetStatus and ToClear so that those three run one at a
        /// time.
        /// </summary>
        object _lockobj = null;
        public AccountEditHelper(AccountEdit aControl)
        {
            _lockobj = MyTools.NewGuid();
            AccEditControl = aControl;
            InitControl();
        }

        #region 加载数据到界面
        /// <summary>
        /// Loads the account named by aKey. It reads the stored MAccount, overlays the ID, name and
        /// company from the account manager, then fills the panel on the control's dispatcher.
        /// </summary>
        public void ToLoadData(Editor.Domain.Common.DBKey aKey)
        {
            try
            {
                lock (_lockobj)
                {
                    // A null key leaves the previous account and the panel contents unchanged.
                    if (aKey == null)
                        return;
                    CurrentKey = aKey;
                    // CurrentData is cleared before the lookup, so if the account is not found or
                    // a later step throws, the handlers see null data and do nothing.
                    CurrentData = null;

                    // The key's value is converted to the numeric account ID used by both the
                    // account manager and the stored-record lookup.
                    long AccountID = MyConvert.ToLong(CurrentKey.Key);
                    //加载帐号基本数据
                    var _user = Editor.BLL.Factory.AccountManager.GetAccountByID(AccountID);
                    if (_user != null)
                    {
                        CurrentData = Editor.BLL.EditorDB.BAccount.GetByAccountID(aKey, AccountID);
                        // With no stored record yet, a blank MAccount with Balance -1 is used, and
                        // -1 is later displayed as "-" rather than as a zero balance.
                        if (CurrentData == null)
                        {
                            CurrentData = new MAccount();
                            CurrentData.Balance = -1;

                        }

                        // The identity fields always come from the live account and overwrite
                        // whatever the stored record held.
                        CurrentData.ID = _user.AccID;                        
                        CurrentData.Name = _user.AccName;
                        CurrentData.ComName = _user.QH360Data.CompanyName;

                        //把数据呈现到界面上
                        InvokeHelper.Invoke(AccEditControl, new Action(delegate
                            {
                                // IsCloud equal to 1 shows the cloud icon; any other value hides
                                // it.
                                if (_user.QH360Data.IsCloud == 1)                                
                                    AccEditControl.acloudImage.Visibility = System.Windows.Visibility.Visible;                                
                                else                                
                                    AccEditControl.acloudImage.Visibility = System.Windows.Visibility.Collapsed;
                                
                                AccEditControl.TextBox_ID.Text = CurrentData.ID.ToString();
                                AccEditControl.TextBox_Name.Text = CurrentData.Name;
                                
                                AccEditControl.TextBox_CompanyName.Text = CurrentData.ComName;
                                // The balance is shown with thousands separators and no decimals,
                                // so 1234567 becomes "1,234,567", while the -1 placeholder becomes
                                // "-".
                                if (CurrentData.Balance == -1)
                                    AccEditControl.TextBox_Balance.Text = "-";
                                else
                                    AccEditControl.TextBox_Balance.Text = CurrentData.Balance.ToString("#,##0");
                                
                                if (CurrentData.Balance == -1)
                                    AccEditControl.TextBox_Balance.Text = "-";
                                else
                                    AccEditControl.TextBox_Balance.Text = CurrentData.Balance.ToString("#,##0");

                                // The remaining quota is read from QuotaManager by account ID, and
                                // Button_Quota_Click passes new values to it through SetQuota. A
                                // value of -1 is shown as "-".
                                int quota = Editor.Application.Manager.QuotaManager.GetQuota(CurrentData.ID);
                                if (quota == -1)
                                    AccEditControl.TextBox_QuotaRemain.Text = "-";
                                else
                                    AccEditControl.TextBox_QuotaRemain.Text = quota.ToString();

                                // A zero budget keeps the plain "预算" label. Any other budget is
                                // shown with two decimals, so 1500.5 becomes "1,500.50".
                                if (CurrentData.Budget == 0)
                                    AccEditControl.Button_Budget.Content = "预算";
                                else
                                    AccEditControl.Button_Budget.Content = CurrentData.Budget.ToString("#,##0.00");


                                // ExcludeIps holds a JSON array of strings. When it deserializes
                                // to null or to an empty list, the button keeps its "排除IP" label.
                                var excludeips = MyJson.Deserialize<List<string>>(CurrentData.ExcludeIps);
                                if (excludeips == null || excludeips.Count == 0)
                                {
                                    AccEditControl.Button_ExcludeIps.Content = "排除IP";
                                }
                                else
                                {
                                    // The count is shown against 200, so three entries give
                                    // "排除(3/200)".
                                    string tip = string.Format("排除({0}/{1})", excludeips.Count, 200);
                                    AccEditControl.Button_ExcludeIps.Content = tip;
                                }
                                
                            }), System.Windows.Threading.DispatcherPriority.Normal);                        
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged and the caller gets no signal. CurrentKey stays set,
                // while CurrentData may be null or partly filled depending on where the failure
                // happened.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 更新帐号在线状态
        /// <summary>
        /// 更新在线状态
        /// </summary>
        /// <param name="aKey">帐号ID值</param>
        /// <param name="aStatus">要更新的状态</param>
        public void ToSetStatus(Editor.Domain.Common.DBKey aKey, EOnlineStatus aStatus)
        {

            try
            {
                lock (_lockobj)
                {
                    if (aKey == null)
                        return;
                    long AccountID = MyConvert.ToLong(aKey.Key);
                    var _user = Editor.BLL.Factory.AccountManager.GetAccountByID(AccountID);
                    // The account is looked up only to confirm that it exists; the status shown
                    // comes from aStatus, not from the account.
                    if (_user != null)
                    {
                        InvokeHelper.Invoke(AccEditControl, new Action(delegate
                            {
                                // Each branch sets both the status text and the relogin button, so
                                // the panel reflects the latest call.
                                switch (aStatus)
                                {
                                    // 登陆中 and 指数Top5 blank the text and hide relogin, but they
                                    // leave the text colour from the previous status.
                                    case EOnlineStatus.登陆中:
                                    case EOnlineStatus.指数Top5:
                                        AccEditControl.TextBox_Status.Text = "";
                                        AccEditControl.Button_Relogin.Visibility = System.Windows.Visibility.Collapsed;
                                        break;
                                    // Online shows green text taken from the enum's attached
                                    // display text and makes the relogin button visible.
                                    case EOnlineStatus.在线:
                                        BrushConverter brushConverter0 = new BrushConverter();
                                        AccEditControl.TextBox_Status.Foreground = (Brush)brushConverter0.ConvertFromString("#FF00FF00");
                                        AccEditControl.TextBox_Status.Text = aStatus.GetAttachBinderData();
                                        AccEditControl.Button_Relogin.Visibility = System.Windows.Visibility.Visible;
                                        break;
                                    // Any other status is shown in red with relogin hidden, so
                                    // relogin is offered only while the account is online.
                                    default:
                                        BrushConverter brushConverter = new BrushConverter();
                                        AccEditControl.TextBox_Status.Foreground = (Brush)brushConverter.ConvertFromString("#FFFF0000");
                                        AccEditControl.TextBox_Status.Text = aStatus.GetAttachBinderData();
                                        AccEditControl.Button_Relogin.Visibility = System.Windows.Visibility.Collapsed;                                        
                                        break;
                                }
                                
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion



        #region 清除编辑缓存数据
        /// <summary>
        /// Forgets the current account under the lock, then blanks the panel; ClearControlData runs
        /// after the lock is released.
        /// </summary>
        public void ToClear()
        {
            lock (_lockobj)
            {
                this.CurrentKey = null;
                this.CurrentData = null;
            }
            ClearControlData();
        }
        #endregion

        #region 设置界面是否可编辑
        /// <summary>
        /// Enables or disables the whole user control, and with it the boxes and buttons inside it,
        /// on the control's dispatcher.
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                InvokeHelper.Invoke(AccEditControl, new Action(delegate
                {
                    AccEditControl.IsEnabled = value;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 清除数据,用窄重新加载
        /// <summary>
        /// Resets the panel to the empty look ToLoadData uses for missing values and restores the
        /// default budget and excluded-IP labels. The status text colour and the relogin button's
        /// visibility are not reset here.
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(AccEditControl, new Action(delegate
                    {
                        AccEditControl.acloudImage.Visibility = System.Windows.Visibility.Collapsed;
                        AccEditControl.TextBox_ID.Text = "";
                        AccEditControl.TextBox_CompanyName.Text = "";
                        AccEditControl.TextBox_Name.Text = "";
                        AccEditControl.TextBox_Status.Text = "";
                        AccEditControl.TextBox_Balance.Text = "";
                        AccEditControl.TextBox_QuotaRemain.Text = "";
                        AccEditControl.Button_Budget.Content = "预算";
                        AccEditControl.Button_ExcludeIps.Content = "排除IP";
                    }), System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion



        #region 初始化控件
        /// <summary>
        /// Subscribes the five button handlers. It is called only from the constructor, and the
        /// shown code never unsubscribes them.
        /// </summary>
        private void InitControl()
        {
            try
            {
                AccEditControl.Button_Budget.Click += new System.Windows.RoutedEventHandler(Button_Budget_Click);
                
                AccEditControl.Button_ExcludeIps.Click += new System.Windows.RoutedEventHandler(Button_ExcludeIps_Click);
                AccEditControl.button_Refresh.Click += new RoutedEventHandler(btnRefresh_Click);
                AccEditControl.Button_Quota.Click += new System.Windows.RoutedEventHandler(Button_Quota_Click);
                AccEditControl.Button_Relogin.Click += new System.Windows.RoutedEventHandler(Button_Relogin_Click);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion


        #region 控件 事件
        /// <summary>
        /// Asks the account manager to log the account in again. If the account comes back, its new
        /// online status is shown through ToSetStatus, which takes the lock and looks the account
        /// up again by key.
        /// </summary>
        void Button_Relogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens until ToLoadData has found an account; the same guard opens each
                // handler below.
                if (CurrentKey == null || CurrentData == null)
                    return;
                var account = Editor.BLL.Factory.AccountManager.AccountRelogin(CurrentData.ID);
                if (account != null)
                {
                    ToSetStatus(CurrentKey, (EOnlineStatus)account.QH360Data.OnlineStatus);

                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("AccountEditHelper.Button_Relogin_Click", ex);
            }
        }

        /// <summary>
        /// Resets the account's promotion quota after a permission check and reports any failure in
        /// a message box. On success it caches and shows the remaining quota, then opens the quota
        /// dialog.
        /// </summary>
        void Button_Quota_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentKey == null || CurrentData == null)
                    return;
                // If the permission check fails, the click ends here with nothing shown by this
                // method.
                if (!Editor.Application.Manager.CheckManager.Permission_ResetQuotas(null, true))
                    return;
                APIResult result = new APIResult();
                result = Editor.BLL.EditorDB.BAccount.ResetQuota(CurrentKey);

                // A null result counts as a failure, and only the first failure entry is used for
                // the message.
                if (result == null || result.Status != ResultStatus.Success)
                {
                    string msg = "重置失败。";
                    if (result != null && result.Failures != null && result.Failures.Count > 0)
                    {
                        long errorcode = result.Failures[0].code;
                        // Error code 90401 gets a fixed explanatory message instead of the
                        // server's text.
                        if (errorcode == 90401)
                        {
                            msg = "使用QQ登录并绑定OpenID后，可在360推广助手进行修改";
                        }
                        else
                        {
                            msg = result.Failures[0].message;
                        }
                    }

                    MessageDialog.Show(msg);
                }
                else
                {
                    // On success the data is read as a ResetQuota, and the remaining quota is
                    // cached in QuotaManager so that a later ToLoadData shows the same figure.
                    ResetQuota viewmodel = result.Data as ResetQuota;
                    Editor.Application.Manager.QuotaManager.SetQuota(CurrentData.ID, MyConvert.ToInt(viewmodel.quotaRemain));

                    // The text box is set directly here because a click handler already runs on
                    // the UI thread. A zero or negative remainder shows "-".
                    if (viewmodel.quotaRemain <= 0)
                        AccEditControl.TextBox_QuotaRemain.Text = "-";
                    else
                        AccEditControl.TextBox_QuotaRemain.Text = MyConvert.ToInt(viewmodel.quotaRemain).ToString();


                    // The modal dialog receives the whole reset result and is owned by, and
                    // centred on, the main window.
                    Editor.Application.Operate.Advanced.AccountQuota quotawin = new Editor.Application.Operate.Advanced.AccountQuota(viewmodel);
                    quotawin.Owner = System.Windows.Application.Current.MainWindow;
                    quotawin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    quotawin.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("重置推广额出错", ex);
            }
        }

        /// <summary>
        /// Asks AccountInfoManager to fetch the account's info again; this handler does not update
        /// the panel itself.
        /// </summary>
        void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentKey == null || CurrentData == null)
                    return;
                Editor.Application.Manager.AccountInfoManager.ToGetInfo(CurrentData.ID, true);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        void Button_ExcludeIps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentKey == null || CurrentData == null)
                    return;

                // Opens the modal excluded-IP dialog with the current key and the raw JSON list.
                // This handler does not refresh the button label after the dialog closes.
                Editor.Application.Operate.Advanced.AccountExcludeIP win = new Editor.Application.Operate.Advanced.AccountExcludeIP(CurrentKey, CurrentData.ExcludeIps);
                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        void Button_Budget_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CurrentKey == null || CurrentData == null)
                    return;

                // Opens the budget dialog in the same way, passing the key and the current budget.
                // The button label is not updated here after the dialog closes.
                Editor.Application.Operate.Advanced.AccountBudget win = new Editor.Application.Operate.Advanced.AccountBudget(CurrentKey, CurrentData.Budget);
                win.Owner = System.Windows.Application.Current.MainWindow;
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion


    }
}
