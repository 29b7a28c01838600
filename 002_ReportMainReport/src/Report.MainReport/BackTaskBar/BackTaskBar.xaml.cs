/*
 * Shows a task bar of background tasks, one item per task key, and keeps it in step with those
 * tasks. BackTaskBarHelper records each item in a concurrent dictionary and adds it to the bar's
 * StackPanel on the UI thread. It listens to each task's cancel and complete events and removes
 * the item according to the task's IsAutoClose setting, or when the user returns to the task.
 * After every add or remove, item widths are recomputed so that many items share a fixed total
 * width.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;
using Editor.Application.BackTaskBar;
using Report.MainReport.Log;
using Report.Model.Common;
using Report.Model.Config;

namespace Report.MainReport.BackTaskBar
{
    public partial class BackTaskBar
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BackTaskBar()
        {
            this.InitializeComponent();
        }
    }

    public class BackTaskBarHelper
    {
        /// <summary>
        /// Keyed by aComm.Key.ToString(); entries are added and removed together with the matching
        /// StackPanel children.
        /// </summary>
        private ConcurrentDictionary<String, BackTaskBarItem> TaskItems = new ConcurrentDictionary<String, BackTaskBarItem>();

        private BackTaskBar TaskBarControl = null;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public BackTaskBarHelper(BackTaskBar aBackTaskBar)
        {
            try
            {

                TaskBarControl = aBackTaskBar;

                // Any exception here is logged rather than thrown, so the helper still exists with
                // the control set.
                InitManager();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitManager()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddBackTask(Report.Model.Common.TaskCommand aComm)
        {
            try
            {
                String _Key = aComm.Key.ToString();
                // A key already present is ignored, which also keeps the cancel and complete
                // handlers from being attached twice.
                if (!TaskItems.ContainsKey(_Key))
                {
                    aComm.CancelEvent += new TaskCommand.CancelEventHandler(aComm_CancelEvent);
                    aComm.CompleteEvent += new TaskCommand.CompleteEventHandler(aComm_CompleteEvent);

                    // The account is looked up from Key.Key converted to a long, and its AccName
                    // becomes the item's label.
                    var user = Report.Bll.BLLManager.AccountManager.D_GetAccountByOID(Pro.Common.MyConvert.ToLong(aComm.Key.Key));

                    InvokeHelper.Invoke(this.TaskBarControl, () =>
                    {
                        BackTaskBarItem item = new BackTaskBarItem(user.AccName, aComm.TaskType, aComm.TaskName, aComm);

                        // Returning from the item goes back through ReturenBackTask, which removes
                        // it and reopens the task.
                        item.ReturenTask = this.ReturenBackTask;
                        TaskItems[_Key] = item;
                        TaskBarControl.StackPanel_Task.Children.Add(item);
                        CheckItemLayout();
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveBackTask(Report.Model.Common.TaskCommand aComm)
        {
            try
            {
                String _Key = aComm.Key.ToString();

                if (TaskItems.ContainsKey(_Key))
                {
                    InvokeHelper.Invoke(this.TaskBarControl, () =>
                    {
                        // Checked again inside the dispatched delegate because another removal may
                        // have run between the outer check and this one.
                        if (TaskItems.ContainsKey(_Key))
                        {
                            var itm = TaskItems[_Key];
                            TaskBarControl.StackPanel_Task.Children.Remove(itm);
                            TaskItems.TryRemove(_Key, out itm);
                        }

                        CheckItemLayout();
                    }, DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReturenBackTask(Report.Model.Common.TaskCommand aComm)
        {
            try
            {
                String _Key = aComm.Key.ToString();

                if (TaskItems.ContainsKey(_Key))
                {
                    // The item is taken off the bar before the owning account is selected and the
                    // task is shown again.
                    RemoveBackTask(aComm);
                    Report.MainReport.Manage.MainManager.ToSelectAccount(Pro.Common.MyConvert.ToLong(aComm.Key.Key), null);

                    aComm.Show();
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aComm_CompleteEvent(TaskCommand aCommand, bool? result, string resultMessage, object resultValue)
        {
            // IsAutoClose true removes the item on any completion, null removes it only when
            // result is true, and false leaves it on the bar.
            if (aCommand.IsAutoClose == true)
            {
                RemoveBackTask(aCommand);
            }
            else if ((aCommand.IsAutoClose == null) && (result == true))
            {
                RemoveBackTask(aCommand);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void aComm_CancelEvent(TaskCommand aCommand)
        {
            // On cancel, the item is removed only when IsAutoClose is true.
            if (aCommand.IsAutoClose == true)
            {
                RemoveBackTask(aCommand);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckItemLayout()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.TaskBarControl, new Action(() =>
                {
                    // Up to BackTaskMaxShow items each get the full BackTaskWidth.
                    if (TaskItems.Count > Config.ReportConfig.BackTaskMaxShow)
                    {
                        // Beyond that limit, all items share BackTaskMaxShow widths, e.g. a limit
                        // of 5, width 200 and 8 items give each item 5 * 200 / 8 = 125.
                        double width = Config.ReportConfig.BackTaskMaxShow * Config.ReportConfig.BackTaskWidth / TaskItems.Count;

                        foreach (var item in TaskItems.Values)
                        {
                            item.Width = width;
                        }
                    }
                    else
                    {
                        foreach (var item in TaskItems.Values)
                        {
                            item.Width = Config.ReportConfig.BackTaskWidth;
                        }
                    }
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
    }

}
