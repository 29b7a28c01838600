/*
 * Wraps a CustomProgressBar window in a small state machine so callers can show, hide, update and
 * close a progress dialog owned by the application's main window. The constructors record the bar
 * options and build the window, with its layout and event wiring passed through InvokeOnCheck.
 * ShowDialog and BeginShowDialog move mStatus from NoInit or Hide to Show under ThreadLock, Hide
 * moves it to Hide, and Close moves it to Destroyed. The window's own Closing is vetoed unless
 * Close has set mForceClose first. Button clicks and unrequested close attempts reach callers
 * through the ClickCancel, ClickSwitch and ClickClose delegates, and SetTitle, SetContent and
 * SetValue push text and progress without consulting mStatus.
 */
using System;
using System.Text;
using log4net;
using System.Data;
using Report.Model.Enum;
using Report.Model.Common;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using Pro.Common;

namespace Report.MainReport.CustomProgressBar
{
    public class CustomProgressBarHelper
    {

        #region 属性和变量

        /// <summary>
        /// Lock object shared by ShowDialog, BeginShowDialog, Close and Hide, so that each status
        /// check and the transition that follows it happen as one step.
        /// </summary>
        private object ThreadLock = MyTools.NewGuid();

        /// <summary>
        /// Last progress value and maximum; CreateControlBase copies them into the bar when the
        /// window is built.
        /// </summary>
        private double mCurrent;
        private bool mIsIndeterminate;
        private double mMax;
        private bool mShowCancel;
        private bool mShowSwitch;
        /// <summary>
        /// Set only by Close, just before the window is closed, so mControl_Closing can tell a
        /// requested close from any other close attempt.
        /// </summary>
        private bool mForceClose;
        /// <summary>
        /// Lifecycle state: NoInit until first shown, then Show or Hide, and Destroyed after Close;
        /// the show methods act only from NoInit or Hide.
        /// </summary>
        private CustomProgressBarStatusEnum mStatus;

        public CustomProgressBar mControl = null;

        /// <summary>
        /// 点击Cancel时触发
        /// </summary>
        public Action ClickCancel = null;
        /// <summary>
        /// 点击Switch时触发
        /// </summary>
        public Action ClickSwitch = null;
        /// <summary>
        /// 非正常途径关闭时触发，在取消窗口之前处理。
        /// </summary>
        public Action ClickClose = null;

        
        #endregion

        # region 构造函数

