/*
 * Connects the queryword report grid to a DataGridHelper and decides when its rows must be fully
 * reloaded and when they only need updating. LoadDataByFilter, the sort handler and the refresh
 * hotkey all call ToDisplayCenter, which queues a LIFOTaskState on mDisplayTimer. The timer hands
 * each task to BindingDateToThread, which compares the requested key and sort order with what is
 * currently shown. A null key clears the grid instead. The helper also keeps the three-state
 * select-all checkbox in step with the grid's row selection, and it supplies the callbacks the
 * grid uses to load, copy and select rows and to build exports.
 */
using System;
using System.Data.Common;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.SingleQuerywordReport;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.Config;
using Report.MainReport.CustomControls.CenterGrid;
using Report.Model.Common;
using System.Collections.Generic;
using System.ComponentModel;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// Each instance owns one CenterQueryword control and the DataGridHelper built for it.
    /// </summary>
    public class CenterQuerywordHelper
    {
        /// <summary>
        /// This field is static, so every instance shares one filter. LoadDataByFilter replaces it,
        /// and the row-load, index-command and full-reload calls all read whatever value it holds
        /// at that moment.
        /// </summary>
        public static Report.Model.Common.BaseReportFileFilter mRecordReportFilter = new Report.Model.Common.BaseReportFileFilter();
        /// <summary>
        /// 中间显示区服务
        /// </summary>
        DataGridHelper dataServer;
        /// <summary>
        /// 中间显示区
        /// </summary>
        CenterQueryword centerControl;
        /// <summary>
        /// 当前显示的有数据的key
        /// </summary>
        private Report.Model.Common.DBKey mCurrentDBKey;
        /// <summary>
        /// Holds the sort order requested by the user. GridSortBindingDataIndex replaces it.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlSort> currSorts;
        /// <summary>
        /// Holds the sort order that was last applied. BindingDateToThread compares it with
        /// currSorts to find out whether the order changed, then sets it to currSorts.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlSort> defaultSorts;
        /// <summary>
        /// Holds the where clauses built by LoadDataByFilter. It stays null until the first filter
        /// is loaded.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlWhere> defaultWhere;
        /// <summary>
        /// Set by ClearDisplayingData so that the next display task forces a full reload.
        /// BindingDateToThread resets it after reading it.
        /// </summary>
        private bool mIsClearData;
        /// <summary>
        /// This timer runs BindingDateToThread for every task queued through AddTask.
        /// </summary>
        LIFOTaskTimer mDisplayTimer = null;
        /// <summary>
        /// 快捷键定义
        /// </summary>
        private RoutedCommand openCommand = new RoutedCommand();
        /// <summary>
        /// Both sort fields start as the same DefaultSort list. With no change, CompareSqlSort sees
        /// them as equal and the first display does not reload because of sorting.
        /// </summary>
        public CenterQuerywordHelper(CenterQueryword aControl)
        {
            currSorts = DataGridConfig.SingleQueryword.DefaultSort;
            defaultSorts = DataGridConfig.SingleQueryword.DefaultSort;
            centerControl = aControl;
            InitCenterTblCtr();
        }

        /// <summary>
        /// 初始化中间显示区
        /// </summary>
        private void InitCenterTblCtr()
        {
            try
            {
                // The timer and dataServer are created inside this delegate. Every line after the
                // delegate uses dataServer, so it must already exist by the time the delegate
                // returns.
                InvokeHelper.InvokeOnCheck(centerControl, delegate
                {
                    // Keeps the first four grid columns fixed while the grid scrolls sideways.
                    centerControl.CenterAccountGrid.FrozenColumnCount = 4;
                    mDisplayTimer = new LIFOTaskTimer(BindingDateToThread);
                    dataServer = new DataGridHelper(centerControl, centerControl.CenterAccountGrid, centerControl.MyScrollBar);
                }, DispatcherPriority.Normal);

                // These handlers only run for user clicks. SetCenterCheckAllValue raises
                // dontDoSelectedAllChangeEvent first, so the handlers return at once when the box
                // is set from code.
                this.centerControl.SelectAllCheck.Checked += new RoutedEventHandler(selectAllCheck_Checked);
                this.centerControl.SelectAllCheck.Unchecked += new RoutedEventHandler(selectAllCheck_Unchecked);


                // These callbacks are how the grid calls back into this class: to copy and select
                // rows, to load row data, to build the index query, to sort, and to update the
                // checkbox and the no-data image.
                this.dataServer.GridCopyItem = GridCopyItem;
                this.dataServer.GridLoadData = GridLoadData;
                this.dataServer.GridSelectCountChanged = GridSelectCountChanged;
                this.dataServer.GridSelectIndexCommand = GridSelectIndexCommand;
                this.dataServer.GridSetSelectValue = GridSetSelectValue;
                this.dataServer.GridSortBindingDataIndex = GridSortBindingDataIndex;
                this.dataServer.GridClearMateInfo = GridClearMateInfo;
                this.dataServer.NodataShowImage = NodataShowImage;
                this.dataServer.DefaultSorts = defaultSorts;

                // ShowColumns and IndexColumn are set before InitControl, which is called last.
                this.dataServer.ShowColumns = DataGridConfig.SingleQueryword.GridShowColumns.ToArray();
                this.dataServer.IndexColumn = DataGridConfig.SingleQueryword.IndexColumn;
                this.dataServer.InitControl();


                //添加刷新快捷键
                Manage.HotkeyModel hotkey = null;
                // The refresh key is bound only if a "RefreshCenter" hotkey is configured.
                // Pressing it runs openCommand_Executed.
                hotkey = Manage.HotkeyManager.GetHotkey("RefreshCenter");
                if (hotkey != null)
                {
                    centerControl.RefreshCommandBinding.Command = openCommand;
                    centerControl.RefreshCommandBinding.Executed += new ExecutedRoutedEventHandler(openCommand_Executed);
                    centerControl.RefreshKeyBinding.Key = hotkey.Key;
                    centerControl.RefreshKeyBinding.Modifiers = hotkey.Modifier;
                    centerControl.RefreshKeyBinding.Command = centerControl.RefreshCommandBinding.Command;
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清空中间数据区
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (centerControl != null)
                {
                    //清空前先取消之前未完成的刷新
  
                    LIFOTaskState task = new LIFOTaskState(null);
                    // A task whose TaskParam is null makes BindingDateToThread take its clear
                    // branch.
                    mDisplayTimer.AddTask(task);
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示中间数据
        /// </summary>
        public void ToDisplayCenter(Report.Model.Common.DBKey akey)
        {
            try
            {
                if (centerControl != null)
                {
                    //清空前先取消之前未完成的刷新

                    if (akey == null)
                    {
                        // A null key is handled the same way as ToClearDisplayCenter: the grid is
                        // cleared.
                        LIFOTaskState task = new LIFOTaskState(null);
                        mDisplayTimer.AddTask(task);
                    }
                    else
                    {
                        // The key is wrapped in an object array because BindingDateToThread reads
                        // it back as ((object[])TaskParam)[0].
                        LIFOTaskState task = new LIFOTaskState(new object[] { akey });
                        mDisplayTimer.AddTask(task);
                    }
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }


        /// <summary>
        /// 清空中间数据
        /// </summary>
        public void ToClearCenter()
        {
            // Unlike ToClearDisplayCenter, this clears at once on the calling thread. It then
            // blocks that thread, checking every 10 ms, until dataServer reports BindingComplate.
            try
            {
                ClearDisplayingData();
                while (!dataServer.BindingComplate)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Forgets the current key and sets IsClearData, so the next display request always reloads
        /// the grid's index instead of only updating it.
        /// </summary>
        private void ClearDisplayingData()
        {
            try
            {
                lock (this)
                {
                    // mCurrentDBKey is also written under this lock in BindingDateToThread.
                    mCurrentDBKey = null;
                }
                IsClearData = true;
                dataServer.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Does the work for each queued task. A task carrying a key either reloads the index
        /// (ToLoadBindingDataIndex) or only refreshes the shown rows (ToBindingDataUpdate). A task
        /// with no key clears the grid. Cancelled tasks do nothing.
        /// </summary>
        private void BindingDateToThread(LIFOTaskState b)
        {
            try
            {
                if (b != null && b.TaskParam != null)
                {
                    if (b.TaskCancel)
                    {
                        return;
                    }
                    // needShowKey may be the very object stored in mCurrentDBKey, for example when
                    // the refresh hotkey or a sort change passes mCurrentDBKey back in.
                    Report.Model.Common.DBKey needShowKey = ((object[])b.TaskParam)[0] as Report.Model.Common.DBKey;
                    bool needUpdateData = false;
                    // A full reload is forced when the grid was cleared since the last display,
                    // when the key changed, or when the sort order changed. Example: the same
                    // account key with an unchanged sort and no clear in between goes only to
                    // ToBindingDataUpdate.
                    if (IsClearData)
                    {
                        IsClearData = false;
                        needUpdateData = true;
                    }
                    if (!needUpdateData && !DataGridCompare.CompareDBKey(needShowKey, mCurrentDBKey))
                    {
                        needUpdateData = true;
                    }
                    lock (this)
                    {
                        // mCurrentDBKey is kept as one object. Its DBType and Key are copied from
                        // the request rather than the reference being replaced, so it is never
                        // null after this block.
                        if (mCurrentDBKey == null)
                        {
                            mCurrentDBKey = new Report.Model.Common.DBKey();
                        }
                        if (needShowKey != null)
                        {
                            mCurrentDBKey.DBType = needShowKey.GetDBType();
                            mCurrentDBKey.Key = needShowKey.Key;
                        }
                    }

                    // After a column-header sort, currSorts is a new list that differs from
                    // defaultSorts, so the index is reloaded with the new order.
                    if (!needUpdateData && !DataGridCompare.CompareSqlSort(defaultSorts, currSorts))
                    {
                        needUpdateData = true;
                    }
                    // The order is recorded as applied, so the next task with the same order does
                    // not reload again.
                    defaultSorts = currSorts;

                    if (needUpdateData)
                    {
                        // A reload uses the where clauses from LoadDataByFilter, the current sort
                        // order and the shared filter.
                        dataServer.ToLoadBindingDataIndex(mCurrentDBKey, defaultWhere, defaultSorts, mRecordReportFilter);
                    }
                    else
                    {
                        dataServer.ToBindingDataUpdate(mCurrentDBKey);
                    }
                }
                else
                {
                    // This branch also runs when TaskParam is null. A cancelled clear request is
                    // skipped as well.
                    if (b.TaskCancel)
                    {
                        return;
                    }
                    ClearDisplayingData();
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        private bool IsClearData
        {
            get { return mIsClearData; }
            set { mIsClearData = value; }
        }

        public void ToBindingDataAddDelete(Report.Model.Common.DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }


        #region ISelectAllCheck        

        /// <summary>
        /// b is true when the grid has rows. True hides the no-data image and false shows it.
        /// </summary>
        private void NodataShowImage(bool b)
        {
            if (b)
            {
                InvokeHelper.InvokeOnCheck(centerControl, delegate
                {
                    centerControl.NoDataImage.Visibility = Visibility.Collapsed;
                }, DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(centerControl, delegate
                {
                    centerControl.NoDataImage.Visibility = Visibility.Visible;
                }, DispatcherPriority.Normal);
            }
        }
        /// <summary>
        /// 全选复选框选中
        /// </summary>
        private void selectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectAll();
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 全选复选框去掉选中
        /// </summary>
        private void selectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                UnSelectAll();
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        private void openCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Passes the key that is already shown. With no clear and no sort change, this
                // only updates the rows. If nothing is shown yet, the key is null and the grid is
                // cleared.
                ToDisplayCenter(mCurrentDBKey);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Raised only while SetCenterCheckAllValue sets IsChecked, so that SelectAll and
        /// UnSelectAll ignore changes made from code.
        /// </summary>
        bool dontDoSelectedAllChangeEvent = false;


        /// <summary>
        /// 全选
        /// </summary>
        private void SelectAll()
        {
            try
            {
                if (dontDoSelectedAllChangeEvent) return;
                // BindingComplate is read before selecting. If binding had not finished, the box
                // ends up half-checked (null) rather than checked.
                bool currCheck = dataServer.BindingComplate;

                // The selection is cleared first, so afterwards exactly the indexes returned by
                // ToGetIndexAll are selected.
                dataServer.ToClearSelect();

                List<long> indexs = dataServer.ToGetIndexAll();
                if (indexs != null && indexs.Count > 0)
                {
                    foreach (var index in indexs)
                    {
                        dataServer.ToSetSelect(index);
                    }
                }
                // Redraws the rows so the new selection state is shown.
                dataServer.ToBindingDataUpdate(mCurrentDBKey);
                if (currCheck)
                {
                    SetCenterCheckAllValue(true);
                }
                else
                {
                    SetCenterCheckAllValue(null);
                }

            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取消全选
        /// </summary>
        private void UnSelectAll()
        {
            try
            {
                if (dontDoSelectedAllChangeEvent) return;
                // Does nothing when no row is selected, so a box that is already empty causes no
                // redraw.
                bool currValue = dataServer.ToGetSelectCount() != 0;
                if (currValue)
                {
                    dataServer.ToClearSelect();
                    dataServer.ToBindingDataUpdate(mCurrentDBKey);
                    SetCenterCheckAllValue(false);
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 通过单选checkbox的选择来显示底部复选CheckBox的显示状态
        /// </summary>
        private void GridClearMateInfo()
        {
            // Called by the grid to reset the select-all box to unchecked.
            try
            {
                SetCenterCheckAllValue(false);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置底部复选CheckBox的显示状态
        /// </summary>
        /// <param name="value">true 全选中 false 全不选 null半选中</param>
        private void SetCenterCheckAllValue(bool? value)
        {
            // true means all rows are selected, false means none and null means some (the half
            // state). The flag is reset right after the assignment, inside the same delegate.
            if (centerControl != null)
            {
                InvokeHelper.Invoke(centerControl, delegate
                {
                    dontDoSelectedAllChangeEvent = true;
                    centerControl.SelectAllCheck.IsChecked = value;
                    dontDoSelectedAllChangeEvent = false;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Returns the selected row indexes kept by dataServer. Export uses these as the rows to
        /// export.
        /// </summary>
        private List<long> GetSelected()
        {
            return dataServer.ToGetSelected();
        }
        #endregion
        #region Grid
        /// <summary>
        /// 复制行数据
        /// </summary>
        /// <param name="refViewModel"></param>
        /// <param name="aViewModel"></param>
        private void GridCopyItem(object refViewModel, object aViewModel)
        {
            // Both arguments are cast to VQueryword. CopyDate copies from the first object into
            // the second, and any exception is logged and dropped.
            try
            {
                Report.Model.ReportDB.VQueryword source = refViewModel as Report.Model.ReportDB.VQueryword;
                Report.Model.ReportDB.VQueryword target = aViewModel as Report.Model.ReportDB.VQueryword;
                source.CopyDate(target);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// grid加载新数据
        /// </summary>
        /// <param name="aDBKey"></param>
        /// <param name="aUUIDs"></param>
        /// <param name="aSelectCommand"></param>
        /// <returns></returns>
        private List<object> GridLoadData(Report.Model.Common.DBKey aDBKey, List<long> aUUIDs, Report.Model.SQL.Model.SqlColumn[] aSelectCommand)
        {
            // Row data is always loaded with the current static filter, not with a filter passed
            // in by the grid.
            return BSingleQueryword.GridLoadData(aDBKey, aUUIDs, mRecordReportFilter, aSelectCommand);
        }

        /// <summary>
        /// 选中条目数量变更事件
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void GridSelectCountChanged(int arg1, int arg2)
        {
            // The box shows unchecked if either count is zero, checked if the counts are equal,
            // and half-checked otherwise. Example: 3 and 10 gives null (half); 10 and 10 gives
            // true (checked).
            try
            {
                //处理全选或全选中等状态的确认
                if (arg2 == 0 || arg1 == 0)
                {
                    SetCenterCheckAllValue(false);
                }
                else if (arg1 == arg2)
                {
                    SetCenterCheckAllValue(true);
                }
                else
                {
                    SetCenterCheckAllValue(null);
                }
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载选择数据的索引
        /// </summary>
        /// <param name="aDBKey"></param>
        /// <param name="aWheres"></param>
        /// <param name="aSorts"></param>
        /// <param name="aSelect"></param>
        /// <returns></returns>
        private DbCommand GridSelectIndexCommand(Report.Model.Common.DBKey aDBKey, List<Report.Model.SQL.Model.SqlWhere> aWheres, List<Report.Model.SQL.Model.SqlSort> aSorts, Report.Model.SQL.Model.SqlColumn aSelect)
        {
            // The index query also includes the shared filter next to the grid's where clauses and
            // sort order.
            return BSingleQueryword.GridSelectIndexCommand(aDBKey, mRecordReportFilter, aWheres, aSorts, aSelect);
        }

        /// <summary>
        /// 设置行选中状态
        /// </summary>
        /// <param name="refViewModel"></param>
        /// <param name="value"></param>
        private void GridSetSelectValue(object refViewModel, bool value)
        {
            // The row must be a VQueryword. Otherwise the cast gives null and the resulting
            // exception is logged.
            try
            {
                (refViewModel as Report.Model.ReportDB.VQueryword).ProSelected = value;
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        #endregion
        #region SortBindingDataIndex

        /// <summary>
        /// 按列排序
        /// </summary>
        /// <param name="filedName"></param>
        private void GridSortBindingDataIndex(string filedName, ListSortDirection? sortDirection)
        {
            try
            {
                // An empty field name or a null direction (an unsorted column) restores the
                // configured default order.
                if (string.IsNullOrEmpty(filedName) || sortDirection == null)
                {
                    currSorts = DataGridConfig.SingleQueryword.DefaultSort;
                }
                else
                {
                    currSorts = new List<Report.Model.SQL.Model.SqlSort>();

                    // Starts as Ascending, so any other direction value also sorts ascending.
                    Report.Model.SQL.Enum.ESqlOrder order = Report.Model.SQL.Enum.ESqlOrder.Ascending;
                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            order = Report.Model.SQL.Enum.ESqlOrder.Ascending;
                            break;
                        case ListSortDirection.Descending:
                            order = Report.Model.SQL.Enum.ESqlOrder.Descending;
                            break;
                    }
                    // The date-range column has no single field of its own. It is sorted by start
                    // date and then by end date, both in the same direction.
                    if (filedName == Report.Model.ReportDB.VQueryword.RDateRangeLongName)
                    {
                        Report.Model.SQL.Model.SqlSort sqlSort1 = new Report.Model.SQL.Model.SqlSort();
                        sqlSort1.ColumnName = Report.Model.ReportDB.VQueryword.RStartDateName;
                        sqlSort1.Order = order;
                        sqlSort1.TableName = Report.Model.ReportDB.MSingleQueryword.TableName;
                        currSorts.Add(sqlSort1);
                        Report.Model.SQL.Model.SqlSort sqlSort2 = new Report.Model.SQL.Model.SqlSort();
                        sqlSort2.ColumnName = Report.Model.ReportDB.VQueryword.REndDateName;
                        sqlSort2.Order = order;
                        sqlSort2.TableName = Report.Model.ReportDB.MSingleQueryword.TableName;
                        currSorts.Add(sqlSort2);
                    }
                    else
                    {
                        Report.Model.SQL.Model.SqlSort sqlSort1 = new Report.Model.SQL.Model.SqlSort();
                        sqlSort1.ColumnName = filedName;
                        sqlSort1.Order = order;
                        // Columns listed in ReportColumns get an empty table name. Every other
                        // column is qualified with the queryword table.
                        if (DataGridConfig.SingleQueryword.ReportColumns.Contains(filedName))
                        {
                            sqlSort1.TableName = "";
                        }
                        else
                        {
                            sqlSort1.TableName = Report.Model.ReportDB.MSingleQueryword.TableName;
                        }
                        currSorts.Add(sqlSort1);
                    }
                }
                // Queues a display of the current key. Because currSorts changed,
                // BindingDateToThread will reload the index in the new order.
                this.ToDisplayCenter(mCurrentDBKey);
            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        /// <summary>
        /// 按账户ID加载数据
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(Report.Model.Common.BaseReportFileFilter filter)
        {
            try
            {
                // Blocks until the grid has finished clearing. The clear also sets IsClearData, so
                // the display queued below always reloads.
                ToClearCenter();

                //将该赋值放到重新查询的开始处,毕竟只有确定开始查询后才将条件传赋值出去,这样可以在用户重定串条件后取消查询.
                mRecordReportFilter = filter;

                // The key identifies the account whose data is queried, stored as the account id
                // in string form.
                Report.Model.Common.DBKey aDBKey = new Report.Model.Common.DBKey();
                aDBKey.Key = filter.AccountId.ToString();
                defaultWhere = new List<Report.Model.SQL.Model.SqlWhere>();

                aDBKey.DBType = Report.Model.CommEnum.EDBType.Account;

                Report.Model.SQL.Model.SqlWhere needWhere1 = new Report.Model.SQL.Model.SqlWhere();

                // These are the two default where clauses: the date range must lie between the
                // filter's start and end dates, and the device type must equal the filter's value.
                needWhere1 = BLLFactory.SingleQueryword.GetWhereBetweenAnd(Report.Model.SQL.Enum.ESqlConnectionSign.And, Report.Model.ReportDB.VQueryword.RDateRangeLongName, filter.StartDate, filter.EndDate);
                defaultWhere.Add(needWhere1);

                Report.Model.SQL.Model.SqlWhere needWhere = BLLFactory.SingleQueryword.GetWhereEqual(Report.Model.SQL.Enum.ESqlConnectionSign.And, Report.Model.ReportDB.MSingleQueryword.RDeviceTypeName, filter.DeviceType);
                defaultWhere.Add(needWhere);

                ToDisplayCenter(aDBKey);
            }
            catch (Exception)
            {
                // Only a fixed message is logged here, not the exception itself.
                Report.Model.Log.MyLog.Log.Print.Error("LoadDataByFilter" + "出错");
            }
        }

        /// <summary>
        /// 执行导出命令
        /// </summary>
        public bool Export(Report.Model.Common.BaseReportFileFilter fileFilter)
        {
            // Export needs at least one selected row. Otherwise a message asks the user to select
            // an account first, and the method returns false.
            List<long> longArray = GetSelected();
            if (longArray == null || longArray.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "请先选择要导出的账户，再导出。");
                return false;
            }
            // Each configured export column name is mapped to the title shown in the export,
            // keeping the configured order.
            List<string> cols = new List<string>();
            cols.AddRange(Model.Export.ExportColumnConfig.QuerywordRpt);
            List<string> cols2 = new List<string>();
            foreach (string item in cols)
            {
                cols2.Add(Model.Export.ExportColumnSource.QuerywordColumn[item].Title.ToString());
            }
            // The export key comes from the filter passed in here, not from the shared
            // mRecordReportFilter, and only the selected row indexes are exported.
            return ReportCommand.ExportCommand(new Report.Model.Common.DBKey() { Key = fileFilter.AccountId.ToString(), DBType = Report.Model.CommEnum.EDBType.Account }, cols2, longArray, fileFilter);
        }

        /// <summary>
        /// Static. It turns one report row into 13 strings in a fixed order. A null row gives an
        /// empty list, and if an exception is thrown part-way, the values added before it are still
        /// returned.
        /// </summary>
        public static List<string> GetContentData(Report.Model.ReportDB.VQueryword ORpt)
        {
            List<string> list = new List<string>();
            try
            {
                if (ORpt == null)
                {
                    return list;
                }
                // VDateRange, VRCtr and VRCpc are added as they are. The other values are
                // converted with ToString.
                list.Add(ORpt.VDateRange);
                list.Add(ORpt.VAccountName.ToString());
                list.Add(ORpt.PlanName.ToString());
                list.Add(ORpt.GroupName.ToString());
                list.Add(ORpt.IdeaName.ToString());
                list.Add(ORpt.TriggerType.ToString());
                list.Add(ORpt.Keyword.ToString());
                list.Add(ORpt.Queryword.ToString());
                list.Add(ORpt.RImpression.ToString());
                list.Add(ORpt.RClick.ToString());
                list.Add(ORpt.VRCtr);
                list.Add(ORpt.RCost.ToString());
                list.Add(ORpt.VRCpc);

            }
            catch (Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error("CenterQuerywordHelper", ex);
            }
            return list;
        }
    }
}
