using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading;
using System.IO;
using System.Diagnostics;

using Report.Model;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.CommEnum;
using Report.Model.MReportClient;
using Report.Model.Common;
using Report.MainReport.Windows;
using Report.MainReport.Manage;
using Report.MainReport.Controls;
using Jwsem.MainSDK.Models;
using Jwsem.MainSDK.Models.DetailPermission;
using Report.MainReport.Model;
using Report.MainReport.ReportChart;
using Report.MainReport.Command;
using Pro.Common;
using Pro.PlatformQH360;
using Report.Bll.BCommons;
using log4net;
using Report.Bll;
using Report.Model.Config;
using Report.Model.Log;
using Report.MainReport.Log;
using Report.Bll.BReportClient;
using Report.MainReport.View.BaseReportControls;
using Report.ExControls.Controls;
using Report.ExControls.Controls.Date;
using Pro.ExControls;
using System.Windows.Threading;
using Report.ExControls.Windows;
namespace Report.MainReport.View
{
    /// <summary>
    /// ReportManager.xaml 的交互逻辑
    /// </summary>
    public partial class ReportListManage : UserControl
    {
        /// <summary>
        /// The assignments below replace whatever handlers MainManager and BaseReport held. The
        /// instance constructed last therefore receives the add, delete, hide-panel and payment
        /// callbacks.
        /// </summary>
        public ReportListManage()
        {
            InitializeComponent();
            _accountList = new ObservableCollection<MoudleAccountViewModel>();
            _reportFiles = new ObservableCollection<VReportFileNew>();
            MainManager.F_Editor_AddAccount_Click = AddAccount;
            MainManager.F_Editor_DeleteAccount_Click = OnAccountsDeleted;
            MainManager.F_ReportCenter_HideReportPanel_Click = HideRightAD;
            MainManager.F_ReportCenter_PaymentComplate_Click = RefreshPermissionConfig;
            BaseReport.GetPermission = GetPermissionConfig;
            Loaded += ReportListManage_Loaded;
        }

        /// <summary>
        /// Stays null until LoadPermission finds a ReportPermission. While it is null,
        /// CreateReport_Click imposes no format limit and ApplyPermissionVisibility changes
        /// nothing.
        /// </summary>
        internal PermissionConfig PermissionConfig;

        #region 数据字段

        /// <summary>
        /// 查看报告界面的账户
        /// </summary>
        private MoudleAccountViewModel _gailanAccount;
        /// <summary>
        /// 报告生成界面的账户
        /// </summary>
        private MoudleAccountViewModel _reportAccount;

        /// <summary>
        /// 查看报告界面的设备类型
        /// </summary>
        private int _searchType;

        private bool _isLoaded;

        /// <summary>
        /// 账户的ObservableCollection
        /// </summary>
        private ObservableCollection<MoudleAccountViewModel> _accountList;
        /// <summary>
        /// 报告文件列表
        /// </summary>
        private ObservableCollection<VReportFileNew> _reportFiles;

        private bool _isBaseReportTracked = false;

        /// <summary>
        /// 历史报告搜索条件
        /// </summary>
        private MoudleAccountViewModel _historySearchAccount;

        //获取当前报表类型和报表来源
        private MoudleAccountViewModel _currentSearchAccount;

        /// <summary>
        /// 本地报告的账户ID
        /// </summary>
        private long _localAccountId;
        /// <summary>
        /// 记录本地生成报告 的 当前搜索条件
        /// </summary>
        private DateTime _localStartDate = DateTime.Now;
        /// <summary>
        /// 记录本地生成报告 的 当前搜索条件
        /// </summary>
        private DateTime _localEndDate = DateTime.Now;

        #endregion



        #region 页签1,查看报告


        /// <summary>
        /// 查询报告,指定账号
        /// </summary>
        /// <param name="b"></param>
        private void OnGailanAccountChanged(long b)
        {
            //清理界面上的数据
            try
            {
                // The charts are cleared before the account lookup, so the previous account's data
                // is never left on screen.
                if (Gailan_AccountSelect.SelectedItem != null)
                {
                    ClearChart();

                    ///查找匹配账号
                    _gailanAccount = _accountList.First(r => r.VAccountID == Gailan_AccountSelect.SelectedItem.AccounID);
                    ///判断是否已找到
                    if (_gailanAccount == null)
                        return;
                    SearchReport(GetFilter());


                    MyAccountTotal.SetAccountTitle(_gailanAccount);
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("OnGailanAccountChanged error:" + E);
            }
        }

        /// <summary>
        /// 查看报告,重新加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Update_Click(object sender, RoutedEventArgs e)
        {
            SearchReport(GetFilter());
        }


        /// <summary>
        /// 搜索类型变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDeviceType_GaiLan_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (Gailan_AccountSelect.SelectedItem != null && cbDeviceType_GaiLan.SelectedItem != null)
                {
                    ClearChart();
                    _searchType = (int)cbDeviceType_GaiLan.SelectedValue;

                    SearchReport(GetFilter());
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("cbDeviceType_GaiLan_SelectionChanged error:" + E);
            }
        }

