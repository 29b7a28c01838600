/*
 * Runs a basic report screen. Radio groups choose the report level, report type, device type and
 * whether days are shown singly or summed, and each level choice narrows which report types and
 * devices stay visible. On Generate, the handler checks permission and the selected account's
 * login state, copies the checked radios into private fields, switches to the matching result
 * panel and starts a download. The download's callback passes the filter to one of eleven panel
 * helpers. Export builds a filter from those same fields plus the current dates and sends it to
 * the same helper's Export method.
 */
using Pro.PlatformQH360;
using Report.ExControls.Controls.Date;
using Report.ExControls.Windows;
using Report.MainReport.Controls;
using Report.MainReport.Log;
using Report.MainReport.Manage;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Report.MainReport.Command;
using Report.Bll;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// BaseReport.xaml 的交互逻辑
    /// </summary>
    public partial class BaseReport : UserControl
    {
        private long _accountId = 0;
        /// <summary>
        /// Device, level, single-day flag and report type hold what was read at the last Generate.
        /// Each keeps its previous value when no visible checked radio maps to a new one. Export
        /// reuses them, so radio changes made after generating reach an export only after
        /// generating again.
        /// </summary>
        private DeviceType _deviceType = DeviceType.All;
        private BaseReportLevel _level = BaseReportLevel.None;
        private bool _isSingleDay = false;
        private ReportMold _mold = ReportMold.General;
        /// <summary>
        /// Set by a Generate that passes the login check, or by RefreshView. Until then it stays
        /// null, and GetBaseReportFileFilter returns null.
        /// </summary>
        private MAccountSelect _account = null;
        /// <summary>
        /// Each helper is bound to one result panel in the constructor and is the path used to
        /// load, export or clear that panel's data. The panel-to-helper pairing has to match the
        /// switches in FinalDownloadBaseReport, Button_Export_Click and RefreshView.
        /// </summary>
        CenterAccountHelper accountHelper; //账户
        CenterRegionHelper regionHelper;//地域
        CenterCityHelper cityHelper;//城市
        CenterInvalidateHelper invalidHelper;//无效
        CenterPlanHelper planHelper;//计划
        CenterGroupHelper groupHelper;//单元
        CenterCreativeHelper creativeHelper; //创意
        CenterKeywordHelper keywordHelper;//关键词
        CenterSublinkHelper sublinkHelper; //链接
        CenterQuerywordHelper querywordHelper; //搜索词
        CenterFengwuHelper fengwuHelper; //风舞

        #region 权限限制
        /// <summary>
        /// The host sets this hook, and it is read on every Generate click. It must be assigned
        /// before the first click because it is invoked without a null check. A null
        /// PermissionConfig returned from it means no restriction is applied.
        /// </summary>
        public static Func<PermissionConfig> GetPermission;
        #endregion

        public BaseReport()
        {
            InitializeComponent();
            HotkeyManager.LoadConfig("");
            // The named panels exist only after InitializeComponent, so the helpers are created
            // after it. Each helper receives the panel it will fill.
            accountHelper = new CenterAccountHelper(AccountPanel);
            regionHelper = new CenterRegionHelper(RegionPanel);
            cityHelper = new CenterCityHelper(CityPanel);
            invalidHelper = new CenterInvalidateHelper(InvalidPanel);
            planHelper = new CenterPlanHelper(PlanPanel);
            groupHelper = new CenterGroupHelper(GroupPanel);
            creativeHelper = new CenterCreativeHelper(CreativePanel);
            keywordHelper = new CenterKeywordHelper(KeywordPanel);
            sublinkHelper = new CenterSublinkHelper(SublinkPanel);
            querywordHelper = new CenterQuerywordHelper(QuerywordPanel);
            fengwuHelper = new CenterFengwuHelper(FengwuPanel);
            // The default range is the seven days ending yesterday. For example, opening on day 10
            // of a month selects day 3 as start and day 9 as end. EndDate is set to the current
            // moment, and all three values keep the time of day from DateTime.Now.
            baseReport_Date.SelectedStartDate = DateTime.Now.AddDays(-7);
            baseReport_Date.SelectedEndDate = DateTime.Now.AddDays(-1);
            baseReport_Date.EndDate = DateTime.Now;
            //默认选中账户层级：放在界面建好之后，Radio_Checked 才能读到后面声明的报告类型等控件
            AccountLevel.IsChecked = true;
        }

        #region 指标等级设置
        /// <summary>
        /// Shared Checked handler for the level radios; it dispatches on the control name, so a
        /// renamed level radio falls into the default branch and changes nothing. Every branch
        /// resets the report-type and device groups from scratch and checks the first remaining
        /// choice in each. Any earlier pick in those groups is discarded.
        /// </summary>
        private void Radio_Checked(object sender, RoutedEventArgs e)
        {
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                // Account, plan and group share one layout. It offers all report types except
                // CreativeTypeReport and TriggerModeReport, every device radio, and the single-day
                // choice.
                case "AccountLevel":
                case "PlanLevel":
                case "GroupLevel":
                    SetRadioButtonOnlyOne();
                    break;
                // Creative, keyword, sublink and Img levels also lose the district and
                // invalid-click report types. All devices stay available.
                case "CreativeLevel":
                case "KeyWordLevel":
                case "SublinkLevel":
                case "ImgLevel":
                    SetRadioButtonOnlyOne2();
                    break;
                case "FengWuLevel":
                    SetRadioButtonForFengWu();
                    break;
                case "PhoneLevel":
                case "AppLevel":
                    SetRadioButtonForMobileOnly();
                    break;
                case "QueryWordLevel":
                    SetRadioButtonForQueryWord();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles a radio click. Click is raised by user interaction and not by code setting
        /// IsChecked, so the province/city sub-choice is opened or closed here when the user picks
        /// a type. Choosing DistrictReport reveals ProvinceAndCity and checks a default. Unchecking
        /// it, or clicking any other radio, hides that group and unchecks all of its radios, so a
        /// hidden province or city choice does not linger into GetReportTypeFromRadioButton.
        /// </summary>
        private void Radio_Click(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton radio = sender as RadioButton;
                if (radio.Name.Equals("DistrictReport"))
                {
                    if (radio.IsChecked == true)
                    {
                        this.ProvinceAndCity.Visibility = Visibility.Visible;
                        //默认选择 省报告
                        List<RadioButton> radios = new List<RadioButton>();
                        foreach (var controlItem in this.ProvinceAndCity.Children)
                        {
                            if (controlItem is RadioButton)
                            {
                                RadioButton radioitem = controlItem as RadioButton;
                                radios.Add(radioitem);
                            }
                        }
                        // Assumes ProvinceAndCity holds at least one RadioButton. The first one in
                        // XAML order becomes the default.
                        radios[0].IsChecked = true;
                    }
                    else
                    {
                        this.ProvinceAndCity.Visibility = Visibility.Collapsed;
                        foreach (var controlItem in this.ProvinceAndCity.Children)
                        {
                            if (controlItem is RadioButton)
                            {
                                RadioButton radioitem = controlItem as RadioButton;
                                radioitem.IsChecked = false;
                            }
                        }
                    }

                }
                else
                {
                    this.ProvinceAndCity.Visibility = Visibility.Collapsed;
                    foreach (var controlItem in this.ProvinceAndCity.Children)
                    {
                        if (controlItem is RadioButton)
                        {
                            RadioButton radioitem = controlItem as RadioButton;
                            radioitem.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 搜索词层级下切换设备时，重新设置可选的报告类型
        /// </summary>
        private void FengWuLevel_Click(object sender, RoutedEventArgs e)
        {
            // With any other level checked, the handler returns at once and leaves the report
            // types set by Radio_Checked untouched.
            if (QueryWordLevel.IsChecked == false)
            {
                return;
            }
            if (sender is RadioButton)
            {
                RadioButton radio = sender as RadioButton;
                // PC and Mobile hide the same four report types, so clicking either one resets the
                // report-type choice to the first visible type. Any other radio name changes
                // nothing here.
                if (radio.Name.Equals("PC"))
                {
                    List<string> names = new List<string>();
                    names.Add("DistrictReport");
                    names.Add("InvalidClickReport");
                    names.Add("DataReport");
                    names.Add("CreativeTypeReport");
                    SetRadioButtonExceptNames(names);

                }
                else if (radio.Name.Equals("Mobile"))
                {
                    List<string> names = new List<string>();
                    names.Add("DistrictReport");
                    names.Add("InvalidClickReport");
                    names.Add("DataReport");
                    names.Add("CreativeTypeReport");
                    SetRadioButtonExceptNames(names);
                }
            }
        }
        #endregion

        #region 设置基本报告可选控件
        /// <summary>
        /// The callee does not hold on to the list after the call, so it is cleared and reused for
        /// the device group. An empty list makes every device radio visible and checks the first
        /// one.
        /// </summary>
        private void SetRadioButtonOnlyOne()
        {
            List<string> names = new List<string>();
            names.Add("CreativeTypeReport");
            names.Add("TriggerModeReport");
            this.SetRadioButtonExceptNames(names);
            names.Clear();
            SetRadioButtonOnlyOneTypeExceptNames(names);
            SetRadioButtonSingleDayVisibility(true);
        }

        private void SetRadioButtonOnlyOne2()
        {
            List<string> names = new List<string>();
            names.Add("DistrictReport");
            names.Add("InvalidClickReport");
            names.Add("CreativeTypeReport");
            names.Add("TriggerModeReport");
            this.SetRadioButtonExceptNames(names);
            names.Clear();
            SetRadioButtonOnlyOneTypeExceptNames(names);
            SetRadioButtonSingleDayVisibility(true);
        }

        /// <summary>
        /// Unlike the other content levels, FengWu keeps CreativeTypeReport; ShowUserControl and
        /// FinalDownloadBaseReport route that mold to the FengWu panel and fengwuHelper.
        /// AllEquipment is hidden, so a specific device is always preselected.
        /// </summary>
        private void SetRadioButtonForFengWu()
        {
            List<string> names = new List<string>();
            names.Add("DistrictReport");
            names.Add("InvalidClickReport");
            names.Add("TriggerModeReport");
            this.SetRadioButtonExceptNames(names);
            names.Clear();
            names.Add("AllEquipment");
            SetRadioButtonOnlyOneTypeExceptNames(names);
            SetRadioButtonSingleDayVisibility(true);
        }

        /// <summary>
        /// Phone and App levels hide AllEquipment and PC. Of the device names
        /// GetDeviceTypeFromRadioButton maps, only Mobile is left, and it becomes the checked one.
        /// </summary>
        private void SetRadioButtonForMobileOnly()
        {
            List<string> names = new List<string>();
            names.Add("DistrictReport");
            names.Add("InvalidClickReport");
            names.Add("CreativeTypeReport");
            names.Add("TriggerModeReport");
            this.SetRadioButtonExceptNames(names);
            names.Clear();
            names.Add("AllEquipment");
            names.Add("PC");
            SetRadioButtonOnlyOneTypeExceptNames(names);
            SetRadioButtonSingleDayVisibility(true);
        }

        /// <summary>
        /// Query-word is the only level that hides DataReport, leaving TriggerModeReport as its
        /// remaining named report type; FinalDownloadBaseReport routes that mold to
        /// querywordHelper. The day options are hidden as well, which matches the summed range
        /// Button_CreateReport_Click forces for this level.
        /// </summary>
        private void SetRadioButtonForQueryWord()
        {
            List<string> names = new List<string>();
            names.Add("DistrictReport");
            names.Add("InvalidClickReport");
            names.Add("DataReport");
            names.Add("CreativeTypeReport");
            this.SetRadioButtonExceptNames(names);
            names.Clear();
            names.Add("AllEquipment");
            SetRadioButtonOnlyOneTypeExceptNames(names);
            SetRadioButtonSingleDayVisibility(false);
        }

        /// <summary>
        /// 根据传入的名字，隐藏对应的报告类型
        /// </summary>
        /// <param name="names"></param>
        private void SetRadioButtonExceptNames(List<string> names)
        {
            // Every RadioButton child is first reset to visible and unchecked, then hidden if its
            // name is in the list, so nothing from the previous level carries over. The first
            // still-visible button is then checked, so the list must leave at least one report
            // type visible. Example: names {CreativeTypeReport, TriggerModeReport} leaves the
            // other types visible and checks whichever of them comes first in the panel.
            List<RadioButton> radiobuttons = new List<RadioButton>();
            foreach (var control in this.ReportType.Children)
            {
                if (control is RadioButton)
                {
                    RadioButton radio = control as RadioButton;
                    radio.Visibility = Visibility.Visible;
                    radio.IsChecked = false;
                    if (names != null && names.Count > 0)
                    {
                        string name = radio.Name;
                        foreach (var searchname in names)
                        {
                            if (name.Equals(searchname))
                            {
                                radio.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    if (radio.Visibility == Visibility.Visible)
                    {
                        radiobuttons.Add(radio);
                    }
                }
            }
            radiobuttons[0].IsChecked = true;
            //处理省市的
            foreach (RadioButton control in this.ReportType.Children)
            {
                if (control.Name.Equals("DistrictReport"))
                {
                    if (control.Visibility == Visibility.Collapsed)
                    {
                        ProvinceAndCity.Visibility = Visibility.Collapsed;
                        foreach (var controlItem in this.ProvinceAndCity.Children)
                        {
                            if (controlItem is RadioButton)
                            {
                                RadioButton radioitem = controlItem as RadioButton;
                                radioitem.IsChecked = false;
                            }
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 根据传入的名字，隐藏对应的设备类型
        /// </summary>
        /// <param name="names"></param>
        private void SetRadioButtonOnlyOneTypeExceptNames(List<string> names)
        {
            // Applies the same reset, hide and check-first steps to the device group. At least one
            // device radio must remain visible for the indexing at the end to succeed.
            List<RadioButton> radiobuttons = new List<RadioButton>();
            foreach (var control in this.AllEquipments.Children)
            {
                if (control is RadioButton)
                {
                    RadioButton radio = control as RadioButton;
                    radio.Visibility = Visibility.Visible;
                    radio.IsChecked = false;
                    if (names != null && names.Count > 0)
                    {
                        string name = radio.Name;
                        foreach (var searchname in names)
                        {
                            if (name.Equals(searchname))
                            {
                                radio.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                    if (radio.Visibility == Visibility.Visible)
                    {
                        radiobuttons.Add(radio);
                    }
                }
            }
            radiobuttons[0].IsChecked = true;
        }

        /// <summary>
        /// 设置指标筛选天的操作
        /// </summary>
        /// <param name="isOnlyOneDay"></param>
        private void SetRadioButtonSingleDayVisibility(bool isOnlyOneDay)
        {
            // SumMethod follows IsSingleDay, so both day controls appear or vanish together.
            if (isOnlyOneDay == true)
            {
                this.IsSingleDay.Visibility = Visibility.Visible;
                this.SumMethod.Visibility = Visibility.Visible;
            }
            else
            {
                this.IsSingleDay.Visibility = Visibility.Collapsed;
                this.SumMethod.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        //生成报告
        private void Button_CreateReport_Click(object sender, RoutedEventArgs e)
        {
            //权限限制
            PermissionConfig config = GetPermission.Invoke();
            // When the base report is disabled, nothing is generated either way. A failed
            // GeneralCheck returns quietly; otherwise a non-modal notice window, centred on the
            // main window, is shown before returning.
            if (config != null && !config.IsShowBaseReport)
            {
                if (!CheckManager.GeneralCheck())
                {
                    return;
                }
                Window window = new FileTypeLimit(FileExtension.CX)
                {
                    TextBlock_Desc = { Text = "基本报告功能已限制使用" },
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                window.Show();
                return;
            }
            // Generation requires a selected account whose client login check returns Success or
            // ClientLoginStatus_TrueKeyValIsRelease. Any other result, or no selection, returns
            // without a message and leaves _account unchanged.
            MAccountSelect accountSelect = null;
            //未登录帐户无法使用基本报告功能
            if (brAccountList.SelectedItem != null)
            {
                accountSelect = brAccountList.SelectedItem;
                CheckLoginResult result = Bll.BLLManager.AccountManager.CheckClientLoginStatus(accountSelect.AccounID, true);
                if (result.ResultType != LoginResultType.Success && result.ResultType != LoginResultType.ClientLoginStatus_TrueKeyValIsRelease)
                {
                    return;
                }
                _account = accountSelect;
            }
            else
            {
                return;
            }
            _accountId = accountSelect.AccounID;
            //获取选中的单选的内容
            GetDeviceTypeFromRadioButton();
            GetReportLevelFromRadioButton();
            // Only a visible, checked day radio changes _isSingleDay, so with none checked the
            // previous value is kept. An unexpected radio name is logged and leaves the flag
            // unchanged.
            if (_level != BaseReportLevel.Queryword)
            {
                foreach (var control in this.IsSingleDay.Children)
                {
                    if (control is RadioButton)
                    {
                        RadioButton radio = control as RadioButton;
                        if (radio.Visibility == Visibility.Visible)
                        {
                            if (radio.IsChecked == true)
                            {
                                string name = radio.Name;
                                switch (name)
                                {
                                    case "SingleDays":
                                        _isSingleDay = true;
                                        break;
                                    case "SumDays":
                                        _isSingleDay = false;
                                        break;
                                    default:
                                        ReportLog.Report.Print.Error("基本报告选择天数时出现错误！");
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //搜索词报告没有分日，按整段汇总（导出也写日期段）
                _isSingleDay = false;
            }
            GetReportTypeFromRadioButton();
            // The result panel is switched before the download starts. The download's callback,
            // FinalDownloadBaseReport, then reads the filter back from the task parameters and
            // loads data into the helper for that panel.
            ShowUserControl();

            //生成文件
            ReportCommand.DownLoadBaseReport(GetBaseReportFileFilter(), FinalDownloadBaseReport);
        }

        /// <summary>
        /// 选择账户
        /// </summary>
        /// <param name="accounid"></param>
        private void RefreshView(long accounid)
        {
            // Re-reads the selected account, then asks the helper of each currently visible result
            // panel to clear its display. The case labels must match the panel names in XAML, or
            // that panel is skipped. Any exception is logged and not rethrown.
            try
            {
                if (brAccountList.SelectedItem != null)
                {
                    _account = brAccountList.SelectedItem;
                    if (_account == null)
                    {
                        return;
                    }
                    foreach (var control in this.BaseReportControls.Children)
                    {
                        if (control is UserControl)
                        {
                            UserControl user = control as UserControl;
                            if (user.Visibility == Visibility.Visible)
                            {
                                switch (user.Name)
                                {
                                    case "AccountPanel":
                                        accountHelper.ToClearDisplayCenter();
                                        break;
                                    case "RegionPanel":
                                        regionHelper.ToClearDisplayCenter();
                                        break;
                                    case "CityPanel":
                                        cityHelper.ToClearDisplayCenter();
                                        break;
                                    case "InvalidPanel":
                                        invalidHelper.ToClearDisplayCenter();
                                        break;
                                    case "PlanPanel":
                                        planHelper.ToClearDisplayCenter();
                                        break;
                                    case "GroupPanel":
                                        groupHelper.ToClearDisplayCenter();
                                        break;
                                    case "CreativePanel":
                                        creativeHelper.ToClearDisplayCenter();
                                        break;
                                    case "KeywordPanel":
                                        keywordHelper.ToClearDisplayCenter();
                                        break;
                                    case "SublinkPanel":
                                        sublinkHelper.ToClearDisplayCenter();
                                        break;
                                    case "QuerywordPanel":
                                        querywordHelper.ToClearDisplayCenter();
                                        break;
                                    case "FengwuPanel":
                                        fengwuHelper.ToClearDisplayCenter();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("账户列表刷新错误。" + ex);
            }
        }
        #region 筛选条件分割条件数据显示哦
        /// <summary>
        /// 获取设备类型
        /// </summary>

        private void GetDeviceTypeFromRadioButton()
        {
            // Maps the checked, visible device radio to a DeviceType; hidden radios are skipped
            // even if still checked. An unknown name is logged and the method returns with
            // _deviceType unchanged, which is also the outcome when no radio qualifies.
            foreach (var control in this.AllEquipments.Children)
            {
                if (control is RadioButton)
                {
                    RadioButton radio = control as RadioButton;
                    if (radio.Visibility == Visibility.Visible)
                    {
                        if (radio.IsChecked == true)
                        {
                            DeviceType device = DeviceType.All;
                            switch (radio.Name)
                            {
                                case "AllEquipment":
                                    device = DeviceType.All;
                                    break;
                                case "Mobile":
                                    device = DeviceType.Mobile;
                                    break;
                                case "PC":
                                    device = DeviceType.PC;
                                    break;
                                default:
                                    ReportLog.Report.Print.Error("基本报告轨道筛选类型错误！");
                                    return;
                            }
                            _deviceType = device;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取报告层级
        /// </summary>
        private void GetReportLevelFromRadioButton()
        {
            // Same rule as for devices: only a visible checked level radio with a known name
            // updates _level. Otherwise the value from the previous Generate stays.
            foreach (var control in this.ChosedLevel.Children)
            {
                if (control is RadioButton)
                {
                    RadioButton radio = control as RadioButton;
                    if (radio.Visibility == Visibility.Visible)
                    {
                        if (radio.IsChecked == true)
                        {
                            BaseReportLevel level = BaseReportLevel.None;
                            switch (radio.Name)
                            {
                                case "AccountLevel": level = BaseReportLevel.Account; break;
                                case "PlanLevel": level = BaseReportLevel.Plan; break;
                                case "GroupLevel": level = BaseReportLevel.Group; break;
                                case "CreativeLevel": level = BaseReportLevel.Creative; break;
                                case "KeyWordLevel": level = BaseReportLevel.Word; break;
                                case "SublinkLevel": level = BaseReportLevel.Sublink; break;
                                case "FengWuLevel": level = BaseReportLevel.Fengwu; break;
                                case "PhoneLevel": level = BaseReportLevel.Phone; break;
                                case "AppLevel": level = BaseReportLevel.App; break;
                                case "ImgLevel": level = BaseReportLevel.Img; break;
                                case "QueryWordLevel": level = BaseReportLevel.Queryword; break;
                                default:
                                    ReportLog.Report.Print.Error("基本报告类别选择错误！");
                                    return;
                            }
                            _level = level;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取报告类型
        /// </summary>
        private void GetReportTypeFromRadioButton()
        {
            // For DistrictReport, the mold comes from the checked sub-radio, Province or City. If
            // neither is checked, _mold keeps its previous value, as it does when no visible type
            // is checked at all.
            foreach (var control in this.ReportType.Children)
            {
                if (control is RadioButton)
                {
                    RadioButton radio = control as RadioButton;
                    if (radio.Visibility == Visibility.Visible)
                    {
                        if (radio.IsChecked == true)
                        {
                            string name = radio.Name;
                            switch (name)
                            {
                                case "DataReport":
                                    _mold = ReportMold.General;
                                    break;
                                case "DistrictReport":
                                    foreach (var controlItem in this.ProvinceAndCity.Children)
                                    {
                                        RadioButton radioitem = controlItem as RadioButton;
                                        if (radioitem.IsChecked == true)
                                        {
                                            if (radioitem.Name.Equals("Province"))
                                            {
                                                _mold = ReportMold.Province;
                                            }
                                            if (radioitem.Name.Equals("City"))
                                            {
                                                _mold = ReportMold.City;
                                            }
                                        }
                                    }
                                    break;
                                case "InvalidClickReport":
                                    _mold = ReportMold.InvalidClickReport;
                                    break;
                                case "CreativeTypeReport":
                                    _mold = ReportMold.CreativeTypeReport;
                                    break;
                                case "TriggerModeReport":
                                    _mold = ReportMold.TriggerModeReport;
                                    break;
                                default:
                                    ReportLog.Report.Print.Error("基本报告类型选择错误！");
                                    break;
                            }
                        }
                    }
                }
            }
        }

        //用于清楚指标报告的显示
        private void ClearShowPanel()
        {
            // Collapses every UserControl child of the results area, so the case that follows in
            // ShowUserControl leaves only one result panel visible.
            foreach (var control in this.BaseReportControls.Children)
            {
                if (control is UserControl)
                {
                    UserControl user = control as UserControl;
                    user.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 处理条件跳转界面问题
        /// </summary>
        private void ShowUserControl()
        {
            // Chooses the panel from level and mold together. For province, city and invalid-click
            // reports, deeper levels show more breakdown elements: account shows neither the plan
            // nor the group part, plan shows the plan part, and group shows both. Combinations
            // without a case leave the previous panel in place, because ClearShowPanel is called
            // only inside each case.
            switch (_level)
            {
                case BaseReportLevel.Account:
                    switch (_mold)
                    {
                        case ReportMold.General:
                            ClearShowPanel();
                            this.AccountPanel.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.Province:
                            ClearShowPanel();
                            this.RegionPanel.Visibility = Visibility.Visible;
                            this.RegionPanel.PlanPanel.Visibility = Visibility.Collapsed;
                            this.RegionPanel.GroupPanel.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.City:
                            ClearShowPanel();
                            this.CityPanel.Visibility = Visibility.Visible;
                            this.CityPanel.Plan.Visibility = Visibility.Collapsed;
                            this.CityPanel.Group.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.InvalidClickReport:
                            ClearShowPanel();
                            this.InvalidPanel.Visibility = Visibility.Visible;
                            this.InvalidPanel.Plan.Visibility = Visibility.Collapsed;
                            this.InvalidPanel.Group.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            break;
                    }
                    break;
                case BaseReportLevel.Plan:
                    switch (_mold)
                    {
                        case ReportMold.General:
                            ClearShowPanel();
                            this.PlanPanel.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.Province:
                            ClearShowPanel();
                            this.RegionPanel.Visibility = Visibility.Visible;
                            this.RegionPanel.PlanPanel.Visibility = Visibility.Visible;
                            this.RegionPanel.GroupPanel.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.City:
                            ClearShowPanel();
                            this.CityPanel.Visibility = Visibility.Visible;
                            this.CityPanel.Plan.Visibility = Visibility.Visible;
                            this.CityPanel.Group.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.InvalidClickReport:
                            ClearShowPanel();
                            this.InvalidPanel.Visibility = Visibility.Visible;
                            this.InvalidPanel.Plan.Visibility = Visibility.Visible;
                            this.InvalidPanel.Group.Visibility = Visibility.Collapsed;
                            break;
                    }
                    break;
                case BaseReportLevel.Group:
                    switch (_mold)
                    {
                        case ReportMold.General:
                            ClearShowPanel();
                            this.GroupPanel.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.Province:
                            ClearShowPanel();
                            this.RegionPanel.Visibility = Visibility.Visible;
                            this.RegionPanel.PlanPanel.Visibility = Visibility.Visible;
                            this.RegionPanel.GroupPanel.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.City:
                            ClearShowPanel();
                            this.CityPanel.Visibility = Visibility.Visible;
                            this.CityPanel.Plan.Visibility = Visibility.Visible;
                            this.CityPanel.Group.Visibility = Visibility.Visible;
                            break;
                        case ReportMold.InvalidClickReport:
                            ClearShowPanel();
                            this.InvalidPanel.Visibility = Visibility.Visible;
                            this.InvalidPanel.Plan.Visibility = Visibility.Visible;
                            this.InvalidPanel.Group.Visibility = Visibility.Visible;
                            break;
                    }
                    break;
                case BaseReportLevel.Creative:
                    ClearShowPanel();
                    this.CreativePanel.Visibility = Visibility.Visible;
                    break;
                case BaseReportLevel.Word:
                    ClearShowPanel();
                    this.KeywordPanel.Visibility = Visibility.Visible;
                    switch (_deviceType)
                    {
                        case DeviceType.All: this.KeywordPanel.DeviceType_All.Visibility = Visibility.Visible; this.KeywordPanel.DeviceType_Pc.Visibility = Visibility.Visible; break;
                        case DeviceType.PC: this.KeywordPanel.DeviceType_All.Visibility = Visibility.Visible; this.KeywordPanel.DeviceType_Pc.Visibility = Visibility.Collapsed; break;
                        case DeviceType.Mobile: this.KeywordPanel.DeviceType_All.Visibility = Visibility.Collapsed; this.KeywordPanel.DeviceType_Pc.Visibility = Visibility.Visible; break;
                    }
                    break;
                case BaseReportLevel.Fengwu:
                    ClearShowPanel();
                    this.FengwuPanel.Visibility = Visibility.Visible;
                    // General hides FengwuType and CreativeTypeReport shows it. Any other mold
                    // leaves its visibility as it was.
                    switch (_mold)
                    {
                        case ReportMold.General:
                            this.FengwuPanel.FengwuType.Visibility = Visibility.Collapsed;
                            break;
                        case ReportMold.CreativeTypeReport:
                            this.FengwuPanel.FengwuType.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                    break;
                case BaseReportLevel.Sublink:
                    ClearShowPanel();
                    this.SublinkPanel.Visibility = Visibility.Visible;
                    break;
                // The query-word panel is shown whatever the mold. Its data is loaded through the
                // TriggerModeReport branch of FinalDownloadBaseReport.
                case BaseReportLevel.Queryword:
                    ClearShowPanel();
                    this.QuerywordPanel.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 数据生成的方法
        /// <summary>
        /// 获取筛选条件
        /// </summary>
        /// <returns></returns>
        private BaseReportFileFilter GetBaseReportFileFilter()
        {
            // Combines the fields stored at the last Generate with the dates currently in the
            // picker, so an export after changing only the dates uses the new range. Before any
            // account is stored, _account is null and the property access throws. The catch turns
            // that into a null result, which Button_Export_Click reports to the user.
            try
            {
                return new BaseReportFileFilter()
                {
                    AccountId = _account.AccounID,
                    DeviceType = _deviceType,
                    StartDate = baseReport_Date.SelectedStartDate,
                    EndDate = baseReport_Date.SelectedEndDate,
                    ReportMold = _mold,
                    ReportLevel = _level,
                    IsSingleDay = _isSingleDay,
                    AccountName = _account.AccountName
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        //生成报告
        private void FinalDownloadBaseReport(TaskCommand task, bool? result, string message, object ob)
        {
            // Takes the filter from the first element of the task's parameter array, not from the
            // fields. A general mold is routed by level. Every other mold goes to the helper for
            // that mold whatever the level; for example, a plan-level city report goes to
            // cityHelper, which receives the level inside the filter.
            BaseReportFileFilter filter = (task.Params as object[])[0] as BaseReportFileFilter;
            if (filter.ReportMold == ReportMold.General)
            {
                switch (filter.ReportLevel)
                {
                    case BaseReportLevel.Account:
                        accountHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Plan:
                        planHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Group:
                        groupHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Creative:
                        creativeHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Word:
                        keywordHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Sublink:
                        sublinkHelper.LoadDataByFilter(filter);
                        break;
                    case BaseReportLevel.Fengwu:
                        fengwuHelper.LoadDataByFilter(filter);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Each non-general mold has one helper. TriggerModeReport, the query-word type,
                // goes to querywordHelper, and CreativeTypeReport, the FengWu type, goes to
                // fengwuHelper.
                if (filter.ReportMold == ReportMold.Province)
                {
                    regionHelper.LoadDataByFilter(filter);
                }
                else if (filter.ReportMold == ReportMold.City)
                {
                    cityHelper.LoadDataByFilter(filter);
                }
                else if (filter.ReportMold == ReportMold.InvalidClickReport)
                {
                    invalidHelper.LoadDataByFilter(filter);
                }
                else if (filter.ReportMold == ReportMold.TriggerModeReport)
                {
                    querywordHelper.LoadDataByFilter(filter);
                }
                else if (filter.ReportMold == ReportMold.CreativeTypeReport)
                {
                    fengwuHelper.LoadDataByFilter(filter);
                }
            }
        }
        #endregion

        #region 基本报告的导出
        /// <summary>
        /// 导出整个报告
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same routing as FinalDownloadBaseReport but calls Export. The two switches
            // must stay in step so that the export comes from the same helper that displayed the
            // data.
            BaseReportFileFilter filter = GetBaseReportFileFilter();
            if (filter == null)
            {
                MessageDialog.Show("筛选条件填写有误!");
                return;
            }
            if (filter.ReportMold == ReportMold.General)
            {
                switch (filter.ReportLevel)
                {
                    case BaseReportLevel.Account:
                        accountHelper.Export(filter);
                        break;
                    case BaseReportLevel.Plan:
                        planHelper.Export(filter);
                        break;
                    case BaseReportLevel.Group:
                        groupHelper.Export(filter);
                        break;
                    case BaseReportLevel.Creative:
                        creativeHelper.Export(filter);
                        break;
                    case BaseReportLevel.Word:
                        keywordHelper.Export(filter);
                        break;
                    case BaseReportLevel.Sublink:
                        sublinkHelper.Export(filter);
                        break;
                    case BaseReportLevel.Fengwu:
                        fengwuHelper.Export(filter);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (filter.ReportMold == ReportMold.Province)
                {
                    regionHelper.Export(filter);
                }
                else if (filter.ReportMold == ReportMold.City)
                {
                    cityHelper.Export(filter);
                }
                else if (filter.ReportMold == ReportMold.InvalidClickReport)
                {
                    invalidHelper.Export(filter);
                }
                else if (filter.ReportMold == ReportMold.TriggerModeReport)
                {
                    querywordHelper.Export(filter);
                }
                else if (filter.ReportMold == ReportMold.CreativeTypeReport)
                {
                    fengwuHelper.Export(filter);
                }
            }
        }
        #endregion
    }
}
