/*
 * Drives the plan report grid in the center panel. It wires a DataGridHelper to the CenterPlan
 * control and gives it delegates that load rows and index lists through BPlan with the shared
 * static filter, copy rows, track selection and react to column-header sorting. Display requests
 * from ToDisplayCenter, ToClearDisplayCenter and LoadDataByFilter are queued on a LIFO task timer.
 * Its callback, DataToLoading, either rebuilds the row index or only refreshes bound rows,
 * depending on how the requested key and sort compare with the current ones. Sorting is staged in
 * mTempSorts and committed to mCurrentSorts only inside DataToLoading, while the select-all box
 * and the grid's selection count are kept in step through SetSelectAllValue and the
 * mIsSetSelectAll guard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.PlanReport;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.Config;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model;
using Report.MainReport.Model.Export;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// Each instance serves one CenterPlan control, and the constructor does all wiring, so the
    /// control's grid, scroll bar, select-all box and search bindings must already exist when it is
    /// created.
    /// </summary>
    public class CenterPlanHelper
    {
        /// <summary>
        /// 网格显示对象
        /// </summary>
        private DataGridHelper mGridHelper;

        /// <summary>
        /// 公共控件对象
        /// </summary>
        private CenterPlan mUserControl;

        /// <summary>
        /// 当前显示的Key
        /// </summary>
        private DBKey mCurrentKey = null;

        /// <summary>
        /// 当前显示的过滤条件
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        /// 排序条件
        /// </summary>
        private List<SqlSort> mTempSorts = DataGridConfig.Plan.DefaultSort;

        /// <summary>
        /// 排序条件
        /// </summary>
        private List<SqlSort> mCurrentSorts = DataGridConfig.Plan.DefaultSort;

        /// <summary>
        /// 查询时的条件
        /// </summary>
        private List<SqlWhere> mSqlWheres = null;

        /// <summary>
        /// 清除显示的命令
        /// </summary>
        private bool mClearDisplayCommand = false;

        /// <summary>
        /// 数据后台加载任务
        /// </summary>
        private LIFOTaskTimer mLifoTask = null;

        /// <summary>
        /// 按键触发的命令
        /// </summary>
        private RoutedCommand _HotKeySearchCommand = new RoutedCommand();

        /// <summary>
        /// 是否正在设置全选
        /// </summary>
        private bool mIsSetSelectAll = false;

        /// <summary>
        /// The control is stored before InitControl runs because every delegate and event handler
        /// set up there reads mUserControl.
        /// </summary>
        public CenterPlanHelper(CenterPlan aControl)
        {
            mUserControl = aControl;

            InitControl();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            #region 初始化事件

            // Any exception during setup is only logged; the wiring after the failing step is then
            // skipped.
            try
            {
                // Grid and task-timer creation goes through InvokeHelper.InvokeOnCheck at Normal
                // priority, and everything after this block reads mGridHelper, so it relies on the
                // block having completed first.
                InvokeHelper.InvokeOnCheck(mUserControl, () =>
                {
                    //初始化表格
                    mUserControl.CenterAccountGrid.FrozenColumnCount = 4;

                    //初始化后台加载数据
                    mLifoTask = new LIFOTaskTimer(DataToLoading);
                    // mLifoTask is created before the grid helper; its callback DataToLoading is
                    // what later calls the helper's loading and update methods.
                    mGridHelper = new DataGridHelper(mUserControl, mUserControl.CenterAccountGrid, mUserControl.MyScrollBar);
                }, DispatcherPriority.Normal);

                //全选按钮点击
                mUserControl.SelectAllCheck.Checked += SelectAllCheck_Checked;
                // Both handlers return at once while mIsSetSelectAll is set, so changing IsChecked
                // from code in SetSelectAllValue does not loop back into selecting or clearing
                // rows.
                mUserControl.SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;

                #region 设置表格代理事件

                //赋值列表复制附加行方法
                mGridHelper.GridCopyItem = (source, target) =>
                {
                    // Called by the grid helper when it copies a row object; both arguments are
                    // cast with as, so a non-VPlan argument gives null and the resulting exception
                    // is logged.
                    try
                    {
                        //复制当前对象
                        VPlan sourceObject = source as VPlan;
                        VPlan targetObject = target as VPlan;
                        sourceObject.CopyDate(targetObject);
                    }
                    catch (Exception ex)
                    {
                        MyLog.Log.Print.Error(ex);
                    }
                };

                #region 数据加载委托

                //赋值列表加载数据方法
                mGridHelper.GridLoadData = (aKey, aUUIDs, aColumns) =>
                {
                    // Row data for a batch of ids is fetched with the static mRecordReportFilter,
                    // so LoadDataByFilter assigns the filter before it queues a load.
                    return BPlan.GridLoadData(aKey, aUUIDs, mRecordReportFilter, aColumns);
                };

                //赋值列表加载数据索引方法
                mGridHelper.GridSelectIndexCommand = (aKey, aWheres, aSorts, aColumn) =>
                {
                    // The index query takes the key, the where list, the sort list and the column
                    // from the helper, plus the filter from the static field.
                    return BPlan.GridSelectIndexCommand(aKey, mRecordReportFilter, aWheres, aSorts, aColumn);
                };

                #endregion

                //赋值选中个数改变事件
                mGridHelper.GridSelectCountChanged = (selectedCount, totalCount) =>
                {
                    try
                    {
                        // Maps the counts to the tri-state box: 0 of 50 or 0 of 0 gives unchecked,
                        // 50 of 50 gives checked, and 20 of 50 gives null, the indeterminate
                        // state.
                        if (totalCount == 0 || selectedCount == 0)
                        {
                            SetSelectAllValue(false);
                        }
                        else if (selectedCount == totalCount)
                        {
                            SetSelectAllValue(true);
                        }
                        else
                        {
                            SetSelectAllValue();
                        }
                    }
                    catch (Exception ex)
                    {
                        MyLog.Log.Print.Error(ex);
                    }
                };

                //赋值设置选中值
                mGridHelper.GridSetSelectValue = (aDataIndex, aSelect) =>
                {
                    try
                    {
                        // A non-VPlan argument gives null here, and the exception from setting
                        // ProSelected is logged.
                        VPlan column = aDataIndex as VPlan;
                        column.ProSelected = aSelect;
                    }
                    catch (Exception ex)
                    {
                        MyLog.Log.Print.Error(ex);
                    }
                };

                //点击排序字段的操作
                mGridHelper.GridSortBindingDataIndex =
                    (aBindingName, aSortDirec) =>
                    {
                        // Header clicks only stage the new order in mTempSorts. DataToLoading
                        // later compares it with mCurrentSorts and rebuilds the index when they
                        // differ.
                        try
                        {
                            //清空排序
                            if (string.IsNullOrEmpty(aBindingName) ||
                                aSortDirec == null)
                            {
                                //还原为最开始的默认排序
                                mTempSorts = DataGridConfig.Plan.DefaultSort;
                            }
                            else
                            {
                                //点击的对象
                                mTempSorts = new List<SqlSort>();

                                // aSortDirec arrives boxed; it is cast to ListSortDirection, and
                                // anything other than Descending maps to Ascending.
                                ESqlOrder order = ESqlOrder.Ascending;
                                order = (ListSortDirection)aSortDirec ==
                                        ListSortDirection.Descending
                                            ? ESqlOrder.Descending
                                            : ESqlOrder.Ascending;

                                #region 如果是按上线时间(创建时间)排序，结束时间作为第二排序

                                if (aBindingName ==
                                    nameof(MPlan.RDate))
                                {
                                    SqlSort mSqlSort = new SqlSort();
                                    mSqlSort.ColumnName =
                                        nameof(MPlan.RDate);
                                    mSqlSort.Order = order;
                                    mSqlSort.TableName = MPlan.TableName;
                                    mTempSorts.Add(mSqlSort);

                                    SqlSort mSqlSort1 = new SqlSort();
                                    mSqlSort1.ColumnName =
                                        nameof(MPlan.RDate);
                                    mSqlSort1.Order = order;
                                    mSqlSort1.TableName = MPlan.TableName;
                                    mTempSorts.Add(mSqlSort1);
                                }

                                #endregion
                                else
                                {
                                    SqlSort mSqlSort = new SqlSort();
                                    mSqlSort.ColumnName = aBindingName;
                                    mSqlSort.Order = order;
                                    // Columns listed in DataGridConfig.Plan.ReportColumns get an
                                    // empty TableName, and every other column is given
                                    // MPlan.TableName.
                                    if (DataGridConfig.Plan.ReportColumns.Contains(aBindingName))
                                    {
                                        mSqlSort.TableName = "";
                                    }
                                    else
                                    {
                                        mSqlSort.TableName = MPlan.TableName;
                                    }
                                    mTempSorts.Add(mSqlSort);
                                }
                            }

                            // Requeues a load with the current key; if nothing has been loaded
                            // yet, mCurrentKey is null and this queues a clear instead.
                            ToDisplayCenter(mCurrentKey);
                        }
                        catch (Exception ex)
                        {
                            MyLog.Log.Print.Error(ex);
                        }
                    };

                //赋值清除选中信息
                mGridHelper.GridClearMateInfo = CenterPlanHelper_CurrentSelectedClear;

                //赋值无数据显示
                mGridHelper.NodataShowImage = SetNoDataImage;

                //设置默认排序、显示列和索引列
                mGridHelper.DefaultSorts = mCurrentSorts;
                // ShowColumns receives an array copy of the configured list, not the list itself.
                mGridHelper.ShowColumns = DataGridConfig.Plan.GridShowColumns.ToArray();
                mGridHelper.IndexColumn = DataGridConfig.Plan.IndexColumn;

                //初始化表格控件
                mGridHelper.InitControl();

                #endregion

                #region 热键录入注册处理

                // The search hotkey is looked up by name; when none is configured, the command and
                // key bindings are left untouched.
                HotkeyModel tWordFileCKey =
                    HotkeyManager.GetHotkey(
                        "SelectPlanSearch");

                if (tWordFileCKey != null)
                {
                    //设置命令
                    mUserControl.SearchCommandBinding.Command = _HotKeySearchCommand;
                    //添加事件监听
                    mUserControl.SearchCommandBinding.Executed += QueryCommandBinding_Executed;
                    //绑定快捷键
                    mUserControl.SearchKeyBinding.Key = tWordFileCKey.Key;
                    mUserControl.SearchKeyBinding.Modifiers = tWordFileCKey.Modifier;
                    // The key binding shares the command object of the command binding, so
                    // pressing the key reaches QueryCommandBinding_Executed.
                    mUserControl.SearchKeyBinding.Command = mUserControl.SearchCommandBinding.Command;
                }


                #endregion
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }

            #endregion
        }

        #region 清除显示数据

        /// <summary>
        /// 清除显示数据
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (mUserControl != null)
                {
                    // A task with a null parameter is the clear request. DataToLoading routes it
                    // to ToClearDataLoading on the timer's callback instead of clearing here.
                    LIFOTaskState lifoTaskState = new LIFOTaskState(null);
                    mLifoTask.AddTask(lifoTaskState);
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        #endregion

        #region 更新对象信息（加载显示数据）

        /// <summary>
        /// 更新对象信息
        /// </summary>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (mUserControl != null)
                {
                    // A null key is queued the same way as ToClearDisplayCenter. A non-null key is
                    // wrapped in a one-element array, which DataToLoading unpacks at index 0.
                    if (akey == null)
                    {
                        LIFOTaskState lifoTaskState = new LIFOTaskState(null);
                        mLifoTask.AddTask(lifoTaskState);
                    }
                    else
                    {
                        LIFOTaskState lifoTaskState = new LIFOTaskState(new object[] { akey });
                        mLifoTask.AddTask(lifoTaskState);
                    }
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 不线程的清除
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                // This is the synchronous variant. It clears directly, without the task timer,
                // then blocks the calling thread and polls every 10 ms until the grid helper
                // reports BindingComplate.
                ToClearDataLoading();
                while (!mGridHelper.BindingComplate)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 清除显示
        /// </summary>
        private void ToClearDataLoading()
        {
            try
            {
                //取消当前加载任务
                lock (this)
                {
                    // The key is nulled under the same lock DataToLoading uses when it writes
                    // mCurrentKey, and the next keyed load then creates a fresh DBKey.
                    mCurrentKey = null;
                }

                // The flag makes the next keyed DataToLoading reload the index even when key and
                // sort are unchanged; DataToLoading resets it when it consumes it.
                mClearDisplayCommand = true;
                mGridHelper.ToBindingDataClear();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 加载任务
        /// </summary>
        /// <param name="aTaskState"></param>
        private void DataToLoading(LIFOTaskState aTaskState)
        {
            try
            {
                // A task carrying a key array takes the load path; a task whose parameter is null
                // takes the clear path below. A cancelled task does nothing on either path.
                if (aTaskState != null && (object[])aTaskState.TaskParam != null)
                {
                    //如果任务取消，则返回
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }

                    //当前加载的key
                    DBKey tKey = ((object[])aTaskState.TaskParam)[0] as DBKey;

                    // tClearData chooses between a full index reload with ToLoadBindingDataIndex
                    // and a refresh of the rows already bound with ToBindingDataUpdate. It becomes
                    // true on a pending clear, a changed key or a changed sort.
                    bool tClearData = false;

                    //检测是否需要清除界面显示的数据
                    if (mClearDisplayCommand)
                    {
                        mClearDisplayCommand = false;
                        tClearData = true;
                    }

                    if (!tClearData)
                    {
                        // The key comparison runs before mCurrentKey is overwritten below, so it
                        // sees the key that was displayed before this task.
                        if (!DataGridCompare.CompareDBKey(tKey, mCurrentKey))
                        {
                            tClearData = true;
                        }
                    }

                    //取出当前加载的数据Key
                    lock (this)
                    {
                        // mCurrentKey is updated in place and is created only after a clear has
                        // nulled it. DBType and Key are copied from tKey, so the caller's DBKey
                        // object itself is not kept.
                        if (mCurrentKey == null)
                        {
                            mCurrentKey = new DBKey();
                        }
                        if (tKey != null)
                        {
                            mCurrentKey.DBType = tKey.GetDBType();
                            mCurrentKey.Key = tKey.Key;
                        }
                    }

                    //检测排序变化
                    if (!tClearData)
                    {
                        // The sort is compared only when neither a pending clear nor a key change
                        // has already forced a reload.
                        if (!DataGridCompare.CompareSqlSort(mCurrentSorts, mTempSorts))
                        {
                            tClearData = true;
                        }
                    }
                    //把临时值赋值给当前排序
                    mCurrentSorts = mTempSorts;

                    // mCurrentSorts takes mTempSorts on every keyed task just above, so a staged
                    // sort is committed even when a key change was what triggered the reload.
                    if (tClearData)
                    {
                        //加载数据
                        mGridHelper.ToLoadBindingDataIndex(mCurrentKey, mSqlWheres
                            , mCurrentSorts, mRecordReportFilter);
                    }
                    else
                    {
                        // With key and sort unchanged, only the bound rows are refreshed and the
                        // existing index is kept.
                        mGridHelper.ToBindingDataUpdate(mCurrentKey);
                    }
                }
                else
                {
                    //任务取消，则返回
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }
                    //清除数据
                    ToClearDataLoading();
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 增加删除
        /// </summary>
        public void ToBindingDataAddDelete(DBKey aKey,
            List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        #endregion

        #region 网格操作

        /// <summary>
        /// 设置无数据显示界面
        /// </summary>
        /// <param name="hasData"></param>
        private void SetNoDataImage(bool hasData)
        {
            // Both branches set the visibility through InvokeHelper.InvokeOnCheck. The image is
            // hidden when rows exist and shown when there are none.
            if (hasData)
            {
                InvokeHelper.InvokeOnCheck(mUserControl, () => mUserControl.NoDataImage.Visibility = Visibility.Collapsed, DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(mUserControl, () => mUserControl.NoDataImage.Visibility = Visibility.Visible, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 设置表体全选
        /// </summary>
        void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SetSelectAll();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 取消表体全选
        /// </summary>
        void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SetUnSelectAll();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 快捷键搜索
        /// </summary>
        void QueryCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The hotkey runs the same select-all routine as checking the box.
                SetSelectAll();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 获取已选项
        /// </summary>
        /// <returns></returns>
        private List<long> GetSelectedUUIDs()
        {
            // Returns the helper's selected row ids; Export uses them as the rows to write.
            return mGridHelper.ToGetSelected();
        }

        /// <summary>
        /// 设置全选的值
        /// </summary>
        /// <param name="value"></param>
        private void SetSelectAllValue(bool? value = default(bool?))
        {
            if (mUserControl != null)
            {
                // The flag is raised only around the IsChecked assignment, so the Checked and
                // Unchecked handlers that this assignment fires return at once.
                InvokeHelper.Invoke(mUserControl, () =>
                {
                    mIsSetSelectAll = true;
                    mUserControl.SelectAllCheck.IsChecked = value;
                    mIsSetSelectAll = false;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 设置表体全选
        /// </summary>
        private void SetSelectAll()
        {
            try
            {
                // Ignored while SetSelectAllValue is changing the box, so only user clicks and the
                // hotkey select rows here.
                if (mIsSetSelectAll)
                {
                    return;
                }
                //记录控制器是否停止
                bool preStop = mGridHelper.BindingComplate;
                //先清除全选状态
                mGridHelper.ToClearSelect();
                //循环设置所有可选列
                List<long> availabSelect = mGridHelper.ToGetIndexAll();
                // The selection is rebuilt from scratch: it is cleared, then each id in the full
                // index is selected. A null or empty index leaves nothing selected.
                if (availabSelect != null && availabSelect.Count > 0)
                {
                    foreach (long index in availabSelect)
                    {
                        mGridHelper.ToSetSelect(index);
                    }
                }

                // Refreshes the bound rows with the current key so the new check marks are shown.
                mGridHelper.ToBindingDataUpdate(mCurrentKey);

                // preStop was read before selecting. If binding had already finished, the box is
                // set to checked; otherwise it is set to null, the indeterminate state.
                if (preStop)
                {
                    SetSelectAllValue(true);
                }
                else
                {
                    SetSelectAllValue();
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 取消表体全选
        /// </summary>
        private void SetUnSelectAll()
        {
            try
            {
                if (mIsSetSelectAll)
                {
                    return;
                }
                // Nothing happens when no row is selected, so unchecking with an empty selection
                // triggers no refresh.
                if (mGridHelper.ToGetSelectCount() != 0)
                {
                    mGridHelper.ToClearSelect();
                    mGridHelper.ToBindingDataUpdate(mCurrentKey);
                    SetSelectAllValue(false);
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 清除选中的账户对象
        /// </summary>
        private void CenterPlanHelper_CurrentSelectedClear()
        {
            try
            {
                // When the grid helper reports that its selection was cleared, only the checkbox
                // is reset; the rows are not touched here.
                SetSelectAllValue(false);
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        #endregion

        #region 对数据加载操作

        /// <summary>
        /// 按照过滤条件加载数据
        /// </summary>
        /// <param name="filter">过滤条件</param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            // The order of steps matters. The display is cleared synchronously first, then the
            // static filter and mSqlWheres are replaced, and the new key is queued last, so the
            // load delegates read the new filter.
            try
            {
                //清除当前显示
                ToClearCenter();
                //赋值过滤条件
                mRecordReportFilter = filter;
                //当前加载对象
                DBKey tNewKey = new DBKey();
                // The plan grid is keyed by account: the key is the filter's AccountId as text,
                // with EDBType.Account.
                tNewKey.Key = filter.AccountId.ToString();
                tNewKey.DBType = Report.Model.CommEnum.EDBType.Account;
                //创建查询条件列表
                mSqlWheres = new List<SqlWhere>();

                #region 时间类型

                //开始日期为今天
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    // When the start date is today, only a single RDate-equals-today condition
                    // joined with And is added, and the end date is not used at all.
                    SqlWhere tQueryBettweenAnd = BLLFactory.Plan.GetWhereEqual
                        (ESqlConnectionSign.And, nameof(MPlan.RDate)
                        , DateTime.Today);

                    //把查询条件加入条件列表
                    mSqlWheres.Add(tQueryBettweenAnd);
                }
                //截止日期为今天
                else
                {
                    // Otherwise, when the end date is today, today is matched by an equality
                    // condition and the range ends one day earlier. For example, a start three
                    // days ago and an end today give RDate equal to today plus RDate between the
                    // start and yesterday, both with the Or sign.
                    DateTime time = filter.EndDate;
                    // ER20140926047 系统导航栏“昨日”与日期选择条件下的“昨天”差1条数据，且账户和关键词的名称上情况差异
                    //影响：详细报告和汇总报告数据一致化的问题
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere tQueryEQ = BLLFactory.Plan.GetWhereEqual
                            (ESqlConnectionSign.Or, nameof(MPlan.RDate)
                            , DateTime.Today);
                        //把查询条件加入条件列表
                        mSqlWheres.Add(tQueryEQ);

                        time = time.AddDays(-1);
                    }
                    // When the end date is not today, the range runs from StartDate to EndDate
                    // unchanged.
                    SqlWhere tQueryBetween = BLLFactory.Plan.GetWhereBetweenAnd
                        (ESqlConnectionSign.Or, nameof(MPlan.RDate)
                        , filter.StartDate, time);
                    //把查询条件加入条件列表
                    mSqlWheres.Add(tQueryBetween);

                }

                #endregion

                #region 推广渠道(设备类型)

                //如果选择了推广渠道
                if (filter.DeviceType != DeviceType.All)
                {
                    // A device-type condition joined with And is added only for a specific
                    // channel; DeviceType.All adds none.
                    SqlWhere tQueryAccoutEQ = BLLFactory.Plan.GetWhereEqual
                        (ESqlConnectionSign.And, nameof(MPlan.RType)
                        , filter.DeviceType);
                    //把查询条件加入条件列表
                    mSqlWheres.Add(tQueryAccoutEQ);

                }

                #endregion

                //显示加载对象
                ToDisplayCenter(tNewKey);
            }
            catch (Exception)
            {
                MyLog.Log.Print.Error("中间部分根据过滤条件加载数据出错，请过滤条件：");
            }
        }

        #endregion

        #region 导出操作

        /// <summary>
        /// 导出报表
        /// </summary>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            // Export works from the selected ids only. With none selected, it shows a message over
            // the main window and returns false without exporting.
            List<long> availabSelect = GetSelectedUUIDs();

            if (availabSelect == null || availabSelect.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "表格中还没有数据，无法导出！如果您选中了一些数据，可能因为表格也没有加载。请先单击“查询”按钮。");
                return false;
            }

            #region 图表头
            //根据配置，创建导出数据
            List<string> tColumByConfig = new List<string>();
            // Header titles follow the order of ExportColumnConfig.PlanRpt, with each key mapped
            // to its Title in ExportColumnSource.PlanColumn.
            tColumByConfig.AddRange(ExportColumnConfig.PlanRpt);
            //当前列序列
            List<string> tExportColumns = new List<string>();

            foreach (string item in tColumByConfig)
            {
                tExportColumns.Add(ExportColumnSource.PlanColumn[item].Title.ToString());
            }

            #endregion

            // The export key is built from the fileFilter argument, not from the static
            // mRecordReportFilter, and the result of ReportCommand.ExportCommand is returned as
            // is.
            return ReportCommand.ExportCommand(new DBKey()
            {
                Key = fileFilter.AccountId.ToString(),
                DBType = EDBType.Account
            }, tExportColumns, availabSelect, fileFilter);

        }

        /// <summary>
        /// 创建导出数据行
        /// </summary>
        /// <param name="ORpt"></param>
        /// <returns></returns>
        public static List<string> GetContentData(VPlan ORpt)
        {
            // Eight cells are added in a fixed order: VDataRange, account name, plan name,
            // RImpression, RClick, VReportCtr, RCost and VReportCpc.
            List<string> tRow = new List<string>();
            try
            {
                // A null row gives an empty list. If a cell throws partway, the error is logged
                // and the cells added so far are returned.
                if (ORpt != null)
                {
                    tRow.Add(ORpt.VDataRange);
                    tRow.Add(ORpt.VAccountName.ToString());
                    tRow.Add(ORpt.PlanName.ToString());
                    tRow.Add(ORpt.RImpression.ToString());
                    tRow.Add(ORpt.RClick.ToString());
                    tRow.Add(ORpt.VReportCtr);
                    tRow.Add(ORpt.RCost.ToString());
                    tRow.Add(ORpt.VReportCpc);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("中间部分获取导出数据行出错，请检查键值：", ex);
            }
            return tRow;
        }

        #endregion
    }

}
