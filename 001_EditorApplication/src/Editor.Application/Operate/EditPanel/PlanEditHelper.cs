/*
 * Binds a plan-editing panel's controls to plan data and turns user edits into
 * Command.EditCommand.Plan_Edit calls. ToLoadData stores the key, clears _CanEdit and queues a
 * task on _LIFOTimer. The timer callback runs SetStatus under the _Sync lock. SetStatus reads the
 * selected creative ids through GetSelectedUuid and then clears the panel, shows a multi-selection
 * placeholder state, or loads one plan through BPlan.GetByIndex and UpdatePlan. Each control
 * handler first passes EditCheck, then either compares the new value with _Plan for a single
 * selection, or sends the edit directly when _Plan is null for several selections. _CanEdit is set
 * back to true only inside SetStatus, so edits are ignored from a ToLoadData call until that load
 * has finished.
 */
#region using

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Pro.Common;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;

#endregion

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// Owns no plan storage itself: it holds the current key, the selected creative ids and a copy
    /// of the loaded plan, and forwards every accepted change to Command.EditCommand.Plan_Edit with
    /// a field key from Configuration.
    /// </summary>
    public class PlanEditHelper
    {
        #region 字段

        /// <summary>
        /// The panel whose child controls this helper fills and listens to; set once in the
        /// constructor and used by every handler and UI update.
        /// </summary>
        private PlanEdit _Control;              //控制对象
        /// <summary>
        /// Supplied by the owner; SetStatus calls it on each load, and when it is unset the
        /// selection is treated as empty and the panel is cleared.
        /// </summary>
        public Func<List<long>> GetSelectedUuid;        //获取当前选中的UUID 由主创意提供

        /// <summary>
        /// Placeholder shown in every field when several creatives are selected; GetMulText also
        /// puts it between the count and the ids.
        /// </summary>
        private readonly string _Default = Configuration.Default;       //默认的空文本
        /// <summary>
        /// The plan loaded for a single selection, and the baseline the handlers compare against so
        /// that unchanged values are not sent again; null when several creatives are selected.
        /// </summary>
        private MPlan _Plan;                    //计划
        /// <summary>
        /// Identity text of the current multi-selection, built by GetMulText; an empty string
        /// whenever the selection is single or cleared.
        /// </summary>
        private string _SelectedUuid = "";      //选中的计划UUID
        /// <summary>
        /// In multi-selection mode, holds the name, budget and price ratio last sent from the text
        /// boxes, so that typing the same value again sends nothing.
        /// </summary>
        private MPlan _DefPlan;                 //默认计划数据
        /// <summary>
        /// Set to false by ToLoadData and to true only at the end of SetStatus, so user events that
        /// arrive while a load is pending are dropped by EditCheck.
        /// </summary>
        private bool _CanEdit;                  //允许编辑
        /// <summary>
        /// Becomes true only when Init runs to its end without an exception, so a failed setup
        /// leaves every handler inert.
        /// </summary>
        private bool _CanUseOper;               //允许操作
        /// <summary>
        /// Key for the current data source; handed out through GetDBKey and passed with every edit
        /// command, and reset to null by ToClear.
        /// </summary>
        private DBKey _DBKey;                   //数据库Key
        /// <summary>
        /// Timer queue that runs the load and clear work. ToLoadData adds tasks to it, and its
        /// callback checks TaskCancel before acting.
        /// </summary>
        private LIFOTaskTimer _LIFOTimer;       //后进先出 计时队列
        /// <summary>
        /// Ids the edits apply to; replaced on every SetStatus with the list from GetSelectedUuid,
        /// and an empty list makes EditCheck fail.
        /// </summary>
        private List<long> _CreativeUuids = new List<long>();      //选择的创意

        /// <summary>
        /// Lock object shared by the timer callback so that SetStatus and the clear path never run
        /// at the same time on this instance.
        /// </summary>
        private object _Sync;                   //处理时，全局锁

        #endregion

        #region 构造 + PlanEditHelper(PlanEdit aControl)

        /// <summary>
        /// Creates the lock object before Init, because Init builds the timer whose callback locks
        /// on _Sync. The value is stored once as an object, so every lock uses the same instance.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public PlanEditHelper(PlanEdit aControl)
        {
            //初始化
            _Sync = MyTools.NewGuid();
            this._Control = aControl;
            this.Init();
        }

        #endregion

        #region 初始化控件 + Init()

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void Init()
        {
            #region try ...

            // Wires every control once: the timer, the text box callbacks, the check box, the
            // three dialog buttons, the four combo boxes and the two date pickers. It ends by
            // setting _CanUseOper.
            try
            {
                //初始化定时器
                _LIFOTimer = new LIFOTaskTimer(delegate(LIFOTaskState aState)
        {
            #region try ...

            // Timer callback. A task whose parameter array holds a DBKey loads that key; a null
            // state or null parameter clears the panel. TaskCancel is checked again just before
            // the work, so a superseded task stops early.
            try
            {
                #region 处理是否选中的项

                if (aState != null && aState.TaskParam != null)
                {
                    //验证是否取消
                    if (aState.TaskCancel) return;
                    //获取数据
                    var key = (aState.TaskParam as object[])[0] as DBKey;

                    //验证是否取消
                    if (aState.TaskCancel) return;
                    //处理
                    lock (_Sync) SetStatus(key);
                }
                else
                {
                    //验证是否取消
                    if (aState != null && aState.TaskCancel) return;
                    //清除选中状态
                    lock (_Sync)
                    {
                        // Clear and disable happen together under the lock, so no half-cleared
                        // panel stays enabled while SetStatus waits for the lock.
                        ToClear();
                        EnableControl(false);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        });

                //鼠标左键按下
                this._Control.MouseLeftButtonDown += _Control_MouseLeftButtonDown;

                #region 计划名称

                //获取数据库
                this._Control.TextBox_Name.GetDBKey = GetDBKey;
                //数据改变时
                this._Control.TextBox_Name.ValueChanged = _Control_ValueChanged;

                #endregion

                #region 预算

                //获取数据库
                this._Control.TextBox_Budget.GetDBKey = GetDBKey;
                //数据改变时
                this._Control.TextBox_Budget.ValueChanged = _Control_ValueChanged;

                #endregion

                #region 出价比例

                //获取数据库
                this._Control.TextBox_PriceRatio.GetDBKey = GetDBKey;
                //数据改变时
                this._Control.TextBox_PriceRatio.ValueChanged = _Control_ValueChanged;

                #endregion

                #region 不限

                //设置选中状态
                this._Control.CheckBox_IsNotLimit.IsChecked = false;
                //设置选中事件
                this._Control.CheckBox_IsNotLimit.Checked += CheckBox_Checked;
                //设置取消事件
                this._Control.CheckBox_IsNotLimit.Unchecked += CheckBox_UnChecked;

                #endregion

                #region 投放计划

                //设置按钮显示
                this._Control.Button_Schedule.Content = LanguageHelper.Advanced_Schedule;
                //设置点击事件
                this._Control.Button_Schedule.Click += Button_Schedule_Click;

                #endregion

                #region 区域

                //设置按钮显示
                this._Control.Button_Regions.Content = LanguageHelper.Advanced_Regions;
                //设置点击事件
                this._Control.Button_Regions.Click += Button_Regions_Click;

                #endregion

                #region 否词

                //设置按钮显示
                this._Control.Button_NegativeWord.Content = LanguageHelper.Advanced_NegativeWord;
                //设置点击事件
                this._Control.Button_NegativeWord.Click += Button_NegativeWord_Click;

                #endregion

                #region 搜索意图

                //设置显示值
                this._Control.ComboBox_SearchIntention.SelectedValuePath = "Value";
                this._Control.ComboBox_SearchIntention.DisplayMemberPath = "Text";
                //设置数据源
                this._Control.ComboBox_SearchIntention.ItemsSource = CommonDataSource.SearchIntentionSource;
                //设置选中项
                this._Control.ComboBox_SearchIntention.SelectedItem = null;
                //设置选中事件
                this._Control.ComboBox_SearchIntention.SelectionChanged += ComboBox_SelectionChanged;

                #endregion

                #region 开始日期

                //设置选中值
                this._Control.DatePicker_StartDate.SelectedDate = null;
                //设置更改事件
                this._Control.DatePicker_StartDate.SelectedDateChanged += DatePicker_StartDate_SelectedDateChanged;

                #endregion

                #region 结束日期

                //设置选中值
                this._Control.DatePicker_EndDate.SelectedDate = null;
                //设置更改事件
                this._Control.DatePicker_EndDate.SelectedDateChanged += DatePicker_EndDate_SelectedDateChanged;

                #endregion

                #region 精确匹配

                //设置显示值
                this._Control.ComboBox_Precise.SelectedValuePath = "Value";
                this._Control.ComboBox_Precise.DisplayMemberPath = "Text";
                //设置数据源
                this._Control.ComboBox_Precise.ItemsSource = CommonDataSource.PreciseSource;
                //设置选中项
                this._Control.ComboBox_Precise.SelectedItem = null;
                //设置选中事件
                this._Control.ComboBox_Precise.SelectionChanged += ComboBox_Precise_SelectionChanged;

                #endregion

                #region 设备类型

                //设置显示值
                this._Control.ComboBox_PlanDeviceType.SelectedValuePath = "Value";
                this._Control.ComboBox_PlanDeviceType.DisplayMemberPath = "Text";
                //设置数据源
                this._Control.ComboBox_PlanDeviceType.ItemsSource = CommonDataSource.PlanDeviceTypeSource;
                //设置选中项
                this._Control.ComboBox_PlanDeviceType.SelectedItem = null;
                //设置选中事件
                this._Control.ComboBox_PlanDeviceType.SelectionChanged += ComboBox_PlanDeviceType_SelectionChanged;

                #endregion

                #region 投放状态

                //设置显示值
                this._Control.ComboBox_Pause.SelectedValuePath = "Value";
                this._Control.ComboBox_Pause.DisplayMemberPath = "Text";
                //设置数据源
                this._Control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                //设置选中项
                this._Control.ComboBox_Pause.SelectedItem = null;
                //设置选中事件
                this._Control.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                #endregion

                #region 计划状态

                //设置显示值
                this._Control.Label_Status.Content = "";

                #endregion

                // Reached only when every wiring step above has succeeded; any exception skips it,
                // and EditCheck then rejects all edits.
                _CanUseOper = true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 处理各个控件的选择改变 + SelectionChanged

        /// <summary>
        /// 处理各个控件的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {

                // Handles the Pause combo box. A single selection is sent only when the value
                // differs from _Plan, which is then updated so the next identical pick is ignored;
                // several selections always send with the _Def key.
                if (!this.EditCheck()) return;
                if (this._Control.ComboBox_Pause.SelectedItem != null)
                {

                    // The combo box items are CommonControlItem objects whose Value holds the
                    // enum, matching the ItemsSource set in Init.
                    var tValue = (EPause)((this._Control.ComboBox_Pause.SelectedItem) as CommonControlItem).Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.Pause != tValue)
                        {
                            this._Plan.Pause = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_Pause, tValue);
                        }
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_Pause_Def, tValue);

                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// Same pattern as the Pause handler, for the exact-match setting, using ComBox_Precise or
        /// ComBox_Precise_Def.
        /// </summary>
        private void ComboBox_Precise_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {

                if (!this.EditCheck()) return;
                if (this._Control.ComboBox_Precise.SelectedItem != null)
                {
                    var tValue = (EPrecise)((this._Control.ComboBox_Precise.SelectedItem) as CommonControlItem).Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.Precise != tValue)
                        {
                            this._Plan.Precise = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_Precise, tValue);
                        }
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_Precise_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// Same pattern for device type. UpdatePlan disables this combo box unless the plan's Tag
        /// is DeviceTag, which limits when a user can reach this handler.
        /// </summary>
        private void ComboBox_PlanDeviceType_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {

                if (!this.EditCheck()) return;
                if (this._Control.ComboBox_PlanDeviceType.SelectedItem != null)
                {
                    var tValue = (EPlanDeviceType)((this._Control.ComboBox_PlanDeviceType.SelectedItem) as CommonControlItem).Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.DeviceType != tValue)
                        {
                            this._Plan.DeviceType = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_PlanDeviceType, tValue);
                        }
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_PlanDeviceType_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// End date edit. A single selection compares by calendar day only, so a time-of-day
        /// difference sends nothing. _Plan.EndDate is left as loaded here, unlike the combo box
        /// handlers.
        /// </summary>
        private void DatePicker_EndDate_SelectedDateChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {

                if (!this.EditCheck()) return;
                if (this._Control.DatePicker_EndDate.SelectedDate != null)
                {
                    DateTime tValue = this._Control.DatePicker_EndDate.SelectedDate.Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.EndDate.Date != tValue.Date)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.DatePicker_EndDate, tValue);
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.DatePicker_EndDate_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// Start date edit; follows the same rules as the end date handler, with the
        /// DatePicker_StartDate keys.
        /// </summary>
        private void DatePicker_StartDate_SelectedDateChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {

                if (!this.EditCheck()) return;
                if (this._Control.DatePicker_StartDate.SelectedDate != null)
                {
                    DateTime tValue = this._Control.DatePicker_StartDate.SelectedDate.Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.StartDate.Date != tValue.Date)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.DatePicker_StartDate, tValue);
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.DatePicker_StartDate_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// Search-intention combo box; follows the same compare, update and send pattern as the
        /// other combo handlers.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            #region try ...

            try
            {
                if (!this.EditCheck()) return;
                if (this._Control.ComboBox_SearchIntention.SelectedItem != null)
                {
                    var tValue = (ESearchIntention)((this._Control.ComboBox_SearchIntention.SelectedItem) as CommonControlItem).Value;
                    if (this._Plan != null)
                    {
                        if (this._Plan.SearchIntention != tValue)
                        {
                            this._Plan.SearchIntention = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_SearchIntention, tValue);
                        }
                    }
                    else
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.ComBox_SearchIntention_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 否词 + Button_NegativeWord_Click()

        /// <summary>
        /// 否词
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_NegativeWord_Click(object sender, RoutedEventArgs e)
        {
            #region try ...

            try
            {

                //验证
                if (!this.EditCheck()) return;
                //打开否词界面
                var tNegative = new PlanNegativeWord(_DBKey, this._CreativeUuids) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                // ShowDialog blocks until the negative-word window closes; only a confirmed result
                // (ReturnResult) goes on to send an edit.
                tNegative.ShowDialog();

                if (!tNegative.ReturnResult) return;
                var tValue = tNegative.ReturnData;
                if (this._Plan != null)
                {
                    // With EditType Edit the dialog returns full replacement lists. These are
                    // serialized to JSON and compared with the stored JSON strings, and the edit
                    // is sent if either list differs.
                    if (tValue.EditType == PlanEditType.Edit)
                    {
                        var neg = MyJson.SerializeObject(tValue.ReplaceNegative);
                        var eneg = MyJson.SerializeObject(tValue.ReplaceExactNegative);
                        if (this._Plan.Negative != neg || this._Plan.ExactNegative != eneg)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Negative, tValue);
                    }
                    else
                    {
                        // With any other EditType the dialog returns add and delete sets, and the
                        // edit is sent only if at least one of the four sets is non-empty.
                        if (tValue.CommonExactNegativeAdd.Count > 0 || tValue.CommonExactNegativeDelete.Count > 0 || tValue.CommonNegativeAdd.Count > 0 || tValue.CommonNegativeDelete.Count > 0)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Negative_Def, tValue);
                    }

                }
                else
                {
                    // With several creatives selected there is no baseline to compare against, so
                    // the dialog result is always sent with the Negative_Def key.
                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Negative_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        /// <summary>
        /// 区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Regions_Click(object sender, RoutedEventArgs e)
        {
            #region try ...

            try
            {
                // For a single plan the regions dialog opens with that plan's stored Regions
                // string; otherwise it opens with the selected ids.
                if (!this.EditCheck()) return;
                //打开区域界面

                var tRegions = this._Plan != null ? new PlanRegions(_DBKey, this._Plan.Regions) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner } : new PlanRegions(_DBKey, this._CreativeUuids) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                tRegions.ShowDialog();
                if (!tRegions.ReturnResult) return;
                var tValue = tRegions.ReturnData;
                if (this._Plan != null)
                {
                    if (tValue.EditType == PlanEditType.Edit)
                    {
                        var region = tValue.ReplaceRegion;
                        // Regions are compared as stored strings, and _Plan.Regions is updated so
                        // that reopening the dialog starts from the new value.
                        if (this._Plan.Regions != region)
                        {
                            this._Plan.Regions = region;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Regions, tValue);
                        }
                    }
                    else
                    {
                        if (tValue.CommonRegionAdd.Count > 0 || tValue.CommonRegionDelete.Count > 0)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Regions_Def, tValue);
                    }
                }
                else
                {
                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Regions_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 投放计划 + Button_Schedule_Click(object sender, RoutedEventArgs e)

        /// <summary>
        ///  投放计划
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Schedule_Click(object sender, RoutedEventArgs e)
        {
            #region try ...

            try
            {

                if (!this.EditCheck()) return;
                // The schedule dialog opens with the plan's stored schedule string for a single
                // selection, or with the selected ids otherwise.
                var tSchedule = this._Plan != null ? new PlanSchedule(_DBKey, this._Plan.Schedule) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner } : new PlanSchedule(_DBKey, this._CreativeUuids) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                tSchedule.ShowDialog();

                if (!tSchedule.ReturnResult) return;
                var tValue = tSchedule.ReturnData;
                if (this._Plan != null)
                {
                    if (tValue.EditType == PlanEditType.Edit)
                    {
                        // The replacement schedule is serialized to JSON so it can be compared
                        // with, and then stored as, _Plan.Schedule in the same string form.
                        var schedule = MyJson.SerializeObject(tValue.ReplaceSchedule);
                        if (this._Plan.Schedule != schedule)
                        {
                            this._Plan.Schedule = schedule;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Schedule, tValue);
                        }
                    }
                    else
                    {
                        // Add and delete mode sends only when the dialog produced at least one
                        // schedule change.
                        if (tValue.CommonScheduleAdd.Count > 0 || tValue.CommonScheduleDelete.Count > 0)
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Schedule_Def, tValue);
                    }
                }
                else
                {
                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.Schedule_Def, tValue);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 设置成预算不限时 + CheckBox_UnChecked(object sender, RoutedEventArgs e)

        /// <summary>
        /// 设置成预算不限时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            #region try ...

            try
            {
                // Unchecking "not limited" sends nothing by itself. It re-enables and empties the
                // budget box and focuses it, and the value the user types arrives later through
                // _Control_ValueChanged.
                if (!this.EditCheck()) return;
                //设置为编辑
                this._Control.TextBox_Budget.IsEnabled = true;
                this._Control.TextBox_Budget.Text = "";
                this._Control.TextBox_Budget.Focus();

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 设置为预算不限时 + CheckBox_Checked(object sender, RoutedEventArgs e)

        /// <summary>
        /// 设置为预算不限时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            #region try ...

            try
            {
                //验证
                if (!this.EditCheck()) return;
                //设置为不可编辑
                this._Control.TextBox_Budget.IsEnabled = false;
                this._Control.TextBox_Budget.Text = LanguageHelper.Advanced_NotLimit;
                // A budget of 0 stands for "not limited": UpdatePlan shows the not-limited state
                // for 0, and an empty budget box also maps to 0.
                double tValue = 0;

                if (this._Plan != null)
                {
                    if (this._Plan.Budget != tValue)
                    {
                        this._Plan.Budget = tValue;
                        // Single selection uses the TextBox_Budget key, as the text box path does.
                        // Several selections use TextBox_Budget_Def here, whereas
                        // _Control_ValueChanged sends TextBox_Budget in both cases.
                        Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.TextBox_Budget, tValue);
                    }
                }
                else
                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, Configuration.TextBox_Budget_Def, tValue);


            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 鼠标点击时 + _Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)

        /// <summary>
        /// 鼠标点击时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region try ...

            try
            {
                // A left click on the panel itself moves logical focus to the nearest focusable
                // ancestor of the panel.
                this.FocusSelf(this._Control);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 数据值发生改变时 + _Control_ValueChanged(object sender, string e)

        /// <summary>
        /// 数据值发生改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _Control_ValueChanged(object sender, string e)
        {
            #region try ...

            // Shared by the name, budget and price-ratio text boxes. The sender's ToString() picks
            // the field and is passed on unchanged as the edit key. Single selection compares
            // against _Plan, several selections against _DefPlan.
            try
            {
                if (!this.EditCheck()) return;
                //获取数据
                var tValue = e;
                //获取类型
                var tType = "";
                if (sender != null)
                    tType = sender.ToString();

                // A sender whose text matches none of the three Configuration constants falls
                // through the switch without any edit.
                switch (tType)
                {
                    case Configuration.TextBox_Name:
                        if (this._Plan != null)
                        {
                            if (this._Plan.Name == tValue) break;
                            this._Plan.Name = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue);
                        }
                        else
                        {
                            // _DefPlan is a fresh MPlan after each new multi-selection, so the
                            // first value typed is compared with its default Name.
                            if (this._DefPlan.Name == tValue) break;
                            this._DefPlan.Name = tValue;
                            Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue);


                        }
                        break;
                    case Configuration.TextBox_Budget:

                        {
                            //处理数据
                            double tValue2 = 0;
                            // An empty box becomes 0, which for the budget is the "not limited"
                            // value used by CheckBox_Checked.
                            if (string.IsNullOrEmpty(tValue))
                                tValue2 = 0;
                            else
                            {
                                tValue2 = MyConvert.ToDouble(tValue);
                                tValue2 = MyConvert.ToDouble(tValue2.ToString("N2"));
                            }
                            if (this._Plan != null)
                            {
                                if (this._Plan.Budget == tValue2) break;
                                this._Plan.Budget = tValue2;
                                Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue2);
                            }
                            else
                            {
                                if (this._DefPlan.Budget == tValue2) break;
                                this._DefPlan.Budget = tValue2;
                                Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue2);

                            }
                            break;
                        }
                    case Configuration.TextBox_PriceRatio:
                        {
                            //处理数据
                            double tValue2 = 0;
                            if (string.IsNullOrEmpty(tValue))
                                tValue2 = 0;
                            else
                            {
                                tValue2 = MyConvert.ToDouble(tValue);
                                // Price ratio is rounded to a whole number the same way with "N0",
                                // e.g. "120.6" becomes "121" and then 121.
                                tValue2 = MyConvert.ToDouble(tValue2.ToString("N0"));
                            }
                            if (this._Plan != null)
                            {
                                if (this._Plan.PriceRatio != tValue2)
                                {
                                    this._Plan.PriceRatio = tValue2;
                                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue2);
                                }
                            }
                            else
                            {
                                if (this._DefPlan.PriceRatio != tValue2)
                                {
                                    this._DefPlan.PriceRatio = tValue2;
                                    Command.EditCommand.Plan_Edit(this._DBKey, this._CreativeUuids, tType, tValue2);

                                }
                            }
                            break;
                        }
                }
                ;

            }
            catch (Exception ex)
            {

                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("PlanEditHelper.TextBox_ValueChanged", ex);
            }

            #endregion
        }

        #endregion

        #region 获取当前DBKey + GetDBKey()

        /// <summary>
        /// 获取当前DBKey
        /// </summary>
        /// <returns></returns>
        private DBKey GetDBKey()
        {
            // Handed to the text boxes in Init, so they always read the key current at the time of
            // the call rather than a copy taken at setup.
            return (this._DBKey);
        }

        #endregion

        #region 加载指定的数据 + ToLoadData(DBKey aKey)

        /// <summary>
        /// 加载指定的数据
        /// </summary>
        /// <param name="aKey"></param>
        public void ToLoadData(DBKey aKey)
        {
            #region try ...

            try
            {
                // Blocks edits right away; the queued task turns editing back on when SetStatus
                // finishes. Stray events raised while the panel refreshes are therefore ignored.
                _CanEdit = false;
                this._DBKey = aKey;
                if (aKey == null)
                {
                    // A null key queues a task that the timer callback treats as a clear request.
                    // A real key is queued as the task parameter and later reaches SetStatus.
                    var task = new LIFOTaskState(null);
                    _LIFOTimer.AddTask(task);
                }
                else
                {
                    var task = new LIFOTaskState(_DBKey);
                    _LIFOTimer.AddTask(task);
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 设置状态 + SetStatus(DBKey aKey)

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="aKey"></param>
        private void SetStatus(DBKey aKey)
        {
            #region try ...

            try
            {

                // The selection is re-read on every load instead of being cached, so the panel
                // follows whatever is selected when the timer task runs.
                _CreativeUuids = new List<long>();
                if (GetSelectedUuid != null)
                    _CreativeUuids = GetSelectedUuid();

                // No selection: the panel is cleared and disabled, and _CanEdit stays false.
                if (_CreativeUuids == null || _CreativeUuids.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }

                #region 修改多个

                // Several creatives: the panel shows placeholders and edits go out without
                // per-field comparison. The placeholders are redrawn, and _DefPlan reset, only
                // when the selection identity text has changed.
                if (_CreativeUuids.Count > 1)
                {
                    EnableControl(true);
                    LoadWarn(null);
                    var value = GetMulText(_CreativeUuids);

                    // Reloading the same multi-selection keeps _DefPlan and the typed values, so
                    // repeated loads do not wipe what the user entered.
                    if (value != _SelectedUuid)
                    {
                        _SelectedUuid = value;
                        _DefPlan = new MPlan();
                        SetControlMulti();
                    }

                    this._Plan = null;
                    this._CanEdit = true;

                }

                #endregion

                #region 修改一个

                else if (_CreativeUuids.Count == 1)
                {
                    EnableControl(true);

                    // Single creative: the plan is read by key and id. If nothing is found, the
                    // warnings and controls are not refreshed.
                    var tPlan = BPlan.GetByIndex(aKey, _CreativeUuids[0]);

                    if (tPlan != null)
                    {
                        LoadWarn(tPlan);
                        // The previous _Plan is passed as the baseline, so only fields that differ
                        // are rewritten in the controls. After a multi-selection _Plan is null, so
                        // every field is written.
                        UpdatePlan(_Plan, tPlan);
                        this._Plan = tPlan;
                    }

                    // Clearing the multi-selection identity means that switching back to several
                    // creatives later always redraws the placeholders.
                    this._SelectedUuid = "";
                    this._DefPlan = null;
                    this._CanEdit = true;

                }

                #endregion

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 获取文本

        /// <summary>
        /// 获取多选时的标识文本
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string GetMulText(List<long> aSelectedUuid)
        {
            var result = "";
            #region try ...

            try
            {
                // Builds the identity from the count and at most three ids. For [10,20,30,40,50]:
                // count 5, x = 2, giving "5" + _Default + "10,30,50". For [10,20] the result is
                // "2" + _Default + "10,20".
                var count = aSelectedUuid.Count;

                switch (count)
                {
                    case 1:
                        result = count + _Default + aSelectedUuid[0].ToString();
                        break;
                    case 2:
                        result = count + _Default + aSelectedUuid[0].ToString() + "," + aSelectedUuid[1].ToString();
                        break;
                    default:
                        {
                            // For three or more ids, x = count / 2 picks the middle id; with an
                            // even count it takes the upper of the two middle ids, e.g. index 2 of
                            // 4.
                            int x = count / 2;
                            result = count + _Default + aSelectedUuid[0].ToString() + "," + aSelectedUuid[x].ToString() + "," + aSelectedUuid[count - 1].ToString();
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return (result);

            #endregion
        }

        #endregion

        #region 是否可以编辑 + EditCheck()

        /// <summary>
        /// 是否可以编辑
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            #region try ...

            try
            {

                // All five conditions must hold: setup finished, no load pending, at least one
                // creative id, and a current key.
                if (_CanEdit && _CanUseOper && _CreativeUuids != null && _CreativeUuids.Count > 0 && _DBKey != null) return true;
                else return false;

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return (false);

            #endregion
        }

        #endregion

        #region 清除 + ToClear()

        /// <summary>
        /// 清除
        /// </summary>
        public void ToClear()
        {
            this._DBKey = null;
            // The list is emptied in place. When it is the list GetSelectedUuid returned, that
            // caller's list is emptied as well.
            _CreativeUuids.Clear();
            this._Plan = null;
            this._SelectedUuid = "";
            this._DefPlan = null;
            LoadWarn(null);
            ClearControlData();

        }

        #endregion

        #region 设置控件是否允许操作 + EnableControl(bool value)

        /// <summary>
        /// 设置控件是否允许操作
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            #region try ...

            try
            {

                // Enables or disables the whole panel at once through InvokeHelper at Normal
                // priority, so every child control follows the same state.
                InvokeHelper.Invoke(_Control, () => { this._Control.IsEnabled = value; }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 加载警告信息 + LoadWarn(MPlan msg)

        /// <summary>
        /// 加载警告信息
        /// </summary>
        /// <param name="msg"></param>
        private void LoadWarn(MPlan msg)
        {
            #region try ...

            try
            {
                if (msg == null)
                {
                    // A null plan clears the error list shown in Record_Error.
                    InvokeHelper.Invoke(_Control, () => { this._Control.Record_Error.ErrorSource = new List<string>(); }, DispatcherPriority.Normal);
                }
                else
                {
                    var errors = new List<string>();

                    // A conflict code, a repeat code and every LocalStatus entry each add one
                    // message, and a zero status code adds none. The messages appear in that
                    // order.
                    if (msg.ConflictsStatus != 0)
                        errors.Add(ErrorManager.GetValidationResult(msg.ConflictsStatus).Message);
                    if (msg.RepeatStatus != 0)
                        errors.Add(ErrorManager.GetValidationResult(msg.RepeatStatus).Message);
                    //加载创意的错误信息
                    var tCode = MyJson.Deserialize<List<LocalStatusModel>>(msg.LocalStatus);
                    // LocalStatus holds a JSON list of status models; a null or empty result adds
                    // no messages.
                    if (tCode != null && tCode.Count > 0)
                    {
                        foreach (var t in tCode)
                        {
                            errors.Add(ErrorManager.GetValidationResult(t.ErrorCode).Message);
                        }
                    }

                    InvokeHelper.Invoke(_Control, () => { this._Control.Record_Error.ErrorSource = errors; }, DispatcherPriority.Normal);

                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 清除控件数据 + ClearControlData()

        /// <summary>
        /// 清除控件数据
        /// </summary>
        public void ClearControlData()
        {
            #region try ...

            try
            {
                InvokeHelper.Invoke(_Control, () =>
        {
            // Empties the values and the DefaultText of the three text boxes and restores the
            // normal button captions. This differs from SetControlMulti, which puts the _Default
            // placeholder in all of them.
            this._Control.TextBox_Name.Text = "";
            this._Control.TextBox_Budget.Text = "";
            this._Control.TextBox_PriceRatio.Text = "";

            this._Control.TextBox_Name.DefaultText = "";
            this._Control.TextBox_Budget.DefaultText = "";
            this._Control.TextBox_PriceRatio.DefaultText = "";

            this._Control.CheckBox_IsNotLimit.IsChecked = false;

            this._Control.Button_Schedule.Content = LanguageHelper.Advanced_Schedule;
            this._Control.Button_Regions.Content = LanguageHelper.Advanced_Regions;
            this._Control.Button_NegativeWord.Content = LanguageHelper.Advanced_NegativeWord;


            this._Control.DatePicker_StartDate.SelectedDate = null;
            this._Control.DatePicker_EndDate.SelectedDate = null;

            this._Control.ComboBox_SearchIntention.SelectedItem = null;
            this._Control.ComboBox_Precise.SelectedItem = null;
            this._Control.ComboBox_PlanDeviceType.SelectedItem = null;
            // The device type combo box is re-enabled here because UpdatePlan may have disabled it
            // for a plan without the DeviceTag tag.
            this._Control.ComboBox_PlanDeviceType.IsEnabled = true;
            this._Control.ComboBox_Pause.SelectedItem = null;

            this._Control.Label_Status.Content = "";

        }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 设置控件为多选

        /// <summary>
        /// 设置控件为多选
        /// </summary>
        public void SetControlMulti()
        {
            #region try ...

            try
            {
                InvokeHelper.Invoke(_Control, () =>
        {
            this._Control.TextBox_Name.Text = "";
            this._Control.TextBox_Budget.Text = "";
            // Re-enabled because a previous single plan with budget 0 leaves the budget box
            // disabled.
            this._Control.TextBox_Budget.IsEnabled = true;
            this._Control.TextBox_PriceRatio.Text = "";

            this._Control.CheckBox_IsNotLimit.IsChecked = false;

            // The placeholder goes into DefaultText, the buttons and the status label, so every
            // field shows that several plans are being edited.
            this._Control.TextBox_Name.DefaultText = this._Default;
            this._Control.TextBox_Budget.DefaultText = this._Default;
            this._Control.TextBox_PriceRatio.DefaultText = this._Default;

            this._Control.Button_Schedule.Content = this._Default;
            this._Control.Button_Regions.Content = this._Default;
            this._Control.Button_NegativeWord.Content = this._Default;


            this._Control.DatePicker_StartDate.SelectedDate = null;
            this._Control.DatePicker_EndDate.SelectedDate = null;

            this._Control.ComboBox_SearchIntention.SelectedItem = null;
            this._Control.ComboBox_Precise.SelectedItem = null;
            this._Control.ComboBox_PlanDeviceType.SelectedItem = null;
            this._Control.ComboBox_PlanDeviceType.IsEnabled = true;
            this._Control.ComboBox_Pause.SelectedItem = null;

            this._Control.Label_Status.Content = this._Default;


        }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 更新数据 + UpdatePlan(MPlan aSource, MPlan aTarget)

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aTarget"></param>
        private void UpdatePlan(MPlan aSource, MPlan aTarget)
        {
            #region try ...

            try
            {
                // Writes aTarget into the controls. A field is skipped when aSource has the same
                // value, unless aSource is null, in which case every field is written. Schedule,
                // regions and negative-word captions are always recomputed.
                InvokeHelper.Invoke(_Control, () =>
                {
                    //默认值
                    this._Control.TextBox_Name.DefaultText = "";
                    this._Control.TextBox_Budget.DefaultText = "";
                    this._Control.TextBox_PriceRatio.DefaultText = "";
                    //名称
                    if (aSource == null || aSource.Name != aTarget.Name) this._Control.TextBox_Name.Text = aTarget.Name;
                    //预算
                    if (aSource == null || aSource.Budget != aTarget.Budget)
                    {
                        //如果是0
                        if (aTarget.Budget == 0)
                        {
                            // Budget 0 is shown as "not limited": the box is locked and the check
                            // box is ticked. Any other value is shown with two decimals and the
                            // box stays editable.
                            this._Control.TextBox_Budget.IsEnabled = false;
                            this._Control.CheckBox_IsNotLimit.IsChecked = true;
                            this._Control.TextBox_Budget.Text = LanguageHelper.Advanced_NotLimit;
                        }
                        else
                        {
                            this._Control.TextBox_Budget.IsEnabled = true;
                            this._Control.CheckBox_IsNotLimit.IsChecked = false;
                            this._Control.TextBox_Budget.Text = aTarget.Budget.ToString("N2");
                        }

                    }

                    //出价比例
                    if (aSource == null || aSource.PriceRatio != aTarget.PriceRatio) this._Control.TextBox_PriceRatio.Text = aTarget.PriceRatio.ToString("N0");
                    #region 投放计划

                    {
                        // An empty schedule shows the undefined caption. Otherwise the string's
                        // hash is compared with four preset hash values, and anything that matches
                        // none of them is labelled custom.
                        if (string.IsNullOrEmpty(aTarget.Schedule))
                            this._Control.Button_Schedule.Content = LanguageHelper.ScheduleUndefined;
                        else
                        {
                            //计算当前Hash值
                            var hash = aTarget.Schedule.GetHashCode();
                            if (hash == DafaultValueConfig.ScheduleAllHashCode)
                                this._Control.Button_Schedule.Content = LanguageHelper.ScheduleAll;
                            else if (hash == DafaultValueConfig.ScheduleWorkDayHashCode)
                                this._Control.Button_Schedule.Content = LanguageHelper.ScheduleWorkDay;
                            else if (hash == DafaultValueConfig.ScheduleWeekendHashCode)
                                this._Control.Button_Schedule.Content = LanguageHelper.ScheduleWeekend;
                            else if (hash == DafaultValueConfig.ScheduleNoneHashCode)
                                this._Control.Button_Schedule.Content = LanguageHelper.ScheduleNone;
                            else
                                this._Control.Button_Schedule.Content = LanguageHelper.ScheduleCustom;


                        }
                    }

                    #endregion
                    #region 区域

                    {
                        // The stored value "-1" is shown as all regions and an empty value as
                        // undefined; any other value counts as user-defined.
                        if (aTarget.Regions == "-1")
                            this._Control.Button_Regions.Content = LanguageHelper.AllRegions;
                        else if (string.IsNullOrEmpty(aTarget.Regions))
                            this._Control.Button_Regions.Content = LanguageHelper.UndefinedRegions;
                        else
                            this._Control.Button_Regions.Content = LanguageHelper.UserDefinedRegions;
                    }

                    #endregion
                    #region 否词

                    {
                        // Both negative lists are deserialized only to count them. The caption is
                        // filled with the counts, e.g. 3 broad and 0 exact fills the format with 3
                        // and 0.
                        var tNegative = MyJson.Deserialize<List<string>>(aTarget.Negative);
                        var tExactNegative = MyJson.Deserialize<List<string>>(aTarget.ExactNegative);
                        if ((tNegative == null || tNegative.Count == 0) && (tExactNegative == null || tExactNegative.Count == 0))
                        {
                            this._Control.Button_NegativeWord.Content = LanguageHelper.UndefinedNegativeWord;
                        }
                        else
                        {
                            var tNegativeLen = tNegative == null ? 0 : tNegative.Count;
                            var tExactNegativeLen = tExactNegative == null ? 0 : tExactNegative.Count;
                            var tValue = string.Format(LanguageHelper.UserDefinedNegativeWord, tNegativeLen, tExactNegativeLen);
                            this._Control.Button_NegativeWord.Content = tValue;
                        }
                    }

                    #endregion
                    #region 开始日期
                    // Only the date part is copied, so the pickers never carry a time-of-day from
                    // the stored plan.
                    if (aSource == null || aSource.StartDate.Date != aTarget.StartDate.Date)
                        this._Control.DatePicker_StartDate.SelectedDate = aTarget.StartDate.Date;
                    #endregion
                    #region 结束日期
                    if (aSource == null || aSource.EndDate.Date != aTarget.EndDate.Date)
                        this._Control.DatePicker_EndDate.SelectedDate = aTarget.EndDate.Date;
                    #endregion
                    #region 精确匹配
                    if (aSource == null || aSource.Precise != aTarget.Precise)
                    {
                        // Selects the combo item whose Value equals the enum as an int. If no item
                        // matches, the previous selection stays.
                        foreach (CommonControlItem item in this._Control.ComboBox_Precise.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.Precise)
                            {
                                this._Control.ComboBox_Precise.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    #endregion
                    #region 设备类型
                    // Device type can be changed only for plans tagged DeviceTag; the value is
                    // still shown for other plans.
                    if (aTarget.Tag == ETagType.DeviceTag)
                        this._Control.ComboBox_PlanDeviceType.IsEnabled = true;
                    else
                        this._Control.ComboBox_PlanDeviceType.IsEnabled = false;
                    if (aSource == null || aSource.DeviceType != aTarget.DeviceType)
                    {
                        foreach (CommonControlItem item in this._Control.ComboBox_PlanDeviceType.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.DeviceType)
                            {
                                this._Control.ComboBox_PlanDeviceType.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    #endregion
                    #region 投放状态
                    if (aSource == null || aSource.Pause != aTarget.Pause)
                    {
                        foreach (CommonControlItem item in this._Control.ComboBox_Pause.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.Pause)
                            {
                                this._Control.ComboBox_Pause.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    #endregion
                    #region 搜索意图
                    if (aSource == null || aSource.SearchIntention != aTarget.SearchIntention)
                    {
                        foreach (CommonControlItem item in this._Control.ComboBox_SearchIntention.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.SearchIntention)
                            {
                                this._Control.ComboBox_SearchIntention.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    #endregion
                    #region 计划状态

                    // The status label shows the text GetAttachBinderData returns for the plan's
                    // OnlineStatus.
                    if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                        this._Control.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();

                    #endregion

                }, DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

        #region 聚焦自己 + FocusSelf(FrameworkElement a)

        /// <summary>
        /// 聚焦自己
        /// </summary>
        /// <param name="a"></param>
        private void FocusSelf(FrameworkElement a)
        {
            #region try ...

            try
            {
                if (_Control != null)
                {
                    InvokeHelper.Invoke(_Control, () =>
        {
            // Starts from the parent of the element, so focus goes to the nearest focusable
            // ancestor and never to the element itself.
            var parent = a.Parent as FrameworkElement;

            // Stops at the first focusable ancestor or at null, so the search ends at the top of
            // the tree.
            while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
            {
                parent = parent.Parent as FrameworkElement;
            }

            // The focus is set inside the element's own focus scope. When no focusable ancestor
            // exists, null is passed as the focused element.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(a), parent as IInputElement);

        }, DispatcherPriority.Normal);

                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            #endregion
        }

        #endregion

    }
}
