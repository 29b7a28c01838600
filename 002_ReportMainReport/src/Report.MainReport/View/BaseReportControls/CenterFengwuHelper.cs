/*
 * Drives the Fengwu report grid on a CenterFengwu control by handing its loading, sorting and
 * selection work to a DataGridHelper through callbacks. Public entry points such as
 * LoadDataByFilter, ToDisplayCenter and ToClearDisplayCenter do not touch the grid directly; they
 * queue a task on a LIFOTaskTimer whose worker, LoopCenterKeyWork, either reloads the row index or
 * only refreshes the visible rows. A static BaseReportFileFilter is shared by every instance and
 * is passed to each database query the helper triggers. The header select-all checkbox and the
 * grid's selection counts are kept in step through NoticeSelectAllCenterGrid and an
 * IsNoticeChecked guard, so checkbox changes made by code do not run the select or unselect logic
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading;

using Report.Model;
using Report.Model.SQL.Model;
using Report.Model.SQL.Enum;
using Report.Model.ReportDB;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.Log;

using Report.MainReport.Model;
using Report.MainReport.Model.Export;
using Report.MainReport.Config;

using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.FengwuReport;

using Report.ExControls.Windows;


using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Command;
using System.Data.Common;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 供找寓报表界面使用
    /// </summary>
    public class CenterFengwuHelper
    {
        /// <summary>
        /// 中心窗口帐户列表辅助对象
        /// </summary>
        private DataGridHelper mCenterAccountGridHelper;
        /// <summary>
        /// 供找寓报表主窗口
        /// </summary>
        private CenterFengwu mCenterFengwu;
        /// <summary>
        /// 当前中心窗口显示的供找寓报表对应的数据库键
        /// </summary>
        private DBKey mCurrentCenterKey;
        /// <summary>
        /// 数据报表筛选器
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        /// [UI线程]中心窗口条件排序
        /// </summary>
        private List<SqlSort> mCenterWhereSort;
        /// <summary>
        /// [UI线程]当前中心窗口使用的排序
        /// </summary>
        private List<SqlSort> mCenterLastSort;
        /// <summary>
        /// [UI线程]数据筛选条件
        /// </summary>
        private List<SqlWhere> mCenterFilterWheres;
        /// <summary>
        /// [UI线程]重新加载数据标识
        /// </summary>
        private bool mNoticeReload;
        /// <summary>
        /// [UI线程]中心窗口显示任务定时器
        /// </summary>
        private LIFOTaskTimer mCenterTimer;
        /// <summary>
        /// 打印命令
        /// </summary>
        private RoutedCommand PrintCommand;
        /// <summary>
        /// [UI线程]程序通知全选操作标识
        /// </summary>
        private bool IsNoticeChecked;

        //构造函数
        public CenterFengwuHelper(CenterFengwu aControl)
        {
            // Requested sort and applied sort start as the same default list, so the first task
            // reloads only because of the key or the reload flag, not because of the sort.
            mCenterWhereSort = DataGridConfig.Fengwu.DefaultSort;
            mCenterLastSort = DataGridConfig.Fengwu.DefaultSort;
            // The print command object is created here but only bound to a key gesture in Init
            // when a "Print" hotkey is configured.
            PrintCommand = new RoutedCommand();            
            this.mCenterFengwu = aControl;            
            // Init must run after mCenterFengwu is assigned, because every step in it reads
            // controls from that window.
            this.Init();
        }

        //初始化类        
        private void Init()
        {
            try
            {
                // UIInit creates mCenterTimer and mCenterAccountGridHelper, and all the helper
                // assignments below dereference that helper, so this call has to come first.
                InvokeHelper.InvokeOnCheck(this.mCenterFengwu, UIInit, System.Windows.Threading.DispatcherPriority.Normal);

                //绑定表头的全选/取消事件
                this.mCenterFengwu.SelectAllCheck.Checked += SelectAllCenterGridCheckedHandle;
                // Both checkbox events go through SelectAllCenterGridDo or
                // UnSelectAllCenterGridDo, which return early while IsNoticeChecked is set by a
                // programmatic change.
                this.mCenterFengwu.SelectAllCheck.Unchecked += SelectAllCenterGridUnCheckedHandle;

                //-----------------------以下属性全由Helper类进行处理--------------------------------------
                //复制内容
                this.mCenterAccountGridHelper.GridCopyItem = GridCopyItemHandle;
                //加载数据
                this.mCenterAccountGridHelper.GridLoadData = GridLoadDataHandle;
                //选取条数变更通知
                this.mCenterAccountGridHelper.GridSelectCountChanged = GridSelectIndexCountChangedHandle;
                //下标检索的数据库处理命令
                this.mCenterAccountGridHelper.GridSelectIndexCommand = GetSelectIndexCountCommandHandle;
                //设置选中状态
                this.mCenterAccountGridHelper.GridSetSelectValue = GridSetSelectValueHandle;
                //排序控件选中内容变更
                this.mCenterAccountGridHelper.GridSortBindingDataIndex = GridSortBindingDataIndexHandle;
                //帐户选择为空时
                this.mCenterAccountGridHelper.GridClearMateInfo = GridClearExtInfo;
                //通知显示图片
                this.mCenterAccountGridHelper.NodataShowImage = NodataShowImageHandle;
                // The helper receives mCenterLastSort as its starting sort, the same list
                // LoopCenterKeyWork later compares against.
                this.mCenterAccountGridHelper.DefaultSorts = mCenterLastSort;
                this.mCenterAccountGridHelper.ShowColumns = DataGridConfig.Fengwu.GridShowColumns.ToArray();
                this.mCenterAccountGridHelper.IndexColumn = DataGridConfig.Fengwu.IndexColumn;
                // InitControl is called only after every callback and column setting above is
                // assigned.
                this.mCenterAccountGridHelper.InitControl();
                //-----------------------以上属性全由Helper类进行处理--------------------------------------


                HotkeyModel tHotkeyModel = null;

                // When no "Print" hotkey is configured, the print command and key binding are left
                // unbound and no shortcut runs PrintDataExec.
                tHotkeyModel = HotkeyManager.GetHotkey("Print");

                if (tHotkeyModel != null)
                {
                    mCenterFengwu.PrintComand.Command = PrintCommand;
                    //add key and key exec
                    mCenterFengwu.PrintComand.Executed += new System.Windows.Input.ExecutedRoutedEventHandler(PrintDataExec);
                    // The configured key and modifier become the gesture of PrintKey, which points
                    // at the same command whose Executed event runs PrintDataExec.
                    mCenterFengwu.PrintKey.Key = tHotkeyModel.Key;
                    mCenterFengwu.PrintKey.Modifiers = tHotkeyModel.Modifier;
                    mCenterFengwu.PrintKey.Command = mCenterFengwu.PrintComand.Command;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }            
        }

        /// <summary>
        /// [UI线程]是否需要重新加载数据
        /// </summary>
        private bool NoticeReload
        {
            // Set by ClearAccountCenter and consumed once by LoopCenterKeyWork, which resets it to
            // false as soon as it forces a full reload.
            get { return mNoticeReload; }
            set { mNoticeReload = value; }
        }

        /// <summary>
        /// [UI线程]清理界面数据操作
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (mCenterFengwu != null)
                {
                    // A task with a null parameter makes LoopCenterKeyWork take its clearing
                    // branch instead of loading data.
                    LIFOTaskState tState = new LIFOTaskState(null);

                    mCenterTimer.AddTask(tState);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// [UI线程]界面选取内容显示
        /// </summary>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (mCenterFengwu != null)
                {
                    // A null key is queued exactly like ToClearDisplayCenter, so the grid is
                    // cleared rather than loaded.
                    if (akey == null)
                    {
                        LIFOTaskState tState = new LIFOTaskState(null);

                        mCenterTimer.AddTask(tState);
                    }
                    else
                    {
                        // The key is wrapped in an object array because LoopCenterKeyWork reads it
                        // back as element 0 of the task parameter.
                        LIFOTaskState tState = new LIFOTaskState(new object[] { akey });

                        mCenterTimer.AddTask(tState);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// [UI线程]清空数据
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                // Unlike the queued methods, this clears immediately on the calling thread.
                this.ClearAccountCenter();

                // Blocks the calling thread, polling every 10 ms, until the helper reports that
                // binding has finished, so callers such as LoadDataByFilter continue only after
                // the clear has settled.
                while (!mCenterAccountGridHelper.BindingComplate)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// []界面处理清除数据
        /// </summary>
        private void ClearAccountCenter()
        {
            try
            {
                // The key is reset under the same lock LoopCenterKeyWork takes when it writes the
                // key fields.
                lock (this)
                {
                    this.mCurrentCenterKey = null;
                }

                // Forces the next keyed task to call ToLoadBindingDataIndex even if the key and
                // sort match what was shown before.
                this.NoticeReload = true;

                // Clears the bound rows after the key is dropped and the reload flag is set.
                this.mCenterAccountGridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
         
        /// <summary>
        /// [UI线程]界面处理设置数据库键        
        /// </summary>
        private void LoopCenterKeyWork(LIFOTaskState b)
        {
            try
            {
                // Only a task carrying a parameter loads data; a task without one falls to the
                // else branch and clears the grid.
                if ((b != null) && (b.TaskParam != null))
                {
                    #region 设置了数据库键
                    //取消操作后，就不用更新界面
                    if (b.TaskCancel)
                    {
                        // A cancelled task leaves the grid and the current key untouched.
                        return;
                    }

                    // The key is taken from element 0 of the array built by ToDisplayCenter.
                    DBKey tDBKey = ((object[])b.TaskParam)[0] as DBKey;

                    bool tIsReload = false;

                    // A pending reload flag from ClearAccountCenter wins first and is consumed
                    // here so it affects only one task.
                    if (NoticeReload)
                    {
                        NoticeReload = false;
                        tIsReload = true;
                    }

                    // Compared before the key is copied into mCurrentCenterKey below; comparing
                    // afterwards would always match.
                    if (!tIsReload && !DataGridCompare.CompareDBKey(tDBKey, mCurrentCenterKey))
                    {
                        tIsReload = true;
                    }

                    // mCurrentCenterKey is updated in place rather than replaced, so a caller
                    // holding the same object, such as GridSortBindingDataIndexHandle, sees the
                    // new values.
                    lock (this)
                    {
                        if (mCurrentCenterKey == null)
                        {
                            mCurrentCenterKey = new DBKey();
                        }

                        // A null key inside the array leaves the stored key's type and value as
                        // they were, only creating an empty DBKey when none existed.
                        if (tDBKey != null)
                        {
                            mCurrentCenterKey.DBType = tDBKey.GetDBType();
                            mCurrentCenterKey.Key = tDBKey.Key;
                        }
                    }

                    // A sort change alone also forces a reload; for example, the same account key
                    // with a header click from ascending to descending reloads the index.
                    if (!tIsReload && !DataGridCompare.CompareSqlSort(mCenterLastSort, mCenterWhereSort))
                    {
                        tIsReload = true;
                    }

                    // From here the requested sort counts as applied, so a later task with the
                    // same key and sort only updates rows.
                    this.mCenterLastSort = mCenterWhereSort;

                    // A reload rebuilds the row index from the key, filter conditions, applied
                    // sort and the static report filter; otherwise the existing index is kept and
                    // only row contents are refreshed.
                    if (tIsReload)
                    {
                        mCenterAccountGridHelper.ToLoadBindingDataIndex(mCurrentCenterKey, mCenterFilterWheres, mCenterLastSort, mRecordReportFilter);
                    }
                    else
                    {
                        mCenterAccountGridHelper.ToBindingDataUpdate(mCurrentCenterKey);
                    }
                    #endregion               
                }
                else
                {
                    //取消操作后，就不用更新界面
                    if (b.TaskCancel)
                    {
                        // The task parameter is null here, so this branch reads TaskCancel from
                        // the task itself before clearing.
                        return;
                    }

                    // Clearing sets the reload flag, so the next keyed task always rebuilds the
                    // index.
                    this.ClearAccountCenter();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }            
        }

        /// <summary>
        /// [UI线程]数据变更统一操作
        /// </summary>
        /// <param name="aKey">数据库键</param>
        /// <param name="aAddDatas">新增内容</param>
        /// <param name="aDeleteUuids">删除记录标识</param>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// 如果为空显示图片
        /// </summary>
        /// <param name="b"></param>
        private void NodataShowImageHandle(bool b)
        {
            // True means the grid has data, so the image is hidden; false shows it, each on the
            // control's dispatcher.
            if (b)
            {
                InvokeHelper.InvokeOnCheck(mCenterFengwu, HideNoDataImage, System.Windows.Threading.DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(mCenterFengwu, ShowNodataImage, System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCenterGridCheckedHandle(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {   //全部选中
                SelectAllCenterGridDo();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCenterGridUnCheckedHandle(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {   //取消全选
                UnSelectAllCenterGridDo();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 打印快捷键执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDataExec(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                // The print hotkey runs the same select-all logic as checking the header checkbox.
                SelectAllCenterGridDo();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取选中的数据标识
        /// </summary>
        /// <returns>选中的数据标识</returns>
        private List<Int64> IsSelected()
        {
            return this.mCenterAccountGridHelper.ToGetSelected();
        }

        /// <summary>
        /// 通知选中的复选框改变
        /// </summary>
        /// <param name="value">复选框选中状态</param>
        private void NoticeSelectAllCenterGrid(bool? value)
        {
            if (this.mCenterFengwu != null)
            {
                InvokeHelper.Invoke(this.mCenterFengwu, () =>
                {
                    // The flag is raised around the IsChecked assignment so the Checked or
                    // Unchecked event it fires returns early instead of changing the selection
                    // again; a null value leaves the checkbox in its indeterminate state.
                    this.IsNoticeChecked = true;

                    this.mCenterFengwu.SelectAllCheck.IsChecked = value;

                    this.IsNoticeChecked = false;
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 全选的具体操作
        /// </summary>
        private void SelectAllCenterGridDo()
        {
            try
            {
                // Skips the work when the checkbox change came from NoticeSelectAllCenterGrid
                // rather than from the user.
                if (IsNoticeChecked)
                {
                    return;
                }

                // Read before selecting so the checkbox state reflects whether the index was fully
                // bound when the selection was made.
                bool tBindingComplate = mCenterAccountGridHelper.BindingComplate;

                // Selection is cleared, then every id the helper currently holds in its index is
                // selected one by one, and the visible rows are refreshed for the current key.
                this.mCenterAccountGridHelper.ToClearSelect();
                List<Int64> tUUIDs = this.mCenterAccountGridHelper.ToGetIndexAll();
                if (tUUIDs != null && tUUIDs.Count > 0)
                {
                    foreach (var tUUID in tUUIDs)
                    {
                        mCenterAccountGridHelper.ToSetSelect(tUUID);
                    }
                }
                mCenterAccountGridHelper.ToBindingDataUpdate(mCurrentCenterKey);

                // With binding complete, the checkbox shows checked; while binding is still
                // running, it shows indeterminate because the index may not hold every row yet.
                if (tBindingComplate)
                {
                    NoticeSelectAllCenterGrid(true);
                }
                else
                {
                    NoticeSelectAllCenterGrid(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消全选的具体操作
        /// </summary>
        private void UnSelectAllCenterGridDo()
        {
            try
            {
                if (IsNoticeChecked)
                {
                    return;
                }

                // Nothing is cleared, refreshed or notified when no row is selected.
                if (mCenterAccountGridHelper.ToGetSelectCount() != 0)
                {
                    this.mCenterAccountGridHelper.ToClearSelect();
                    mCenterAccountGridHelper.ToBindingDataUpdate(mCurrentCenterKey);
                    NoticeSelectAllCenterGrid(false);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 条件为空时的特殊处理
        /// </summary>
        private void GridClearExtInfo()
        {
            try
            {
                // When the helper reports an empty account selection, the header checkbox is
                // unchecked.
                this.NoticeSelectAllCenterGrid(false);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// [UI线程]表格内容复制为文本（Grid回调）
        /// </summary>
        /// <param name="aDataGridPosition"></param>
        private void GridCopyItemHandle(object aDataGridPosition, object aAddData)
        {
            try
            {
                VFengwuRpt tData = aDataGridPosition as VFengwuRpt;
                VFengwuRpt tAdd = aAddData as VFengwuRpt;

                // Copies values from the newly supplied row into the existing row object; both
                // arguments are expected to be VFengwuRpt instances.
                tData.CopyDate(tAdd);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 数据加载回调[非UI线程]
        /// </summary>
        /// <param name="arg1">数据库键</param>
        /// <param name="aUUIDs">数据标识</param>
        /// <param name="arg3">加载的列</param>
        /// <returns></returns>
        private List<object> GridLoadDataHandle(DBKey arg1, List<Int64> aUUIDs, SqlColumn[] arg3)
        {
            // Runs off the UI thread and loads the requested ids with the static report filter, so
            // a filter replaced by LoadDataByFilter applies to the next load.
            return BFengwuRpt.GridLoadData(arg1, aUUIDs, mRecordReportFilter, arg3);
        }

        /// <summary>
        /// 选取内容变化回调
        /// </summary>
        /// <param name="arg1">选中数量</param>
        /// <param name="arg2">总数量</param>
        private void GridSelectIndexCountChangedHandle(int arg1, int arg2)
        {
            try
            {
                // Maps counts to the checkbox: 0 of 10 or 0 of 0 gives unchecked, 10 of 10 gives
                // checked, 3 of 10 gives indeterminate.
                if (arg2 == 0 || arg1 == 0)
                {
                    NoticeSelectAllCenterGrid(false);
                }
                else if (arg1 == arg2)
                {
                    NoticeSelectAllCenterGrid(true);
                }
                else
                {
                    NoticeSelectAllCenterGrid(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 检索行数量SQL搜索命令
        /// </summary>
        /// <param name="arg1">数据库键</param>
        /// <param name="aWheres">搜索条件</param>
        /// <param name="aSorts">排序</param>
        /// <param name="arg4">最大项目数</param>
        /// <returns></returns>
        private DbCommand GetSelectIndexCountCommandHandle(DBKey arg1, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn arg4)
        {
            // The index query also takes the static report filter alongside the helper's
            // conditions, sorts and limit column.
            return BFengwuRpt.GridSelectIndexCommand(arg1, mRecordReportFilter, aWheres, aSorts, arg4);
        }

        /// <summary>
        /// 选中内容变化处理
        /// </summary>
        /// <param name="arg1">需要更新的内容</param>
        /// <param name="arg2">选中状态</param>
        private void GridSetSelectValueHandle(object arg1, bool arg2)
        {
            try
            {
                VFengwuRpt tRpt = arg1 as VFengwuRpt;
                // Writes the selection state onto the row object so the grid's row display follows
                // the helper's selection.
                tRpt.ProSelected = arg2;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 排序变化处理
        /// </summary>
        /// <param name="arg1">列索引</param>
        /// <param name="sortDirection">排序方式</param>
        private void GridSortBindingDataIndexHandle(string arg1, ListSortDirection? sortDirection)
        {
            try
            {
                // An empty column name or a null direction falls back to the configured default
                // sort.
                if (string.IsNullOrEmpty(arg1) || sortDirection == null)
                {
                    this.mCenterWhereSort = DataGridConfig.Fengwu.DefaultSort;
                }
                else
                {
                    ESqlOrder tSqlOrder;

                    this.mCenterWhereSort = new List<SqlSort>();

                    // Null was handled above, so the fallback here only keeps the switch on a
                    // non-nullable value; any other direction value is treated as ascending.
                    switch (sortDirection ?? ListSortDirection.Ascending)
                    {
                        case ListSortDirection.Ascending:
                            tSqlOrder = ESqlOrder.Ascending;
                            break;
                        case ListSortDirection.Descending:
                            tSqlOrder = ESqlOrder.Descending;
                            break;
                        default:
                            tSqlOrder = ESqlOrder.Ascending;
                            break;
                    }

                    // Sorting by RImpression adds cpcSort as a second key in the same direction,
                    // so rows with equal impressions still get a fixed order.
                    if (arg1 == "RImpression")
                    {
                        SqlSort tSqlSort1 = new SqlSort();
                        tSqlSort1.ColumnName = "RImpression";
                        tSqlSort1.Order = tSqlOrder;
                        tSqlSort1.TableName = MFengwuRpt.TableName;
                        this.mCenterWhereSort.Add(tSqlSort1);

                        SqlSort tSqlSort2 = new SqlSort();
                        tSqlSort2.ColumnName = "cpcSort";
                        tSqlSort2.Order = tSqlOrder;
                        tSqlSort2.TableName = MFengwuRpt.TableName;
                        this.mCenterWhereSort.Add(tSqlSort2);
                    }
                    else
                    {
                        SqlSort tSqlSort = new SqlSort();
                        tSqlSort.ColumnName = arg1;
                        tSqlSort.Order = tSqlOrder;

                        // Columns listed in ReportColumns get an empty table name, while all
                        // others are qualified with the report table name.
                        if (DataGridConfig.Fengwu.ReportColumns.Contains(arg1))
                        {
                            tSqlSort.TableName = "";
                        }
                        else
                        {
                            tSqlSort.TableName = MFengwuRpt.TableName;
                        }

                        this.mCenterWhereSort.Add(tSqlSort);
                    }
                }

                // Queues the current key again; LoopCenterKeyWork then sees the requested sort
                // differs from the applied one and reloads, and if no key is held, the task clears
                // the grid.
                ToDisplayCenter(this.mCurrentCenterKey);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 刷新汇总数据处理
        /// </summary>
        private void RefreshStatisticsCenter()
        {
            try
            {
                // Calls the helper's selection count and ignores the returned value.
                this.mCenterAccountGridHelper.ToGetSelectCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 通知滚动条滚动时更新数据
        /// </summary>
        private void UpdateScorllBarValue()
        {
        }

        /// <summary>
        /// 手动添加的过滤参数[UI Thread]
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                // Waits for the grid to finish clearing before the shared filter and conditions
                // are replaced.
                ToClearCenter();

                // Replaces the static filter read by the load and index callbacks of every
                // instance.
                mRecordReportFilter = filter;

                // The data key is the account id as text with an Account database type.
                DBKey tKey = new DBKey();
                tKey.Key = filter.AccountId.ToString();
                this.mCenterFilterWheres = new List<SqlWhere>();

                tKey.DBType = EDBType.Account;

                // Dates are compared as short date strings; when the start is today, only an RDate
                // equal to today is added and the end date is not used.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere tNow = BLLFactory.FengwuRpt.GetWhereEqual(ESqlConnectionSign.Or, "RDate", DateTime.Today);
                    mCenterFilterWheres.Add(tNow);
                }
                else
                {
                    DateTime tEndDate = filter.EndDate;

                    // When the range ends today, today is added as its own equality condition and
                    // the between range stops one day earlier; for example, three days ago through
                    // today becomes RDate equal to today plus three days ago through yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere tNow = BLLFactory.FengwuRpt.GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Today);
                        mCenterFilterWheres.Add(tNow);
                        tEndDate = tEndDate.AddDays(-1);
                    }

                    // The range condition uses the Or connection sign, while the today condition
                    // added just above uses And.
                    SqlWhere tWhere = BLLFactory.FengwuRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, "RDate", filter.StartDate, tEndDate);
                    mCenterFilterWheres.Add(tWhere);
                }

                // DeviceType.All adds no RType condition; any other value filters on RType equal
                // to that device type before ToDisplayCenter queues the load.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere tWhere = BLLFactory.FengwuRpt.GetWhereEqual(ESqlConnectionSign.And, "RType", filter.DeviceType);
                    mCenterFilterWheres.Add(tWhere);
                }

                //开始加载
                ToDisplayCenter(tKey);
            }
            catch (Exception)
            {

                // Failures are logged with a fixed message only, and no load is queued.
                MyLog.Log.Print.Error("加载数据失败");
            }
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            // 第一步：检查所选中的数据
            //判断是否有选中的数据进行导出
            List<long> tUUIDs = IsSelected();
            // Export needs at least one selected row; otherwise a dialog is shown over the main
            // window and false is returned without exporting.
            if (tUUIDs == null || tUUIDs.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "没有选中任何数据，请选中数据进行导出。");
                return false;
            }
            // 第二步：获取要导出的栏目信息
            List<string> ShowColumns = new List<string>();
            ShowColumns.AddRange(ExportColumnConfig.FengwuRpt);
            // For creative type reports the type column goes at index 4, the fifth position,
            // matching where GetContentData adds VFengwuType after date range, account, plan and
            // group.
            if (fileFilter.ReportMold == ReportMold.CreativeTypeReport) ShowColumns.Insert(4, "VFengwuType");
            //去掉API账户名.
            if (fileFilter.ReportMold == ReportMold.Api)
            {
                // API reports drop the account name column from the header list.
                ShowColumns.Remove("VAccountName");
            }

            // 第三步：【第一行】名称显示
            List<string> FirstLineName = new List<string>();
            foreach (var tColumns in ShowColumns)
            {
                // Each header title is looked up in the export column source by the same column
                // name, so header order follows ShowColumns.
                FirstLineName.Add(ExportColumnSource.FengwuColumn[tColumns].Title.ToString());
            }

            // The export uses the account from the given filter, the header titles and the
            // selected ids, and its result is returned unchanged.
            bool res = ReportCommand.ExportCommand(new DBKey() { Key = fileFilter.AccountId.ToString(), DBType = EDBType.Account }, FirstLineName, tUUIDs, fileFilter);

            return res;
        }

        /// <summary>
        /// 获取要导出的Data数据
        /// </summary>
        /// <param name="ORpt"></param>
        /// <returns></returns>
        public static List<string> GetContentData(ReportMold aReportMold, VFengwuRpt ORpt)
        {
            // A null row yields an empty list.
            List<string> tDatas = new List<string>();
            try
            {
                // Values are added in the same order as the export header columns, so adding or
                // moving one here means changing ExportColumnConfig.FengwuRpt to match.
                if (ORpt != null)
                {
                    tDatas.Add(ORpt.VDataRange);
                    tDatas.Add(ORpt.VAccountName.ToString());
                    tDatas.Add(ORpt.PlanName.ToString());
                    tDatas.Add(ORpt.GroupName.ToString());
                    // The creative type value is added only for creative type reports, matching
                    // the extra header column inserted in Export.
                    if (aReportMold == ReportMold.CreativeTypeReport)
                    {
                        tDatas.Add(ORpt.VFengwuType);
                    }
                    tDatas.Add(ORpt.RImpression.ToString());
                    tDatas.Add(ORpt.RClick.ToString());
                    tDatas.Add(ORpt.VReportCtr);
                    tDatas.Add(ORpt.RCost.ToString());
                    tDatas.Add(ORpt.VReportCpc);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("获取要导出的Data数据GetContentData错误", ex);
            }
            // If any property access throws, the error is logged and the values collected so far
            // are returned.
            return tDatas;
        }

        /// <summary>
        /// [UI线程]界面初始化
        /// </summary>
        private void UIInit()
        {
            // The first four grid columns stay fixed while scrolling horizontally.
            mCenterFengwu.CenterAccountGrid.FrozenColumnCount = 4;
            // Each queued display or clear task is handed to LoopCenterKeyWork.
            mCenterTimer = new LIFOTaskTimer(LoopCenterKeyWork);
            mCenterAccountGridHelper = new DataGridHelper(mCenterFengwu, mCenterFengwu.CenterAccountGrid, mCenterFengwu.MyScrollBar);
        }

        /// <summary>
        /// [UI线程]隐藏无数据图片
        /// </summary>
        private void HideNoDataImage()
        {
            // Called through NodataShowImageHandle when the grid has data.
            mCenterFengwu.NoDataImage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// [UI线程]显示无数据图片
        /// </summary>
        private void ShowNodataImage()
        {
            // Called through NodataShowImageHandle when the grid has no data.
            mCenterFengwu.NoDataImage.Visibility = Visibility.Visible;
        }
    }
}