        /// <summary>
        /// Builds the helper with a chosen bar style and button visibility; the bar starts at 0 of
        /// a maximum of 1.
        /// </summary>
        public CustomProgressBarHelper(bool aIsIndeterminate,bool aShowSwitch,bool aShowCancel)
        {
            try
            {
                mIsIndeterminate = aIsIndeterminate;
                mShowSwitch = aShowSwitch;
                mShowCancel = aShowCancel;
                mCurrent = 0;
                mMax = 1;
                mForceClose = false;
                mStatus = CustomProgressBarStatusEnum.NoInit;
                // Runs last because CreateControlBase reads the fields assigned above.
                CreateControl();
            }
            catch (Exception oe)
            {
                // Errors are logged and not rethrown, so construction still returns even if the
                // window could not be built.
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60534), oe);
            }
        }

        /// <summary>
        /// Default setup: a determinate bar, the Switch button hidden and the Cancel button shown.
        /// </summary>
        public CustomProgressBarHelper()
        {
            try
            {
                mIsIndeterminate = false;
                mShowSwitch = false;
                mShowCancel = true;
                mCurrent = 0;
                mMax = 1;
                mForceClose = false;
                mStatus = CustomProgressBarStatusEnum.NoInit;
                CreateControl();
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60584), oe);
            }
        }

        #endregion

        #region 事件对应函数

        /// <summary>
        /// 创建控件。
        /// </summary>
        private void CreateControl()
        {
            try
            {
                mControl = new CustomProgressBar();
                // The window is created first, and CreateControlBase then applies layout and wires
                // events through InvokeOnCheck at Normal priority.
                mControl.InvokeOnCheck(CreateControlBase
                    , System.Windows.Threading.DispatcherPriority.Normal
                    );
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60634), oe);
            }
        }


        /// <summary>
        /// 当控件控制的窗体被关闭前触发
        /// </summary>
        private void mControl_Closing(object aParam1, CancelEventArgs aParam2)
        {
            try
            {
                // Any close not started by Close is cancelled, so the window stays open and
                // ClickClose lets the caller decide what happens next.
                if (!mForceClose)
                {
                    aParam2.Cancel = true;
                    if (ClickClose != null) { ClickClose(); }
                }
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(oe);
            }
        }

        /// <summary>
        /// 当点击切换按钮时触发。
        /// </summary>
        private void button_Switch_Click(object aParam1, RoutedEventArgs aParam2)
        {
            try
            {
                if (ClickSwitch != null)
                {
                    ClickSwitch();
                }
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(oe);
            }
        }

        /// <summary>
        /// 当点击取消按钮时触发。
        /// </summary>
        void button_Cancel_Click(object aParam1, RoutedEventArgs aParam2)
        {
            try
            {
                if (ClickCancel != null) { ClickCancel(); }
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(oe);
            }
        }
        #endregion

        #region 内部函数

        /// <summary>
        /// Shows the window as a modal dialog without blocking the caller; a second call while
        /// already shown, or any call after Close, does nothing.
        /// </summary>
        public void ShowDialog()
        {
            bool lShow = false;
            lock (ThreadLock)
            {
                if (mStatus == CustomProgressBarStatusEnum.NoInit
                    || mStatus == CustomProgressBarStatusEnum.Hide)
                {
                    lShow = true;
                }
                if (lShow)
                {
                    mStatus = CustomProgressBarStatusEnum.Show;
                    // The modal call is routed through a thread-pool item to ShowWindow_Second,
                    // which hands it back to the window through InvokeOnCheck.
                    ThreadPool.QueueUserWorkItem(ShowWindow_Second);
                }
            }
        }


        /// <summary>
        /// Like ShowDialog, but queues the modal call directly on the window's Dispatcher with
        /// BeginInvoke, and errors are logged instead of thrown.
        /// </summary>
        public void BeginShowDialog()
        {
            try
            {
                lock (ThreadLock)
                {
                    bool lShow = false;
                    if (mStatus == CustomProgressBarStatusEnum.NoInit
                        || mStatus == CustomProgressBarStatusEnum.Hide)
                    {
                        lShow = true;
                    }
                    if (lShow)
                    {
                        mStatus = CustomProgressBarStatusEnum.Show;
                        // ShowWindow_Base does not recheck mStatus, so a Hide or Close that runs
                        // before this queued call still leaves the dialog to be opened.
                        mControl.Dispatcher.BeginInvoke(new Action(ShowWindow_Base));
                    }
                }
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60668), oe);
            }
        }


        /// <summary>
        /// Ends the dialog for good; once the status is Destroyed, neither show method opens it
        /// again.
        /// </summary>
        public void Close()
        {
            lock (ThreadLock)
            {
                // Must be set before CloseBase runs, or mControl_Closing would cancel the close
                // and raise ClickClose.
                mForceClose = true;

                // From NoInit the window was never opened, so only the status changes.
                if (mStatus == CustomProgressBarStatusEnum.Show
                    || mStatus == CustomProgressBarStatusEnum.Hide)
                {
                    mControl.InvokeOnCheck(CloseBase
                        , System.Windows.Threading.DispatcherPriority.Normal
                        );
                }
                mStatus = CustomProgressBarStatusEnum.Destroyed;
            }
        }


        /// <summary>
        /// Hides the window only when it is currently shown; the status becomes Hide in every case,
        /// which lets a later ShowDialog reopen it.
        /// </summary>
        public void Hide()
        {
            lock (ThreadLock)
            {
                if (mStatus == CustomProgressBarStatusEnum.Show)
                {
                    mControl.InvokeOnCheck(HideBase
                            , System.Windows.Threading.DispatcherPriority.Normal
                            );
                }
                mStatus = CustomProgressBarStatusEnum.Hide;
            }
        }


        public void SetContent(string aContent)
        {
            // The label is updated whatever the current status is.
            mControl.InvokeOnCheck(() =>
            {
                mControl.label_Content.Content = aContent;

            }
              , System.Windows.Threading.DispatcherPriority.Normal
              );


        }

        public void SetTitle(string aTitle)
        {
            // Sets both the window caption and the title label to the same text.
            mControl.InvokeOnCheck(() =>
            {
                mControl.Title = aTitle;
                mControl.label_Title.Content = aTitle;

            }
              , System.Windows.Threading.DispatcherPriority.Normal
              );
        }

        /// <summary>
        /// Updates value, maximum and text in one dispatched action; for example SetValue(3, 10,
        /// text) shows the bar at 3 of 10.
        /// </summary>
        public void SetValue(double aCurrent, double aMax, string aContent)
        {
            // The stored values are written on the calling thread, before the dispatched action
            // updates the bar.
            mCurrent = aCurrent;
            mMax = aMax;
            mControl.InvokeOnCheck(() =>
            {
                mControl.progressBar_Center.Value = aCurrent;
                mControl.progressBar_Center.Maximum = aMax;
                mControl.label_Content.Content = aContent;

            }
              , System.Windows.Threading.DispatcherPriority.Normal
              );
        }

        public void SetValue(double aCurrent)
        {
            mCurrent = aCurrent;
            mControl.InvokeOnCheck(() =>
            {
                mControl.progressBar_Center.Value = aCurrent;

            }
              , System.Windows.Threading.DispatcherPriority.Normal
              );
        }

        public void SetValue(double aCurrent, double aMax)
        {
            mCurrent = aCurrent;
            mMax = aMax;
            mControl.InvokeOnCheck(() =>
            {
                mControl.progressBar_Center.Value = aCurrent;
                mControl.progressBar_Center.Maximum = aMax;

            }
              , System.Windows.Threading.DispatcherPriority.Normal
              );
        }

        #endregion

        # region 控件事件的回调

        /// <summary>
        /// Runs through InvokeOnCheck from CreateControl, so it reads the option fields as they
        /// stood at construction.
        /// </summary>
        private void CreateControlBase()
        {
            // With CenterOwner, the dialog opens centred over the main window.
            mControl.Owner = Application.Current.MainWindow;
            mControl.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            mControl.progressBar_Center.IsIndeterminate = mIsIndeterminate;
            mControl.progressBar_Center.Value = mCurrent;
            mControl.progressBar_Center.Maximum = mMax;
            mControl.label_Title.Content = "";
            mControl.label_Content.Content = "";
            if (mShowCancel)
            {
                mControl.button_Cancel.Visibility = Visibility.Visible;
            }
            else
            {
                mControl.button_Cancel.Visibility = Visibility.Collapsed;
            }

            if (mShowSwitch)
            {
                mControl.button_Switch.Visibility = Visibility.Visible;
            }
            else
            {
                mControl.button_Switch.Visibility = Visibility.Collapsed;
            }

            // Handlers are attached here and nowhere else, once for the window's lifetime.
            mControl.button_Cancel.Click += new RoutedEventHandler(button_Cancel_Click);
            mControl.button_Switch.Click += new RoutedEventHandler(button_Switch_Click);
            mControl.Closing += new CancelEventHandler(mControl_Closing);
        }

        /// <summary>
        /// 当线程启动完成后回调。
        /// </summary>
        private void ShowWindow_Second(object aState)
        {
            // Runs on a thread-pool thread; the modal call itself must happen on the window's
            // dispatcher, so it is passed back through InvokeOnCheck.
            try
            {
                mControl.InvokeOnCheck(ShowWindow_ThirdBase
                  , System.Windows.Threading.DispatcherPriority.Normal
                  );
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60702), oe);
            }
        }

        private void ShowWindow_ThirdBase()
        {

            // Rechecks the status, so a Hide or Close that ran between ShowDialog and this
            // callback stops the window from opening.
            if (mStatus == CustomProgressBarStatusEnum.Show)
            {
                mControl.ShowDialog();
            }

        }

        private void ShowWindow_Base()
        {
            try
            {
                mControl.ShowDialog();
            }
            catch (Exception oe)
            {
                Report.MainReport.Log.ReportLog.Report.Print.Error(LogKind.MainSystem.GetString(60726), oe);
            }
        }

        private void CloseBase()
        {
            // Passes mControl_Closing because Close has already set mForceClose.
            mControl.Close();
        }

        private void HideBase()
        {
            mControl.Hide();
        }

        #endregion

    }
}
