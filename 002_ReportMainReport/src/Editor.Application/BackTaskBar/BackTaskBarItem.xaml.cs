/*
 * Shows one background task as a progress row. It takes a TaskCommand, subscribes to its progress
 * and completion events, and copies the reported value and maximum onto ProgressBar_Task. When the
 * configured report delay is zero, every report repaints at once. Otherwise reports only store the
 * latest numbers, and a one-shot System.Threading.Timer created on the first report repaints at
 * most once per delay until the command is cancelled or complete. The current and last-drawn value
 * pairs are shared between the event handlers and the timer callback, and UpdateDesc does all the
 * drawing.
 */
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using System;
using System.Media;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
namespace Editor.Application.BackTaskBar
{
    /// <summary>
    /// BackTaskBarItem.xaml 的交互逻辑
    /// </summary>
    public partial class BackTaskBarItem : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set by the owner and called with this item's command once the user confirms abandoning
        /// the task.
        /// </summary>
        public Action<Report.Model.Common.TaskCommand> ReturenTask;

        private string accountName;
        public string mAccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        private string taskName;
        public string mTaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }
        private TaskCommand command;
        public TaskCommand mCommand
        {
            get { return command; }
            set { command = value; }
        }

        private Report.Model.CommEnum.ETaskType taskType;
        public Report.Model.CommEnum.ETaskType mTaskType
        {
            get { return taskType; }
            set { taskType = value; }
        }

        #region
        /// <summary>
        /// Milliseconds between throttled repaints, read from configuration when the item is
        /// created; zero switches to repainting on every report.
        /// </summary>
        private int mProgressInterval = Report.MainReport.Config.ReportConfig.ProgressBarReportDelay;
        private Timer mProgressTimer = null;
        /// <summary>
        /// Last value and maximum actually drawn; UpdateDesc overwrites the -1 start values, and
        /// each repaint is skipped while both still match the current pair.
        /// </summary>
        private double mPreValue = -1;
        private double mPreMax = -1;
        /// <summary>
        /// Latest numbers from the command, written by the report handler and read by the timer
        /// callback and the completion handler.
        /// </summary>
        private double mCurValue = 0;
        private double mCurMax = 0; 
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public BackTaskBarItem(string aAccounName,Report.Model.CommEnum.ETaskType aTaskType, string aTaskName, Report.Model.Common.TaskCommand aComm)
        {
            mAccountName = aAccounName;
            mTaskType = aTaskType;
            mTaskName = aTaskName;
            mCommand = aComm;
            // InitializeComponent must run before InitializeUI, which uses the named XAML
            // elements.
            InitializeComponent();
            InitializeUI();
        }

        private void InitializeUI()
        {
            try
            {
                this.MaxWidth = Report.MainReport.Config.ReportConfig.BackTaskWidth;
                this.label_Account.Content = mAccountName;

                // Seeds the bar from the command's current state, so a task already under way does
                // not appear at zero.
                mCurValue = mCommand.CurrrentValue;
                mCurMax = mCommand.MaxValue;
                this.UpdateDesc();

                mCommand.ReportValueEvent += mCommand_ReportValueEvent;
                mCommand.CompleteEvent += mCommand_CompleteEvent;

                string tips = string.Format("正在{0}执行{1}", mAccountName,mTaskName);
                this.TextBlock_Tip.Text = tips;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        void mCommand_CompleteEvent(Report.Model.Common.TaskCommand command, bool? result, string message, object userToken)
        {
            try
            {
                // With throttling on, the timer may already have stopped rescheduling, so a value
                // reported after its last tick is drawn here; the comparison skips a repaint when
                // nothing changed.
                if (mProgressInterval != 0)
                {
                    if(mCurValue != mPreValue || mCurMax != mPreMax)
                        this.UpdateDesc();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        void mCommand_ReportValueEvent(Report.Model.Common.TaskCommand command, double value, double max, object userToken)
        {
            try
            {
                mCurValue = value;
                mCurMax = max;

                if (mProgressInterval == 0)
                {
                    this.UpdateDesc();
                }
                else
                {
                    // Double-checked creation under a lock makes a single timer even if reports
                    // arrive on several threads; it is created unscheduled and then set to fire
                    // once immediately, after which OnReportProgress reschedules it.
                    if (mProgressTimer == null)
                    {
                        lock (this)
                        {
                            if (mProgressTimer == null)
                            {
                                mProgressTimer = new Timer(OnReportProgress, null, Timeout.Infinite, Timeout.Infinite);
                                mProgressTimer.Change(0, Timeout.Infinite);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void UpdateDesc()
        {
            try
            {
                // Timer callbacks run on a thread-pool thread, so the bar is set through
                // InvokeHelper.Invoke with a dispatcher priority rather than directly.
                InvokeHelper.Invoke(this, () =>
                 {
                     this.ProgressBar_Task.Value = mCurValue;
                     this.ProgressBar_Task.Maximum = mCurMax;
                 }, DispatcherPriority.Normal);
               
                // Recording what was drawn lets later callers skip identical repaints: a report of
                // 40 of 100 followed by a tick with the same 40 and 100 draws only once.
                mPreValue = mCurValue;
                mPreMax = mCurMax;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 回调函数
        /// </summary>
        /// <param name="state"></param>
        private void OnReportProgress(object state)
        {
            try
            {
                if (mCurValue != mPreValue || mCurMax != mPreMax)
                    this.UpdateDesc();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error( ex);
            }
            finally
            {
                // Rescheduling in finally keeps the timer going even if a repaint throws; with a
                // delay of 200 it fires again 200 ms later, and it stops once the command is
                // cancelled or complete.
                if (!mCommand.IsCancel && !mCommand.IsComplate)
                    mProgressTimer.Change(mProgressInterval, Timeout.Infinite);
            }
        }

        /// <summary>
        /// 关闭该任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_CloseTask_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a Yes answer passes the command to ReturenTask; any other result does
                // nothing.
                MessageBoxResult tResult = Report.ExControls.Windows.MessageDialog.Show(string.Format("您真的要放弃在{0}执行的{1}吗？", mAccountName,mTaskName), "提示", MessageBoxButton.YesNo);
                if (tResult == MessageBoxResult.Yes)
                    ReturenTask(mCommand);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
       
    }
}
