/*
 * Runs the dialog that creates a report for one account. The user picks an account, a month, week
 * or custom date range and a cloud option, and can edit the file name. Clicking make-report checks
 * date permission and login. If the start date is more than 90 days back, it asks the user to
 * confirm the date ranges that GetDownloadDate finds. It then saves a task row and a file row that
 * share one uuid, hides the window and runs ReportWork through a background TaskCommand. Command
 * events, mTaskStatus and the static IsBackGroundShow flag decide how closing behaves and block a
 * second concurrent report.
 */
using Pro.Common;
using Report.Bll;
using Report.Bll.BReportClient;
using Report.Bll.PlanReport;
using Report.MainReport.Log;
using Report.MainReport.Manage;
using Report.MainReport.Utils;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.Config;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Report.ExControls.Windows;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.MainReport.Controls;
using System.Threading;
using Jwsem.Tracking;
using Pro.PlatformQH360;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Model.MReportClient;
using Report.MainReport.Model;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// 创建报表弹出框逻辑
    /// </summary>
    public partial class CreateReportWindow
    {
        #region 私有字段
        /// <summary>
        /// 是否返回结果
        /// </summary>
        public bool ReturnResu = false;

        /// <summary>
        /// 账户集合
        /// </summary>
        private ObservableCollection<Jwsem.MainSDK.Models.ResGetAccList> ocAccounts = new ObservableCollection<Jwsem.MainSDK.Models.ResGetAccList>();

        /// <summary>
        /// 模块账户对象
        /// </summary>
        private ObservableCollection<MoudleAccountViewModel> ocAccount = new ObservableCollection<MoudleAccountViewModel>();

        /// <summary>
        /// 报表后台运行状态
        /// </summary>
        public VReportFileNew ReportStatus = null;

        /// <summary>
        /// 报表后台命令
        /// </summary>
        private TaskCommand _ReportCommand = null;

        /// <summary>
        /// 报表状态
        /// </summary>
        public ETaskStatus mTaskStatus = ETaskStatus.Not;

        /// <summary>
        /// 报表状态
        /// </summary>
        public bool? mTaskResult = null;

        /// <summary>
        /// 报表
        /// </summary>
        public View.ReportListManage aMainControl = null;
        #endregion

        #region 公开事件

        /// <summary>
        /// 报表生成数值变更事件
        /// </summary>
        public event Action<TaskCommand, double, double, object> ReportValueChanged;

        /// <summary>
        /// 报表生成完成事件
        /// </summary>
        public event Action<TaskCommand, bool> ReportFinished;

        /// <summary>
        /// 添加文件事件
        /// </summary>
        public event Action<MReportFile> AddFileEvent;
        #endregion

        #region 成员字段
        /// <summary>
        /// 账户
        /// </summary>
        private DBKey DBKey = null;
        /// <summary>
        /// 账户
        /// </summary>
        private MoudleAccountViewModel mfocAccount = null;
        /// <summary>
        /// 账户
        /// </summary>
        private MoudleAccountViewModel fociAccount = null;
        /// <summary>
        /// 文件扩展名
        /// </summary>
        private FileExtension FileExtension = EConfigManager.DefaultConfig.DefaultFileType;
        /// <summary>
        /// 后台日期是否显示
        /// </summary>
        private static volatile bool IsBackGroundShow = false;
        /// <summary>
        /// 权限配置
        /// </summary>
        private PermissionConfig _PermissionConfig = null;

        /// <summary>
        /// Starts as CustomDate and is changed only by RadioButton_MoudleSwitch. It drives
        /// CheckDatePermission, DateRangeLimit and config.DateType, but GetControllorTime reads the
        /// radio buttons directly rather than this field.
        /// </summary>
        private EDateType DateType = EDateType.CustomDate;

        /// <summary>
        /// Set by the cloud radio buttons and copied into the report config. After a successful
        /// build it also decides whether CloudReportSuccessWindow is shown.
        /// </summary>
        private bool IsCloud = false;
        #endregion

        /// <summary>
        /// Order matters. InitControls fills the date pickers and file-type label first.
        /// InitAccount then loads accounts and preselects aAccount or the saved one. SwitchRedio
        /// checks the first date mode the permission config allows. A null permission config leaves
        /// every mode permitted.
        /// </summary>
        public CreateReportWindow(MoudleAccountViewModel aAccount, FileExtension aExtension, PermissionConfig aPermissionConfig)
        {
            InitializeComponent();
            fociAccount = aAccount;
            FileExtension = aExtension;
            _PermissionConfig = aPermissionConfig;
            InitControls();
            InitAccount();
            SwitchRedio();
        }

        /// <summary>
        /// 窗体加载
        ///  Name（属性）: Window_Loaded
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting IsOpen to false and then true makes the popup reopen even when it is already
            // open.
            pop.IsOpen = false;
            pop.IsOpen = true;
        }

        private void CloudTip_MouseDown(object sender, RoutedEventArgs e)
        {
            // Same close-then-open toggle as the loaded handler, so each click reopens the cloud
            // popup.
            CloudPop.IsOpen = false;
            CloudPop.IsOpen = true;
        }

        /// <summary>
        /// 切换模块
        ///  Name（属性）: RadioButton_MoudleSwitch
        /// </summary>
        private void RadioButton_MoudleSwitch(object sender, RoutedEventArgs e)
        {
            try
            {
                // Matching is by control name. An unknown name leaves DateType unchanged, and a
                // sender that is not a RadioButton throws, which is caught and logged.
                switch ((sender as RadioButton).Name)
                {
                    case "RadioButton_Month":
                        DateType = EDateType.MonthDate;
                        break;
                    case "RadioButton_Week":
                        DateType = EDateType.WeekDate;
                        break;
                    case "RadioButton_Custom":
                        DateType = EDateType.CustomDate;
                        break;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return;
            }
        }

        private void RadioButton_CloudSwitch(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the two named cloud buttons change IsCloud; any other sender name leaves it
                // as it was.
                switch ((sender as RadioButton).Name)
                {
                    case "RadioButton_CloudYes":
                        IsCloud = true;
                        break;
                    case "RadioButton_CloudNo":
                        IsCloud = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return;
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControls()
        {
            BindAccount();
            BindFileType();
        }

        private void BindFileType()
        {
            // Shows the enum member name of the chosen extension, set once in the constructor.
            Label_FileType.Content = FileExtension.ToString();
        }
        /// <summary>
        /// 日期控件初始化
        /// </summary>
        private void BindAccount()
        {
            #region 日期控件初始化
            // Each picker's EndDate is taken once, when the window is built, so it is not
            // refreshed while the window stays open.
            DatePicker_Month.EndDate = DateTime.Now;
            DatePicker_Week.EndDate = DateTime.Now;
            DatePicker_Custom.EndDate = DateTime.Now;
            #endregion
        }

        /// <summary>
        /// 账户选择完成的事件
        /// </summary>
        private void cbAccount_SelectedChanged(long selectID)
        {
            // The selectID argument is ignored; the account is found by the combo box item's
            // AccounID. First throws if ocAccount has no match. DBKey is rebuilt with the account
            // id as its key; it is used by the insert, delete and plan queries. A null selection
            // keeps the previous account and key.
            if (cbAccount.SelectedItem != null)
            {
                mfocAccount = ocAccount.First(b => b.VAccountID == cbAccount.SelectedItem.AccounID);

                DBKey = new DBKey
                {
                    DBType = EDBType.Account,
                    Key = mfocAccount.VAccountID.ToString(),
                };
            }
            TextBoxChanged();
        }

        private void TextBoxChanged()
        {
            if (mfocAccount != null)
            {
                // Builds template name + today's date as eight digits + "_" + account name +
                // suffix. Any text the user typed is overwritten whenever the account changes.
                TextBox_ReportName.Text =
                    $"{_PermissionConfig.CustomTemplateName}{DateTime.Now.ToString("yyyyMMdd")}_{mfocAccount.VAccountName}{_PermissionConfig.TemplateSuffix}";
            }
        }

        /// <summary>
        /// 启动后台报表任务
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aTask"></param>
        private void StartBackTask(DBKey aKey, TaskMate aTask)
        {
            // ReportWork becomes the command's worker. Handlers are attached before AsynExcute
            // starts it. The args array puts the TaskMate at index 1, which is where ReportWork
            // reads it. Setting IsBackGroundShow afterwards blocks further clicks until
            // ReportComplate clears it.
            _ReportCommand = Manage.CommandManager.CreateCommand(aKey, "制作报表", ReportWork, ETaskType.Report, false);
            _ReportCommand.CancelEvent += ReportCancel;
            _ReportCommand.CompleteEvent += ReportComplate;
            _ReportCommand.HiddenEvent += ReportHidden;
            _ReportCommand.ShowEvent += ReportShow;
            _ReportCommand.ReportValueEvent += ReportAction;
            _ReportCommand.AsynExcute(new object[] { aKey, aTask });
            MainManager.AddBackTask(_ReportCommand);
            IsBackGroundShow = true;
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Goes through CloseWindow, so PopWindow_Closing still decides whether a running
            // report allows the close.
            CloseWindow();
        }

        /// <summary>
        /// 校验当前时间类型是否有权限
        /// </summary>
        /// <returns></returns>
        private bool CheckDatePermission()
        {
            try
            {
                // Returns false only when a config exists and the flag for the current date type
                // is off. A null config, an unlisted type or an exception all count as permitted.
                switch (DateType)
                {
                    case EDateType.MonthDate:
                        if (_PermissionConfig != null && !_PermissionConfig.IsShowMonth)
                        {
                            return false;
                        }
                        break;
                    case EDateType.WeekDate:
                        if (_PermissionConfig != null && !_PermissionConfig.IsShowWeek)
                        {
                            return false;
                        }
                        break;
                    case EDateType.CustomDate:
                        if (_PermissionConfig != null && !_PermissionConfig.IsShowCustom)
                        {
                            return false;
                        }
                        break;
                    default:
                        return true;
                }
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// 创建报表
        /// </summary>
        private void ButtonMakeRepot_Click(object sender, RoutedEventArgs e)
        {
            // Without a selected account, DBKey is also unset, so nothing can be saved.
            if (mfocAccount == null) return;

            #region 权限验证
            //权限校验
            if (!CheckDatePermission())
            {
                // A denied date type ends the click here. When GeneralCheck passes, it also opens
                // a non-modal DateRangeLimit window centred on the main window.
                if (!CheckManager.GeneralCheck()) return;
                var limitWindow = new DateRangeLimit(DateType);
                limitWindow.Owner = System.Windows.Application.Current.MainWindow;
                limitWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                limitWindow.Show();
                return;
            }

            //构建账户信息
            Pro.PlatformQH360.CheckLoginResult res = Bll.BLLManager.AccountManager.CheckClientLoginStatus(mfocAccount.VAccountID, true);
            // Only Success or PasswordModified lets creation go on; any other login result stops
            // silently.
            if (res.ResultType != LoginResultType.Success && res.ResultType != LoginResultType.PasswordModified) return;
            #endregion

            // The flag is static, so a report running from any instance of this window blocks a
            // new one.
            if (IsBackGroundShow)
            {
                MessageDialog.Show($"正在制作报表，请稍后...", "制作报表提示");
                return;
            }

            #region 参数
            // 创建任务
            TaskMate Task = new TaskMate();
            string FileName = TextBox_ReportName.Text.Trim();
            #endregion

            #region 计算时间验证
            var config = new OptimizeReportConfig();
            DateTime sDate, eDate;
            // The range comes from whichever radio button is checked and is truncated to midnight,
            // so later day counts are whole days.
            GetControllorTime(out sDate, out eDate);
            sDate = sDate.Date;
            eDate = eDate.Date;

            // Counts days from the start date to today, inclusive. A start 100 days back gives
            // 101, which triggers the warning. If the end date is within the last 90 days, the
            // range checked for missing data is cut to end 90 days before now. The report config
            // still keeps the full sDate to eDate.
            int day = (DateTime.Now - sDate).Days + 1;
            if (day > 90)//超过90天
            {
                DateTime downloadEndDate = eDate;
                if ((DateTime.Now.Date - eDate.Date).Days < 90)
                {
                    downloadEndDate = DateTime.Now.AddDays(-90);
                }
                // criticalCount 0 turns off the recent-days rule, so only days without PC plan
                // rows are listed.
                var download = GetDownloadDate(new DBKey() { DBType = EDBType.Account, Key = DBKey.Key }, sDate, downloadEndDate, 0, DeviceType.PC);
                StringBuilder builder = new StringBuilder();
                if (download != null && download.Count > 0)
                {
                    foreach (var item in download)
                    {
                        builder.Append(item.Key.ToShortDateString() + "~" + item.Value.ToShortDateString());
                        builder.Append(",");
                    }
                    // Drops the trailing comma. When the lookup returns null or no ranges, the
                    // message shows an empty range list.
                    builder.Remove(builder.Length - 1, 1);
                }

                if (MessageDialog.Show($@"部分时间段已经采集数据，只能查询最近90天；将为您查询 {builder} 时间段",
                    "提示",
                    MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }
            }
            #endregion

            #region 报表配置
            config.CurrentStartDate = sDate;
            config.CurrentEndDate = eDate;
            // The comparison period has the same length and sits directly before the chosen one. A
            // start S with end S+6 gives span 7 and a comparison from S-7 to S-1.
            int span = (eDate - sDate).Days + 1;
            config.RelativeStartDate = sDate.AddDays(-span);
            config.RelativeEndDate = eDate.AddDays(-span);
            config.Extension = this.FileExtension;
            config.FileName = FileName;
            config.IsCloud = this.IsCloud;
            config.AccountID = mfocAccount.VAccountID;
            config.AccountName = mfocAccount.VAccountName;
            config.DateType = DateType;
            // All report sections are switched on; the dialog offers no way to turn them off.
            config.IsTotalView = true;
            config.IsBudget = true;
            config.IsCost = true;
            config.IsCostView = true;
            config.IsTopData = true;
            config.IsTopSearchword = true;
            config.IsCircleDate = true;
            #endregion

            #region 报表任务
            // The task row stores the config as JSON. Its new TaskUuid is reused as the file row's
            // FileUuid and as the TaskMate uuid, which links all three. Deletion later finds the
            // task row by that uuid.
            var reportTask = new MReportTask
            {
                AccountID = mfocAccount.VAccountID,
                FileExtension = EnumExtensions.GetAttachBinderData(this.FileExtension),
                FileName = FileName,
                Remark = "",
                ReportDetails = MyJson.SerializeObject(config),
                ReportStartDate = sDate,
                ReportEndDate = eDate,
                TaskCreateTime = DateTime.Now,
                TaskStatus = 2,
                TaskUuid = MyTools.NewGuid(),
            };
            Task.TaskUuid = reportTask.TaskUuid;
            Task.TaskReportConfig = config;
            Task.TaskAccountID = reportTask.AccountID;

            //任务执行状态改变时
            Task.TaskStatusCallback = (t) =>
            {
                //完成时进行删除任务
                var stats = t.TaskState;
                if (stats == ReportTaskState.Finished)
                {
                    ThreadPool.QueueUserWorkItem(DeleteMReportTask, t.TaskUuid);
                }
            };
            #endregion

            #region 插入报表任务
            //插入报表任务
            if (!InserReport(reportTask)) return;
            #endregion

            #region 添加报表记录
            var reportFile = new MReportFile
            {
                AccountID = reportTask.AccountID,
                AccountName = mfocAccount.VAccountName,
                FileCreateTime = DateTime.Now,
                FileExtension = reportTask.FileExtension,
                FileName = FileName,
                FileStatus = 1,
                FileUuid = reportTask.TaskUuid,
                ReportEndDate = eDate,
                ReportStartDate = sDate,
                ReportDetails = reportTask.ReportDetails,
                ReportType = 1
            };
            // On success, InserMReportFile also sets ReportStatus and raises AddFileEvent, so
            // listeners see the file before the build starts.
            if (!InserMReportFile(reportFile)) return;
            #endregion

            if (aMainControl != null)
            {
                // Collapses the list control's image grid once a report has been queued.
                aMainControl.Grid_ImageADS.Visibility = System.Windows.Visibility.Collapsed;
            }
            TrackingManager.Click(Jwsem.Tracking.model.EModuleCode.Total, 1, "创建报表窗口-》点击制作报表", Jwsem.Tracking.EDepth.TrackDepthUser, FileExtension.ToString());

            #region 关闭弹窗
            // The window is only hidden, not closed, so it stays alive for the command's
            // Show/Hidden events and the later Close in ReportWork.
            this.ShowIgnoreTab();
            #endregion

            #region 后台线程
            StartBackTask(DBKey, Task);
            #endregion
        }

        /// <summary>
        /// 插入报表
        /// </summary>
        /// <param name="reportTask"></param>
        /// <returns></returns>
        private bool InserReport(MReportTask reportTask)
        {
            try
            {
                // Succeeds only when Insert reports a positive row count. A null task, a zero
                // count or an exception all return false, and the count and exception cases are
                // logged.
                if (reportTask == null) return false;
                int res = BReportTask.Insert(DBKey, new List<MReportTask>() { reportTask });
                if (res <= 0)
                {
                    ReportLog.Report.Print.Error("报表任务表插入失败...");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("报表任务表插入出现异常：" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 删除报表任务
        /// </summary>
        /// <param name="uuid"></param>
        private void DeleteMReportTask(object uuid)
        {
            try
            {
                // Takes object so it can run as a thread-pool work item. It deletes by a single
                // TaskUuid equals condition using the DBKey field as it is when it runs. Failures
                // are only logged.
                if (uuid == null) return;
                string sUuid = uuid.ToString();
                SqlWhere uuidSqlWhere = new SqlWhere();
                uuidSqlWhere.ColumnName = MReportTask.ColumnNames.TaskUuid;
                uuidSqlWhere.Connection = ESqlConnectionSign.And;
                uuidSqlWhere.Search = ESqlSearchSign.Equal;
                uuidSqlWhere.Value = sUuid;
                int res = BReportTask.Delete(DBKey, new List<SqlWhere>() { uuidSqlWhere });
                if (res <= 0)
                {
                    ReportLog.Report.Print.Error("报表任务表删除失败...");
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("报表任务表删除出现异常：" + ex.ToString());
            }
        }
        /// <summary>
        /// 插入报表记录
        /// </summary>
        /// <param name="reportFile"></param>
        /// <returns></returns>
        private bool InserMReportFile(MReportFile reportFile)
        {
            try
            {
                if (reportFile == null) return false;
                int res = BReportFile.Insert(DBKey, new List<MReportFile>() { reportFile });
                if (res <= 0)
                {
                    ReportLog.Report.Print.Error("报表文件表插入失败...");
                    return false;
                }

                // ReportStatus wraps the new file row; ReportWork later copies the finished file
                // info into it.
                ReportStatus = new VReportFileNew(reportFile);
                if (AddFileEvent != null)
                {
                    AddFileEvent(reportFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("报表文件表插入出现异常：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 获取开始和结束时间
        /// </summary>
        private void GetControllorTime(out DateTime sDate, out DateTime eDate)
        {
            // Defaults to the seven days ending yesterday. These apply when no date radio is
            // checked, for example when the permission config allows none.
            sDate = DateTime.Now.AddDays(-7);
            eDate = DateTime.Now.AddDays(-1);
            if (RadioButton_Month.IsChecked == true)
            {
                sDate = DatePicker_Month.SelectedStartDate;
                eDate = DatePicker_Month.SelectedEndDate;
            }
            else if (RadioButton_Week.IsChecked == true)
            {
                sDate = DatePicker_Week.SelectedStartDate;
                eDate = DatePicker_Week.SelectedEndDate;
            }
            else if (RadioButton_Custom.IsChecked == true)
            {
                sDate = DatePicker_Custom.SelectedStartDate;
                eDate = DatePicker_Custom.SelectedEndDate;
            }
        }
        #region 账户选择
        /// <summary>
        /// 初始化账户
        /// </summary>
        private void InitAccount()
        {
            try
            {
                // With no account-list delegate the list is left as it was.
                if (Bll.BLLManager.AccountManager.D_GetAccountList == null) return;
                var accountAll = Bll.BLLManager.AccountManager.D_GetAccountList();

                if (accountAll != null && accountAll.Count > 0)
                {
                    // Cleared before refilling so a refresh does not duplicate entries.
                    ocAccount.Clear();

                    int iSelect = 0;
                    //优先选中打开窗口时给出的账户，未给出时选中设置里保存的账户
                    long sAccountID = fociAccount != null ? fociAccount.VAccountID : ReportSettingManager.LoadIsSelectSetting();
                    for (int i = 0; i < accountAll.Count; i++)
                    {
                        var item = accountAll[i];
                        // If no id matches, the first account is selected; if several match, the
                        // last one wins.
                        if (sAccountID == item.AccID)
                        {
                            iSelect = i;
                        }
                        MoudleAccountViewModel model = new MoudleAccountViewModel();
                        model.LoginName = item.LName;
                        model.VAccountName = item.AccName;
                        model.VAccountID = item.AccID;
                        // An exception here, such as missing QH360Data, is swallowed, leaving a
                        // partly filled list and no new selection.
                        model.VOnlineStatus = item.QH360Data.OnlineStatus;
                        ocAccount.Add(model);
                    }
                    cbAccount.ToSelect(ocAccount[iSelect]);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 刷新操作
        /// </summary>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // InitAccount already swallows its own exceptions, so this catch only sees
                // failures outside it.
                InitAccount();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// 显示和隐藏时间选项卡
        /// </summary>
        private void SwitchRedio()
        {
            // Checks the first permitted mode in the order month, week, custom. Week or custom
            // gets a zero margin when it is the first. Unpermitted modes are unchecked. If none is
            // permitted, nothing is checked and GetControllorTime falls back to its defaults.
            if (_PermissionConfig == null) return;
            bool flag = false;

            if (_PermissionConfig.IsShowMonth)
            {
                RadioButton_Month.IsChecked = true;
                flag = true;
            }
            else
            {
                RadioButton_Month.IsChecked = false;
            }

            if (_PermissionConfig.IsShowWeek)
            {
                if (!flag)
                {
                    RadioButton_Week.IsChecked = true;
                    RadioButton_Week.Margin = new Thickness(0, 0, 0, 0);
                    flag = true;
                }
            }
            else
            {
                RadioButton_Week.IsChecked = false;
            }

            if (_PermissionConfig.IsShowCustom)
            {
                if (!flag)
                {
                    RadioButton_Custom.IsChecked = true;
                    RadioButton_Custom.Margin = new Thickness(0, 0, 0, 0);
                    flag = true;
                }
            }
            else
            {
                RadioButton_Custom.IsChecked = false;
            }
        }

        #region 后台线程
        private void PopWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Before any report is started, the window closes with no extra steps.
                if (_ReportCommand == null) return;
                switch (mTaskStatus)
                {
                    case ETaskStatus.Not://尚未开始
                        //取消任务
                        _ReportCommand.Complate(false);
                        break;
                    case ETaskStatus.Handling://正在处理
                        // While the build is running and not yet cancelled, the user is asked to
                        // confirm. On Yes, a build that finished meanwhile is completed with its
                        // stored result. Otherwise the close is stopped and the command is
                        // cancelled. On No, or once already cancelled, the window stays open.
                        if (!_ReportCommand.IsCancel)
                        {
                            if (MessageDialog.Show($@"报表升级到后台后将关闭，当前制作进度将会被保存；
下次完成制作后将自动下载到本机，是否确认关闭？", "関闭提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                //由于任务执行比较快，可能会出现关闭的一瞬间刚好任务完成
                                //此时会导致完成方法有多次执行，使用状态判定保险
                                if (mTaskStatus == ETaskStatus.Finished)
                                {
                                    //直接完成
                                    _ReportCommand.Complate(mTaskResult);
                                }
                                else
                                {
                                    //取消操作
                                    e.Cancel = true;
                                    _ReportCommand.Cancel();
                                }
                            }
                            else
                            {
                                //不退出
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            //取消关闭
                            e.Cancel = true;
                        }
                        break;
                    case ETaskStatus.Finished://已完成
                        // ReportWork reaches here when its own Close call fires this handler, so
                        // the command is completed again with the stored result.
                        _ReportCommand.Complate(mTaskResult);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // Exceptions are rethrown unchanged to the closing caller.
                throw;
            }
        }

        /// <summary>
        /// 报表任务执行
        /// </summary>
        /// <param name="task"></param>
        /// <param name="obj"></param>
        private void ReportWork(TaskCommand task, object[] obj)
        {
            try
            {
                // If the command was cancelled before work begins, it is completed as failed and
                // removed from the background list without building anything.
                if (task.IsCancel)
                {
                    mTaskResult = false;
                    _ReportCommand.Complate(false);
                    MainManager.RemoveBackTask(_ReportCommand);
                    return;
                }
                // Index 1 is the TaskMate placed there by StartBackTask.
                TaskMate config = obj[1] as TaskMate;
                ReportFileCreate aReportCreate = new ReportFileCreate(task);

                // Create returns a nullable result; only true counts as success, and false or null
                // both complete the command as failed.
                this.mTaskResult = aReportCreate.Create(config);

                if (mTaskResult == true)
                {
                    _ReportCommand.Complate(true);
                }
                else
                {
                    _ReportCommand.Complate(false);
                }

                MainManager.RemoveBackTask(_ReportCommand);


                //结果赋值
                ReportStatus.Copy(config.ReportFileInfo);
                // Set before ReportFinished and before Close, so PopWindow_Closing takes the
                // Finished branch.
                this.mTaskStatus = ETaskStatus.Finished;

                if (ReportFinished != null)
                {
                    ReportFinished(_ReportCommand, mTaskResult.Value);
                }

                //发布至探索
                if (mTaskResult == true && IsCloud)
                {
                    // The cloud success window is shown modally through InvokeHelper, and only
                    // when the build succeeded with cloud enabled.
                    InvokeHelper.Invoke(null, () =>
                    {
                        var winReportSuccess = new CloudReportSuccessWindow();
                        winReportSuccess.Owner = System.Windows.Application.Current.MainWindow;
                        winReportSuccess.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        winReportSuccess.ShowDialog();
                    });
                }
                //关闭窗口
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    // Closing here raises PopWindow_Closing, which completes the command once more
                    // with mTaskResult.
                    this.Close();
                });
                return;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                // Any failure marks the command cancelled, records a failed result and removes it
                // from the background list.
                task.IsCancel = true;
                mTaskResult = false;
                _ReportCommand.Complate(false);
                MainManager.RemoveBackTask(_ReportCommand);
                return;
            }
            finally
            {
                // Runs on every path, including the early cancel return and exceptions, so closing
                // never waits on a task that has already ended.
                this.mTaskStatus = ETaskStatus.Finished;
            }
        }

        /// <summary>
        /// 报表任务取消执行
        /// </summary>
        /// <param name="task"></param>
        private void ReportCancel(TaskCommand task)
        {
        }

        /// <summary>
        /// 报表完成
        /// </summary>
        /// <param name="task"></param>
        /// <param name="result"></param>
        /// <param name="obj"></param>
        private void ReportComplate(TaskCommand task, bool? result, string message, object obj)
        {
            try
            {
                //NOTE:退出的时候执行
                _ReportCommand.CancelEvent -= ReportCancel;
                // Detaches this window's handlers from the command once it completes.
                _ReportCommand.CompleteEvent -= ReportComplate;
                _ReportCommand.ReportValueEvent -= ReportAction;
                _ReportCommand.ReportMessageEvent -= ReportMessageAction;

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            finally
            {
                // In finally, so a failure while detaching still lets a new report be started.
                IsBackGroundShow = false;
            }
        }

        /// <summary>
        /// 当任务隐藏时触发
        /// </summary>
        /// <param name="task"></param>
        private void ReportHidden(TaskCommand task)
        {
            try
            {
                // Hides on the window's thread, since the command can raise this from a background
                // thread.
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    this.Hide();
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }

        }

        /// <summary>
        /// 报表对外通知
        /// </summary>
        /// <param name="task"></param>
        /// <param name="complate">完成数</param>
        /// <param name="total">总数</param>
        /// <param name="obj"></param>
        private void ReportAction(TaskCommand task, double complate, double total, object obj)
        {
            try
            {
                // Progress after cancellation is dropped. Progress with a null payload or no
                // subscribers is also not forwarded.
                if (task.IsCancel)
                {
                    return;
                }

                if (obj != null && ReportValueChanged != null)
                {
                    ReportValueChanged(task, complate, total, obj);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void ReportMessageAction(TaskCommand task, object message)
        {
            try
            {
                // Only checks cancellation; messages are not forwarded anywhere.
                if (task.IsCancel) return;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        private void ShowIgnoreTab()
        {
            try
            {
                //隐藏窗口
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    // Hidden rather than closed, so closing logic and the background command keep
                    // a live window.
                    this.Hide();
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        private void ShowIgnoreTabCallBack(object message)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    // Reopens the window modally through InvokeHelper on the window's thread.
                    this.ShowDialog();
                });
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 重新显示窗口
        /// </summary>
        /// <param name="task"></param>
        private void ReportShow(TaskCommand task)
        {
            // Queued on the thread pool, so the code raising ShowEvent returns without waiting on
            // the modal dialog.
            ThreadPool.QueueUserWorkItem(ShowIgnoreTabCallBack);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow()
        {
            try
            {
                // Dispatcher.Invoke lets this be called from any thread; Close raises
                // PopWindow_Closing.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.Close();
                }));
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 工具

        #region 时间超过90天计算

        /// <summary>
        /// 获取下载日期
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aStartDate"></param>
        /// <param name="aEndDate"></param>
        /// <param name="deviceType">设备类型(0：全部、1：移动、2：PC)</param>
        /// <returns></returns>
        public Dictionary<DateTime, DateTime> GetDownloadDate(DBKey aKey, DateTime aStartDate, DateTime aEndDate, int criticalCount, DeviceType deviceType = DeviceType.PC)
        {
            // Returns the dates in the given range that have no plan row for the device type,
            // merged into consecutive ranges keyed by start date with the end date as value. When
            // criticalCount is non-zero, days after today minus criticalCount are always included.
            // The method returns null if an exception occurs.
            try
            {
                Dictionary<DateTime, DateTime> result = new Dictionary<DateTime, DateTime>();

                List<DateTime> lstDate = new List<DateTime>();

                //转换为年月日（过滤时分秒）
                DateTime outdateStartDate = new DateTime(aStartDate.Date.Year, aStartDate.Date.Month, aStartDate.Date.Day);
                // Both bounds are cut to midnight so the day loop steps whole days. The plan query
                // below still uses the raw start and end values.
                DateTime outdateEndDate = new DateTime(aEndDate.Date.Year, aEndDate.Date.Month, aEndDate.Date.Day);

                DateTime fixedTime = outdateStartDate;

                if (criticalCount != 0)
                {
                    // Only used when criticalCount is non-zero; it marks the day after which dates
                    // are always included.
                    fixedTime = DateTime.Now.Date.AddDays(0 - criticalCount);
                    fixedTime = new DateTime(fixedTime.Date.Year, fixedTime.Date.Month, fixedTime.Date.Day);
                }

                Dictionary<DateTime, DateTime> dicReportFile = new Dictionary<DateTime, DateTime>();
                Dictionary<DateTime, DateTime> dicPlans = new Dictionary<DateTime, DateTime>();

                //计划数据固定判定
                var listWhere = new List<SqlWhere>();
                var inWhere = Bll.BLLManager.BLLFactory.Plan.GetWhereBetweenAnd(ESqlConnectionSign.And, nameof(Report.Model.ReportDB.MPlan.RDate), aStartDate, aEndDate);
                listWhere.Add(inWhere);
                var deviceTypeWhere = Bll.BLLManager.BLLFactory.Plan.GetWhereEqual(ESqlConnectionSign.And, nameof(Report.Model.ReportDB.MPlan.RType), (short)deviceType);
                listWhere.Add(deviceTypeWhere);
                //进行查询
                var listPlans = BPlan.GetList(aKey, listWhere, null, null, new SqlColumn()
                {
                    ColumnName = nameof(Report.Model.ReportDB.MPlan.RDate),
                });

                // dicPlans acts as a set of plan dates, so duplicate rows collapse. A day matches
                // only when the stored RDate has no time part.
                if (listPlans != null && listPlans.Count > 0)
                {
                    //天数相同
                    foreach (var item in listPlans)
                    {
                        dicPlans[item.RDate] = item.RDate;
                    }
                }

                // Inclusive of both ends. If the start is after the end, nothing is added and the
                // result is empty.
                for (DateTime date = outdateStartDate; date <= outdateEndDate; date = date.AddDays(1))
                {
                    DateTime equalDate = new DateTime();

                    // dicReportFile starts empty in this method, so every day goes on to the plan
                    // check.
                    if (dicReportFile.TryGetValue((DateTime)date.Date, out equalDate))
                    {
                        //若文件存在，过滤了
                        //有修正数据的文件不进行屏蔽
                        continue;
                    }
                    else
                    {

                        //不存在文件情况
                        if (criticalCount != 0 && date > fixedTime)
                        {
                            //近期有修正数据，加入
                            lstDate.Add(date);
                        }
                        else if (dicPlans.TryGetValue(date.Date, out equalDate))
                        {
                            //天数相同,不下载
                        }
                        else
                        {
                            //天数不相同下载
                            lstDate.Add(date);
                        }
                    }
                }

                result.Clear();

                // Merges consecutive dates. For d1,d2,d3,d6,d7: d2 and d3 extend the run from d1,
                // d6 is three days after d3 and closes d1→d3, and d7 extends the run from d6.
                if (lstDate.Count > 0)
                {
                    DateTime ksDate = lstDate[0];
                    DateTime mDDate = lstDate[0];
                    for (int i = 1; i < lstDate.Count; i++)
                    {
                        //比较值是否相让为1，差值大于相邻两元素的间隔为1
                        DateTime nDate = lstDate[i];
                        if ((nDate - mDDate).Days <= 1)
                        {
                            //若隔了一个点(间隔为1)或没有隔点(间隔为0）则连续
                            mDDate = lstDate[i];
                            continue;
                        }
                        else
                        {
                            //存入字段
                            result[ksDate] = mDDate;

                            //开始日期后移
                            ksDate = nDate;
                            mDDate = nDate;
                            continue;
                        }
                    }
                    //避免最后间隔为1的数据遗漏
                    if (mDDate >= ksDate)
                    {
                        result[ksDate] = mDDate;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                // Callers get null on failure; ButtonMakeRepot_Click then shows an empty range
                // list.
                return null;
            }

        }
        #endregion
        #endregion
    }
}
