/*
 * Starts data exports as background tasks with a progress dialog, using one pair of methods for
 * each exported data kind. Each ProcessExport method records a usage-tracking click, asks
 * CommandManager for a task bound to its private work handler, and hands its own arguments to
 * TaskProgressBar.ShowDialog. The matching work handler casts b[0], b[1] and b[2] to the same
 * types, in the same order, that its ProcessExport method passes to ShowDialog, so the two must
 * always be changed together. The handler then runs one exporter and reports the outcome through
 * TaskCommand.Complate. On success the output path goes to the clipboard and the user may open the
 * file; exceptions are logged and never reach the caller.
 */
using Editor.Application.Manager;
using Editor.BLL.ImportExport.Export;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Pro.Common;
using Pro.Common.Tools;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace Editor.Application.Command
{
    /// <summary>
    /// 导出功能命令类
    /// </summary>
    public class ExportCommand
    {
        /// <summary>
        ///  记录导出模块日志统计.
        /// </summary>
        /// <param name="eDataType"></param>
        public static void TrackingExport(EDataType eDataType)
        {
            // Builds the tracking label by appending the value GetAttachBinderData returns for
            // eDataType to the "导出_" prefix, so each export kind is counted under its own label.
            // Every ProcessExport method calls this first, passing its own EDataType value.
            TrackingManager.Click(EModuleCode.导出, 140, "导出_" + eDataType.GetAttachBinderData(), EDepth.Common, "");
        }


        /// <summary>
        /// 账户导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportAccount(DBKey a, ExportSelectModel data)
        {
            // Any exception from tracking, task creation or the dialog is logged and swallowed, so
            // the caller gets no signal that the export did not start.
            try
            {
                // Tracking runs before the task is created, so the click is counted even when
                // CreateCommand returns null or throws.
                ExportCommand.TrackingExport(EDataType.Account);

                // The task is bound to _WorkEventHandler, which reads exactly two arguments: a
                // DBKey at index 0 and an ExportSelectModel at index 1.
                var task = CommandManager.CreateCommand(a, "账户导出", _WorkEventHandler, ETaskType.GeneralTask, true);
                // A null task means nothing was scheduled; no dialog is shown and the method
                // returns without any message to the user.
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Only two arguments are passed here, unlike every other export in this class,
                    // and their order matches the casts in _WorkEventHandler: a to b[0], data to
                    // b[1].
                    bar.ShowDialog(a, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the account export. Its Complate calls use true for success, false when
        /// the exporter reports failure, and null for cancellation or an exception, so these three
        /// outcomes stay distinguishable by the first argument plus the message text.
        /// </summary>
        private static void _WorkEventHandler(TaskCommand a, object[] b)
        {
            try
            {
                // Cancellation is checked only once, before any work starts; this handler does not
                // check it again, although the exporter is given the task a.
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                // The as casts yield null instead of throwing when an element has the wrong type,
                // so a mismatch with the arguments given to ShowDialog is not caught at this
                // point.
                DBKey key = b[0] as DBKey;
                ExportSelectModel _data = b[1] as ExportSelectModel;

                // AccountExport receives the task together with the key and the selection model,
                // and its bool return alone decides which branch follows.
                bool bResult = new AccountExport(a, key, _data).ToAccountExport();
                if (bResult)
                {
                    // Complate runs before the prompt is requested, so the task's final state does
                    // not depend on the user's answer to the dialog.
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        // The copied path is _data.FilePath, the same value the prompt refers to
                        // and Process.Start opens, so all three stay consistent.
                        MyClipboard.SetDataObject(_data.FilePath);
                        // Only an explicit Yes opens the file; any other answer leaves it closed,
                        // with its path still on the clipboard.
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // UseShellExecute must be true for a document path to open in its
                            // associated application; with it false, Process.Start would try to
                            // run the path as an executable.
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    // A false return from the exporter is reported twice: to the task with a false
                    // result, and to the user through a message box.
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                // Any exception from the try block ends the task with a null result and the
                // "系统异常!" text; cancellation also uses null, so only the message distinguishes the
                // two.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }

        /// <summary>
        /// 计划导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportPlanCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            // Same catch-and-log structure as the account export; a failure to start is visible
            // only in the log.
            try
            {
                ExportCommand.TrackingExport(EDataType.Plan);

                // Unlike the account export, this handler reads three arguments: the DBKey, the
                // list of selected ids, and then the ExportSelectModel.
                var task = CommandManager.CreateCommand(a, "计划导出", _WorkPlanEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // aSelectUuids sits between a and data, matching b[1] and b[2] in
                    // _WorkPlanEventHandlerCsv; the list is passed on as given, with no check for
                    // null or empty.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the plan export. It mirrors _WorkEventHandler except for the
        /// three-element argument array and the exporter it constructs, so a change to the shared
        /// flow must be repeated in every handler here.
        /// </summary>
        private static void _WorkPlanEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                // A null list, or an element of another type, becomes null here and is handed to
                // PlanExportCsv without a check.
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // PlanExportCsv receives the selected ids along with the key, task and selection
                // model; its bool return picks the success or failure branch.
                bool bResult = new PlanExportCsv(a, key, _listUuids, _data).ToPlanExport();
                if (bResult)
                {
                    // The task is marked complete before the clipboard prompt is requested, so the
                    // prompt's outcome never changes the task result.
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // The null result here matches the one used for cancellation; only the "系统异常!"
                // text tells a crash apart from a cancelled export.
                a.Complate(null, null, "系统异常!");
            }
        }



        /// <summary>
        /// 单元导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportGroupCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Group);

                // The group export is tracked as EDataType.Group and bound to
                // _WorkGroupEventHandlerCsv; the task name passed here is the only text that
                // differs between the export kinds at this stage.
                var task = CommandManager.CreateCommand(a, "单元导出", _WorkGroupEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The argument order is the same as for the other list-based exports: key,
                    // selected ids, selection model. It must stay in step with the three casts in
                    // _WorkGroupEventHandlerCsv.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the group export. It follows the common sequence: cancel check,
        /// positional casts, exporter call, Complate, then user feedback.
        /// </summary>
        private static void _WorkGroupEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // GroupExportCsv is the only kind-specific step in this handler; everything around
                // it is identical to the other CSV handlers.
                bool bResult = new GroupExportCsv(a, key, _listUuids, _data).ToGroupExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                // Logging comes before Complate, so the exception is recorded even if the Complate
                // call itself throws.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }




        /// <summary>
        /// 关键字导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportKeywordCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Keyword);

                // The keyword export is tracked under EDataType.Keyword before its task is
                // created, so a click is counted even when no task is returned.
                var task = CommandManager.CreateCommand(a, "关键字导出", _WorkKeywordEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The same three arguments are forwarded in the same order the keyword handler
                    // reads them from b.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the keyword export; it returns right after the cancel Complate, so no
        /// cast or export runs for a task cancelled before it starts.
        /// </summary>
        private static void _WorkKeywordEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // KeywordExportCsv gets the id list unfiltered; any filtering of the selection is
                // left to the exporter.
                bool bResult = new KeywordExportCsv(a, key, _listUuids, _data).ToKeywordExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // Opens the exported keyword file through the shell only after the
                            // user answers Yes.
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// 创意导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportIdeaCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Idea);

                // The idea export is bound to _WorkIdeaEventHandlerCsv and tracked as
                // EDataType.Idea; the two must stay paired if another kind is added by copying
                // this method.
                var task = CommandManager.CreateCommand(a, "创意导出", _WorkIdeaEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Forwards the key, the selected ids and the selection model in the order the
                    // idea handler expects.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the idea export, with the same three-way Complate outcome as the other
        /// handlers.
        /// </summary>
        private static void _WorkIdeaEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // IdeaExportCsv receives the task, so it can use the same task object this handler
                // completes afterwards.
                bool bResult = new IdeaExportCsv(a, key, _listUuids, _data).ToIdeaExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        // On failure the user gets only a generic message; no detail from the
                        // exporter is shown.
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }








        /// <summary>
        /// 手机推广.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportPhoneCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                // The phone export is tracked as EDataType.Phone, and its task name adds "导出" to
                // the kind name, as the other kinds do.
                ExportCommand.TrackingExport(EDataType.Phone);
                var task = CommandManager.CreateCommand(a, "手机推广导出", _WorkPhoneEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Argument order must match b[0] to b[2] in _WorkPhoneEventHandlerCsv.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the phone export; it reports cancel, success, failure and exception
        /// through Complate exactly as the other handlers do.
        /// </summary>
        private static void _WorkPhoneEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // PhoneExportCsv's bool return is the sole signal of success; nothing else from
                // the export is inspected.
                bool bResult = new PhoneExportCsv(a, key, _listUuids, _data).ToPhoneExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // An exception ends the task with a null result, the same value used when the task
                // is cancelled.
                a.Complate(null, null, "系统异常!");
            }
        }



        /// <summary>
        /// 子链导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportSublinkCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Sublink);
                // The sublink export is tracked as EDataType.Sublink and bound to
                // _WorkSublinkEventHandlerCsv.
                var task = CommandManager.CreateCommand(a, "子链导出", _WorkSublinkEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The three arguments are passed positionally; the sublink handler relies on
                    // this order.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the sublink export. It checks cancellation once at entry and then runs
        /// SublinkExportCsv.
        /// </summary>
        private static void _WorkSublinkEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // SublinkExportCsv is built with the same four arguments as the other CSV
                // exporters: task, key, id list and selection model.
                bool bResult = new SublinkExportCsv(a, key, _listUuids, _data).ToSublinkExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // UseShellExecute lets the exported file open in whatever application
                            // the system associates with its type.
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// 子域导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportWindowsCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Windows);

                // The 子域 export is tracked as EDataType.Windows and bound to
                // _WorkWindowsEventHandlerCsv; the tracking type and the handler must refer to the
                // same kind.
                var task = CommandManager.CreateCommand(a, "子域导出", _WorkWindowsEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Forwards the same argument triple as the other list-based exports, in the
                    // order the handler reads it.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the Windows-typed export. Apart from WindowsExportCsv, its flow matches
        /// every other CSV handler in this class.
        /// </summary>
        private static void _WorkWindowsEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // WindowsExportCsv decides success; a false result triggers the failure branch.
                bool bResult = new WindowsExportCsv(a, key, _listUuids, _data).ToWindowsExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        // The failure message box is shown with default buttons and no caption,
                        // unlike the Yes/No prompt on success.
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }






        /// <summary>
        /// 指南导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportGuidesCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                // The guides export is tracked as EDataType.Guides before the task is requested.
                ExportCommand.TrackingExport(EDataType.Guides);

                var task = CommandManager.CreateCommand(a, "指南导出", _WorkGuidesEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The key, ids and selection model are passed in the order
                    // _WorkGuidesEventHandlerCsv casts them.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the guides export, with the shared cancel, export, complete and notify
        /// sequence.
        /// </summary>
        private static void _WorkGuidesEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // GuidesExportCsv writes the output for the ids in b[1]; its bool return selects
                // the branch.
                bool bResult = new GuidesExportCsv(a, key, _listUuids, _data).ToGuidesExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// 链接导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportLinksCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Links);

                // The links export is tracked as EDataType.Links and bound to
                // _WorkLinksEventHandlerCsv.
                var task = CommandManager.CreateCommand(a, "链接导出", _WorkLinksEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Same argument order as the other CSV exports, which the links handler
                    // depends on.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the links export; as in the others, a wrong-typed argument becomes null
        /// rather than an exception at the cast.
        /// </summary>
        private static void _WorkLinksEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // LinksExportCsv receives the task, the key, the id list and the selection model.
                bool bResult = new LinksExportCsv(a, key, _listUuids, _data).ToLinksExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// 列表导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportListsCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.Lists);

                // The lists export is tracked as EDataType.Lists before CreateCommand is called.
                var task = CommandManager.CreateCommand(a, "列表导出", _WorkListsEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The argument order matches the casts in _WorkListsEventHandlerCsv.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the lists export, following the common handler flow.
        /// </summary>
        private static void _WorkListsEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // ListsExportCsv's bool return alone decides whether the user sees the open-file
                // prompt or the failure message.
                bool bResult = new ListsExportCsv(a, key, _listUuids, _data).ToListsExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// PC短链导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportPCShortSublinksCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.PCShortSublinks);

                // The PC short-sublink export uses a task name built from the kind name plus "导出",
                // like the mobile and short-guide exports below, and is tracked as
                // EDataType.PCShortSublinks.
                var task = CommandManager.CreateCommand(a, "PCShortSublinks导出", _WorkPCShortSublinksEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Forwards key, ids and selection model in the order
                    // _WorkPCShortSublinksEventHandlerCsv reads them.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the PC short-sublink export; cancellation is honoured only before the
        /// export starts.
        /// </summary>
        private static void _WorkPCShortSublinksEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // PCShortSublinksExportCsv runs with the shared four-argument signature, and its
                // result drives the same two branches.
                bool bResult = new PCShortSublinksExportCsv(a, key, _listUuids, _data).ToPCShortSublinksExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }






        /// <summary>
        /// 手机短链导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportMobileShortSublinksCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.MobileShortSublinks);

                // The mobile short-sublink export is tracked as EDataType.MobileShortSublinks and
                // bound to its own handler below.
                var task = CommandManager.CreateCommand(a, "MobileShortSublinks导出", _WorkMobileShortSublinksEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // The three arguments are passed in the order
                    // _WorkMobileShortSublinksEventHandlerCsv expects.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the mobile short-sublink export, matching the PC variant apart from the
        /// exporter type.
        /// </summary>
        private static void _WorkMobileShortSublinksEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // MobileShortSublinksExportCsv returns the bool that selects the success or
                // failure branch.
                bool bResult = new MobileShortSublinksExportCsv(a, key, _listUuids, _data).ToMobileShortSublinksExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                a.Complate(null, null, "系统异常!");
            }
        }





        /// <summary>
        /// 短链指南导出.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="data"></param>
        internal static void ProcessExportShortGuidesCsv(DBKey a, List<long> aSelectUuids, ExportSelectModel data)
        {
            try
            {
                ExportCommand.TrackingExport(EDataType.ShortGuides);

                // The short-guide export is tracked as EDataType.ShortGuides and bound to
                // _WorkShortGuidesEventHandlerCsv.
                var task = CommandManager.CreateCommand(a, "ShortGuides导出", _WorkShortGuidesEventHandlerCsv, ETaskType.GeneralTask, true);
                if (task != null)
                {
                    Application.CustomControls.CustomProgressBar.TaskProgressBar bar = new Application.CustomControls.CustomProgressBar.TaskProgressBar(task, true, true, false);
                    // Argument order here must stay in step with b[0] to b[2] in the short-guide
                    // handler.
                    bar.ShowDialog(a, aSelectUuids, data);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// Work handler for the short-guide export, following the same cancel, export, complete and
        /// notify sequence as the other handlers.
        /// </summary>
        private static void _WorkShortGuidesEventHandlerCsv(TaskCommand a, object[] b)
        {
            try
            {
                if (a.IsCancel)
                {
                    a.Complate(null, null, "导出取消中...");
                    return;
                }

                DBKey key = b[0] as DBKey;
                List<long> _listUuids = b[1] as List<long>;
                ExportSelectModel _data = b[2] as ExportSelectModel;

                // ShortGuidesExportCsv receives the task, key, ids and selection model; its bool
                // return picks the branch.
                bool bResult = new ShortGuidesExportCsv(a, key, _listUuids, _data).ToShortGuidesExport();
                if (bResult)
                {
                    a.Complate(true, null, "导出完成!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MyClipboard.SetDataObject(_data.FilePath);
                        if (MessageDialog.Show("导出文件地址已经复制到粘贴板 打开文件?", "系统提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            Process.Start(new ProcessStartInfo(_data.FilePath) { UseShellExecute = true });
                        }
                    });
                }
                else
                {
                    a.Complate(false, null, "导出失败!");
                    InvokeHelper.Invoke(null, () =>
                    {
                        MessageDialog.Show("导出失败!");
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // As in every handler, an exception ends the task with a null result and the
                // "系统异常!" message, with no message box shown to the user.
                a.Complate(null, null, "系统异常!");
            }
        }
    }
}
