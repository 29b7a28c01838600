/*
 * Shows a notice when the user's report service can't be used. The constructor records the reason
 * and, optionally, the days left, decides whether the in-app payment flow is offered, and then
 * calls InitData. InitData sets the button caption, loads the user info, wires the events and
 * picks the message and target page for the reason. The go button either opens the payment window,
 * closing this one only when that call returns true, or opens the chosen page in the default
 * browser. Close and cancel both just close the window, and moving the mouse with the left button
 * held drags it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Report.Model.Log;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;
using Report.Model.Config;
using Report.MainReport.Manage;

namespace Report.MainReport.NoticeWindow
{
    public partial class PermissionNotEnough : Window
    {
        #region 字段
        /// <summary>
        /// The reason the window is shown; the switch in InitData uses it to pick the message and
        /// target page.
        /// </summary>
        private NotEnoughType notEnoghType;
        private string desc;
        /// <summary>
        /// The page the go button opens when the payment flow is not offered. It stays null for any
        /// reason the switch does not handle.
        /// </summary>
        private string gouri;
        /// <summary>
        /// Only the second constructor sets this. Otherwise it stays 0, and the Left7Days message
        /// would read 0 days.
        /// </summary>
        private int leftDays;
        /// <summary>
        /// Filled by InitData. Its Mobile value is appended to the team purchase page in the
        /// NotPurchased case.
        /// </summary>
        private ResGetInfo userModel;
        /// <summary>
        /// Fixed at construction. It chooses between the in-app payment window and the browser page
        /// for both the button caption and the click.
        /// </summary>
        private bool isPaymentShow = false;
        #endregion

        #region 构造
        /// <summary>
        /// 权限不足窗口
        /// </summary>
        /// <param name="aType">1：没有权限、2：过期、3：即将过期NotEnough</param>
        public PermissionNotEnough(NotEnoughType aType)
        {
            notEnoghType = aType;
            // InitializeComponent must run before InitData, because InitData uses Button_Go,
            // TextBlock_Desc and the other controls it creates.
            InitializeComponent();
            // The payment flag is computed before InitData because InitData reads it to choose the
            // caption.
            if (CheckManager.CheckPayment(null))
            {
                isPaymentShow = true;
            }
            else
            {
                isPaymentShow = false;
            }
            InitData();
        }

        /// <summary>
        /// 权限不足窗口
        /// </summary>
        /// <param name="aType">1：没有权限、2：过期、3：即将过期NotEnough</param>
        /// <param name="aLeftDays">剩余天数</param>
        public PermissionNotEnough(NotEnoughType aType, int aLeftDays)
        {
            notEnoghType = aType;
            // leftDays is stored before InitData, which formats it into the Left7Days message.
            leftDays = aLeftDays;
            InitializeComponent();
            if (CheckManager.CheckPayment(null))
            {
                isPaymentShow = true;
            }
            else
            {
                isPaymentShow = false;
            }
            InitData();
        }
        #endregion

        #region 数据初始化
        /// <summary>
        /// 数据初始化
        /// </summary>
        private void InitData()
        {
            try
            {
                if (isPaymentShow)
                {
                    Button_Go.Content = "立即升级";
                }
                else
                {
                    Button_Go.Content = "去官网升级";
                }
                
                #region 用户数据获取
                //用户数据获取
                userModel = Bll.BLLManager.AccountManager.GetUserInfo();
                #endregion

                #region 按钮事件绑定
                Button_Go.Click += Button_Go_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                Button_Close.Click += Button_Close_Click;
                this.MouseMove += WinFrame_MouseMove;
                #endregion

                #region 业务处理
                switch (this.notEnoghType)
                { 
                    //没有权限，并且没购买的情况
                    case NotEnoughType.NotPurchased:
                        if (ReportConfig.ProductUserType == EProductUserType.Personal)
                        {
                            desc = "要使用本功能，需要购买服务";
                            gouri = "http://print.example/";
                        }
                        else
                        {
                            desc = "要使用本功能，需要购买服务";
                            // The message is the same for both user types; only the team page
                            // receives the account's mobile number as the rm query value.
                            gouri = "http://team.example/print?rm=" + userModel.Mobile;
                        }
                        break;
                    //过期的情况
                    case NotEnoughType.Expired:
                        if (ReportConfig.ProductUserType == EProductUserType.Personal)
                        {
                            desc = "您的报表服务已过期，需要续费后正常使用服务";
                            gouri = "http://print.example/";
                        }
                        else
                        {
                            desc = "您的报表服务已过期，需要续费后正常使用服务";
                            gouri = "http://team.example/print?rm=";
                        }
                        break;
                    //服务即将过期
                    case NotEnoughType.Left7Days:
                        if (ReportConfig.ProductUserType == EProductUserType.Personal)  
                        {
                            // For example, leftDays 3 gives "您的报表服务3天之后过期，请及时续费".
                            desc = String.Format("您的报表服务{0}天之后过期，请及时续费",leftDays);
                            gouri = "http://print.example/";
                        }
                        else
                        {
                            desc = String.Format("您的报表服务{0}天之后过期，请及时续费", leftDays);
                            gouri = "http://team.example/print?rm=";
                        }
                        break;
                    //没有权限，并且没开通的情况
                    case NotEnoughType.NotOpen:
                        // This case ignores the user type and uses one page for everyone.
                        desc = "您需要成为vip讲师或者高校vip教师才能使用本服务，需要购买哦！";
                        gouri = "http://teach.example/teach?src=print&from=print_zuoti";
                        break;
                    // Any other reason leaves desc and gouri null, so the text block shows
                    // nothing.
                    default:
                        break;
                }
                #endregion
                // Set once after the switch so that a single assignment covers every case.
                TextBlock_Desc.Text = desc;

            }
            catch (Exception ex)
            {
                // The error is only logged, and the window still opens with whatever was set
                // before the failure.
                MyLog.Log.Print.Error("初始化窗口数据异常", ex);
            }
        }
        #endregion
        #region 窗口按钮事件

        /// <summary>
        /// 关闭窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 升级按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Go_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isPaymentShow)
                {
                    // The notice closes only when ShowPaymentWindow returns true; otherwise it
                    // stays open so the user can try again or cancel.
                    if (Report.MainReport.Manage.CheckManager.ShowPaymentWindow(false))
                    {
                        this.Close();
                    }
                }
                else
                {
                    // UseShellExecute set to true makes the system open the address with the
                    // default browser instead of trying to start it as a program; on .NET Core and
                    // later the default is false.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(gouri) { UseShellExecute = true });                    
                }
            }
            catch (Exception ex)
            {
                // Errors such as a null gouri or no browser association are logged, and the window
                // stays open.
                MyLog.Log.Print.Error("用户手动跳转路径异常", ex);
            }
        }
        #endregion

        #region 窗体事件
        private void WinFrame_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove works only while the left button is down and throws
            // InvalidOperationException otherwise, hence the check.
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        #endregion
    }
}
