/*
 * Drives a city-level report grid. A DataGridHelper is wired with callbacks that load, copy, sort
 * and mark VCity rows, and display and clear requests are queued on a LIFOTaskTimer whose callback
 * either reloads the row index or only refreshes the shown rows. LoadDataByFilter turns a report
 * filter into an account DBKey plus date and device where-clauses, then queues a display.
 * Column-header sorting rebuilds the pending sort and queues another display. The select-all
 * checkbox, an optional hotkey and the grid's selection counts keep a three-state checkbox in
 * step, and Export and GetContentData produce column titles and row text for exporting the
 * selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using Report.Bll.BCommons;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.Config;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model.Export;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Report.Bll.BLLManager;
using Report.Bll.RegionReport;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterCityHelper
    {
        /// <summary>
        /// Created on the control's dispatcher in InitializeManager; every load, selection and
        /// refresh goes through it, so it must exist before any public method is called.
        /// </summary>
        private DataGridHelper _dataGridHelper;

        private CenterCity _control;

        /// <summary>
        /// Key of the data currently shown. ClearGrid sets it to null, and the timer callback
        /// recreates it and copies the requested key's values into it, both under lock(this).
        /// </summary>
        private DBKey mActiveDBKey;

        /// <summary>
        /// Static, so every instance shares one filter. LoadDataByFilter replaces it, and it is
        /// passed to the index query, the row load and the index reload in the timer callback.
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        /// Sort requested by the last header click; the timer callback compares it with DefaultSort
        /// to decide whether the index must be rebuilt.
        /// </summary>
        private List<SqlSort> NewSort;

        /// <summary>
        /// Sort last applied to the grid. The constructor assigns the same configured list to it
        /// and to NewSort, so an unchanged sort does not force a reload.
        /// </summary>
        private List<SqlSort> DefaultSort;
        /// <summary>
        /// Where-clauses built by LoadDataByFilter; null until that method first runs.
        /// </summary>
        private List<SqlWhere> AllWheres;

        /// <summary>
        /// True while SetSelectAll writes the checkbox, so the Checked/Unchecked handlers raised by
        /// that write return at once instead of selecting or clearing rows again.
        /// </summary>
        private bool WindowsChanging = false;

        private LIFOTaskTimer mTimer;

        /// <summary>
        /// Command used only for the select-all hotkey binding set up in InitializeManager.
        /// </summary>
        private RoutedCommand _myCommand = new RoutedCommand();
        
        public CenterCityHelper(CenterCity aControl)
        {
            NewSort = DataGridConfig.CityReport.DefaultSort;
            DefaultSort = DataGridConfig.CityReport.DefaultSort;
            _control = aControl;
            InitializeManager();
        }

        /// <summary>
        /// Creates the grid helper and timer on the control's dispatcher, then hooks checkbox
        /// events and grid callbacks. InitControl is called only after every callback and column
        /// setting is assigned. Any exception is logged and leaves the helper partly set up.
        /// </summary>
        private void InitializeManager()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(_control, () =>
                {
                    // Keeps the first four grid columns fixed while scrolling horizontally.
                    _control.CenterAccountGrid.FrozenColumnCount = 4;
                    mTimer = new LIFOTaskTimer(lifo_TimeCallback);
                    _dataGridHelper = new DataGridHelper(_control, _control.CenterAccountGrid, _control.MyScrollBar);
                }, DispatcherPriority.Normal);

                
                _control.SelectAllCheck.Checked += SelectAllCheck_Checked;
                _control.SelectAllCheck.Unchecked += SelectAllCheck_Unchecked;
                // These delegates are how the generic grid helper reaches city-report specifics:
                // row copying, row loading, selection marking, sorting and the index query.
                _dataGridHelper.GridCopyItem = TDataGrid_CopyItem;
                _dataGridHelper.GridLoadData = Grid_LoadData;
                _dataGridHelper.GridSelectCountChanged = Grid_SelectCountChanged;
                _dataGridHelper.GridSelectIndexCommand = TDataGrid_SelectIndexCommand;
                _dataGridHelper.GridSetSelectValue = TDataGrid_SetSelectValue;
                _dataGridHelper.GridSortBindingDataIndex = TDataGrid_SortBindingDataIndex;
                _dataGridHelper.GridClearMateInfo = Grid_ClearMateInfo;
                _dataGridHelper.NodataShowImage = NodataShowImage;
                _dataGridHelper.DefaultSorts = DefaultSort;
                _dataGridHelper.ShowColumns = DataGridConfig.CityReport.GridShowColumns.ToArray();
                _dataGridHelper.IndexColumn = DataGridConfig.CityReport.IndexColumn;
                _dataGridHelper.InitControl();

                // The select-all key binding is only configured when HotkeyManager returns a
                // hotkey for id "7"; otherwise the binding keeps its default command and key.
                HotkeyModel hotkey = null;
                hotkey = HotkeyManager.GetHotkey("7");
                if (null != hotkey)
                {
                    _control.SelectAllCommandBinding.Command = _myCommand;
                    _control.SelectAllCommandBinding.Executed += SelectAllCommandBinding_Executed;
                    _control.SelectAllKeyBinding.Key = hotkey.Key;
                    _control.SelectAllKeyBinding.Modifiers = hotkey.Modifier;
                    _control.SelectAllKeyBinding.Command = _control.SelectAllCommandBinding.Command;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Set by ClearGrid and consumed once by the timer callback, which then forces a full index
        /// reload even if the key and sort are unchanged.
        /// </summary>
        bool _isFlush;
        bool IsFlush()
        {
            return _isFlush;
        }

        void setIsFlush(bool value)
        {
            _isFlush = value;
        }

        #region  界面方法
        /// <summary>
        /// 清空显示界面
        /// </summary>
        public void ToClearDisplayCenter()
        {
            // A task with a null parameter is read by lifo_TimeCallback as a request to clear the
            // grid.
            try
            {
                if (_control != null)
                {
                    LIFOTaskState lifoState = new LIFOTaskState(null);
                    mTimer.AddTask(lifoState);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Queues a display of the given key; a null key queues the same null-parameter task as
        /// ToClearDisplayCenter, which clears the grid.
        /// </summary>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (_control != null)
                {
                    if (null != akey)
                    {
                        LIFOTaskState lifoState = new LIFOTaskState(new object[] { akey });
                        mTimer.AddTask(lifoState);
                    }
                    else
                    {
                        LIFOTaskState lifoState = new LIFOTaskState(null);
                        mTimer.AddTask(lifoState);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Clears synchronously and blocks the calling thread, polling every 10 ms until the grid
        /// helper reports its binding complete.
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                ClearGrid();
                while (!_dataGridHelper.BindingComplate)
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
        /// Dropping the active key and raising the flush flag makes the next display request load
        /// from scratch rather than update in place.
        /// </summary>
        private void ClearGrid()
        {
            try
            {
                //清空当前加载数据
                lock (this)
                {
                    mActiveDBKey = null;
                }
                setIsFlush(true);
                _dataGridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

        /// <summary>
        /// Runs each queued task. With a key, a full index reload happens if the flush flag was
        /// set, the key differs from the active key, or the sort changed; otherwise only the bound
        /// rows are refreshed. For example, after LoadDataByFilter the earlier ToClearCenter has
        /// set the flag, so the queued key reloads with the new wheres.
        /// </summary>
        private void lifo_TimeCallback(LIFOTaskState state)
        {
            try
            {
                if (state != null && state.TaskParam != null)
                {
                    if (state.TaskCancel)
                    {
                        return;
                    }

                    // The key is the first element of the object array built by ToDisplayCenter.
                    DBKey key = (state.TaskParam as object[])[0] as DBKey;

                    //判断数据源是否发生改变
                    bool sourceChange = false;
                    if (IsFlush())
                    {
                        setIsFlush(false);
                        sourceChange = true;
                    }
                    //判断当前加载数据的类别是否与之前的加载的相同
                    if (!sourceChange && !DataGridCompare.CompareDBKey(key, mActiveDBKey))
                    {
                        sourceChange = true;
                    }

                    // Copies the key's type and value into the active key instead of keeping the
                    // caller's object, so mActiveDBKey is the one instance passed to the grid
                    // helper.
                    lock (this)
                    {
                        if (null == mActiveDBKey)
                        {
                            mActiveDBKey = new DBKey();
                        }
                        if (null != key)
                        {
                            mActiveDBKey.DBType = key.GetDBType();
                            mActiveDBKey.Key = key.Key;
                        }
                    }

                    //判断两个sort的数据是否相同
                    if (!sourceChange && !DataGridCompare.CompareSqlSort(DefaultSort, NewSort))
                    {
                        sourceChange = true;
                    }
                    // Recorded after the comparison so the next task compares against the sort
                    // just applied.
                    DefaultSort = NewSort;

                    if (sourceChange)
                    {
                        _dataGridHelper.ToLoadBindingDataIndex(mActiveDBKey, AllWheres, DefaultSort, mRecordReportFilter);
                    }
                    else
                    {
                        _dataGridHelper.ToBindingDataUpdate(mActiveDBKey);
                    }
                }
                else
                {
                    // A task without a parameter clears the grid unless it was cancelled.
                    if (state.TaskCancel)
                    {
                        return;
                    }
                    ClearGrid();//清除数据
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// The flag means data is present: true hides the no-data image and false shows it, both on
        /// the control's dispatcher.
        /// </summary>
        private void NodataShowImage(bool b)
        {
            if (b)
            {
                InvokeHelper.InvokeOnCheck(_control, () =>
                {
                    _control.NoDataImage.Visibility = Visibility.Collapsed;
                }, DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(_control, () =>
                {
                    _control.NoDataImage.Visibility = Visibility.Visible;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// User checking the box selects every row; the WindowsChanging guard inside SelectAll
        /// ignores programmatic changes.
        /// </summary>
        void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                UnselectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// The hotkey always selects all rows; it never clears the selection.
        /// </summary>
        void SelectAllCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                SelectAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        List<long> GetSelected()
        {
            return _dataGridHelper.ToGetSelected();
        }



        /// <summary>
        /// Sets the checkbox on the control's dispatcher; null shows the indeterminate state.
        /// WindowsChanging is raised around the write so the resulting Checked/Unchecked events are
        /// ignored.
        /// </summary>
        void SetSelectAll(bool? value)
        {
            if (null != _control)
            {
                InvokeHelper.Invoke(_control, () =>
                {
                    this.WindowsChanging = true;
                    _control.SelectAllCheck.IsChecked = value;
                    this.WindowsChanging = false;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Clears the selection, marks every uuid currently in the index and refreshes the rows.
        /// The box is set to true only if binding had completed when this started; otherwise it is
        /// shown indeterminate.
        /// </summary>
        private void SelectAll()
        {
            try
            {
                if (this.WindowsChanging)
                {
                    return;
                }

                bool complate = _dataGridHelper.BindingComplate;
                _dataGridHelper.ToClearSelect();
                List<long> uuids = _dataGridHelper.ToGetIndexAll();
                if (null != uuids && uuids.Count > 0)
                {
                    foreach (long uuid in uuids)
                    {
                        _dataGridHelper.ToSetSelect(uuid);
                    }
                }
                _dataGridHelper.ToBindingDataUpdate(mActiveDBKey);
                if (complate)
                {
                    SetSelectAll(true);
                }
                else
                {
                    SetSelectAll(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Does nothing when no row is selected, so unchecking an empty selection triggers no
        /// refresh.
        /// </summary>
        private void UnselectAll()
        {
            try
            {
                if (this.WindowsChanging)
                {
                    return;
                }
                if (_dataGridHelper.ToGetSelectCount() != 0)
                {
                    _dataGridHelper.ToClearSelect();
                    _dataGridHelper.ToBindingDataUpdate(mActiveDBKey);
                    SetSelectAll(false);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Called by the grid helper when it clears its selection data; resets the checkbox to
        /// unchecked.
        /// </summary>
        private void Grid_ClearMateInfo()
        {
            try
            {
                SetSelectAll(false);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            
        }

        
        #endregion

        #region  DataGrid
        /// <summary>
        /// Copies one VCity's values onto another through CopyDate. If either object is not a
        /// VCity, the resulting exception is logged and nothing is copied.
        /// </summary>
        private void TDataGrid_CopyItem(object src, object dst)
        {
            try
            {
                VCity oSrc = src as VCity;
                VCity oDst = dst as VCity;
                oSrc.CopyDate(oDst);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

        /// <summary>
        /// Loads the row objects for the given uuids, applying the shared report filter and the
        /// requested columns.
        /// </summary>
        private List<object> Grid_LoadData(DBKey key, List<long> aUUIDs, SqlColumn[] commons)
        {
            return BCityReport.GridLoadData(key, aUUIDs, mRecordReportFilter, commons);
        }

        /// <summary>
        /// Maps selection counts to the checkbox: 0 of 0 or 0 of 5 gives unchecked, 5 of 5 gives
        /// checked, and 2 of 5 gives indeterminate.
        /// </summary>
        private void Grid_SelectCountChanged(int selectCount, int totalCount)
        {
            try
            {
                if (totalCount == 0 || selectCount == 0)
                {
                    SetSelectAll(false);
                }
                else if (selectCount == totalCount)
                {
                    SetSelectAll(true);
                }
                else
                {
                    SetSelectAll(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            
        }

        /// <summary>
        /// Builds the query that returns the row index for the key, wheres and sorts, with the
        /// shared filter applied.
        /// </summary>
        private DbCommand TDataGrid_SelectIndexCommand(DBKey key, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn common)
        {
            return BCityReport.GridSelectIndexCommand(key, mRecordReportFilter, aWheres, aSorts, common);
        }

        private void TDataGrid_SetSelectValue(object src, bool selected)
        {
            try
            {
                (src as VCity).ProSelected = selected;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            
        }

        /// <summary>
        /// Turns a header sort into NewSort and queues a display; the sort difference then makes
        /// the timer callback reload the index. A missing column or direction restores the
        /// configured default sort.
        /// </summary>
        private void TDataGrid_SortBindingDataIndex(string columnName, ListSortDirection? sortDirection)
        {
            try
            {
                if (string.IsNullOrEmpty(columnName) || !sortDirection.HasValue)
                {
                    NewSort = DataGridConfig.CityReport.DefaultSort;
                }
                else
                {
                    NewSort = new List<SqlSort>();
                    ESqlOrder interior = ESqlOrder.Ascending;
                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            interior = ESqlOrder.Ascending;
                            break;
                        case ListSortDirection.Descending:
                            interior = ESqlOrder.Descending;
                            break;
                    }
                    // The CTR column is sorted by impressions and then clicks in the same
                    // direction, rather than by a column named RCtr.
                    if (columnName == "RCtr")
                    {
                        SqlSort tsort1 = new SqlSort();
                        tsort1.ColumnName = "FImpression";
                        tsort1.Order = interior;
                        tsort1.TableName = MCityReport.TableName;
                        NewSort.Add(tsort1);
                        SqlSort tsort2 = new SqlSort();
                        tsort2.ColumnName = "FClick";
                        tsort2.Order = interior;
                        tsort2.TableName = MCityReport.TableName;
                        NewSort.Add(tsort2);
                    }
                    else
                    {
                        SqlSort tsort = new SqlSort();
                        tsort.ColumnName = columnName;
                        tsort.Order = interior;
                        // Columns listed in ReportColumns get an empty table name; every other
                        // column is qualified with the city report table.
                        if (DataGridConfig.CityReport.ReportColumns.Contains(columnName))
                        {
                            tsort.TableName = "";
                        }
                        else
                        {
                            tsort.TableName = MCityReport.TableName;
                        }
                        NewSort.Add(tsort);
                    }
                }
                // Reuses the active key; if the grid was cleared and the key is null, this queues
                // a clear instead.
                ToDisplayCenter(mActiveDBKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region  关闭

        private void ToGetPlaceDateOutCenter()
        {
            try
            {
                _dataGridHelper.ToGetSelectCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }
        #endregion

        #region  数据逻辑
        /// <summary>
        /// Clears the grid first, which also sets the flush flag so the display queued at the end
        /// rebuilds the index. It then stores the filter, builds an account key and rebuilds
        /// AllWheres. Errors are logged with a fixed message and no exception details.
        /// </summary>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                ToClearCenter();
                mRecordReportFilter = filter;
                DBKey request = new DBKey();
                request.Key = filter.AccountId.ToString();
                request.DBType = EDBType.Account;

                AllWheres = new List<SqlWhere>();
                //日期筛选条件
                
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //查询截至到昨天的数据
                    SqlWhere tWhere1 = BLLFactory.CityReport.GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Today);
                    AllWheres.Add(tWhere1);
                }
                else
                {
                    DateTime sDaTime = filter.EndDate;

                    // When the range ends today, today is added as its own RDate match, and the
                    // between-range ends one day earlier. For example, a range from three days ago
                    // to today becomes RDate = today OR RDate between three days ago and
                    // yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere tWhere1 = BLLFactory.CityReport.GetWhereEqual(ESqlConnectionSign.Or, "RDate", DateTime.Today);
                        AllWheres.Add(tWhere1);
                        //查询时间要去除当天时间
                        sDaTime = sDaTime.AddDays(-1);
                    }

                    //查询日期
                    SqlWhere tWhere = BLLFactory.CityReport.GetWhereBetweenAnd(ESqlConnectionSign.Or, "RDate", filter.StartDate, sDaTime);
                    AllWheres.Add(tWhere);
                }


                //设备筛选条件
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere tWhere = BLLFactory.CityReport.GetWhereEqual(ESqlConnectionSign.And, "RType", filter.DeviceType);
                    AllWheres.Add(tWhere);
                }

                ToDisplayCenter(request);                
            }
            catch (Exception)
            {
                MyLog.Log.Print.Error("LoadDataByDbKey has a error");
            }
        }

        #endregion

        #region  导出

        /// <summary>
        /// Exports the selected row ids. With none selected it shows a message and returns false.
        /// Column titles come from the city export config: Account level drops PlanName and
        /// GroupName, Plan level drops GroupName, and other levels keep both.
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            var srcLst = GetSelected();
            if (null == srcLst || 0 == srcLst.Count)
            {
                MessageDialog.Show(Application.Current.MainWindow, "请选择要导出的数据。");
                return false;
            }

            var tGroupNames = new List<string>();
            tGroupNames.AddRange(ExportColumnConfig.CityRpt);
            if (fileFilter.ReportLevel == BaseReportLevel.Account)
            {
                tGroupNames.Remove("PlanName");
                tGroupNames.Remove("GroupName");
            }
            if (fileFilter.ReportLevel == BaseReportLevel.Plan)
            {
                tGroupNames.Remove("GroupName");
            }
            var tTitleNames = new List<string>();
            for (int i = 0; i < tGroupNames.Count; i++)
            {
                tTitleNames.Add(ExportColumnSource.GroupColumn[tGroupNames[i]].Title.ToString());
            }

            var Request = new DBKey() { Key = fileFilter.AccountId.ToString(), DBType = EDBType.Account };

            return MainReport.Command.ReportCommand.ExportCommand(Request, tTitleNames, srcLst, fileFilter);
        }

        /// <summary>
        /// Builds one export row in column order: date range, account, then plan or plan and group
        /// by report level, province, city, impressions, clicks, CTR, cost and CPC. The plan and
        /// group rules match the columns removed in Export. A null row gives an empty list; if an
        /// exception is thrown partway, it is logged and the values added so far are returned.
        /// </summary>
        public static List<String> GetContentData(VCity ORpt, BaseReportFileFilter fileFilter)
        {
            var contentData = new List<string>();
            if (null != ORpt)
            {
                try
                {
                    contentData.Add(ORpt.VDateRange);
                    contentData.Add(ORpt.VAccountName.ToString());
                    if (fileFilter.ReportLevel == BaseReportLevel.Plan)
                    {
                        contentData.Add(ORpt.PlanName.ToString());
                    }
                    if (fileFilter.ReportLevel == BaseReportLevel.Group)
                    {
                        contentData.Add(ORpt.PlanName.ToString());
                        contentData.Add(ORpt.GroupName.ToString());
                    }
                    contentData.Add(ORpt.ProvinceName.ToString());
                    contentData.Add(ORpt.CityName.ToString());
                    contentData.Add(ORpt.RImpression.ToString());
                    contentData.Add(ORpt.RClick.ToString());
                    contentData.Add(ORpt.VRCtr);
                    contentData.Add(ORpt.RCost.ToString());
                    contentData.Add(ORpt.VRCpc);
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error("GetContentData has a error", ex);
                }                
            }

            return contentData;
        }

        #endregion

    }
}
