/*
 * Drives the creative report grid inside a CenterCreative control by handing a DataGridHelper the
 * callbacks it needs, which load rows, build the index query through BIdeaRpt, copy items, set
 * selection and sort. Requests to show or clear data are only queued on a LIFOTaskTimer. Its
 * callback, DisplayCenterThread, then either rebuilds the row index or just refreshes the bound
 * rows, depending on whether the key or the sort changed since the last load. LoadDataByFilter
 * turns a report filter into SQL where clauses and an account key before queuing a display. Header
 * sort clicks become SqlSort lists in the same way. The select-all checkbox is kept in step with
 * grid selection, and the IsSelectAll flag stops programmatic checkbox changes from feeding back
 * into selection.
 */
using log4net;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.IdeaReport;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.Config;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model.Export;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.SQL;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterCreativeHelper
    {
        /// <summary>
        /// Grid helper that does the actual loading, selection and binding; this class only
        /// supplies its callbacks and tells it when to reload or update.
        /// </summary>
        DataGridHelper centerOperator = null;
        CenterCreative CenterControl = null;

        //当前数据
        DBKey currentKey = null;
        /// <summary>
        /// Static, so one filter is shared by every instance; LoadDataByFilter replaces it, and
        /// each load and index query passes it to BIdeaRpt.
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();
        //查询条件
        List<SqlSort> m_centerSubInfoSorts = DataGridConfig.Creative.DefaultSort;
        /// <summary>
        /// Both sort fields start as DefaultSort. DisplayCenterThread compares them to detect a new
        /// sort, then sets the old one to the current one, so a sort change triggers exactly one
        /// full reload.
        /// </summary>
        List<SqlSort> m_centerSubInfoSortsOld = DataGridConfig.Creative.DefaultSort;
        /// <summary>
        /// Stays null until LoadDataByFilter builds the where list; the list is passed unchanged to
        /// every full reload.
        /// </summary>
        List<SqlWhere> m_centerSubInfoWheres = null;

        //正在设置全选状态
        private bool IsSelectAll = false;

        /// <summary>
        ///  延时执行管理器
        /// </summary>
        private LIFOTaskTimer control_TaskTimer;

        /// <summary>
        /// Routed command for keyboard select-all; it is bound to controls only when a
        /// "DataGridOption" hotkey is configured.
        /// </summary>
        private RoutedCommand AllSelect = new RoutedCommand();
        /// <summary>
        /// Set after a clear so that the next display task does a full reload even when the key and
        /// sort are unchanged.
        /// </summary>
        private bool RunnedSelectLinstng = false;
        /// <summary>
        /// Construction runs all grid setup at once, so the control's grid, scrollbar and checkbox
        /// must already exist.
        /// </summary>
        public CenterCreativeHelper(CenterCreative aControl)
        {
            CenterControl = aControl;
            InitialControl();
        }




        /// <summary>
        /// Control work runs through InvokeHelper.InvokeOnCheck. All callbacks are assigned before
        /// centerOperator.InitControl is called. Any exception is logged and swallowed, so setup
        /// can stop part way.
        /// </summary>
        private void InitialControl()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(CenterControl, delegate ()
                {
                    // Keeps the first four columns in place while scrolling horizontally.
                    CenterControl.CenterAccountGrid.FrozenColumnCount = 4;
                    //控制定时器
                    control_TaskTimer = new LIFOTaskTimer(DisplayCenterThread);
                    //初始化Grid
                    centerOperator = new DataGridHelper(CenterControl, CenterControl.CenterAccountGrid, CenterControl.MyScrollBar);
                });

                //选择按钮
                CenterControl.SelectAllCheck.Checked += SelectAllCheck_Checked;
                CenterControl.SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;

                //访问类变量
                //载入数据
                centerOperator.GridCopyItem = new Action<object, object>(GridCopyItem);
                // Each delegate below is called back by DataGridHelper. Loading and index queries
                // go to BIdeaRpt with the shared filter.
                centerOperator.GridLoadData = new Func<DBKey, List<long>, SqlColumn[], List<object>>(GridLoadData);
                centerOperator.GridSelectCountChanged = new Action<int, int>(GridSelectCountChanged);
                centerOperator.GridSelectIndexCommand = new Func<DBKey, List<SqlWhere>, List<SqlSort>, SqlColumn, DbCommand>(GridSelectIndexCommand);
                centerOperator.GridSetSelectValue = new Action<object, bool>(GridSetSelectValue);
                centerOperator.GridSortBindingDataIndex = new Action<string, ListSortDirection?>(GridSortBindingDataIndex);
                centerOperator.GridClearMateInfo = new Action(GridClearMateInfo);
                centerOperator.NodataShowImage = new Action<bool>(NoDataShowImage);
                //初始化DataGrid
                centerOperator.DefaultSorts = m_centerSubInfoSortsOld;


                centerOperator.ShowColumns = DataGridConfig.Creative.GridShowColumns.ToArray();
                centerOperator.IndexColumn = DataGridConfig.Creative.IndexColumn;
                centerOperator.InitControl();

                // Without this hotkey, no keyboard binding is made and select-all works only
                // through the checkbox.
                HotkeyModel hotkey = HotkeyManager.GetHotkey("DataGridOption");
                if (hotkey != null)
                {
                    // XZMDHNeubf receives the AllSelect command and its Executed handler.
                    // a3QDwl9DuX gets the hotkey's key and modifiers and that same command, so the
                    // key press ends in SelectAllCommand_Executed.
                    CenterControl.XZMDHNeubf.Command = AllSelect;
                    CenterControl.XZMDHNeubf.Executed += SelectAllCommand_Executed;
                    CenterControl.a3QDwl9DuX.Key = hotkey.Key;
                    CenterControl.a3QDwl9DuX.Modifiers = hotkey.Modifier;
                    CenterControl.a3QDwl9DuX.Command = CenterControl.XZMDHNeubf.Command;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        private bool RunnedSelectLinstng1 { get { return RunnedSelectLinstng; } set { RunnedSelectLinstng = value; } }

        /// <summary>
        /// 清空当前数据
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (CenterControl != null)
                {
                    // A task with a null parameter is read by DisplayCenterThread as a request to
                    // clear the grid.
                    LIFOTaskState taskState = new LIFOTaskState(null);
                    control_TaskTimer.AddTask(taskState);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        /// <summary>
        /// 显示在中间内容列表中
        /// </summary>
        /// <param name="akey"></param>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (CenterControl != null)
                {
                    // A null key is queued as a clear task rather than as a reload.
                    if (akey == null)
                    {
                        LIFOTaskState taskState = new LIFOTaskState(null);
                        control_TaskTimer.AddTask(taskState);
                    }
                    else
                    {
                        LIFOTaskState taskState = new LIFOTaskState(new object[] { akey });
                        control_TaskTimer.AddTask(taskState);
                    }

                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除中间内容
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                // Clears on the caller's thread, then polls every 10 ms until the grid reports
                // binding complete, so the caller is blocked until the clear has been applied.
                ToClearCenterThread();
                while (!centerOperator.BindingComplate)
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
        /// 清空数据
        /// </summary>
        private void ToClearCenterThread()
        {
            try
            {
                // currentKey is locked because the task timer callback rewrites it.
                lock (this)
                {
                    currentKey = null;
                }

                // Forces the next display task to do a full index reload, since the old index has
                // just been dropped.
                RunnedSelectLinstng1 = true;
                centerOperator.ToBindingDataClear();

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示中间详细
        /// </summary>
        /// <param name="state"></param>
        private void DisplayCenterThread(LIFOTaskState state)
        {
            // Three checks each force a full reload through ToLoadBindingDataIndex: a clear ran
            // since the last load, the key differs from currentKey, or the sort differs from the
            // last loaded sort. Otherwise only ToBindingDataUpdate runs. For example, a header
            // click queues currentKey itself, so the key check compares the object with itself and
            // only the sort check triggers the reload.
            try
            {
                if (state != null && state.TaskParam != null)
                {
                    // Cancelled tasks are dropped without touching the grid.
                    if (state.TaskCancel == true) return;

                    DBKey aKey = ((object[])state.TaskParam)[0] as DBKey;
                    bool fAllChange = false;
                    if (RunnedSelectLinstng1)
                    {
                        RunnedSelectLinstng1 = false;
                        fAllChange = true;
                    }
                    //如果key没被改变则不用重新加载数据
                    if (!fAllChange && !DataGridCompare.CompareDBKey(aKey, currentKey))
                    {
                        fAllChange = true;
                    }
                    lock (this)
                    {
                        // currentKey is updated in place rather than replaced. Only its DBType and
                        // Key are copied from the requested key.
                        if (currentKey == null) currentKey = new DBKey();
                        if (aKey !=  null)
                        {
                            currentKey.DBType = aKey.GetDBType();
                            currentKey.Key = aKey.Key;
                        }
                    }


                    if (!fAllChange && !(DataGridCompare.CompareSqlSort(m_centerSubInfoSortsOld, m_centerSubInfoSorts)))
                    {
                        fAllChange = true;
                    }
                    // From here the old sort equals the current one, so the full reload below
                    // receives the newly chosen sort.
                    m_centerSubInfoSortsOld = m_centerSubInfoSorts;

                    if (fAllChange)
                    {

                        centerOperator.ToLoadBindingDataIndex(currentKey, m_centerSubInfoWheres, m_centerSubInfoSortsOld, mRecordReportFilter);
                    }
                    else
                    {
                        centerOperator.ToBindingDataUpdate(currentKey);
                    }
                }
                else
                {
                    // A task without a parameter ends in a full clear of the grid.
                    if (state.TaskCancel == true) return;
                    ToClearCenterThread();
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        #region 访问类变量
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aAddDatas"></param>
        /// <param name="aDeleteUuids"></param>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {


        }

        /// <summary>
        /// 没有数据显示图片
        /// </summary>
        /// <param name="b"></param>
        private void NoDataShowImage(bool b)
        {
            // True means there is data, so the image is collapsed; false shows it. Both go through
            // InvokeOnCheck because the call can come from a worker thread.
            if (b)
            {
                InvokeHelper.InvokeOnCheck(CenterControl, delegate ()
                {
                    CenterControl.NoDataImage.Visibility = Visibility.Collapsed;
                });
            }
            else
            {
                InvokeHelper.InvokeOnCheck(CenterControl, delegate ()
                {
                    CenterControl.NoDataImage.Visibility = Visibility.Visible;
                });
            }
        }
        #endregion

        #region 全选事件，控制grid的全选
        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                // Checking the box selects all rows; the call returns at once when SelectAllState
                // caused the change.
                SelectAllBusines();

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 全不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                // Unchecking clears the selection, with the same early return as checking.
                UnSelectAllBusines();

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        /// <summary>
        /// 处理全选快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The keyboard command selects all rows through the same path as the checkbox.
                SelectAllBusines();

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取选中的行
        /// </summary>
        /// <returns></returns>
        private List<long> ToGetSelected()
        {
            // Returns the identifiers of the selected rows; Export relies on this list.
            return centerOperator.ToGetSelected();
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void SelectAllBusines()
        {
            try
            {
                
                // A checkbox change made by SelectAllState must not reselect rows.
                if (IsSelectAll) return;
                // Completion is read before selection changes. If the index was still loading, the
                // checkbox is set to indeterminate rather than checked, because the selected set
                // may not cover every row.
                bool bComplated = centerOperator.BindingComplate;
                //清空当前的
                centerOperator.ToClearSelect();
                //获取所有行的所有数据
                List<long> indexs = centerOperator.ToGetIndexAll();
                if (indexs != null && indexs.Count > 0)
                {
                    foreach (var o in indexs)
                    {
                        // Each index returned by ToGetIndexAll is marked selected; an empty or
                        // null list leaves nothing selected.
                        centerOperator.ToSetSelect(o);
                    }
                }
                // Redraws the bound rows so that their selection flags show the new state.
                centerOperator.ToBindingDataUpdate(currentKey);
                if (bComplated)
                {
                    SelectAllState(true);
                }
                else
                {
                    SelectAllState(null);
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 全不选
        /// </summary>
        private void UnSelectAllBusines()
        {
            try
            {
                if (IsSelectAll) return;
                // Nothing happens when nothing is selected, which avoids a redundant refresh and
                // checkbox write.
                if (centerOperator.ToGetSelectCount() != 0)
                {
                    centerOperator.ToClearSelect();
                    centerOperator.ToBindingDataUpdate(currentKey);
                    SelectAllState(false);
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 总事件
        /// </summary>
        private void GridClearMateInfo()
        {
            try
            {
                // When the grid drops its row data, the checkbox is reset to unchecked.
                SelectAllState(false);


            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 选取了指定行
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void GridCopyItem(object arg1, object arg2)
        {
            try
            {
                // Refreshes the first item from the second through CopyDate. A non-VCreative first
                // argument raises an exception, which is caught and logged.
                VCreative newValue = arg1 as VCreative;
                VCreative oldValue = arg2 as VCreative;
                newValue.CopyDate(oldValue);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取当前层级的关键词
        /// </summary>
        /// <param name="aTableName"></param>
        /// <param name="aUUIDs"></param>
        /// <param name="aColumns"></param>
        /// <returns></returns>
        private List<object> GridLoadData(DBKey aTableName, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            // Rows are fetched for the given identifiers and columns with the shared filter
            // applied.
            return BIdeaRpt.GridLoadData(aTableName, aUUIDs, mRecordReportFilter, aColumns);
        }

        /// <summary>
        /// 选择状态改变
        /// </summary>
        /// <param name="aSelectCount"></param>
        private void GridSelectCountChanged(int aSelectCount, int aListCount)
        {
            try
            {
                // Maps counts to the three checkbox states. 0 of 10 gives unchecked, 10 of 10
                // gives checked, and 3 of 10 gives indeterminate. An empty list always gives
                // unchecked.
                if (aListCount == 0 || aSelectCount == 0)
                {
                    SelectAllState(false);
                }
                else if (aSelectCount == aListCount)
                {
                    SelectAllState(true);
                }
                else
                {
                    SelectAllState(null);
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private DbCommand GridSelectIndexCommand(DBKey aTableName, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aColumn)
        {
            // Builds the query that yields the ordered row index, using the current filter, wheres
            // and sorts.
            return BIdeaRpt.GridSelectIndexCommand(aTableName, mRecordReportFilter, aWheres, aSorts, aColumn);
        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="aElementSelect"></param>
        private void GridSetSelectValue(object aElementSelect, bool fSelected)
        {
            try
            {
                // Writes the selection flag into the row object so that the bound checkbox cell
                // follows it.
                VCreative account = aElementSelect as VCreative;
                account.ProSelected = fSelected;

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 排序
        /// </summary>
        /// <param name="bindingPath"></param>
        /// <param name="sortDirection"></param>
        private void GridSortBindingDataIndex(string bindingPath, ListSortDirection? sortDirection)
        {
            try
            {
                // With no column or no direction, the default sort is used again.
                if (String.IsNullOrEmpty(bindingPath) || (!sortDirection.HasValue))
                {
                    m_centerSubInfoSorts = DataGridConfig.Creative.DefaultSort;
                }
                else
                {
                    // A new list object is built each time, and DisplayCenterThread compares it
                    // with the last loaded sort.
                    this.m_centerSubInfoSorts = new List<SqlSort>();

                    ESqlOrder order = ESqlOrder.Ascending;
                    switch (sortDirection)
                    {
                        case System.ComponentModel.ListSortDirection.Ascending:
                            order = ESqlOrder.Ascending;
                            break;
                        case System.ComponentModel.ListSortDirection.Descending:
                            order = ESqlOrder.Descending;
                            break;
                        // Any direction value other than the two named ones sorts ascending.
                        default:
                            order = ESqlOrder.Ascending;
                            break;
                    }
                    // The date range column is one grid column but two table columns. Descending
                    // on "VDateRange" gives [StartDate desc, EndDate desc], both qualified with
                    // MIdeaRpt.TableName.
                    if (bindingPath == "VDateRange")
                    {
                        SqlSort item1 = new SqlSort();
                        item1.ColumnName = MIdeaRpt.StartDate;
                        item1.Order = order;
                        item1.TableName = MIdeaRpt.TableName;
                        this.m_centerSubInfoSorts.Add(item1);
                        SqlSort item2 = new SqlSort();
                        item2.ColumnName = MIdeaRpt.EndDate;
                        item2.Order = order;
                        item2.TableName = MIdeaRpt.TableName;
                        this.m_centerSubInfoSorts.Add(item2);
                    }
                    else
                    {

                        SqlSort item = new SqlSort();
                        item.ColumnName = bindingPath;
                        item.Order = order;
                        // Report columns get an empty table name; all other columns are qualified
                        // with MIdeaRpt.TableName.
                        if (DataGridConfig.Creative.ReportColumns.Contains(bindingPath))
                        {
                            item.TableName = String.Empty;
                        }
                        else
                        {
                            item.TableName = MIdeaRpt.TableName;
                        }
                        this.m_centerSubInfoSorts.Add(item);
                    }
                }

                // Queues a display for the current key so that the sort check forces a reload.
                // When currentKey is null, this becomes a clear task instead.
                ToDisplayCenter(currentKey);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);

            }
        }

        #endregion


        /// <summary>
        /// 过滤数据
        /// </summary>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                //先清空数据
                ToClearCenter();
                // The old data is fully cleared before the shared filter is replaced, so no
                // pending load uses the new filter with old wheres.
                mRecordReportFilter = filter;
                //组合条件
                DBKey temp = new DBKey();
                // The display key is always an account key built from the filter's AccountId.
                temp.Key = filter.AccountId.ToString();
                temp.DBType = EDBType.Account;

                m_centerSubInfoWheres = new List<SqlWhere>();
                // Dates are compared as short date strings. A start date of today gives one
                // clause, StartDate equal to today, and the end date is ignored.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere where = BLLFactory.IdeaRpt.GetWhereEqual(ESqlConnectionSign.And, MIdeaRpt.StartDate, DateTime.Today);
                    m_centerSubInfoWheres.Add(where);
                }
                else
                {
                    // If the range ends today, rows ending today are matched with a separate Or
                    // clause, and the between range stops a day earlier. A range from three days
                    // ago to today gives EndDate = today, Or StartDate between three days ago and
                    // yesterday.
                    DateTime endDate = filter.EndDate;
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere where = BLLFactory.IdeaRpt.GetWhereEqual(ESqlConnectionSign.Or, MIdeaRpt.EndDate, DateTime.Today);
                        m_centerSubInfoWheres.Add(where);
                        endDate = endDate.AddDays(-1);
                    }
                    SqlWhere whereResult = BLLFactory.IdeaRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MIdeaRpt.StartDate, filter.StartDate, endDate);
                    m_centerSubInfoWheres.Add(whereResult);
                }

                // The device type clause is added with And only when a specific device is chosen.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere whereDeviceType = BLLFactory.IdeaRpt.GetWhereEqual(ESqlConnectionSign.And, MIdeaRpt.DeviceType, filter.DeviceType);
                    m_centerSubInfoWheres.Add(whereDeviceType);
                }

                ToDisplayCenter(temp);
            }
            catch (Exception)
            {
                // Logs a fixed message; the exception detail is not recorded.
                MyLog.Log.Print.Error("过滤数据出错。");
            }
            
        }
        /// <summary>
        /// 改变选择状态
        /// </summary>
        /// <param name="value"></param>
        private void SelectAllState(bool? value)
        {
            // IsSelectAll is raised only while IsChecked is written on the UI thread, so the
            // Checked and Unchecked handlers return early.
            if (CenterControl != null)
            {
                InvokeHelper.Invoke(CenterControl, delegate ()
                {
                    IsSelectAll = true;
                    CenterControl.SelectAllCheck.IsChecked = value;
                    IsSelectAll = false;
                });
            }
        }

        public bool Export(BaseReportFileFilter fileFilter)
        {
            // Export needs at least one selected row. With none, a message is shown and false is
            // returned.
            List<long> uuids = ToGetSelected();
            if (uuids == null || uuids.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "RefershReportNeedSelectCreateToRefresh");
                return false;
            }
            List<string> indexColumnCode = new List<string>();
            indexColumnCode.AddRange(ExportColumnConfig.CreativeRpt);
            //获取选择的指标列列名
            List<string> indexColumnNames = new List<string>();
            foreach (string code in indexColumnCode)
            {
                // Each configured creative export code is mapped to its column title, in the order
                // the codes are configured.
                indexColumnNames.Add(ExportColumnSource.CreativeColumn[code].Title.ToString());
            }

            // The account key comes from the export filter rather than currentKey. The result is
            // whatever ExportCommand returns.
            return ReportCommand.ExportCommand(new DBKey() { Key = fileFilter.AccountId.ToString(), DBType = EDBType.Account }, indexColumnNames, uuids, fileFilter);

        }
        public static List<string> GetContentData(VCreative ORpt)
        {
            // Returns ten values in fixed column order: VDateRange, VAccountName, PlanName,
            // GroupName, IdeaTitle, RImpression, RClick, VRCtr, RCost, VRCpc. A null row gives an
            // empty list. If an exception occurs, it is logged and only the values added before it
            // are returned.
            List<string> dt = new List<string>();
            try
            {
                if (ORpt != null)
                {
                    dt.Add(ORpt.VDateRange);
                    dt.Add(ORpt.VAccountName.ToString());
                    dt.Add(ORpt.PlanName.ToString());
                    dt.Add((ORpt).GroupName.ToString());
                    dt.Add(ORpt.IdeaTitle.ToString());
                    dt.Add((ORpt).RImpression.ToString());
                    dt.Add(ORpt.RClick.ToString());
                    dt.Add(ORpt.VRCtr);
                    dt.Add(ORpt.RCost.ToString());
                    dt.Add(ORpt.VRCpc);
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("MediacRpt Export", ex);
            }
            return dt;

        }

    }
}