        /// <summary>
        /// 下载在线报告并显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DownloadOnline_Click(object sender, RoutedEventArgs e)
        {
            // Needs the general check to pass and the account to be logged in or already logged
            // in. With no account selected, nothing happens.
            if (!CheckManager.GeneralCheck())
            {
                return;
            }
            MoudleAccountViewModel account = null;
            if (Gailan_AccountSelect.SelectedItem != null)
            {
                account = _accountList.First(r => r.VAccountID == Gailan_AccountSelect.SelectedItem.AccounID);
                CheckLoginResult loginResult = Report.Bll.BLLManager.AccountManager.CheckClientLoginStatus(account.VAccountID, true);
                if (loginResult.ResultType != LoginResultType.Success && loginResult.ResultType != LoginResultType.AlreadyLogin)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            ReportCommand.DownLoadOnlineReport(GetFilter(), DownLoadOnlineReportCompleted, true, true);
            MainManager.ToSelectAccount(account.VAccountID, null);
        }

        /// <summary>
        /// 在线报告下载完成
        /// </summary>
        private void DownLoadOnlineReportCompleted(TaskCommand cmd, bool? result, string message, object sender)
        {
            try
            {
                // cmd.Params[0] must be the ReportFileFilter and cmd.Data the GaiLanReport. If
                // either is missing, the call ends in the logged exception.
                ReportFileFilter filter = ((object[])cmd.Params)[0] as ReportFileFilter;
                GaiLanReport report = cmd.Data as GaiLanReport;
                MyAccountTotal.SetAccountTitle(_gailanAccount);
                MyAccountTotal.SetAccountReport(report.R_Report);
                MyAccountTotal.SetAccountData(report.L_Report);
                LoadAccountCharts(filter);
                LoadPlanTop(filter);
                LoadKeywordTop(filter);
                LoadQuerywordTop(filter);
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("DownLoadOnlineReportCompleted:" + E);
            }
        }

        /// <summary>
        /// 查看报告界面的搜索条件
        /// </summary>
        private ReportFileFilter GetFilter()
        {
            try
            {
                // Any failure, such as no account chosen yet, yields null. The chart loaders
                // return early on a null filter.
                return new ReportFileFilter()
                {
                    AccountId = _gailanAccount.VAccountID,
                    DeviceType = (DeviceType)(int)cbDeviceType_GaiLan.SelectedValue,
                    StartDate = dp_Gailan_Date.SelectedStartDate,
                    EndDate = dp_Gailan_Date.SelectedEndDate,
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion





        #region 页签2,报告管理

        private void AccountSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 查找报告列表
        /// </summary>
        private void Button_SearchReport_Click(object sender, RoutedEventArgs e)
        {
            if (_reportAccount == null)
            {
                return;
            }
            DBKey akey = new DBKey()
            {
                DBType = EDBType.Account,
                Key = _reportAccount.VAccountID.ToString(),
            };

            ReportCommand.SearchReport(akey, SearchReportResult, new object[1] { GetFilterReportManager() });
        }

        /// <summary>
        /// 报告管理界面,账户切换
        /// </summary>
        /// <param name="b"></param>
        private void OnReportAccountChanged(long b)
        {
            try
            {
                if (cbAccountList.SelectedItem != null)
                {
                    ClearChart();

                    _reportAccount = _accountList.First(r => r.VAccountID == cbAccountList.SelectedItem.AccounID);
                    if (_reportAccount == null)
                        return;
                    MyAccountTotal.SetAccountTitle(_reportAccount);

                    if (_reportAccount != null)
                    {
                        DBKey akey = new DBKey()
                        {
                            DBType = EDBType.Account,
                            Key = _reportAccount.VAccountID.ToString(),
                        };
                        ReportCommand.SearchReport(akey, SearchReportResult, new object[1] { GetFilterReportManager() });
                        ClearFilterText();
                        ResetCheckedAll();
                    }
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("OnReportAccountChanged error:" + E);
            }
        }

        /// <summary>
        /// 报告管理界面,账户切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbAccountList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 切换到报告管理页签
        /// </summary>
        private void GoToReportManage_Click(object sender, RoutedEventArgs e)
        {
            TabControl_Report.SelectedIndex = 1;
        }

        /// <summary>
        /// 页签切换
        /// </summary>
        private void TabControl_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    // SelectionChanged also bubbles up from selectors inside the tabs, such as
                    // combo boxes and the list view. Only events whose added item is a TabItem are
                    // handled.
                    TabItem tab = e.AddedItems[0] as TabItem;
                    if (tab != null)
                    {
                        string tabName = tab.Name;
                        // Tracked at most once per instance.
                        if (tabName == "Tab_ReportBase" && !_isBaseReportTracked)
                        {
                            _isBaseReportTracked = true;
                            Jwsem.Tracking.TrackingManager.Show(Jwsem.Tracking.model.EModuleCode.N18, 3, "基础报告", Jwsem.Tracking.EDepth.Second, "");
                        }
                    }
                }
            }
            catch (Exception E)
            {
                MyLog.Log.Print.Error("页签切换出错:", E);
            }
        }

        /// <summary>
        /// 添加报告到列表
        /// </summary>
        /// <param name="reportFile"></param>
        public void AddFileToListView(VReportFileNew reportFile)
        {
            try
            {
                if (reportFile == null)
                {
                    return;
                }
                // Skips a file the list already contains, as judged by the list's equality check
                // for VReportFileNew.
                if (!_reportFiles.Contains(reportFile))
                {
                    _reportFiles.Add(reportFile);
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("AddFileToListView:" + E);
            }
        }

        /// <summary>
        /// Replaces the whole list with the search result; a null result leaves it empty.
        /// </summary>
        private void SearchReportResult(List<MReportFile> searchResult, ReportFileFilter filter)
        {
            ClearAllReport();

            if (searchResult != null)
            {
                foreach (var report in searchResult)
                {
                    VReportFileNew model = new VReportFileNew();
                    model.Copy(report);
                    _reportFiles.Add(model);
                }
            }
        }

        /// <summary>
        /// 报告管理界面的搜索条件
        /// </summary>
        private ReportFileFilter GetFilterReportManager()
        {
            try
            {
                return new ReportFileFilter()
                {
                    AccountId = _reportAccount.VAccountID,
                    DeviceType = (DeviceType)(int)cbDeviceType.SelectedValue,
                    StartDate = dp_ReportDateRange.SelectedStartDate,
                    EndDate = dp_ReportDateRange.SelectedEndDate,
                    ReportType = (ReportCatagory)(int)cbReportType.SelectedValue,
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 全选复选框点击
        /// </summary>
        private void CheckedAll_Click(object sender, RoutedEventArgs e)
        {
            // A click that lands on the indeterminate state resets the box to unchecked without
            // touching the items.
            if (CheckedAll.IsChecked == true)
            {
                foreach (VReportFileNew item in _reportFiles)
                {
                    item.ProSelected = true;
                }
            }
            else if (CheckedAll.IsChecked == false)
            {
                foreach (VReportFileNew item in _reportFiles)
                {
                    item.ProSelected = false;
                }
            }
            else
            {
                CheckedAll.IsChecked = false;
            }
        }

        /// <summary>
        /// 清除搜索条件提示
        /// </summary>
        private void ClearFilterText()
        {
            FileFilter.FilterTextContext = "";
            FileFilter.FilterTextVisibility = Visibility.Collapsed;
        }

        private void ClearAllReport()
        {
            _reportFiles.Clear();
        }

        /// <summary>
        /// 绑定报告列表并初始化数据源
        /// </summary>
        private void InitReportList()
        {
            ListView_Report.ItemsSource = _reportFiles;
            // This thread only hands InitDataSource back to the UI thread. It therefore runs after
            // the rest of the Loaded handler, including the account selection made in
            // LoadAccountList_Start.
            new Thread(InitDataSourceOnUi) { IsBackground = true }.Start();
        }

        private void ResetCheckedAll()
        {
            CheckedAll.IsChecked = false;
        }

        /// <summary>
        /// 显示搜索条件提示
        /// </summary>
        /// <param name="filter"></param>
        private void ShowFilterText(ReportFileFilter filter)
        {
            string text = string.Format("报告类型:{0}   设备:{1}   时间:{2}",
                EnumExtensions.GetAttachBinderData(filter.ReportType),
                EnumExtensions.GetAttachBinderData(filter.DeviceType),
                filter.StartDate.ToString("yyyy-MM-dd") + " ~ " + filter.EndDate.ToString("yyyy-MM-dd"));
            FileFilter.FilterTextContext = text;
            FileFilter.FilterTextVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 创建报告事件响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateReport_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag picks the format. A missing Tag opens the PPT dialog with no
            // permission check.
            Button tmpControl = sender as Button;
            FileExtension fExtension = FileExtension.PPT;
            if (tmpControl.Tag != null)
            {
                string sType = tmpControl.Tag.ToString();
                FileTypeLimit limit = null;
                switch (sType.ToLower())
                {
                    case "ppt":
                        {
                            fExtension = FileExtension.PPT;

                            // Applies only when permissions are loaded and deny this format. After
                            // the general check, the limit window is shown instead of the create
                            // dialog.
                            if (PermissionConfig != null && !PermissionConfig.IsShowPPT)
                            {
                                if (!CheckManager.GeneralCheck())
                                {
                                    return;
                                }

                                limit = new FileTypeLimit(FileExtension.PPT);
                            }
                        }
                        break;
                    case "pdf":
                        {
                            fExtension = FileExtension.PDF;
                            if (PermissionConfig != null && !PermissionConfig.IsShowPDF)
                            {
                                if (!CheckManager.GeneralCheck())
                                {
                                    return;
                                }

                                limit = new FileTypeLimit(FileExtension.PDF);
                            }
                        }
                        break;
                    case "excel":
                        {
                            fExtension = FileExtension.Excel;

                            if (PermissionConfig != null && !PermissionConfig.IsShowExcel)
                            {
                                if (!CheckManager.GeneralCheck())
                                {
                                    return;
                                }

                                limit = new FileTypeLimit(FileExtension.Excel);
                            }
                        }
                        break;
                    // Unknown tags are logged after the general check and fall through to the PPT
                    // default.
                    default:
                        {
                            if (!CheckManager.GeneralCheck())
                            {
                                return;
                            }
                            ReportLog.Report.Print.Error("未知类型:" + e);
                        }
                        break;
                }

                // FileTypeLimit is shown modelessly and ends the click, so the create dialog never
                // opens for a blocked format.
                if (limit != null)
                {
                    limit.Owner = System.Windows.Application.Current.MainWindow;
                    limit.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    limit.Show();
                    return;
                }
            }

            CreateReportWindow window = new CreateReportWindow(_reportAccount, fExtension, PermissionConfig);
            window.aMainControl = this;
            // Handlers are attached before ShowDialog, which blocks until the dialog closes.
            window.ReportValueChanged += MyCreateReportValueChanged;
            window.ReportFinished += MyCreateReportFinished;
            window.AddFileEvent += AddFileToListView;
            window.Owner = System.Windows.Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }
        private void AddFileToListView(MReportFile reportFile)
        {
            VReportFileNew model = new VReportFileNew();
            model.Copy(reportFile);
            AddFileToListView(model);
        }
        /// <summary>
        /// 创建报表完成
        /// </summary>
        /// <param name="result"></param>
        /// <param name="cmd"></param>
        private void MyCreateReportFinished(TaskCommand cmd, bool result)
        {
            try
            {
                // cmd.Params must hold the DBKey at index 0 and the TaskMate at index 1. Without
                // both, nothing is updated.
                DBKey akey = ((object[])cmd?.Params)?[0] as DBKey;
                TaskMate aTask = ((object[])cmd?.Params)?[1] as TaskMate;

                MReportFile file = null;
                if (akey != null && aTask != null)
                {
                    // TaskUuid doubles as the file's FileUuid, both here and in the update
                    // condition below.
                    file = BReportFile.GetByIndex(akey, aTask.TaskUuid);//FileUuid
                }
                else
                {
                    return;
                }
                if (file != null)
                {
                    if (result)
                    {
                        // Status and remark are set together and are the only two columns written
                        // by the update below.
                        file.FileStatus = 3;
                        file.Remark = "已完成";
                    }
                    else
                    {
                        file.FileStatus = 4;
                        file.Remark = "失败";
                    }
                }

                //保存更新
                List<SqlWhere> where = new List<SqlWhere>();
                SqlWhere sWhere = new SqlWhere();
                sWhere.ColumnName = "FileUuid";
                sWhere.Search = ESqlSearchSign.Equal;
                sWhere.Connection = ESqlConnectionSign.And;
                sWhere.Value = aTask.TaskUuid;
                where.Add(sWhere);
                BReportFile.Update(akey, where, new List<MReportFile>() { file }, new string[] { "FileStatus", "Remark" });
                // The list reload runs on the thread pool; RealSearchReport marshals its list
                // changes to the UI thread.
                ThreadPool.QueueUserWorkItem(RealSearchReport, akey);

                CreatePhotoTip();
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("MyCreateReportFinished:" + E);
            }
        }

        /// <summary>
        /// 检查是否需要显示提示图片
        /// </summary>
        private void CreatePhotoTip()
        {
            // Acts only while the setting still reads -1. Saving 4 makes GetCreateReportTipState
            // return 4 >> 2 = 1, so InitCreateReportTip keeps the tip hidden later.
            if (ReportSettingManager.LoadIsCreateReportSetting() == -1)
            {

                ReportSettingManager.SaveIsCreateReportSetting(4);
                InvokeHelper.Invoke(this.Grid_ImageADS, () =>
                {

                    Grid_ImageADS.Visibility = Visibility.Collapsed;
                }, System.Windows.Threading.DispatcherPriority.Normal);

            }
        }
        private long GetCreateReportTipState()
        {
            // Shifts right by two bits: 4 to 7 give 1, 0 to 3 give 0, and -1 stays -1.
            return ReportSettingManager.LoadIsCreateReportSetting() >> 2;
        }



        /// <summary>
        /// 创建报表,进度条返回
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="percent"></param>
        /// <param name="total"></param>
        /// <param name="sender"></param>
        private void MyCreateReportValueChanged(TaskCommand cmd, double percent, double total, object sender)
        {
            try
            {
                if (sender != null)
                {
                    // Index 1 of cmd.Params must be the TaskMate whose TaskUuid matches a listed
                    // file's FileUuid.
                    TaskMate taskMate = ((object[])cmd.Params)[1] as TaskMate;
                    if (taskMate == null)
                        return;

                    //进度来自制作报表的工作线程，报告列表绑定在界面上，转到界面线程查找
                    InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        VReportFileNew reportFile = _reportFiles.Where(b => b.FileUuid == taskMate.TaskUuid).ToList()[0];
                        reportFile.CurrentValue = percent;
                    });
                }
                else
                {
                    ReportLog.Report.Print.Error("sender为空，进度条无法正常工作");
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }




        }

        /// <summary>
        /// 删除选择的报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_DeleteReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Jwsem.Tracking.TrackingManager.Click(Jwsem.Tracking.model.EModuleCode.N18 , 6 , "下载在线报告" , 0 , "");

                // The result is null only when enumerating the list threw, and an empty result
                // returns silently here.
                var reportFile = GetSelectedReportFile();
                if (reportFile == null || reportFile.Count == 0)
                {
                    return;
                }
                if (MessageDialog.Show("确定要删除选择的报告吗?", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    foreach (var file in reportFile)
                    {
                        DeleteReportFile(file);
                    }
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("Button_DeleteReport_Click:" + E);
            }
        }

        /// <summary>
        /// 打开所选报告所在的文件夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OpenFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Jwsem.Tracking.TrackingManager.Click(Jwsem.Tracking.model.EModuleCode.N18 , 5 , "编辑报告" , 0 , "");

                var reportFile = GetSelectedReportFile();
                if (reportFile == null)
                {
                    return;
                }
                // A null list returns silently and an empty one shows a prompt. More than one
                // selected file is refused.
                if (reportFile.Count == 0)
                {
                    MessageDialog.Show("请先选择要编辑的报告.", "提示");
                    return;
                }
                if (reportFile.Count > 1)
                {
                    MessageDialog.Show("每次只能编辑一个报告,请取消选择其他报告.", "提示");
                    return;
                }

                OpenFileFolder(reportFile[0]);
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("Button_OpenFolder_Click:" + E);
            }
        }

        /// <summary>
        /// 打开报告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OpenReport_Click(object sender, RoutedEventArgs e)
        {
            Jwsem.Tracking.TrackingManager.Click(Jwsem.Tracking.model.EModuleCode.N18 , 4 , "打开报告" , 0 , "");

            //获取已选择的报告文件
            var reportFile = GetSelectedReportFile();
            OpenReport(reportFile);
        }

        /// <summary>
        /// 刷新报告列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshReportList();
        }

        /// <summary>
        /// 刷新报告列表
        /// </summary>
        private void RefreshReportList()
        {
            // Nothing happens until a report account is chosen. The query runs on the thread pool.
            if (_reportAccount == null)
            {
                return;
            }
            DBKey akey = new DBKey()
            {
                DBType = EDBType.Account,
                Key = _reportAccount.VAccountID.ToString(),
            };

            ThreadPool.QueueUserWorkItem(RealSearchReport, akey);
        }

        /// <summary>
        /// 获取已选择的报告文件
        /// </summary>
        private List<VReportFileNew> GetSelectedReportFile()
        {
            try
            {
                // Returns an empty list when nothing is selected, and null only if enumeration
                // throws.
                List<VReportFileNew> selected = new List<VReportFileNew>();
                if (_reportFiles.Count > 0)
                {
                    foreach (VReportFileNew item in _reportFiles)
                    {
                        if (item.ProSelected)
                        {
                            selected.Add(item);
                        }
                    }
                }
                return selected;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 界面加载
        /// </summary>
        private void ReportListManage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // WPF can raise Loaded again when the control re-enters the visual tree, so the
                // one-time setup runs only on the first call.
                if (!_isLoaded)
                {
                    _isLoaded = true;
                    InitReportList();
                    LoadAccountList_Start();
                    // LoadPermission must run before ApplyPermissionVisibility, which reads
                    // PermissionConfig.
                    LoadPermission();
                    ApplyPermissionVisibility();
                    RefreshReportList();
                    InitCreateReportTip();
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("ReportListManage_Loaded:" + E);
            }
        }

        /// <summary>
        /// 根据设置显示或隐藏提示图片
        /// </summary>
        private void InitCreateReportTip()
        {
            // Only a state of exactly 1 hides the tip; -1 or 0 leave it visible.
            if (GetCreateReportTipState() == 1)
            {
                Grid_ImageADS.Visibility = Visibility.Collapsed;
                return;
            }
            Grid_ImageADS.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 加载权限配置
        /// </summary>
        private void LoadPermission()
        {
            try
            {
                // Without a ReportPermission, the previous PermissionConfig, possibly null, is
                // kept.
                if (BGlobalConfig.ReportPermission != null)
                {
                    // Details must be a PermissionQH360Report.
                    PermissionQH360Report appcon = BGlobalConfig.ReportPermission.Details as PermissionQH360Report;
                    this.PermissionConfig = new PermissionConfig();

                    if (appcon.ISM)
                    {
                        PermissionConfig.IsShowManage = true;
                    }
                    if (appcon.ISP)
                    {
                        PermissionConfig.IsShowReportView = true;
                    }
                    // ISB counts as granted when true or null, so only an explicit false hides the
                    // base report.
                    if (appcon.ISB == true || appcon.ISB == null)
                    {
                        PermissionConfig.IsShowBaseReport = true;
                    }


                    PermissionConfig.IsShowWeek = appcon.Week;
                    PermissionConfig.IsShowMonth = appcon.Month;
                    PermissionConfig.IsShowCustom = appcon.Custom;
                    PermissionConfig.IsShowPPT = appcon.PPT;
                    PermissionConfig.IsShowPDF = appcon.PDF;
                    PermissionConfig.IsShowExcel = appcon.Excel;

                }
            }
            catch (Exception E)
            {
                MyLog.Log.Print.Error("加载广告管家的版本号", E);
            }
        }



        private PermissionConfig GetPermissionConfig()
        {
            return PermissionConfig;
        }

        /// <summary>
        /// 重新应用权限
        /// </summary>
        public void RefreshPermissionConfig()
        {
            try
            {
                //刷新权限
                BGlobalConfig.RefreshPermission();

                // RefreshPermission runs first, so the rebuilt config reads the refreshed details.
                LoadPermission();
                //按新的权限显示或隐藏页签（支付完成的回调不一定在界面线程上）
                InvokeHelper.InvokeOnCheck(this, () => ApplyPermissionVisibility());
            }
            catch (Exception E)
            {
                MyLog.Log.Print.Error("刷新权限出错:", E);
            }
        }

        /// <summary>
        /// 添加账户
        /// </summary>
        /// <param name="account"></param>
        private void AddAccount(ResGetAccList account)
        {
            try
            {
                ///为新账号准备列表数据。否则会导致无法触发AccountSelectComboBox中数据监听中的已选择账户
                if (account != null)
                {
                    // An account already in the list is ignored, so repeated notifications add it
                    // only once.
                    if (_accountList.FirstOrDefault(b => b.VAccountID == account.AccID) != null)
                    {
                        return;
                    }

                    MoudleAccountViewModel newAccount = new MoudleAccountViewModel();
                    newAccount.LoginName = account.LName;
                    newAccount.VAccountName = account.AccName;
                    newAccount.VAccountID = account.AccID;
                    _accountList.Add(newAccount);
                    // Selection is queued to the thread pool; SelectAddedAccount switches back to
                    // the UI thread before touching the selectors.
                    ThreadPool.QueueUserWorkItem(SelectAddedAccount, newAccount);
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("AddAccount:" + E);
            }
        }

        /// <summary>
        /// 选择新添加的账户
        /// </summary>
        /// <param name="obj">账户Model</param>
        private void SelectAddedAccount(object obj)
        {
            try
            {

                if (obj == null)
                    return;
                MoudleAccountViewModel VModel = obj as MoudleAccountViewModel;

                //加载本地配置文件
                long aConfigUID = ReportSettingManager.LoadIsSelectSetting();

                // A saved id of -1 leaves every selector as it is. If the saved id is the new
                // account, all three selectors move to it; otherwise they move to the first
                // account in the list.
                if (aConfigUID != -1)
                {
                    InvokeHelper.InvokeOnCheck(Application.Current, () =>
                   {
                       if (aConfigUID == VModel.VAccountID)
                       {
                           Gailan_AccountSelect.ToSelect(VModel);
                           cbAccountList.ToSelect(VModel);
                           BaseReport.brAccountList.ToSelect(VModel);
                       }
                       else
                       {
                           //遍历数据源,选择允许的账户
                           if (_accountList != null && _accountList.Count > 0)
                           {
                               Gailan_AccountSelect.ToSelect(_accountList[0]);
                               cbAccountList.ToSelect(_accountList[0]);
                               BaseReport.brAccountList.ToSelect(_accountList[0]);
                           }
                       }
                   });

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 待删除账户通知事件处理
        /// </summary>
        /// <param name="aIdList"></param>
        private void OnAccountsDeleted(List<long> aIdList)
        {
            try
            {
                foreach (var aId in aIdList)
                {
                    var existItem = _accountList.FirstOrDefault(b => b.VAccountID == aId);
                    if (existItem == null)
                    {
                        continue;
                    }
                    // _accountList is bound to the selectors, so the removal runs through the
                    // cbAccountList dispatcher.
                    InvokeHelper.InvokeOnCheck(cbAccountList, () =>
                     {
                         _accountList.Remove(existItem);
                     });

                    // Reselection is queued separately for each deleted id.
                    ThreadPool.QueueUserWorkItem(UserDeleteAccount, aId);
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("账户删除处理:" + e);
            }
        }

        /// <summary>
        /// 用户删除
        /// </summary>
        /// <param name="obj"></param>
        private void UserDeleteAccount(object obj)
        {
            long deleteId = MyConvert.ToLong(obj);
            // Each of the three selectors is handled on its own. One showing the deleted account
            // moves to the first remaining account; if none remain, it is cleared and the charts
            // are reset.
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                //查看报告界面
                if (Gailan_AccountSelect.SelectedItem != null && Gailan_AccountSelect.SelectedItem.AccounID == deleteId)
                {
                    if (_accountList != null && _accountList.Count > 0)
                    {
                        Gailan_AccountSelect.ToSelect(_accountList[0]);
                    }
                    else
                    {
                        Gailan_AccountSelect.ToClear();
                        //需要将当前界面的数据清空
                        ClearChart();
                    }
                }
                //报告管理界面
                if (cbAccountList.SelectedItem != null && cbAccountList.SelectedItem.AccounID == deleteId)
                {
                    if (_accountList != null && _accountList.Count > 0)
                    {
                        cbAccountList.ToSelect(_accountList[0]);
                    }
                    else
                    {
                        cbAccountList.ToClear();
                        //需要将当前界面的数据清空
                        ClearChart();
                    }
                }
                //启动优化界面
                if (BaseReport.brAccountList.SelectedItem != null && BaseReport.brAccountList.SelectedItem.AccounID == deleteId)
                {
                    if (_accountList != null && _accountList.Count > 0)
                    {
                        BaseReport.brAccountList.ToSelect(_accountList[0]);
                    }
                    else
                    {
                        BaseReport.brAccountList.ToClear();
                        ClearChart();
                    }
                }
            });
        }

        private void SearchReport_List(List<MReportFile> searchResult, ReportFileFilter filter)
        {
            _reportFiles.Clear();

            if (searchResult != null)
            {
                foreach (var report in searchResult)
                {
                    VReportFileNew model = new VReportFileNew();
                    model.Copy(report);
                    _reportFiles.Add(model);
                }

            }
            ShowFilterText(filter);
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (_reportFiles.Count > 0)
            {
                foreach (VReportFileNew item in _reportFiles)
                {
                    item.ProSelected = true;
                }
            }
        }

        private void UnselectAll_Click(object sender, RoutedEventArgs e)
        {
            if (_reportFiles.Count > 0)
            {
                foreach (VReportFileNew item in _reportFiles)
                {
                    item.ProSelected = false;
                }
            }

        }

        private void ListView_Report_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs r)
        {
            // Only a click on a BoxLabel toggles a file. Its Tag carries the FileUuid.
            var box = GetElementUnderMouse<BoxLabel>();
            if (box == null)
            {
                return;
            }
            string selectedId = box.Tag.ToString();
            foreach (VReportFileNew item in _reportFiles)
            {
                if (item.FileUuid == selectedId)
                {
                    item.ProSelected = !item.ProSelected;
                }
            }

            // The header box mirrors the files: 3 of 3 selected gives checked, 0 of 3 unchecked,
            // and 1 of 3 indeterminate.
            if (_reportFiles.All(b => b.ProSelected == true))
            {
                //全部选择
                CheckedAll.IsChecked = true;
            }
            else if (_reportFiles.All(b => b.ProSelected == false))
            {
                //全部取消
                CheckedAll.IsChecked = false;
            }
            else
            {
                //不全选择和不全取消
                CheckedAll.IsChecked = null;
            }
        }

        private void ListView_Report_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListView_Report.Items != null && ListView_Report.Items.Count > 0)
            {
                // Selecting rows only ever sets ProSelected to true. Rows removed from the
                // ListView selection keep their flag.
                foreach (var item in ListView_Report.SelectedItems)
                {
                    VReportFileNew reportFile = item as VReportFileNew;
                    reportFile.ProSelected = true;
                }
                if (_reportFiles.All(b => b.ProSelected == true))
                {
                    //全部选择
                    CheckedAll.IsChecked = true;
                }
                else if (_reportFiles.All(b => b.ProSelected == false))
                {
                    //全部取消
                    CheckedAll.IsChecked = false;
                }
                else
                {
                    //不全选择和不全取消
                    CheckedAll.IsChecked = null;
                }
            }
        }

        private void RowButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 点操作按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RowOperation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button.Tag == null)
                {
                    return;
                }
                string fileUid = button.Tag.ToString();

                VReportFileNew reportFile = null;
                if (_reportFiles.Count > 0)
                {
                    // The first file with a matching FileUuid is used, and the button's Name
                    // decides the action.
                    List<VReportFileNew> matches = _reportFiles.Where(b => b.FileUuid == fileUid).ToList();
                    if (matches != null && matches.Count() > 0)
                    {
                        reportFile = matches[0];
                    }
                }
                if (reportFile == null)
                {
                    return;
                }

                switch (button.Name)
                {
                    case "Button_ItemOpen":
                        //打开
                        OpenReport(new List<VReportFileNew>() { reportFile });
                        break;
                    case "Button_ItemFolder":
                        //查看
                        OpenFileFolder(reportFile);
                        break;
                    case "Button_ItemDelete":
                        //删除
                        if (MessageDialog.Show("确定要删除该报告吗?", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            DeleteReportFile(reportFile);
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ee)
            {
                ReportLog.Report.Print.Error("RowOperation_Click:" + ee);
            }
        }

        /// <summary>
        /// 打开报告
        /// </summary>
        /// <param name="reportFile"></param>
        private void OpenReport(List<VReportFileNew> reportFile)
        {
            try
            {
                if (reportFile == null)
                {
                    return;
                }
                if (reportFile.Count == 0)
                {
                    MessageDialog.Show("请先选择要打开的报告.", "提示");
                    return;
                }
                if (reportFile.Count > 1)
                {
                    MessageDialog.Show("每次只能打开一个报告,请取消选择其他报告.", "提示");
                    return;
                }
                VReportFileNew file = reportFile[0];
                // The file lives under ReportFileFolder as FileUuid plus extension. For example,
                // uuid "a1" with extension "pdf" gives "a1.pdf".
                string fileName = file.FileUuid + "." + file.FileExtension;
                string filePath = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, fileName);
                if (!File.Exists(filePath))
                {
                    MessageDialog.Show("报告文件不存在.", "提示");
                    return;
                }
                // UseShellExecute opens the file with the application registered for its
                // extension.
                Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("OpenReport:" + E);
            }
        }

        /// <summary>
        /// 打开报告所在的文件夹
        /// </summary>
        /// <param name="reportFile"></param>
        private void OpenFileFolder(VReportFileNew reportFile)
        {
            try
            {
                if (reportFile != null)
                {
                    string fileName = reportFile.FileUuid + "." + reportFile.FileExtension;
                    string filePath = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, fileName);
                    // If the file is missing, the report folder itself is opened instead.
                    if (File.Exists(filePath))
                    {
                        OpenExplorer(filePath, "");
                    }
                    else
                    {
                        OpenExplorer(BGlobalConfig.ReportFileFolder, "");
                    }
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("OpenFileFolder:" + E);
            }
        }

        /// <summary>
        /// 在资源管理器中显示文件或文件夹
        /// </summary>
        /// <param name="path"></param>
        /// <param name="defaultPath"></param>
        private void OpenExplorer(string path, string defaultPath = "")
        {
            try
            {
                if (File.Exists(path))
                {
                    // For a file, /select opens its folder with the file highlighted; a directory
                    // is opened directly. Paths are quoted so that spaces survive.
                    Process.Start(new ProcessStartInfo("explorer.exe") { Arguments = "/select,\"" + path + "\"" });
                }
                else if (Directory.Exists(path))
                {
                    Process.Start(new ProcessStartInfo("explorer.exe") { Arguments = "\"" + path + "\"" });
                }
                else
                {
                    // For a path that is neither, defaultPath is tried, or else the application
                    // base directory. The recursive call passes an empty default, so a second miss
                    // goes to the base directory.
                    string folder = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(defaultPath))
                    {
                        folder = defaultPath;
                    }
                    OpenExplorer(folder, "");
                }
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("打开文件夹出错:" + path + " " + E);
            }
        }


        #endregion



        /// <summary>
        /// 搜索重置
        /// </summary>
        private void ClearChart()
        {
            MyAccountTotal.Clear();
            MyAccountCost.ClearChartData();
            MyAccountCostPie.ClearChartData();
            MyAccountView.ClearChartData();
            MyAccountViewPie.ClearChartData();
            MyAccountClick.ClearChartData();
            MyAccountClickPie.ClearChartData();
            MyAccountCtr.ClearChartData();
            MyAccountCtrPie.ClearChartData();
            MyPlanTop.ClearChartData();
            MyKeywordTop.ClearDataSource();
            MyQuerywordTop.ClearData();
        }
        /// <summary>
        /// 程序启动被调用
        /// </summary>
        private void LoadAccountList_Start()
        {
            try
            {
                if (Report.Bll.BLLManager.AccountManager.D_GetAccountList == null)
                    return;

                List<ResGetAccList> list = Report.Bll.BLLManager.AccountManager.D_GetAccountList();
                if (list == null || list.Count <= 0)
                {
                    return;
                }
                // Only accounts with IsCloud equal to 1 are listed. If none qualify, the existing
                // list is left untouched.
                List<ResGetAccList> secondList = list.FindAll(b => b.QH360Data.IsCloud == 1);
                if (secondList == null || secondList.Count <= 0)
                {
                    return;
                }
                _accountList.Clear();
                int accountIndex = 0;

                long config = ReportSettingManager.LoadIsSelectSetting();//加载本地配置文件
                // The saved account id picks the initial index, which stays 0 when nothing
                // matches. If several accounts match, the last one wins.
                for (int i = 0; i < secondList.Count; i++)
                {
                    if (config == secondList[i].AccID)
                    {
                        accountIndex = i;
                    }

                    MoudleAccountViewModel tmp = new MoudleAccountViewModel();
                    tmp.LoginName = secondList[i].LName;
                    tmp.VAccountName = secondList[i].AccName;
                    tmp.VAccountID = secondList[i].AccID;
                    tmp.VOnlineStatus = secondList[i].QH360Data.OnlineStatus;
                    _accountList.Add(tmp);
                }
                // All three selectors start on the same account.
                cbAccountList.ToSelect(_accountList[accountIndex]);
                Gailan_AccountSelect.ToSelect(_accountList[accountIndex]);
                BaseReport.brAccountList.ToSelect(_accountList[accountIndex]);
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("LoadAccountList_Start:" + E);
            }
        }

        private void RealSearchReport(object obj)
        {
            try
            {
                DBKey akey = obj as DBKey;
                if (akey == null) return;

                // A null result leaves the current list untouched.
                var reportLIst = BReportFile.GetList(akey, null, null, null);
                if (reportLIst != null)
                {
                    // The clear and each add are sent to the UI thread separately, because
                    // _reportFiles is bound to ListView_Report.
                    InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        ClearAllReport();
                    });

                    foreach (var item in reportLIst)
                    {
                        VReportFileNew fileNew = new VReportFileNew();
                        fileNew.Copy(item);
                        InvokeHelper.InvokeOnCheck(this, () =>
                        {
                            _reportFiles.Add(fileNew);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("RealSearchReport:" + e);
            }
        }

        /// <summary>
        /// 初始化下拉框和日期的数据源
        /// </summary>
        private void InitDataSource()
        {
            cbReportType.DisplayMemberPath = "Value";
            cbReportType.SelectedValuePath = "Key";
            cbDeviceType.DisplayMemberPath = "Value";
            cbDeviceType.SelectedValuePath = "Key";
            cbDeviceType_GaiLan.DisplayMemberPath = "Value";
            cbDeviceType_GaiLan.SelectedValuePath = "Key";
            cbReportType.ItemsSource = CommonDataSource.OptimizeReportTypeSource;
            cbDeviceType.ItemsSource = CommonDataSource.GL_DeviceTypeSource;
            cbDeviceType.SelectedIndex = 0;
            cbReportType.SelectedIndex = 0;
            cbDeviceType_GaiLan.ItemsSource = CommonDataSource.DeviceTypeSource;
            // The default viewing range is the 30 days ending yesterday, and today is the latest
            // day that can be picked.
            dp_Gailan_Date.SelectedStartDate = DateTime.Now.AddDays(-30);
            dp_Gailan_Date.SelectedEndDate = DateTime.Now.AddDays(-1);
            dp_Gailan_Date.EndDate = DateTime.Now;
            //先定日期再选设备：选设备即按所选日期查询（账户此时已选好）
            cbDeviceType_GaiLan.SelectedIndex = 0;
            dp_ReportDateRange.SelectedEndDate = DateTime.Now;
        }

        private void InitDataSourceOnUi()
        {
            InvokeHelper.InvokeOnCheck(Application.Current, () =>
            {
                InitDataSource();
            });
        }

        #region 权限管理

        /// <summary>
        /// 根据权限状态初始化tab控件可见性
        /// </summary>
        private void ApplyPermissionVisibility()
        {
            // Each tab header and its content grid are toggled together. With no PermissionConfig,
            // visibility is left unchanged.
            if (PermissionConfig != null)
            {
                if (PermissionConfig.IsShowReportView)
                {
                    Tab_ReportView.Visibility = Visibility.Visible;
                    Grid_ReportView.Visibility = Visibility.Visible;
                }
                else
                {
                    Tab_ReportView.Visibility = Visibility.Collapsed;
                    Grid_ReportView.Visibility = Visibility.Collapsed;
                }

                if (PermissionConfig.IsShowManage)
                {
                    Tab_ReportManage.Visibility = Visibility.Visible;
                    Grid_ReportManage.Visibility = Visibility.Visible;
                }
                else
                {
                    Tab_ReportManage.Visibility = Visibility.Collapsed;
                    Grid_ReportManage.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion

        private void DeleteReportFile(VReportFileNew filter)
        {
            try
            {
                if (filter != null)
                {
                    DBKey akey = new DBKey()
                    {
                        DBType = EDBType.Account,
                        Key = filter.AccountID.ToString(),
                    };
                    // The database row is deleted first. The list entry and the file on disk are
                    // removed only when that delete succeeds. The key comes from the file's own
                    // AccountID, not from the selected account.
                    if (BReportFile.DeleteByUid(akey, filter.FileUuid))
                    {
                        _reportFiles.Remove(filter);
                        String filePath = System.IO.Path.Combine(BGlobalConfig.ReportFileFolder, filter.FileUuid + "." + filter.FileExtension);
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                }
                else
                {
                    MessageDialog.Show("请先选择要删除的报告.", "提示");
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error("删除文件出错:" + e);
            }
        }
        /// <summary>
        /// Every loader returns early on a null filter, so a failed GetFilter only sets the title.
        /// </summary>
        private void SearchReport(ReportFileFilter filter)
        {
            MyAccountTotal.SetAccountTitle(_gailanAccount);
            LoadAccountCharts(filter);
            LoadPlanTop(filter);
            LoadKeywordTop(filter);
            LoadQuerywordTop(filter);
        }

        /// <summary>
        /// 加载账户的消费、展现、点击、点击率图表
        /// </summary>
        private void LoadAccountCharts(ReportFileFilter filter)
        {
            if (filter == null)
            {
                return;
            }
            DBKey akey = new DBKey();
            akey.DBType = EDBType.Account;
            akey.Key = filter.AccountId.ToString();
            // Each chart loads on its own pool thread, and all share the same key and filter
            // objects.
            ThreadPool.QueueUserWorkItem(o => MyAccountCost.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountCostPie.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountView.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountViewPie.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountClick.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountClickPie.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountCtr.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            ThreadPool.QueueUserWorkItem(o => MyAccountCtrPie.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
        }

        /// <summary>
        /// 加载计划排行
        /// </summary>
        private void LoadPlanTop(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                {
                    return;
                }
                DBKey akey = new DBKey();
                akey.DBType = EDBType.Account;
                akey.Key = filter.AccountId.ToString();
                ThreadPool.QueueUserWorkItem(o => MyPlanTop.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate, 10));
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("LoadPlanTop:" + E);
            }
        }

        /// <summary>
        /// 加载关键词排行
        /// </summary>
        private void LoadKeywordTop(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                {
                    return;
                }
                DBKey akey = new DBKey();
                akey.DBType = EDBType.Account;
                akey.Key = filter.AccountId.ToString();
                ThreadPool.QueueUserWorkItem(o => MyKeywordTop.LoadDataSource(akey, filter.DeviceType, filter.StartDate, filter.EndDate));
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("LoadKeywordTop:" + E);
            }
        }

        /// <summary>
        /// 加载搜索词排行
        /// </summary>
        private void LoadQuerywordTop(ReportFileFilter filter)
        {
            try
            {
                if (filter == null)
                {
                    return;
                }
                DBKey akey = new DBKey();
                akey.DBType = EDBType.Account;
                akey.Key = filter.AccountId.ToString();
                ThreadPool.QueueUserWorkItem(o => MyQuerywordTop.LoadChartData(akey, filter.DeviceType, filter.StartDate, filter.EndDate, 20));
            }
            catch (Exception E)
            {
                ReportLog.Report.Print.Error("LoadQuerywordTop:" + E);
            }
        }

        private static T FindAncestor<T>(UIElement element) where T : UIElement
        {
            try
            {
                // Walks up the visual tree, starting with the element itself. Returns the first T
                // found, or null when there is none.
                for (UIElement current = element; current != null; current = VisualTreeHelper.GetParent(current) as UIElement)
                {
                    T found = current as T;
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
            }
            return default(T);
        }

        private static T GetElementUnderMouse<T>() where T : UIElement
        {
            try
            {
                // If the element under the mouse is not a UIElement, such as a text
                // ContentElement, the cast gives null and nothing is found.
                return FindAncestor<T>(Mouse.DirectlyOver as UIElement);
            }
            catch (Exception e)
            {
                ReportLog.Report.Print.Error(e);
                return default(T);
            }
        }

        /// <summary>
        /// 隐藏或显示右侧广告
        /// </summary>
        /// <param name="aHide"></param>
        private void HideRightAD(bool aHide)
        {
            // Routed through InvokeHelper so the visibility change runs on the control's
            // dispatcher.
            InvokeHelper.Invoke(this, () =>
            {
                if (aHide)
                {
                    ReportRightAD.Visibility = Visibility.Collapsed;
                    return;
                }
                ReportRightAD.Visibility = Visibility.Visible;
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }
    }
}
