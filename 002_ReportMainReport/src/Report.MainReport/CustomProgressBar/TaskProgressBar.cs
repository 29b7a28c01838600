/*
 * Shows a progress window for a TaskCommand and keeps it in step with the command's events. A
 * constructor builds the CustomProgressBarHelper and subscribes to the command's events.
 * ShowDialog then starts the command on a pool thread and opens the window only if the task is
 * still running after the show delay. Value reports are pushed straight to the window, or batched
 * by a self-rescheduling timer when a report delay is configured. Completion closes the window and
 * unsubscribes. Cancel or close clicks ask the user before cancelling the command.
 */
using Pro.Common;
using Report.ExControls.Windows;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using System;
using System.Threading;
using System.Windows;

namespace Report.MainReport.CustomProgressBar
{
    /// <summary>
    /// 任务进度条类
    /// </summary>
    public class TaskProgressBar
    {
        /// <summary>
        /// 线程锁
        /// </summary>
        private object mLockObject = null;
        /// <summary>
        /// 任务命令
        /// </summary>
        private TaskCommand mCommand = null;
        /// <summary>
        /// 进度提示窗口
        /// </summary>
        private CustomProgressBarHelper mHelper = null;

        /// <summary>
        /// 进度报告时间间隔
        /// </summary>
        public int mReportDelay;

        /// <summary>
        /// 进度报告计时器
        /// </summary>
        private Timer mReportTime = null;

        /// <summary>
        /// 进度条显示状态
        /// </summary>
        private bool? mIsShowing = null;

        /// <summary>
        /// 延迟显示时间间隔
        /// </summary>
        public int mShowDelay;

        /// <summary>
        /// 当前进度
        /// </summary>
        private double mCurrentValue = 0;
        /// <summary>
        /// 上次进度
        /// </summary>
        private double mLastValue = -1;

