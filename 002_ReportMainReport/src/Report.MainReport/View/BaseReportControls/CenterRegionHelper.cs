/*
 * Drives the account region report grid in the center panel: it loads, sorts, selects and exports
 * rows for one account and report filter. LoadDataByFilter builds the key and WHERE conditions and
 * queues a refresh on mDisplayTimer. MainThreadRefresh then decides whether DataGridHelper must
 * reload the row index or only update the rows it has. The grid helper calls back into the private
 * Grid* methods to run queries, copy rows, set selection flags and report sort and selection
 * changes. The select-all checkbox, the optional Find hotkey and the selection count stay in step
 * through SelectAllOrNot, UnSelectAll and ToSetGridSelectAll.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Pro.QH360API.Model;

using Report.ExControls.Windows;
using Report.Model.Common;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model.Export;
using Report.MainReport.Config;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.ReportDB;
using Report.Model.Log;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.Bll.BCommons;
using Report.MainReport.Command;
using Report.Bll.BLLManager;
using Report.Bll.RegionReport;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterRegionHelper
    {
        /// <summary>
        /// Created in ToInitControl; every data, selection and binding call in this class goes
        /// through it.
        /// </summary>
        private DataGridHelper mGridHelper;//表格辅助对象  
        private CenterRegion center;

        /// <summary>
        /// Key of the data currently bound. MainThreadRefresh writes it and ToClearCenterInThread
        /// nulls it, both under lock(this).
        /// </summary>
        private DBKey mKey;
        /// <summary>
        /// Static, so every instance shares one filter. LoadDataByFilter replaces it, and the grid
        /// data-load and index-query callbacks pass it to BAccountRegion.
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        /// 排序条件
        /// </summary>
        private List<SqlSort> aSorts = DataGridConfig.AccountRegion.DefaultSort;
        /// <summary>
        /// aSorts holds the sort most recently requested by a column header; mSorts holds the sort
        /// applied at the last refresh. Both start as the same default list, and MainThreadRefresh
        /// compares them to decide on a reload.
        /// </summary>
        private List<SqlSort> mSorts = DataGridConfig.AccountRegion.DefaultSort;
        //附加条件
        private List<SqlWhere> mWheres;

        /// <summary>
        /// Set to true by ToClearCenterInThread so that the next refresh task always reloads the
        /// index, even when the key and sort are unchanged.
        /// </summary>
        private bool bIsClear;

        private bool mDisplayLoading
        {
            get { return bIsClear; }
            set { bIsClear = value; }
        }

        /// <summary>
        /// 延迟任务定时器
        /// </summary>
        private LIFOTaskTimer mDisplayTimer;


        private void ToInitControl()
        {
            // The four leftmost columns stay fixed when the grid scrolls horizontally.
            center.CenterAccountGrid.FrozenColumnCount = 4;//暂时冻结

            // Every queued display or clear request reaches MainThreadRefresh through this timer.
            mDisplayTimer = new LIFOTaskTimer(MainThreadRefresh);

            mGridHelper = new DataGridHelper(center, center.CenterAccountGrid, center.MyScrollBar);
        }

        private RoutedCommand findCommand = new RoutedCommand();


        public CenterRegionHelper(CenterRegion aControl)
        {
            center = aControl;

            // The handlers are wired here, in the constructor, so the grid is ready as soon as the
            // helper exists.
            ToInit();

        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void ToInit()
        {
            try
            {
                // ToInitControl must have created mGridHelper and mDisplayTimer before the
                // delegates below are assigned, because they are dereferenced right after this
                // call.
                InvokeHelper.InvokeOnCheck(center, ToInitControl, DispatcherPriority.Normal);

                center.SelectAllCheck.Checked += new RoutedEventHandler(SelectAllCheck_Checked);

                center.SelectAllCheck.Unchecked += new RoutedEventHandler(SelectAllCheck_Unchecked);

                // These callbacks let the generic grid helper query, copy and mark VRegion rows
                // without knowing the report type.
                mGridHelper.GridCopyItem = GridCopyItem;
                mGridHelper.GridLoadData = GridLoadData;
                mGridHelper.GridSelectCountChanged = GridSelectCountChanged;

                mGridHelper.GridSelectIndexCommand = GridSelectIndexCommand;
                mGridHelper.GridSetSelectValue = GridSetSelectValue;
                mGridHelper.GridSortBindingDataIndex = GridSortBindingDataIndex;
                mGridHelper.GridClearMateInfo = ToClearMateInfo;

                mGridHelper.NodataShowImage = NodataShowImage;

                // DefaultSorts gets the same list that mSorts holds at startup.
                mGridHelper.DefaultSorts = mSorts;
                mGridHelper.ShowColumns = DataGridConfig.AccountRegion.GridShowColumns.ToArray();
                mGridHelper.IndexColumn = DataGridConfig.AccountRegion.IndexColumn;
                // InitControl runs after every callback and column setting is assigned.
                mGridHelper.InitControl();

                HotkeyModel kcModel = null;
                kcModel = HotkeyManager.GetHotkey("Find");
                // The Find shortcut is wired only when a "Find" hotkey is configured. The button
                // and the key binding share findCommand, so either one runs SelectAllOrNot.
                if (kcModel != null)
                {
                    center.MySelectAllSwitchBtn.Command = findCommand;
                    center.MySelectAllSwitchBtn.Executed += new ExecutedRoutedEventHandler(findCommand_Executed);
                    center.KCFind.Key = kcModel.Key;
                    center.KCFind.Modifiers = kcModel.Modifier;
                    center.KCFind.Command = center.MySelectAllSwitchBtn.Command;
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 立即刷新中间显示
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                // A null-parameter task makes MainThreadRefresh clear the grid instead of loading
                // it.
                if (center != null)
                {
                    LIFOTaskState state = new LIFOTaskState(null);
                    mDisplayTimer.AddTask(state);
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 立即刷新中间显示
        /// </summary>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (center != null)
                {
                    // A null key is queued the same way as ToClearDisplayCenter, so
                    // MainThreadRefresh clears the grid. A non-null key is wrapped in an object
                    // array, which MainThreadRefresh unpacks from index 0.
                    if (akey == null)
                    {
                        LIFOTaskState state = new LIFOTaskState(null);
                        mDisplayTimer.AddTask(state);
                    }
                    else
                    {
                        LIFOTaskState state = new LIFOTaskState(new object[] { akey });
                        mDisplayTimer.AddTask(state);
                    }
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }



        /// <summary>
        /// 立即清理中间信息
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                // The clear runs on the calling thread. The loop then polls every 10 ms until the
                // helper reports binding complete, so the caller blocks for as long as the clear
                // takes.
                ToClearCenterInThread();//直接进行清理,等待清理结束
                while (!mGridHelper.BindingComplate)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 清理中间信息
        /// </summary>
        private void ToClearCenterInThread()
        {
            try
            {
                // Uses the same lock as the key update in MainThreadRefresh, so a refresh never
                // sees a half-reset key.
                lock (this)
                {
                    mKey = null;
                }
                // Forces the next refresh task to reload the index instead of only updating rows.
                mDisplayLoading = true;
                mGridHelper.ToBindingDataClear();
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }




        /// <summary>
        /// 定时刷新显示数据
        /// </summary>
        /// <param name="aLockState"></param>
        private void MainThreadRefresh(LIFOTaskState aLockState)
        {
            try
            {
                // A task that carries a key loads or updates the grid. A task with no parameter
                // clears it. Cancelled tasks do nothing in either branch.
                if (aLockState != null && aLockState.TaskParam != null)
                {
                    if (aLockState.TaskCancel)//被取消，直接进入下一步
                    {
                        return;
                    }
                    DBKey akey = ((object[])aLockState.TaskParam)[0] as DBKey;//
                    bool reLoad = false;
                    // The flag is consumed here, so only the first refresh after a clear is forced
                    // to reload.
                    if (mDisplayLoading)
                    {
                        mDisplayLoading = false;
                        reLoad = true;
                    }

                    //比对账户信息是否有修改
                    if (!reLoad && !DataGridCompare.CompareDBKey(akey, mKey))
                    {
                        reLoad = true;
                    }

                    lock (this)
                    {
                        // The key values are copied into mKey rather than replacing the reference.
                        // When akey is null, mKey keeps its old values, or a new empty DBKey if it
                        // was cleared.
                        if (mKey == null)
                        {
                            mKey = new DBKey();
                        }
                        if (akey != null)
                        {
                            mKey.DBType = akey.GetDBType();
                            mKey.Key = akey.Key;
                        }
                    }

                    // Example: a header click on "Province" replaces aSorts with City and County
                    // sorts. That list differs from mSorts, so the index is reloaded, and mSorts
                    // then takes the new list.
                    if (!reLoad && !DataGridCompare.CompareSqlSort(mSorts, aSorts))//比对排序是否修改,修改查询数据
                    {
                        reLoad = true;
                    }

                    mSorts = aSorts;

                    if (reLoad)
                    {
                        // A reload rebuilds the row index from the key, the current WHERE list,
                        // the sort and the static filter. Otherwise only the already indexed rows
                        // are refreshed for mKey.
                        mGridHelper.ToLoadBindingDataIndex(mKey, mWheres, mSorts, mRecordReportFilter);
                    }
                    else
                    {
                        mGridHelper.ToBindingDataUpdate(mKey);
                    }
                }
                else
                {
                    if (aLockState.TaskCancel)//被取消，直接进入下一步
                    {
                        return;
                    }
                    ToClearCenterInThread();
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 修改添加删除数据
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aAddDatas"></param>
        /// <param name="aDeleteUuids"></param>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// 控制背景图片显示
        /// </summary>
        /// <param name="bShow"></param>
        private void NodataShowImage(bool bShow)
        {
            if (bShow)
            {
                // The grid helper reports whether rows exist. True collapses the no-data image and
                // false makes it visible, both through InvokeOnCheck on the control's dispatcher.
                InvokeHelper.InvokeOnCheck(center, delegate()
                {
                    center.NoDataImage.Visibility = Visibility.Collapsed;
                }, DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(center, delegate()
                {
                    center.NoDataImage.Visibility = Visibility.Visible;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 全选框操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box selects every indexed row. SelectAllOrNot returns at once when the
            // check came from ToSetGridSelectAll.
            try
            {
                //全选
                SelectAllOrNot();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking clears the selection, with the same guard against programmatic changes.
            try
            {
                //取消全选
                UnSelectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void findCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                //全选
                SelectAllOrNot();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取选中UUIds
        /// </summary>
        /// <returns></returns>
        private List<long> ToGetSelectedUUIds()
        {
            // Returns the UUIDs the grid helper has marked selected. Export treats null and empty
            // the same way.
            return mGridHelper.ToGetSelected();
        }

        //SET控件值，不会触发SelectAllCheck_Checked、SelectAllCheck_UnChecked 事件
        private bool mSetThreadValue = false;
        /// <summary>
        /// A value of true means checked, false means unchecked and null means indeterminate (some
        /// rows selected).
        /// </summary>
        private void ToSetGridSelectAll(bool? value)
        {
            if (center != null)
            {
                InvokeHelper.Invoke(center, delegate()
                {
                    mSetThreadValue = true;
                    center.SelectAllCheck.IsChecked = value;
                    mSetThreadValue = false;
                }, DispatcherPriority.Normal);
            }
        }


        /// <summary>
        /// 全选UUID和反选UUID
        /// </summary>
        private void SelectAllOrNot()
        {
            try
            {
                if (mSetThreadValue)//如果是修改CheckUI的值，不处理
                {
                    return;
                }

                // Binding state is read before the selection changes. If binding had not
                // completed, the box is set to indeterminate below instead of checked.
                bool inBinding = mGridHelper.BindingComplate;
                mGridHelper.ToClearSelect();

                // Every UUID in the grid index is selected, not only the visible rows. An empty or
                // null index leaves the selection empty.
                List<long> uuids = mGridHelper.ToGetIndexAll();
                if (uuids != null && uuids.Count > 0)
                {
                    foreach (long uuid in uuids)
                    {
                        mGridHelper.ToSetSelect(uuid);
                    }
                }

                // Redraws the bound rows so their selection flags match the new selection.
                mGridHelper.ToBindingDataUpdate(mKey);

                if (inBinding)
                {
                    ToSetGridSelectAll(true);
                }
                else
                {
                    ToSetGridSelectAll(null);
                }

            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 全部取消选中
        /// </summary>
        private void UnSelectAll()
        {
            try
            {
                if (mSetThreadValue)//如果是修改CheckUI的值，不处理
                {
                    return;
                }

                // Only acts when something is selected, so unchecking an already empty selection
                // triggers no redraw.
                if (mGridHelper.ToGetSelectCount() != 0)
                {
                    mGridHelper.ToClearSelect();
                    mGridHelper.ToBindingDataUpdate(mKey);
                    ToSetGridSelectAll(false);
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        private void ToClearMateInfo()
        {
            try
            {
                // The grid helper calls this when it clears its data, so the checkbox is reset to
                // unchecked.
                ToSetGridSelectAll(false);
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 复制表格数据行
        /// </summary>
        private void GridCopyItem(object source, object dest)
        {
            try
            {
                // Both rows must be VRegion. A null or different type throws inside the try, and
                // the exception is logged.
                VRegion aSource = source as VRegion;
                VRegion aDest = dest as VRegion;
                aSource.CopyDate(aDest);

            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 查询数据库校验
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        /// <param name="aQuerys"></param>
        /// <returns></returns>
        private List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aQuerys)
        {
            // Loads full row objects for the given UUIDs and columns, scoped by the static report
            // filter.
            return BAccountRegion.GridLoadData(aKey, aUUIDs, mRecordReportFilter, aQuerys);
        }


        /// <summary>
        /// 判断是否全部选中 
        /// </summary>
        /// <param name="aSelectRows"></param>
        /// <param name="aAllRows"></param>
        private void GridSelectCountChanged(int aSelectRows, int aAllRows)
        {
            try
            {
                // Example: 0 of 10 or 0 of 0 gives unchecked, 10 of 10 gives checked, and 3 of 10
                // gives indeterminate.
                if (aAllRows == 0 || aSelectRows == 0)
                {
                    ToSetGridSelectAll(false);
                }
                else if (aSelectRows == aAllRows)
                {
                    ToSetGridSelectAll(true);
                }
                else
                {
                    ToSetGridSelectAll(null);
                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 拼接表格的过滤查询语句
        /// </summary>
        private DbCommand GridSelectIndexCommand(DBKey akey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aQuery)
        {
            // Builds the index query from the key, the filter, the WHERE list and the sort.
            // MainThreadRefresh passes mWheres and mSorts when it reloads.
            return BAccountRegion.GridSelectIndexCommand(akey, mRecordReportFilter, aWheres, aSorts, aQuery);
        }

        /// <summary>
        /// 设置单条记录的GridControl的SELECT 的值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="value"></param>
        private void GridSetSelectValue(object data, bool value)
        {
            try
            {
                // Sets the row's selection flag. A row that is not a VRegion throws, and the
                // exception is logged.
                VRegion aAccountRegion = data as VRegion;
                aAccountRegion.ProSelected = value;
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }


        /// <summary>
        /// 表格列头排序后触发
        /// </summary>
        /// <param name="bindingDataIndex">字段</param>
        /// <param name="sortDirection">升降序</param>
        private void GridSortBindingDataIndex(string bindingDataIndex, ListSortDirection? sortDirection)
        {
            try
            {
                // An empty column name or a cleared sort direction restores the configured default
                // sort.
                if (string.IsNullOrEmpty(bindingDataIndex) || sortDirection == null)
                {
                    aSorts = DataGridConfig.AccountRegion.DefaultSort;
                }
                else
                {
                    aSorts = new List<SqlSort>();
                    ESqlOrder eorder = ESqlOrder.Ascending;

                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            {
                                eorder = ESqlOrder.Ascending;
                                break;
                            }
                        case ListSortDirection.Descending:
                            {
                                eorder = ESqlOrder.Descending;
                                break;
                            }
                        default:
                            eorder = ESqlOrder.Ascending;
                            break;
                    }

                    // Sorting by "Province" is replaced by two sorts, City then County, both in
                    // the chosen direction and on the MAccountRegion table.
                    if (bindingDataIndex == "Province")
                    {
                        SqlSort sort2 = new SqlSort();
                        sort2.ColumnName = "City";
                        sort2.Order = eorder;
                        sort2.TableName = MAccountRegion.TableName;
                        aSorts.Add(sort2);

                        SqlSort sort3 = new SqlSort();
                        sort3.ColumnName = "County";
                        sort3.Order = eorder;
                        sort3.TableName = MAccountRegion.TableName;
                        aSorts.Add(sort3);
                    }
                    else
                    {
                        SqlSort sort = new SqlSort();
                        sort.ColumnName = bindingDataIndex;
                        sort.Order = eorder;
                        // Columns listed in ReportColumns are given an empty table name, while all
                        // other columns are qualified with the MAccountRegion table.
                        if (DataGridConfig.AccountRegion.ReportColumns.Contains(bindingDataIndex))
                        {
                            sort.TableName = "";
                        }
                        else
                        {
                            sort.TableName = MAccountRegion.TableName;
                        }
                        aSorts.Add(sort);
                    }

                }
                // Queues a refresh with the current key. The changed aSorts forces
                // MainThreadRefresh to reload. If no key is bound yet, mKey is null and the queued
                // task clears the grid instead.
                ToDisplayCenter(mKey);
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }



        /// <summary>
        /// 滚动表格后触发 , 刷新状态栏
        /// </summary>
        private void MyGrid_ScrollIndicatorIndexChanged()
        {
        }

        /// <summary>
        /// 表格区域双击事件
        /// </summary>
        private void GridDoubleClick()
        {
            try
            {
                int n = mGridHelper.ToGetSelectCount();
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error(e);
            }
        }

        /// <summary>
        /// 按过滤条件加载报表数据
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                // Clears synchronously and waits, so the refresh queued below always reloads and
                // never mixes old rows in.
                ToClearCenter();

                mRecordReportFilter = filter;

                DBKey aKey = new DBKey();
                aKey.Key = filter.AccountId.ToString();
                mWheres = new List<SqlWhere>();

                // The key always targets the account database, named by the filter's account id.
                aKey.DBType = EDBType.Account;

                // Dates are compared by their short date strings, so only the calendar day counts.
                // A range starting today becomes a single RDate-equals-today condition, and
                // EndDate is ignored.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))//,如是当前日期
                {
                    SqlWhere where = BLLFactory.AccountRegion.GetWhereEqual(ESqlConnectionSign.Or, nameof(MAccountRegion.RDate), DateTime.Today);
                    mWheres.Add(where);
                }
                else
                {
                    DateTime endDate = filter.EndDate;
                    // When the range ends today, today is matched by equality and the BETWEEN
                    // range stops one day earlier. Example: StartDate three days ago and EndDate
                    // today gives RDate = today plus RDate between three days ago and yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))//,如是当前日期
                    {
                        SqlWhere where = BLLFactory.AccountRegion.GetWhereEqual(ESqlConnectionSign.And, nameof(MAccountRegion.RDate), DateTime.Today);
                        mWheres.Add(where);
                        endDate = endDate.AddDays(-1);
                    }

                    SqlWhere where2 = BLLFactory.AccountRegion.GetWhereBetweenAnd(ESqlConnectionSign.Or, nameof(MAccountRegion.RDate),
                                       filter.StartDate, endDate);
                    mWheres.Add(where2);
                }

                // A device type other than All adds an RType equality condition.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere where = BLLFactory.AccountRegion.GetWhereEqual(ESqlConnectionSign.And, nameof(MAccountRegion.RType), filter.DeviceType);
                    mWheres.Add(where);
                }

                ToDisplayCenter(aKey);

            }
            catch (Exception)
            {
                // Only a fixed message is logged here; the exception object is not passed to the
                // log.
                MyLog.Log.Print.Error("加载报表数据失败");
            }
        }


        /// <summary>
        /// 将选中的导出
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            List<long> uuids = ToGetSelectedUUIds();
            // Nothing is exported without a selection; the user is shown a dialog and false is
            // returned.
            if (uuids == null || uuids.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow,
                    "请选择要导出的数据!");
                return false;
            }

            List<string> columns = new List<string>();
            // Starts from the configured region export columns, always drops GroupConvert, then
            // drops the plan and group columns the report level does not use.
            columns.AddRange(ExportColumnConfig.RegionRpt);
            columns.Remove("GroupConvert");
            if (fileFilter.ReportLevel == BaseReportLevel.Account)
            {
                columns.Remove("PlanName");
                columns.Remove("GroupName");
            }
            if (fileFilter.ReportLevel == BaseReportLevel.Plan)
            {
                columns.Remove("GroupName");
            }


            //导出表头
            List<string> headers = new List<string>();
            foreach (string aColumnName in columns)
            {
                // Each header is the configured title for its column, in the same order as the
                // column list.
                headers.Add(ExportColumnSource.GroupColumn[aColumnName].Title.ToString());
            }

            // Exports the selected UUIDs for the filter's account, using a new account-type key
            // instead of mKey.
            return ReportCommand.ExportCommand(new DBKey()
            {
                Key = fileFilter.AccountId.ToString(),
                DBType = EDBType.Account
            }, headers, uuids, fileFilter);

        }

        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <param name="ORpt"></param>
        /// <param name="fileFilter"></param>
        /// <returns></returns>
        public static List<string> GetContentData(VRegion ORpt, BaseReportFileFilter fileFilter)
        {
            // Builds one export row as strings: date range, account, the plan and group names for
            // the chosen level, province, impressions, clicks, CTR, cost, CPC. The level cases
            // match the columns Export removes.
            List<string> columns = new List<string>();
            try
            {
                // A null row yields an empty list.
                if (ORpt != null)
                {

                    columns.Add(ORpt.VDateRange);
                    columns.Add(ORpt.VAccountName.ToString());
                    if (fileFilter.ReportLevel == BaseReportLevel.Plan)
                    {
                        // Several values are read through a cast to MAccountRegion. A row of
                        // another type throws here, the error is logged, and the columns collected
                        // so far are returned.
                        columns.Add(((MAccountRegion)ORpt).PlanName.ToString());
                    }
                    if (fileFilter.ReportLevel == BaseReportLevel.Group)
                    {
                        columns.Add(((MAccountRegion)ORpt).PlanName.ToString());
                        columns.Add(((MAccountRegion)ORpt).GroupName.ToString());
                    }
                    columns.Add(ORpt.VProvinceName.ToString());
                    columns.Add(((MAccountRegion)ORpt).RImpression.ToString());
                    columns.Add(((MAccountRegion)ORpt).RClick.ToString());
                    columns.Add(ORpt.VRCtr);
                    columns.Add(((MAccountRegion)ORpt).RCost.ToString());
                    columns.Add(ORpt.VRCpc);


                }
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error("获取报表数据失败!", e);
            }
            return columns;
        }
    }
}
