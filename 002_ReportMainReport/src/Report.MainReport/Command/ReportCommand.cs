/*
 * Runs report work for one account from the UI: it lists stored report files, starts the report
 * download managers, and exports report rows from the account database to CSV. Each long-running
 * entry point wraps one of the private worker overloads in a TaskCommand and hands it to a
 * TaskProgressBar through ShowDialog, together with the values the worker needs. The worker reads
 * those values back by position from its param array, so the argument order at each ShowDialog
 * call and the index reads in the matching worker must stay in step. Download workers pass the
 * TaskCommand to per-level managers. Export workers pick one per-level method that streams
 * database rows through a CsvWriter and reports progress and cancellation through the same
 * TaskCommand. Every member is static and the class has no fields, so state travels only through
 * each call's TaskCommand (its Data, IsCancel, ReportValue and Complate).
 */
namespace Report.MainReport.Command
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using Report.Model;
    using Report.Model.Common;
    using Report.Model.Log;
    using Report.Model.MReportClient;
    using Report.Model.ReportDB;
    using Report.Model.SQL.Model;
    using Report.MainReport;
    using Report.MainReport.Common;
    using Report.MainReport.Config;
    using Report.MainReport.Log;
    using Report.MainReport.Model;
    using Report.Bll;
    using Report.Bll.BLLManager;
    using Report.Bll.Export;
    using Report.Bll.FengwuReport;
    using Report.Bll.GroupReport;
    using Report.Bll.IdeaReport;
    using Report.Bll.InvalidClickReport;
    using Report.Bll.KeywordReport;
    using Report.Bll.PlanReport;
    using Report.Bll.RegionReport;
    using Report.Bll.ReportDB;
    using Report.Bll.ReportDownload;
    using Report.Bll.ReportDownload.Report;
    using Report.Bll.SingleQuerywordReport;
    using Report.MainReport.CustomProgressBar;
    using Report.ExControls.Windows;
    using System.Threading.Tasks;
    using Report.MainReport.View.BaseReportControls;
    using CsvHelper;
    using Report.Model.CommEnum;

    /// <summary>
    /// A static holder of entry points with no fields; nothing here needs an instance, and each
    /// call works only on the DBKey, filter and TaskCommand it is given or creates.
    /// </summary>
    public class ReportCommand
    {
        /// <summary>
        /// 查当前账户的所有报告信息
        /// </summary>
        /// <param name="SearchCallBack">回调，2个参数，一个是查出来的报告列表，一个是传入的筛选参数</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SearchReport(DBKey aKey, Action<List<MReportFile>, ReportFileFilter> SearchCallBack, params object[] sParams)
        {
            // Picks the filter from the first extra argument, queries the report file list for
            // aKey, and hands both to the callback. All of this happens synchronously before
            // SearchReport returns. A null aKey returns before anything runs, and any exception is
            // swallowed by the empty catch. In both cases the callback is never invoked, and the
            // caller gets no other signal.
            try
            {
                // A missing key means there is no account database to query, so the method ends
                // here without calling the callback.
                if (aKey == null) return;
                //拿到筛选器
                ReportFileFilter filter = new ReportFileFilter();
                if ((sParams != null) && (sParams.Length > 0))
                {
                    // The as cast yields null when the first argument is not a ReportFileFilter,
                    // so a wrong type behaves the same as passing no filter at all.
                    filter = sParams[0] as ReportFileFilter;
                }
                else
                {
                    // With no extra arguments the query runs with a null filter, and the callback
                    // also receives null as its second argument.
                    filter = null;
                }

                //查询报告列表
                List<MReportFile> searchFiles = Bll.BReportClient.BReportFile.GetReportFile(aKey, filter);

                //执行回调
                if (SearchCallBack != null)
                {
                    // The callback gets the exact filter object used for the query, so a caller
                    // can relate the returned list to the request that produced it.
                    SearchCallBack(searchFiles, filter);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 下载报告
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownLoadOnlineReport(ReportFileFilter reportFileFilter, TaskCommand.CompleteEventHandler completeEvent, bool getBanner = true, bool getBody = true)
        {
            // Validates the date range, then starts the background download by wrapping the
            // private overload in a TaskCommand keyed to the filter's account database. The bool
            // result only says whether the task was started. The download's own outcome reaches
            // the caller through completeEvent, and the worker calls Complate in its finally block
            // on every path.
            try
            {
                // A null filter is rejected before any dialog or task is created.
                if (reportFileFilter == null) return false;
                // Only the start date is checked, counting days inclusively up to today. Example:
                // a start date 89 days before today gives 89 + 1 = 90, which is allowed. A start
                // date 90 days before today gives 91, which is rejected with a message. The end
                // date is not examined, and a start date after today gives a negative count that
                // passes.
                if ((DateTime.Now.Date - reportFileFilter.StartDate.Date).Days + 1 > 90)
                {
                    MessageDialog.Show("导出数据为90天以内数据，所选择日期段不支持导出", "信息提示");
                    return false;
                }

                //自动下载
                TaskCommand taskCommand = new TaskCommand(new DBKey() { DBType = EDBType.Account, Key = reportFileFilter.AccountId.ToString() }, "后台下载中，点击查看进度", DownLoadOnlineReport, ETaskType.UnWork, true);
                // The handler is attached before ShowDialog, so it is already in place by the time
                // the worker calls Complate.
                taskCommand.CompleteEvent += completeEvent;
                TaskProgressBar window = new TaskProgressBar(taskCommand, aShowCancel: true, aShowSwitch: false);
                // The three trailing arguments are what the worker reads as param[0] (filter),
                // param[1] (getBanner) and param[2] (getBody). Reordering them here would break
                // the casts in the worker.
                window.ShowDialog(reportFileFilter, getBanner, getBody);

                // True means only that the progress dialog was shown with the task. It says
                // nothing about whether any report was actually fetched.
                return true;
            }
            catch (Exception ex)
            {
                // Failures while building the task or the dialog are logged and turned into false.
                // Failures inside the worker are handled by the worker's own catch instead.
                ReportLog.Report.Print.Error("DownLoadReport" + ex);
                return false;
            }
        }
        /// <summary>
        /// The task body for the online download, run through the TaskCommand with the values given
        /// to ShowDialog. If param[1] or param[2] is missing or is not a bool, the unboxing casts
        /// throw. Like any other exception here, that is logged, and the finally block still
        /// completes the task.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DownLoadOnlineReport(TaskCommand b, params object[] param)
        {
            var taskCommand = b;
            try
            {
                // The filter must be the first value passed to ShowDialog. A value of another type
                // becomes null and is handled by the next line.
                ReportFileFilter reportFileFilter = param[0] as ReportFileFilter;
                // Returning early still runs the finally block below, so a bad filter completes
                // the task as successful with whatever Data it already held.
                if (reportFileFilter == null) return;

                bool getBanner = (bool)param[1];
                bool getBody = (bool)param[2];

                //先下载（替换账户报告行），下载结束后再汇总概况，否则汇总读到的是替换前的行
                if (getBody)
                {
                    // GetAllReportParallel does not return until all four managers have ended,
                    // which is what allows the summary step below to read the replaced rows. If
                    // any manager throws, Parallel.Invoke rethrows an AggregateException after the
                    // others finish. Control then jumps to the catch, so the summary is skipped
                    // even when getBanner is true.
                    GetAllReportParallel(taskCommand, reportFileFilter);
                }
                if (getBanner)
                {
                    // The only step in this worker that sets taskCommand.Data. When getBanner is
                    // false, Data keeps whatever value it had before the task ran.
                    SaveAccountInfoToDB(taskCommand, reportFileFilter);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("DownLoadReport" + ex);
            }
            finally
            {
                // Runs on every path, including the early return and caught exceptions, and always
                // passes true with the current Data. The completion flag therefore does not
                // distinguish outcomes. This worker sets Data only when SaveAccountInfoToDB
                // reaches its assignment.
                taskCommand.Complate(true, taskCommand.Data, "", 0);
            }
        }

        /// <summary>
        /// Builds a GaiLanReport from two account queries and stores it on the task, where the
        /// worker's Complate call passes it on. R_Report comes from the filter's account, device
        /// type and date range. L_Report comes from the seven-day query for the same account.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SaveAccountInfoToDB(TaskCommand taskCommand, ReportFileFilter reportFileFilter)
        {
            try
            {
                // Built before the queries so that both results can be attached to one object.
                GaiLanReport rpt = new GaiLanReport();
                // Each helper catches its own failure and returns null. One part can therefore be
                // null while the other is filled, and Data is still set in that case.
                rpt.R_Report = GetAccountReportFromDateRange(reportFileFilter.AccountId, reportFileFilter.DeviceType,
                    reportFileFilter.StartDate, reportFileFilter.EndDate);
                rpt.L_Report = GetSevenDaysReport(reportFileFilter.AccountId);


                // This is the object completeEvent receives as the task's data after a normal run.
                taskCommand.Data = rpt;
            }
            catch (Exception ex)
            {
                // An exception here leaves taskCommand.Data as it was, and the task is still
                // completed by the caller's finally block.
                ReportLog.Report.Print.Error("SaveAccountInfoToDB" + ex);
            }
        }

        /// <summary>
        /// Wraps BAccountRpt.GetSevenDaysReport with an account-type DBKey built from the numeric
        /// ID. Any exception is discarded without logging and becomes null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AccountSevenCost GetSevenDaysReport(long accountID)
        {
            try
            {
                // The account ID is turned into the DBKey's Key string, the same way the public
                // entry points key the TaskCommand.
                return BAccountRpt.GetSevenDaysReport(new DBKey() { DBType = EDBType.Account, Key = accountID.ToString() });
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Same wrapping for the selected range and device type: the account ID becomes the DBKey
        /// Key string, and any failure yields null with nothing logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AccountSevenCost GetAccountReportFromDateRange(long accountID, DeviceType deviceType, DateTime starDate, DateTime endDate)
        {
            try
            {
                // The filter's dates are passed exactly as given. The 90-day limit was applied
                // only to the start date, before the task was created.
                return BAccountRpt.GetAccountReportFromDateRange(new DBKey() { DBType = EDBType.Account, Key = accountID.ToString() },
                    deviceType, starDate, endDate);
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// 同时下载所有报告
        /// </summary>
        /// <param name="mCommand"></param>
        /// <param name="reportFileFilter"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void GetAllReportParallel(TaskCommand mCommand, ReportFileFilter reportFileFilter)
        {
            //并行
            Parallel.Invoke(() =>
            {
                // The four managers (account, plan, keyword and single query word) may run
                // concurrently, and all share mCommand. Anything they do with its progress or
                // cancel state can happen from several threads at once. Plan, keyword and query
                // word downloads do not wait for the account download. Group, creative, region and
                // the other levels are not fetched on this path.
                new AccountReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
            }, () =>
            {
                new PlanReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
            }, () =>
            {
                new KeywordReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
            }, () =>
            {
                // Every manager receives the same start and end dates from the filter; no manager
                // gets a narrowed range.
                new SingleQuerywordReportManager(mCommand).StartMission(reportFileFilter.StartDate, reportFileFilter.EndDate);
            });
        }

        #region 下载新报告

        /// <summary>
        /// The entry point for downloading one report kind chosen by mold and level. It applies the
        /// same inclusive 90-day rule on the start date as DownLoadOnlineReport, then runs the
        /// private overload under a TaskProgressBar. As with the online download, true only means
        /// the task was started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownLoadBaseReport(BaseReportFileFilter reportFileFilter, TaskCommand.CompleteEventHandler completeEvent)
        {
            try
            {
                if (reportFileFilter == null) return false;
                // Today minus the start date, plus one, must not exceed 90. The end date is not
                // considered, and future start dates pass.
                if ((DateTime.Now.Date - reportFileFilter.StartDate.Date).Days + 1 > 90)
                {
                    MessageDialog.Show("导出数据为90天以内数据，所选择日期段不支持导出", "信息提示");
                    return false;
                }

                //自动下载
                TaskCommand taskCommand = new TaskCommand(new DBKey() { DBType = EDBType.Account, Key = reportFileFilter.AccountId.ToString() }, "后台下载中，点击查看进度", DownLoadBaseReport, ETaskType.UnWork, true);
                // The caller's handler is attached before the dialog, so it sees the Complate call
                // made in the worker's finally block.
                taskCommand.CompleteEvent += completeEvent;
                TaskProgressBar window = new TaskProgressBar(taskCommand, aShowCancel: true, aShowSwitch: false);
                // The filter is the only parameter, and the worker reads it as param[0]; no banner
                // or body flags exist on this path.
                window.ShowDialog(reportFileFilter);

                return true;
            }
            catch (Exception ex)
            {
                // Only setup failures land here; errors raised while downloading are logged by the
                // worker.
                ReportLog.Report.Print.Error("DownLoadBaseReport" + ex);
                return false;
            }
        }

        /// <summary>
        /// 下载报告
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DownLoadBaseReport(TaskCommand b, params object[] param)
        {
            // The task body for the mold/level download. It unpacks the filter and hands it to
            // RunMission. As in the online worker, Complate(true, Data) runs in finally on every
            // path, including a null filter, an exception from a manager, or a combination
            // RunMission has no case for.
            var taskCommand = b;
            try
            {
                // The as cast returns null for a missing filter or a value of the wrong type, and
                // the next line turns that into an early return.
                BaseReportFileFilter filter = param[0] as BaseReportFileFilter;
                if (filter == null) return;

                RunMission(taskCommand, filter);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("DownLoadBaseReport" + ex);
            }
            finally
            {
                // The flag is true even after a logged exception. This worker never sets Data
                // itself, so Data is whatever the chosen manager or earlier code left there.
                taskCommand.Complate(true, taskCommand.Data, "", 0);
            }
        }

        /// <summary>
        /// Chooses one download manager from ReportMold, and for General also from ReportLevel,
        /// then calls StartMission with the filter's start and end dates. Combinations with no
        /// case, such as ReportMold.All or a General level that is not listed, do nothing and
        /// return normally, so the task still completes as successful. Outside General, only
        /// InvalidClickReport reads ReportLevel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RunMission(TaskCommand taskCommand, BaseReportFileFilter filter)
        {
            // Each branch creates a new manager for this single run, passing the TaskCommand so
            // the manager can use it while it works.
            switch (filter.ReportMold)
            {
                // All has no download of its own here. The break leaves the task to complete with
                // no work done.
                case ReportMold.All:
                    {
                        break;
                    }
                case ReportMold.General:
                    {
                        // Under General the level alone decides which manager runs. A level
                        // missing from this switch falls through silently.
                        switch (filter.ReportLevel)
                        {
                            case BaseReportLevel.Account://账户报告
                                {
                                    new AccountReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            // The plan download uses the same PlanReportManager that the parallel
                            // online download uses.
                            case BaseReportLevel.Plan://计划 没单元
                                {
                                    new PlanReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            case BaseReportLevel.Group://单元
                                {
                                    new GroupReportDownload(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            case BaseReportLevel.Word://关键词
                                {
                                    new KeywordReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            case BaseReportLevel.Creative://创意
                                {
                                    new CreativeReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            case BaseReportLevel.Sublink:
                                {
                                    new SublinkReportDownload(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                            // The Fengwu level and the CreativeTypeReport mold below both use
                            // FengwuReportDownload, so a change to that class affects both routes.
                            case BaseReportLevel.Fengwu:
                                {
                                    new FengwuReportDownload(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                                    break;
                                }
                        }
                        break;
                    }
                // Province and City ignore ReportLevel entirely; the same manager runs whatever
                // level the filter carries.
                case ReportMold.Province:
                    {
                        new RegionReportDownload(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                        break;
                    }
                case ReportMold.City:
                    {
                        new CityReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                        break;
                    }
                case ReportMold.InvalidClickReport:
                    {
                        // The second argument is true only for account-level filters. Any other
                        // level under this mold passes false.
                        new InvalidClickReportDownload(taskCommand, filter.ReportLevel == BaseReportLevel.Account).StartMission(filter.StartDate, filter.EndDate);
                        break;
                    }
                case ReportMold.TriggerModeReport:
                    {
                        // TriggerModeReport uses the single query word manager, the same one the
                        // online download runs in parallel.
                        new SingleQuerywordReportManager(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                        break;
                    }
                case ReportMold.CreativeTypeReport:
                    {
                        // The same downloader as the Fengwu level under General.
                        new FengwuReportDownload(taskCommand).StartMission(filter.StartDate, filter.EndDate);
                        break;
                    }
            }
        }

        #endregion

        #region 导出

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="aKey">当前账户数据库连接</param>
        /// <param name="aTitle">导出的列标题</param>
        /// <param name="aIDs">导出的ID列表</param>
        /// <param name="fileFilter">筛选条件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ExportCommand(DBKey aKey, List<string> aTitle, List<long> aIDs, BaseReportFileFilter fileFilter)
        {
            // Asks the user for a target file, then starts ExportReportCommand as a TaskCommand on
            // aKey with the five values that worker needs. The suggested name comes from FileName
            // and is empty for combinations FileName does not cover. The result only says whether
            // a path was chosen and the task was started. Whether writing succeeded is shown to
            // the user by the worker's message dialogs. Any exception, including one from opening
            // the dialog, returns false without logging.
            try
            {
                // The dialog starts on the desktop. RestoreDirectory makes the dialog restore the
                // process's previous current directory after it closes.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // FileName carries no extension; DefaultExt adds .csv when the user does not type
                // one.
                dialog.FileName = FileName(fileFilter);
                dialog.DefaultExt = ".csv";
                dialog.Filter = "CSV文件 (*.csv)|*.csv";
                dialog.RestoreDirectory = true;
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // confirmation; null and false both mean the user backed out.
                if (dialog.ShowDialog() == true)
                {
                    // The task is keyed to the same account database that the export queries will
                    // read through GetConn.
                    TaskProgressBar window = new TaskProgressBar(new TaskCommand(aKey, "下载中，点击查看进度", ExportReportCommand, ETaskType.UnWork, true), aShowCancel: true, aShowSwitch: false);
                    //参数：1，当前账户数据库配置，2，列标题，3，文件路径，4，ID列表，5，筛选条件
                    window.ShowDialog(aKey, aTitle, dialog.FileName, aIDs, fileFilter);
                    return true;
                }
                else
                {
                    // A cancelled dialog starts no task and writes no file.
                    return false;
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed here without logging, so a failure to open the dialog
                // looks the same to the caller as a cancel.
                return false;
            }

        }

        /// <summary>
        /// The export task body. It rebuilds the arguments by position, dispatches to the export
        /// method for the filter's mold and level, then completes the task and asks the user about
        /// the result. Each export method writes the whole file itself. It returns false on an
        /// exception or when the task was cancelled before the header was written, and true
        /// otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExportReportCommand(TaskCommand b, params object[] param)
        {
            try
            {
                // The indexes match the order of the ShowDialog call in ExportCommand. A value of
                // the wrong type becomes null instead of throwing, and a null fileFilter then
                // fails at the switch below.
                DBKey aKey = param[0] as DBKey;
                List<string> aTitle = param[1] as List<string>;
                string FilePath = param[2] as string;
                List<long> aIDs = param[3] as List<long>;
                BaseReportFileFilter fileFilter = param[4] as BaseReportFileFilter;

                // Starts as true, so a mold or level with no branch below (ReportMold.All, or a
                // General level such as Queryword) writes nothing and still takes the success
                // path.
                bool flag = true;

                // Mold first, then level only for General. This mirrors RunMission, except that
                // the General export switch has no case for the download-only combinations.
                switch (fileFilter.ReportMold)
                {
                    case ReportMold.General:
                        {
                            switch (fileFilter.ReportLevel)
                            {
                                case BaseReportLevel.Account://账户报告
                                    {
                                        flag = ExportAccountReport(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Plan:
                                    {
                                        flag = ExportPlanDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Group://单元
                                    {
                                        flag = ExportGroupReport(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Sublink:
                                    {
                                        flag = ExportSublinkDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Fengwu:
                                    {
                                        flag = ExportFengwuDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Word://关键词
                                    {
                                        flag = ExportKeywordDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                                case BaseReportLevel.Creative://创意
                                    {
                                        flag = ExportIdeaDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                                        break;
                                    }
                            }
                            break;
                        }
                    case ReportMold.Province:
                        {
                            flag = ExportRegionDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                            break;
                        }
                    case ReportMold.City:
                        {
                            flag = ExportCityDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                            break;
                        }
                    case ReportMold.InvalidClickReport:
                        {
                            flag = ExportInvalidClickDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                            break;
                        }
                    case ReportMold.TriggerModeReport:
                        {
                            flag = ExportSingleQueryDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                            break;
                        }

                    // CreativeTypeReport reuses the Fengwu exporter. That method passes
                    // filter.ReportMold to CenterFengwuHelper.GetContentData, which is the only
                    // input that differs between the two routes.
                    case ReportMold.CreativeTypeReport:
                        {
                            flag = ExportFengwuDatas(aKey, b, aTitle, aIDs, FilePath, fileFilter);
                            break;
                        }
                }

                // Complate is called before the prompt, so the progress task is already finished
                // by the time the user sees the question.
                if (flag)
                {
                    b.Complate(true);
                    // The prompt is raised through InvokeHelper.Invoke at
                    // DispatcherPriority.Normal rather than being shown directly from this method.
                    InvokeHelper.Invoke(null, () =>
                    {
                        if (MessageDialog.Show("是否立即打开文件？", "下载成功", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // UseShellExecute = true lets the shell open the CSV with whatever
                            // program is associated with the extension, instead of trying to start
                            // the file as an executable.
                            Process.Start(new ProcessStartInfo(FilePath) { UseShellExecute = true });
                        }
                    }, DispatcherPriority.Normal);
                }
                else
                {
                    // The failure path reports false to the task before showing the message,
                    // matching the order of the success path.
                    b.Complate(false);
                    InvokeHelper.Invoke(null, () => MessageDialog.Show("文件下载失败！"), DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                // An exception here, including one caused by a null fileFilter, is only logged.
                // Neither Complate nor any prompt runs on this path.
                ReportLog.Report.Print.Error("ExportReportCommand" + ex);
            }
        }

        /// <summary>
        /// Writes the account report to FilePath as CSV: the title row first, then one row per
        /// database record. Records are read batch by batch over the groups TaskSplitHelper makes
        /// from IDs with ReportConfig.TaskCount. Single-day filters build each query with
        /// GetSelectSingleCommand and the batch's ids. Range filters use GetSelectAllCommand. Both
        /// queries select the account grid's visible columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportAccountReport(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            bool result = true;
            // The connection and IDs.Count are read before the try. A failure in GetConn, or a
            // null IDs, therefore escapes to ExportReportCommand's catch instead of making this
            // method return false.
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            // The progress total is the number of IDs, while the counter below counts rows
            // written. The two match only when each ID yields exactly one row.
            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                // FileMode.Create truncates an existing file at FilePath or creates a new one.
                // FileShare.ReadWrite lets other programs open it while it is being written. The
                // nested usings dispose the CsvWriter, then the StreamWriter, then the stream,
                // which flushes any buffered rows.
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // Encoding.Default writes text in the platform's default encoding rather than
                    // a fixed one, so the bytes depend on the machine running the export.
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Checked once before anything is written. Returning here still leaves
                            // a zero-length file, because the stream has already created or
                            // truncated it.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            // The header comes from the caller's title list, so its order has to
                            // line up with the values GetContentData returns for every data row.
                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            // NextRecord ends the current CSV row; without it the first data row
                            // would continue on the header line.
                            _CsvWriter.NextRecord();

                            // Each batch runs its own query and reader, and the progress counter
                            // carries on across batches.
                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                DbCommand cmd = null;
                                // In single-day mode each row keeps its own date, which the label
                                // code below uses; range mode builds a different command.
                                if (filter.IsSingleDay)
                                {
                                    cmd = BLLFactory.AccountRpt.GetSelectSingleCommand(
                                        sConn,
                                        filter.StartDate, filter.EndDate, filter.DeviceType,
                                        ids, null,
                                        null, null,
                                        DataGridConfig.Account.GridShowColumns.ToArray());
                                }
                                else
                                {
                                    cmd = BLLFactory.AccountRpt.GetSelectAllCommand(
                                        sConn,
                                        filter.StartDate, filter.EndDate, filter.DeviceType,
                                        null,
                                        null, null,
                                        DataGridConfig.Account.GridShowColumns.ToArray());
                                }

                                // GetDataReader runs cmd and passes its reader to the lambda.
                                // Every row is mapped from the reader to an MAccountRpt, then
                                // copied into a VAccountRpt for formatting.
                                BAccountRpt.GetDataReader(cmd,
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            // Returning from the lambda ends reading for this
                                            // batch only. The foreach moves on to the next batch,
                                            // whose reader returns at its first row, and the
                                            // method finally returns true with the rows written so
                                            // far.
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MAccountRpt mAccountRpt = new MAccountRpt();
                                            BAccountRpt.ReaderToModel(_Reader, mAccountRpt);

                                            VAccountRpt item = new VAccountRpt();
                                            item.CopyNew(mAccountRpt);
                                            // The account name comes from the filter, not the row,
                                            // so every line of one export shows the same name.
                                            item.VAccountName = filter.AccountName;
                                            // Single-day exports label each row with its own
                                            // RDate. Range exports label every row with the start
                                            // and end short dates joined by ~. ToShortDateString
                                            // follows the current culture, so the text depends on
                                            // regional settings.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDataRange = mAccountRpt.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDataRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            // CenterAccountHelper.GetContentData supplies the
                                            // row's values, which are written by the same
                                            // SaveDataToCSV call used for the header.
                                            ExportReport.SaveDataToCSV(CenterAccountHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            // Pre-increment makes the first row report 1. The
                                            // counter is captured by the lambda, so it keeps
                                            // rising across batches instead of restarting.
                                            // Example: 3 IDs whose queries return 5 rows report
                                            // 1/3 up to 5/3.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O, query or formatting error ends the export with false after logging.
                // Rows already written stay in the file, because the usings flush and close it on
                // the way out.
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;

        }

        /// <summary>
        /// 导出计划
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportPlanDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Same flow as ExportAccountReport, but every batch uses
            // BLLFactory.Plan.GetSelectSingleCommand with the whole filter and the batch ids,
            // whatever IsSingleDay says. IsSingleDay only changes the date label.
            bool result = true;
            // Fetched outside the try, so a connection failure propagates to ExportReportCommand
            // instead of producing false here.
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // A cancel requested before the file is opened still leaves an empty
                            // file at FilePath, because FileMode.Create has already run.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // The filter itself goes into the query builder, together with the
                                // plan grid's visible columns, so the filter's dates and device
                                // type shape the rows.
                                BPlan.GetDataReader(
                                    BLLFactory.Plan.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Plan.GridShowColumns.ToArray()), (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            // The same per-batch cancel behaviour as the account
                                            // export: this batch stops and the method still
                                            // reports true.
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MPlan mPlan = new MPlan();
                                            BPlan.ReaderToModel(_Reader, mPlan);

                                            VPlan item = new VPlan();
                                            item.CopyNew(mPlan);
                                            item.VAccountName = filter.AccountName;
                                            // The view's label property here is VDataRange, the
                                            // same spelling as in the account view.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDataRange = mPlan.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDataRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            ExportReport.SaveDataToCSV(CenterPlanHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            // The row counter is shared by all batches through the
                                            // closure, against IDs.Count as the total.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged through MyLog rather than ReportLog, like the other export methods.
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出单元数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportGroupReport(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Same flow as ExportPlanDatas, with BGroup reading rows, the group grid's columns
            // selected, and CenterGroupHelper formatting each line.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Cancel before the header returns false; the caller then shows the
                            // failure message.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // The query always uses the single-day builder with the batch ids;
                                // IsSingleDay only decides the date label below.
                                BGroup.GetDataReader(
                                    BLLFactory.Group.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Group.GridShowColumns.ToArray()),
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MGroup mGroup = new MGroup();
                                            BGroup.ReaderToModel(_Reader, mGroup);

                                            VGroup item = new VGroup();
                                            item.CopyNew(mGroup);
                                            item.VAccountName = filter.AccountName;
                                            // The view property is VDataRange for groups, while
                                            // several other views below use VDateRange.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDataRange = mGroup.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDataRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            // Each row is written and ended before progress is
                                            // reported, so the reported count never runs ahead of
                                            // the file.
                                            ExportReport.SaveDataToCSV(CenterGroupHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出渠道数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportSublinkDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Same flow as the plan export for sublink rows: BSublink reads, VSublinkRpt is
            // filled, and CenterSublinkHelper formats the line.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Returning false here leaves an empty, truncated file at FilePath.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // Uses the sublink grid's visible columns, so changing that grid
                                // configuration changes what the export selects.
                                BSublink.GetDataReader(
                                    BLLFactory.SublinkRpt.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Sublink.GridShowColumns.ToArray()),
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MSublinkRpt mSublink = new MSublinkRpt();
                                            BSublink.ReaderToModel(_Reader, mSublink);

                                            VSublinkRpt item = new VSublinkRpt();
                                            item.CopyNew(mSublink);
                                            item.VAccountName = filter.AccountName;
                                            // This view labels rows with VDateRange rather than
                                            // VDataRange.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mSublink.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            ExportReport.SaveDataToCSV(CenterSublinkHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            // Progress is reported after each row, counted across
                                            // all batches.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出创意数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportIdeaDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Creative export: BIdeaRpt reads rows into MIdeaRpt, which is copied into a
            // VCreative. The query selects the creative grid's columns, and CenterCreativeHelper
            // produces the CSV fields.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // As in the other exports, this is the only cancel check that makes
                            // the method return false.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                BIdeaRpt.GetDataReader(
                                    BLLFactory.IdeaRpt.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Creative.GridShowColumns.ToArray()), (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            // A cancel here stops this batch and lets the loop
                                            // continue into the remaining ones.
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MIdeaRpt mIdea = new MIdeaRpt();
                                            BIdeaRpt.ReaderToModel(_Reader, mIdea);

                                            VCreative item = new VCreative();
                                            item.CopyNew(mIdea);
                                            item.VAccountName = filter.AccountName;
                                            // Single-day rows use the record's own RDate; range
                                            // rows share one start~end label.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mIdea.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            ExportReport.SaveDataToCSV(CenterCreativeHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出蜂雾数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportFengwuDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Serves two routes, the Fengwu level under General and the CreativeTypeReport mold,
            // with the same query and model. Only the mold passed to the formatter differs between
            // them.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Returns false before the header when the task was cancelled, leaving
                            // an empty file.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // The query uses the Fengwu grid's columns for both routes; the
                                // difference lies only in formatting.
                                BFengwuRpt.GetDataReader(
                                    BLLFactory.FengwuRpt.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Fengwu.GridShowColumns.ToArray()), (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MFengwuRpt mFengwu = new MFengwuRpt();
                                            BFengwuRpt.ReaderToModel(_Reader, mFengwu);

                                            VFengwuRpt item = new VFengwuRpt();
                                            item.CopyNew(mFengwu);
                                            item.VAccountName = filter.AccountName;
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDataRange = mFengwu.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDataRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            // filter.ReportMold is the first argument, which lets
                                            // the formatter choose a column set per route. It has
                                            // to agree with the title list the caller built for
                                            // the same mold.
                                            ExportReport.SaveDataToCSV(CenterFengwuHelper.GetContentData((filter.ReportMold), item), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            // Progress counts rows over IDs.Count, as in the other
                                            // exporters.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }


        /// <summary>
        /// 导出关键词数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportKeywordDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Keyword export, the same shape as the plan export. BKeyword reads MKeyword rows,
            // VKeyword carries the labels, and CenterKeywordHelper formats them using the keyword
            // grid's columns.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // A cancel seen here ends the export before any row, with false as the
                            // result.
                            if (b.IsCancel)
                            {
                                return false;
                            }


                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // Single-day command with the batch ids, regardless of
                                // IsSingleDay.
                                BKeyword.GetDataReader(
                                    BLLFactory.Keyword.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.Keyword.GridShowColumns.ToArray()), (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MKeyword mKeyword = new MKeyword();
                                            BKeyword.ReaderToModel(_Reader, mKeyword);

                                            VKeyword item = new VKeyword();
                                            item.CopyNew(mKeyword);
                                            item.VAccountName = filter.AccountName;
                                            // The label goes into VDateRange; the keyword file
                                            // name elsewhere depends on the device type, not on
                                            // this label.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mKeyword.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            ExportReport.SaveDataToCSV(CenterKeywordHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            // Counter shared across batches through the closure.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出来路数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportSingleQueryDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Query word export. It reads MSingleQueryword rows and copies them with CopySingleNew
            // into a VQueryword, which CenterQuerywordHelper formats. Unlike the other exporters,
            // every row gets the range label, even for single-day filters.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // The usual early cancel: false with an empty file.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            List<SqlColumn> sqlColumns = new List<SqlColumn>();
                           
                            foreach (var item in title)
                            {
                                sqlColumns.Add(new SqlColumn() { ColumnName = item });
                            }
                          
                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // The query selects the single query word grid's columns for each
                                // batch of ids.
                                BSingleQueryword.GetDataReader(
                                    BLLFactory.SingleQueryword.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.SingleQueryword.GridShowColumns.ToArray()),
                                    (_querywordReader) =>
                                    {
                                        while (_querywordReader.Read())
                                        {
                                            // Cancel inside the reader stops only this batch.
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }

                                            VQueryword item = new VQueryword();
                                            MSingleQueryword mSearch = new MSingleQueryword();
                                            BSingleQueryword.ReaderToModel(_querywordReader, mSearch);
                                            item.CopySingleNew(mSearch);
                                            item.VAccountName = filter.AccountName;
                                            // Always start~end, because IsSingleDay is not
                                            // consulted for this report.
                                            item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            ExportReport.SaveDataToCSV(CenterQuerywordHelper.GetContentData(item), _CsvWriter);
                                            _CsvWriter.NextRecord();

                                            // Progress counts rows written against IDs.Count.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }


        /// <summary>
        /// 导出无效点击
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportInvalidClickDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Invalid click export. BInvalidClick reads MInvalidClick rows into VInvalidateClick
            // views, and CenterInvalidateHelper formats them with the filter as extra input. That
            // means the filter, including its level, can affect the fields written.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Cancel before the header gives false and an empty file.
                            if (b.IsCancel)
                            {
                                return false;
                            }

                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // Selects the invalid click grid's columns; the filter passed in
                                // carries the level the user chose.
                                BInvalidClick.GetDataReader(
                                    BLLFactory.InvalidClick.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.InvalidateReport.GridShowColumns.ToArray()),
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MInvalidClick mInvalidClick = new MInvalidClick();
                                            BInvalidClick.ReaderToModel(_Reader, mInvalidClick);

                                            VInvalidateClick item = new VInvalidateClick();
                                            item.CopyNew(mInvalidClick);
                                            item.VAccountName = filter.AccountName;
                                            // Single-day rows use their own RDate; otherwise the
                                            // shared range label is used.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mInvalidClick.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            // Unlike the account, plan and keyword formatters,
                                            // this one also receives the filter.
                                            ExportReport.SaveDataToCSV(CenterInvalidateHelper.GetContentData(item, filter), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出地域数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportRegionDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // Province export. It maps MAccountRegion rows into VRegion, adds a province name
            // looked up from the row's RegionID, and formats with CenterRegionHelper and the
            // filter.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);

            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // The early cancel check happens before the header, as in every
                            // exporter.
                            if (b.IsCancel)
                            {
                                return false;
                            }
                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // Uses the account region grid's visible columns for each batch of
                                // ids.
                                BAccountRegion.GetDataReader(
                                    BLLFactory.AccountRegion.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.AccountRegion.GridShowColumns.ToArray()),
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MAccountRegion mAccountRegion = new MAccountRegion();
                                            BAccountRegion.ReaderToModel(_Reader, mAccountRegion);

                                            VRegion item = new VRegion();
                                            item.CopyNew(mAccountRegion);
                                            item.VAccountName = filter.AccountName;
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mAccountRegion.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }
                                            // The lookup is by area code through RegionFactory.
                                            // When no RegionItem matches, VProvinceName keeps
                                            // whatever CopyNew left in it.
                                            RegionItem region = Bll.BReportFactory.RegionFactory.GetRegionByAreaCode(mAccountRegion.RegionID);
                                            if (region != null)
                                            {
                                                item.VProvinceName = region.areaname;
                                            }
                                            // The formatter receives the filter, so mold and level
                                            // details can shape the row along with the looked-up
                                            // name.
                                            ExportReport.SaveDataToCSV(CenterRegionHelper.GetContentData(item, filter), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            // One progress step per row written, not per region.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// 导出城市数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExportCityDatas(DBKey aKey, TaskCommand b, List<string> title, List<long> IDs, string FilePath, BaseReportFileFilter filter)
        {
            // City export. MCityReport rows become VCity views formatted by CenterCityHelper with
            // the filter; otherwise the flow is the same as the province export, without a name
            // lookup.
            bool result = true;
            DbConnection sConn = BLLFactory.DBManager.DbCon.GetConn(aKey);


            int _TaskTotalCount = IDs.Count;
            int _TaskCurrentCount = 0;
            try
            {
                using (FileStream fs = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                    {
                        using (CsvWriter _CsvWriter = new CsvWriter(sw))
                        {
                            // Cancel before the header yields false and an empty file.
                            if (b.IsCancel)
                            {
                                return false;
                            }
                            ExportReport.SaveDataToCSV(title, _CsvWriter);
                            _CsvWriter.NextRecord();

                            foreach (var ids in TaskSplitHelper<long>.SplitCollectionsByPer(IDs, ReportConfig.TaskCount))
                            {
                                // Uses the city grid's visible columns for the query.
                                BCityReport.GetDataReader(
                                    BLLFactory.CityReport.GetSelectSingleCommand(sConn, filter, ids, null, null, null, DataGridConfig.CityReport.GridShowColumns.ToArray()),
                                    (_Reader) =>
                                    {
                                        while (_Reader.Read())
                                        {
                                            if (b.IsCancel)
                                            {
                                                return;
                                            }
                                            MCityReport mCity = new MCityReport();
                                            BCityReport.ReaderToModel(_Reader, mCity);

                                            VCity item = new VCity();
                                            item.CopyNew(mCity);
                                            item.VAccountName = filter.AccountName;
                                            // Same date labelling rule as the other exporters that
                                            // check IsSingleDay.
                                            if (filter.IsSingleDay)
                                            {
                                                item.VDateRange = mCity.RDate.ToShortDateString();
                                            }
                                            else
                                            {
                                                item.VDateRange = filter.StartDate.ToShortDateString() + "~" + filter.EndDate.ToShortDateString();
                                            }

                                            ExportReport.SaveDataToCSV(CenterCityHelper.GetContentData(item, filter), _CsvWriter);
                                            _CsvWriter.NextRecord();
                                            // The counter keeps rising across batches and is
                                            // compared with IDs.Count.
                                            b.ReportValue(++_TaskCurrentCount, _TaskTotalCount);
                                        }
                                    });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                result = false;
                return result;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Builds the suggested export name as a bracketed label, then today's date from
        /// DateTime.Now in yyyyMMdd form, then the account name in brackets. Example: account name
        /// A gives "[创意报告]", then the eight-digit stamp, then "[A]". Combinations with no case keep
        /// string.Empty, for example the Account, Plan or Group level with TriggerModeReport or
        /// CreativeTypeReport, or the Fengwu level with any other mold.
        /// </summary>
        private static string FileName(BaseReportFileFilter filter)
        {
            string fileName = string.Empty;

            // The level is switched on first. This is the reverse of ExportReportCommand, which
            // checks the mold first.
            switch (filter.ReportLevel)
            {
                case BaseReportLevel.Account:
                    {
                        // Under the account, plan and group levels, Province, City and
                        // InvalidClickReport get the same label at every level; only General
                        // changes with the level.
                        switch (filter.ReportMold)
                        {
                            case ReportMold.Province:
                                {
                                    fileName = "[地域报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.City:
                                {
                                    fileName = "[城市报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.General:
                                {
                                    fileName = "[账户报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.InvalidClickReport:
                                {
                                    fileName = "[无效点击报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                        }
                        break;
                    }
                case BaseReportLevel.Plan:
                    {
                        switch (filter.ReportMold)
                        {
                            case ReportMold.Province:
                                {
                                    fileName = "[地域报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.City:
                                {
                                    fileName = "[城市报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.General:
                                {
                                    fileName = "[计划报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.InvalidClickReport:
                                {
                                    fileName = "[无效点击报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                        }
                        break;
                    }
                case BaseReportLevel.Group:
                    {
                        switch (filter.ReportMold)
                        {
                            case ReportMold.Province:
                                {
                                    fileName = "[地域报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.City:
                                {
                                    fileName = "[城市报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.General:
                                {
                                    fileName = "[单元报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case ReportMold.InvalidClickReport:
                                {
                                    fileName = "[无效点击报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                        }
                        break;
                    }
                case BaseReportLevel.Word:
                    {
                        // Keyword names depend on the device type instead of the mold, so any mold
                        // at this level is named after its device. Any other DeviceType value
                        // leaves the name empty.
                        switch (filter.DeviceType)
                        {
                            case DeviceType.All:
                                {
                                    fileName = "[关键词报告（全部）]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case DeviceType.PC:
                                {
                                    fileName = "[关键词报告（电脑）]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                            case DeviceType.Mobile:
                                {
                                    fileName = "[关键词报告（无线）]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                                    break;
                                }
                        }
                        break;
                    }
                // Creative, Sublink and Queryword names ignore both mold and device type.
                case BaseReportLevel.Creative:
                    {
                        fileName = "[创意报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                        break;
                    }
                case BaseReportLevel.Fengwu:
                    {
                        // The Fengwu level splits on mold: General gets the first label below and
                        // CreativeTypeReport the second.
                        if (filter.ReportMold == ReportMold.General)
                        {
                            fileName = "[单元报告(蜂雾)]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                        }
                        else if (filter.ReportMold == ReportMold.CreativeTypeReport)
                        {
                            fileName = "[蜂雾报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                        }
                        break;
                    }
                case BaseReportLevel.Sublink:
                    {
                        fileName = "[渠道报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                        break;
                    }
                case BaseReportLevel.Queryword:
                    {
                        fileName = "[搜索词报告]" + DateTime.Now.ToString("yyyyMMdd") + "[" + filter.AccountName + "]";
                        break;
                    }
            }
            // An empty result is passed straight to SaveFileDialog.FileName, so the dialog then
            // opens with no suggested name.
            return fileName;
        }
    }
}