        /// <summary>
        /// 最大值
        /// </summary>
        private double mMaxValue = 0;
        /// <summary>
        /// 上次最大值
        /// </summary>
        private double mLastMaxValue = -1;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="aCommand">任务命令</param>
        /// <param name="aCurrentValue">当前进度</param>
        /// <param name="aMaxValue">最大值</param>
        public TaskProgressBar(TaskCommand aCommand, double aCurrentValue = 0, double aMaxValue = 1)
        {
            // A fresh value per instance serves as the lock for show, hide, close and cancel, so
            // separate progress bars never block each other.
            mLockObject = MyTools.NewGuid();
            mReportDelay = Config.ReportConfig.ProgressBarReportDelay;
            mShowDelay = Config.ReportConfig.ProgressBarShowDelay;
            // -1 makes sure the first comparison against a real progress value counts as a change.
            mLastValue = -1;
            mLastMaxValue = -1;
            // This overload shows a cancel button, no switch button, and a determinate bar.
            SetProgressBar(aCommand, true, false, false, aCurrentValue, aMaxValue);
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="aCommand">任务命令</param>
        /// <param name="aShowCancel">支持撤销标记</param>
        /// <param name="aShowSwitch">支持切换标记</param>
        /// <param name="aCurrentValue">当前进度</param>
        /// <param name="aMaxValue">最大值</param>
        public TaskProgressBar(TaskCommand aCommand, bool aShowCancel, bool aShowSwitch, double aCurrentValue = 0, double aMaxValue = 1)
        {
            mLockObject = MyTools.NewGuid();
            mReportDelay = Config.ReportConfig.ProgressBarReportDelay;
            mShowDelay = Config.ReportConfig.ProgressBarShowDelay;
            mLastValue = -1;
            mLastMaxValue = -1;
            SetProgressBar(aCommand, aShowCancel, aShowSwitch, false, aCurrentValue, aMaxValue);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="aCommand">任务命令</param>
        /// <param name="aShowCancel">支持撤销标记</param>
        /// <param name="aShowSwitch">支持切换标记</param>
        /// <param name="aIsIndeterminate">滚动条标记</param>
        public TaskProgressBar(TaskCommand aCommand, bool aShowCancel, bool aShowSwitch, bool aIsIndeterminate)
        {
            mLockObject = MyTools.NewGuid();
            mReportDelay = Config.ReportConfig.ProgressBarReportDelay;
            mShowDelay = Config.ReportConfig.ProgressBarShowDelay;
            mLastValue = -1;
            mLastMaxValue = -1;
            // An indeterminate bar starts from 0 of 1, but SetProgressBar skips setting values
            // when the bar is indeterminate.
            SetProgressBar(aCommand, aShowCancel, aShowSwitch, aIsIndeterminate, 0, 1);
        }

        /// <summary>
        /// 设置提示窗口
        /// </summary>
        /// <param name="aCommand">任务命令</param>
        /// <param name="aShowCancel">支持撤销标记</param>
        /// <param name="aShowSwitch">支持切换标记</param>
        /// <param name="aIsIndeterminate">滚动条标记</param>
        /// <param name="aCurrentValue">当前进度</param>
        /// <param name="aMaxValue">最大值</param>
        private void SetProgressBar(TaskCommand aCommand, bool aShowCancel, bool aShowSwitch, bool aIsIndeterminate, double aCurrentValue = 0, double aMaxValue = 1)
        {
            try
            {
                // The helper takes the indeterminate, switch and cancel flags in that order, which
                // differs from this method's parameter order.
                mHelper = new CustomProgressBarHelper(aIsIndeterminate, aShowSwitch, aShowCancel);
                mHelper.SetTitle(aCommand.TaskName);
                // Both the cancel button and the window's close button go through the same
                // confirmation in CancelTask.
                mHelper.ClickCancel = () => { CancelTask(); };
                mHelper.ClickClose = () => { CancelTask(); };
                // Recording the initial values as last-pushed means the report timer only pushes
                // when the value moves away from them.
                if (!aIsIndeterminate)
                {
                    mCurrentValue = aCurrentValue;
                    mMaxValue = aMaxValue;
                    mHelper.SetValue(aCurrentValue, aMaxValue);
                    mLastValue = aCurrentValue;
                    mLastMaxValue = aMaxValue;
                }

                mCommand = aCommand;
                // Handlers stay attached until Close detaches them on completion. A hidden window
                // therefore still receives reports.
                mCommand.CancelEvent += aCommand_CancelEvent;
                mCommand.CompleteEvent += aCommand_CompleteEvent;
                mCommand.HiddenEvent += aCommand_HiddenEvent;
                mCommand.ShowEvent += aCommand_ShowEvent;
                mCommand.ReportMessageEvent += aCommand_ReportMessageEvent;
                mCommand.ReportValueEvent += aCommand_ReportValueEvent;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        public void ShowDialog(params object[] Params)
        {
            try
            {
                // All of the work runs on a pool thread, so the caller returns at once, and the
                // wait loop below never blocks it.
                ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        if (mCommand != null)
                        {
                            // A command that is already running is not started again. Re-reporting
                            // its current value instead refreshes this window's value.
                            if (!mCommand.IsExcute)
                            {
                                mCommand.AsynExcute(Params);
                            }
                            else
                            {
                                mCommand.ReportValue(mCommand.CurrrentValue, mCommand.MaxValue, null);
                            }
                        }
                        // With a zero delay the window opens at once unless the task has already
                        // ended.
                        if (mShowDelay == 0)
                        {
                            if (mCommand.IsCancel || mCommand.IsComplate)
                                return;
                            PostSetProgress(null);
                        }
                        else
                        {
                            // Waits at least mShowDelay milliseconds in 1 ms sleeps and checks the
                            // task each time. For example, with a delay of 500 and a task that
                            // finishes in 200 ms, the loop returns early and no window is shown.
                            for (int i = 0; i < mShowDelay; i++)
                            {
                                if (mCommand.IsCancel || mCommand.IsComplate)
                                    return;
                                Thread.Sleep(1);
                                DoEventHelper.DoEvent();
                            }
                            // The task may end between the last loop check and here, so it is
                            // checked once more before showing.
                            if (mCommand.IsCancel || mCommand.IsComplate)
                                return;
                            PostSetProgress(null);
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLog.Report.Print.Error(ex);
                    }

                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 任务开始事件
        /// </summary>
        /// <param name="b"></param>
        private void aCommand_ShowEvent(TaskCommand b)
        {
            // Runs PostSetProgress on a pool thread, so the command can force the window open
            // before the show delay runs out.
            ThreadPool.QueueUserWorkItem(PostSetProgress);
        }
        /// <summary>
        /// 隐藏进度条事件
        /// </summary>
        /// <param name="b"></param>
        private void aCommand_HiddenEvent(TaskCommand b)
        {
            Hidden();
        }
        /// <summary>
        /// 任务进度报告事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="d"></param>
        private void aCommand_ReportMessageEvent(TaskCommand b, object d)
        {
            SetMessage(d);
        }
        /// <summary>
        /// 任务进度报告事件
        /// </summary>
        /// <param name="b"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void aCommand_ReportValueEvent(TaskCommand b, double d, double e, object o)
        {
            // The latest values are always stored, even when throttled, so the timer and Close can
            // push the newest numbers.
            mCurrentValue = d;
            mMaxValue = e;
            // A zero delay pushes every report to the window. Otherwise the first report starts
            // the timer, and later reports only update the stored fields.
            if (mReportDelay == 0)
            {
                SetValue();
            }
            else
            {
                if (mReportTime == null)
                {
                    // Double-checked creation under a lock on this object ensures that concurrent
                    // reports create only one timer.
                    lock (this)
                    {
                        if (mReportTime == null)
                        {
                            mReportTime = new Timer(mReportTime_CallBack, null, Timeout.Infinite, Timeout.Infinite);
                            // Fires once right away. The callback reschedules itself, so the timer
                            // never runs as a periodic timer.
                            mReportTime.Change(0, Timeout.Infinite);
                        }
                    }
                }
            }
        }

        private void mReportTime_CallBack(object o)
        {
            try
            {
                // Pushes only on change. For example, with a 100 ms delay and reports 1 through 50
                // arriving within that window, the UI gets one update showing 50.
                if (mCurrentValue != mLastValue || mMaxValue != mLastMaxValue)
                {
                    SetValue();
                }

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                // Rescheduling stops once the task is cancelled or complete, which ends the
                // polling loop.
                if (!mCommand.IsCancel && !mCommand.IsComplate && mReportTime != null)
                {
                    mReportTime.Change(mReportDelay, Timeout.Infinite);
                }

            }
        }


        /// <summary>
        /// 任务完成事件
        /// </summary>
        /// <param name="b"></param>
        private void aCommand_CompleteEvent(TaskCommand b, bool? result, string d, object e)
        {
            // The result and message arguments are ignored; completion always closes the window.
            Close();
        }
        /// <summary>
        /// 任务撤销事件
        /// </summary>
        private void aCommand_CancelEvent(TaskCommand b)
        {
            // The title text is replaced directly with this fixed string.
            mHelper.SetTitle("TaskCancelingTitle");
        }

        /// <summary>
        /// 发送开始任务
        /// </summary>
        private void PostSetProgress(object o)
        {
            // When the report-server setting is on, the window is never shown, so mIsShowing stays
            // null and value and message updates are skipped.
            if (ReportConfig.IsReportServer)
            {
                return;
            }
            try
            {
                lock (mLockObject)
                {
                    // Continues only while the task is neither cancelled nor complete.
                    if (!(!mCommand.IsCancel && !mCommand.IsComplate))
                    {
                        return;
                    }
                    // ShowDialog and ShowEvent can both reach this point; the flag checked under
                    // the lock keeps them from opening the window twice.
                    if (mIsShowing == true)
                    {
                        return;
                    }
                    mIsShowing = true;
                    mHelper.BeginShowDialog();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        /// <summary>
        /// 撤销任务
        /// </summary>
        private void CancelTask()
        {
            try
            {
                lock (mLockObject)
                {
                    // The confirmation dialog appears only while the task is still running.
                    // Clicking the button again after a cancel or after completion does nothing.
                    if (!mCommand.IsCancel)
                    {
                        if (!mCommand.IsComplate)
                        {
                            if (MessageDialog.Show("正在执行后台任务,是否要撤销任务", "取消", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                mCommand.Cancel();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void Close()
        {

            try
            {
                lock (mLockObject)
                {
                    // Under throttling the last report may still be waiting for the timer. It is
                    // flushed here directly, because SetValue skips completed tasks.
                    if (mReportDelay != 0)
                    {
                        if (mCurrentValue != mLastValue || mMaxValue != mLastMaxValue)
                        {
                            mHelper.SetValue(mCurrentValue, mMaxValue);
                        }

                    }
                    // Detaching every handler stops later events from reaching this instance after
                    // the window closes.
                    mCommand.CancelEvent -= aCommand_CancelEvent;
                    mCommand.CompleteEvent -= aCommand_CompleteEvent;
                    mCommand.HiddenEvent -= aCommand_HiddenEvent;
                    mCommand.ReportMessageEvent -= aCommand_ReportMessageEvent;
                    mCommand.ReportValueEvent -= aCommand_ReportValueEvent;
                    mCommand.ShowEvent -= aCommand_ShowEvent;
                    // Set to false rather than null, so a later ShowEvent would be able to reopen
                    // it.
                    mIsShowing = false;
                    mHelper.Close();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        private void Hidden()
        {
            try
            {
                lock (mLockObject)
                {
                    // false rather than null keeps value and message updates flowing while the
                    // window is hidden, and allows PostSetProgress to show it again.
                    mIsShowing = false;
                    mHelper.Hide();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="o"></param>
        private void SetMessage(object o)
        {
            try
            {
                if (mCommand.IsCancel || mCommand.IsComplate)
                    return;
                // null means the window has never been shown. Messages sent before then are
                // dropped, not queued.
                if (!mIsShowing.HasValue)
                    return;
                if (o == null)
                    return;
                mHelper.SetContent(o.ToString());
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 进度
        /// </summary>
        private void SetValue()
        {
            try
            {
                if (mCommand.IsCancel || mCommand.IsComplate)
                    return;
                // Values received before the first show are only stored; the timer or Close pushes
                // them later if they differ from the last-pushed values.
                if (!mIsShowing.HasValue)
                    return;

                mHelper.SetValue(mCurrentValue, mMaxValue);
                // Recording what was pushed lets the timer callback and Close skip redundant
                // updates.
                mLastValue = mCurrentValue;
                mLastMaxValue = mMaxValue;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
