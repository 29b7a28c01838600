/*
 * Shows invalid-click report rows in a center data grid and keeps a three-state select-all
 * checkbox in step with the rows selected in it. The constructor wires a DataGridHelper to the
 * control, handing it callbacks that load rows, build the index query, copy rows, set selection
 * flags and react to sort and selection changes. LoadDataByFilter turns a filter into date and
 * device where clauses and asks for a display, which goes through mToDisplayTimer to
 * mToDisplayCenter; that step chooses between a full index reload and a plain refresh. The filter
 * lives in a static field, so every instance shares the filter that was set last.
 */
namespace Report.MainReport.View.BaseReportControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Report.Bll.BCommons;
    using Report.Bll.BLLManager;
    using Report.Bll.InvalidClickReport;
    using Report.ExControls.Windows;
    using Report.MainReport.Command;
    using Report.MainReport.Config;
    using Report.MainReport.CustomControls.CenterGrid;
    using Report.MainReport.Model.Export;
    using Report.Model;
    using Report.Model.Common;
    using Report.Model.CommEnum;
    using Report.Model.ReportDB;
    using Report.Model.SQL.Enum;
    using Report.Model.SQL.Model;
    using Report.MainReport.Manage;
    using MyLog = Report.Model.Log.MyLog;

    public class CenterInvalidateHelper
    {
        /// <summary>
        /// Created inside the dispatcher delegate in mControlInt; every other member reaches the
        /// grid through it.
        /// </summary>
        private DataGridHelper mCenterGridHelper;
        private CenterInvalidate mControl;
        /// <summary>
        /// Key of the data shown now. It is null after a clear, and otherwise one object that is
        /// updated in place; writes are made under lock(this).
        /// </summary>
        private DBKey mCurrentDBKey;

        /// <summary>
        /// Static and replaced by each LoadDataByFilter call; the load, index-query and display
        /// callbacks all read it.
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        /// mSort is the sort asked for most recently, and mSortDefault the sort used by the last
        /// display; mToDisplayCenter compares the two to spot a sort change.
        /// </summary>
        private List<SqlSort> mSort;
        private List<SqlSort> mSortDefault;
        /// <summary>
        /// Date and device clauses built by LoadDataByFilter and passed to each full index reload.
        /// </summary>
        private List<SqlWhere> mTimeWhere;

        /// <summary>
        /// Set by mClearCenterData and consumed by the next display task, so the first display
        /// after a clear always reloads the index.
        /// </summary>
        private bool mToClearCenter;
        private LIFOTaskTimer mToDisplayTimer;
        private RoutedCommand SearchCommand;
        /// <summary>
        /// True only while mSetSelectAllCheckValue is setting the checkbox, so the Checked and
        /// Unchecked handlers raised by that set do nothing.
        /// </summary>
        private bool syncSearchCheckStatuses;

        public CenterInvalidateHelper(CenterInvalidate aControl)
        {
            // Both sort fields start as the same default list, so the first display sees no sort
            // change.
            this.mSort = DataGridConfig.InvalidateReport.DefaultSort;
            this.mSortDefault = DataGridConfig.InvalidateReport.DefaultSort;
            this.SearchCommand = new RoutedCommand();
            this.mControl = aControl;
            this.mControlInt();
        }

        private void mControlInt()
        {
            try
            {
                // The timer and grid helper are created on the control's dispatcher. The lines
                // after this dereference mCenterGridHelper, so they need this delegate to have run
                // when InvokeOnCheck returns; if it has not, the resulting exception is caught and
                // logged and the wiring is skipped.
                InvokeHelper.InvokeOnCheck(this.mControl, new Action(delegate
                {
                    // Keeps the first four grid columns in place during horizontal scrolling.
                    this.mControl.CenterAccountGrid.FrozenColumnCount = 4;
                    this.mToDisplayTimer = new LIFOTaskTimer(new Action<LIFOTaskState>(this.mToDisplayCenter));
                    this.mCenterGridHelper = new DataGridHelper(this.mControl, this.mControl.CenterAccountGrid, this.mControl.MyScrollBar);
                }), DispatcherPriority.Normal);
                this.mControl.SelectAllCheck.Checked += new RoutedEventHandler(this.SelectAllCheck_Checked);
                this.mControl.SelectAllCheck.Unchecked += new RoutedEventHandler(this.SelectAllCheck_Unchecked);
                this.mCenterGridHelper.GridCopyItem = new Action<object, object>(this.mCenterGridHelper_GridCopyItem);
                this.mCenterGridHelper.GridLoadData = new Func<DBKey, List<long>, SqlColumn[], List<object>>(this.mCenterGridHelper_GridLoadData);
                this.mCenterGridHelper.GridSelectCountChanged = new Action<int, int>(this.mCenterGridHelper_GridSelectCountChanged);
                this.mCenterGridHelper.GridSelectIndexCommand = new Func<DBKey, List<SqlWhere>, List<SqlSort>, SqlColumn, DbCommand>(this.mCenterGridHelper_GridSelectIndexCommand);
                this.mCenterGridHelper.GridSetSelectValue = new Action<object, bool>(this.mCenterGridHelper_GridSetSelectValue);
                this.mCenterGridHelper.GridSortBindingDataIndex = new Action<string, ListSortDirection?>(this.mCenterGridHelper_GridSortBindingDataIndex);
                this.mCenterGridHelper.GridClearMateInfo = new Action(this.mCenterGridHelper_GridClearMateInfo);
                this.mCenterGridHelper.NodataShowImage = new Action<bool>(this.mCenterGridHelper_NodataShowImage);
                // The helper gets the list that mSortDefault refers to now; assigning a new list
                // to the field later does not change what the helper holds.
                this.mCenterGridHelper.DefaultSorts = this.mSortDefault;
                this.mCenterGridHelper.ShowColumns = DataGridConfig.InvalidateReport.GridShowColumns.ToArray();
                this.mCenterGridHelper.IndexColumn = DataGridConfig.InvalidateReport.IndexColumn;
                // Runs after every callback and column setting is assigned, so the helper starts
                // fully configured.
                this.mCenterGridHelper.InitControl();
                HotkeyModel model = null;
                model = HotkeyManager.GetHotkey("SearchHotkey");
                // The search shortcut is wired only when a hotkey named SearchHotkey is
                // configured. The key binding shares the same RoutedCommand, so pressing the key
                // gesture raises SearchHotkey_Executed.
                if (model != null)
                {
                    this.mControl.SearchHotkey.Command = this.SearchCommand;
                    this.mControl.SearchHotkey.Executed += new ExecutedRoutedEventHandler(this.SearchHotkey_Executed);
                    this.mControl.Hotkey.Key = model.Key;
                    this.mControl.Hotkey.Modifiers = model.Modifier;
                    this.mControl.Hotkey.Command = this.mControl.SearchHotkey.Command;
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Clears by way of the display timer without waiting: a task with no parameter reaches the
        /// clear branch of mToDisplayCenter.
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (this.mControl != null)
                {
                    LIFOTaskState task = new LIFOTaskState(null);
                    this.mToDisplayTimer.AddTask(task);
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// A null key queues the same parameterless task as ToClearDisplayCenter, and any other key
        /// is wrapped in a one-element array for mToDisplayCenter to unpack.
        /// </summary>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (this.mControl != null)
                {
                    if (akey == null)
                    {
                        LIFOTaskState task = new LIFOTaskState(null);
                        this.mToDisplayTimer.AddTask(task);
                    }
                    else
                    {
                        LIFOTaskState state2 = new LIFOTaskState(new object[] { akey });
                        this.mToDisplayTimer.AddTask(state2);
                    }
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Clears right away and then blocks the caller, polling every 10 ms, until the grid helper
        /// reports binding complete. LoadDataByFilter relies on this to swap the filter only after
        /// the clear has finished.
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                this.mClearCenterData();
                while (!this.mCenterGridHelper.BindingComplate)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private void mClearCenterData()
        {
            try
            {
                // Taken under the same lock that mToDisplayCenter uses when it creates or fills
                // mCurrentDBKey.
                lock (this)
                {
                    this.mCurrentDBKey = null;
                }
                this.mToClearCenter = true;
                this.mCenterGridHelper.ToBindingDataClear();
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Callback of mToDisplayTimer. A task with a key either reloads the index or refreshes the
        /// rows in place, and a task without one clears the grid unless it was cancelled. A
        /// cancelled task returns without touching the grid.
        /// </summary>
        private void mToDisplayCenter(LIFOTaskState b)
        {
            try
            {
                if ((b != null) && (b.TaskParam != null))
                {
                    if (b.TaskCancel)
                    {
                        return;
                    }
                    DBKey key = ((object[])b.TaskParam)[0] as DBKey;
                    // A full reload happens if a clear came first, if the key differs from the
                    // current one, or if the sort changed since the last display. When none of
                    // these holds, only the bound rows are refreshed.
                    bool flag = false;
                    if (this.mToClearCenter)
                    {
                        this.mToClearCenter = false;
                        flag = true;
                    }
                    // Once flag is set, the key comparison is skipped. After a clear mCurrentDBKey
                    // is null, but flag is already true by then.
                    if (!flag && !DataGridCompare.CompareDBKey(key, this.mCurrentDBKey))
                    {
                        flag = true;
                    }
                    lock (this)
                    {
                        // After a clear the key object is rebuilt here, and then it is only
                        // overwritten, so the grid helper keeps being handed the same instance.
                        if (this.mCurrentDBKey == null)
                        {
                            this.mCurrentDBKey = new DBKey();
                        }
                        if (key != null)
                        {
                            this.mCurrentDBKey.DBType = key.GetDBType();
                            this.mCurrentDBKey.Key = key.Key;
                        }
                    }
                    if (!flag && !DataGridCompare.CompareSqlSort(this.mSortDefault, this.mSort))
                    {
                        flag = true;
                    }
                    // Records the sort now applied, so the next task compares against it and a
                    // sort change forces only one reload.
                    this.mSortDefault = this.mSort;
                    if (flag)
                    {
                        this.mCenterGridHelper.ToLoadBindingDataIndex(this.mCurrentDBKey, this.mTimeWhere, this.mSortDefault, mRecordReportFilter);
                    }
                    else
                    {
                        this.mCenterGridHelper.ToBindingDataUpdate(this.mCurrentDBKey);
                    }
                }
                else
                {
                    // Clear tasks reach this branch too, because their TaskParam is null.
                    if (!b.TaskCancel)
                    {
                        this.mClearCenterData();
                    }
                    return;
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// True hides the no-data image and false shows it; either change is marshalled to the
        /// control's dispatcher.
        /// </summary>
        private void mCenterGridHelper_NodataShowImage(bool b)
        {
            if (b)
            {
                InvokeHelper.InvokeOnCheck(this.mControl, new Action(delegate
                {
                    this.mControl.NoDataImage.Visibility = Visibility.Collapsed;
                }), DispatcherPriority.Normal);
            }
            else
            {
                InvokeHelper.InvokeOnCheck(this.mControl, new Action(delegate
                {
                    this.mControl.NoDataImage.Visibility = Visibility.Visible;
                }), DispatcherPriority.Normal);
            }
        }

        private void SelectAllCheck_Checked(object b, RoutedEventArgs d)
        {
            try
            {
                this.mSetSelectAll();
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private void SelectAllCheck_Unchecked(object b, RoutedEventArgs d)
        {
            try
            {
                this.mSetSelectNone();
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// The search hotkey selects every indexed row, the same as checking the select-all box.
        /// </summary>
        private void SearchHotkey_Executed(object b, ExecutedRoutedEventArgs d)
        {
            try
            {
                this.mSetSelectAll();
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private List<long> mControl_SelectIndex()
        {
            return this.mCenterGridHelper.ToGetSelected();
        }

        /// <summary>
        /// A null value puts the three-state checkbox in its indeterminate state. The guard flag is
        /// set and reset inside the dispatcher delegate, around the synchronous IsChecked set, so
        /// the Checked and Unchecked events raised by that set are ignored.
        /// </summary>
        private void mSetSelectAllCheckValue(bool? value)
        {
            if (this.mControl != null)
            {
                InvokeHelper.Invoke(this.mControl, new Action(delegate
                {
                    this.syncSearchCheckStatuses = true;
                    this.mControl.SelectAllCheck.IsChecked = value;
                    this.syncSearchCheckStatuses = false;
                }), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Replaces the selection with every index from the grid helper and refreshes the bound
        /// rows. Binding completion is read before selecting: if it was complete, the box shows
        /// checked, and otherwise it shows indeterminate.
        /// </summary>
        private void mSetSelectAll()
        {
            try
            {
                if (!this.syncSearchCheckStatuses)
                {
                    bool bindingComplate = this.mCenterGridHelper.BindingComplate;
                    this.mCenterGridHelper.ToClearSelect();
                    List<long> list = this.mCenterGridHelper.ToGetIndexAll();
                    // A null or empty index list leaves the selection cleared, but the rows are
                    // still refreshed and the checkbox is still set.
                    if ((list != null) && (list.Count > 0))
                    {
                        foreach (long item in list)
                        {
                            this.mCenterGridHelper.ToSetSelect(item);
                        }
                    }
                    this.mCenterGridHelper.ToBindingDataUpdate(this.mCurrentDBKey);
                    if (bindingComplate)
                    {
                        this.mSetSelectAllCheckValue(true);
                    }
                    else
                    {
                        this.mSetSelectAllCheckValue(null);
                    }
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private void mSetSelectNone()
        {
            try
            {
                // Does nothing while the checkbox is being set from code or when nothing is
                // selected, so no refresh runs for an empty selection.
                if (!this.syncSearchCheckStatuses && (this.mCenterGridHelper.ToGetSelectCount() != 0))
                {
                    this.mCenterGridHelper.ToClearSelect();
                    this.mCenterGridHelper.ToBindingDataUpdate(this.mCurrentDBKey);
                    this.mSetSelectAllCheckValue(false);
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Whenever the grid helper clears its selection state, the checkbox returns to unchecked.
        /// </summary>
        private void mCenterGridHelper_GridClearMateInfo()
        {
            try
            {
                this.mSetSelectAllCheckValue(false);
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private void mCenterGridHelper_GridCopyItem(object b, object d)
        {
            try
            {
                // Both arguments are expected to be VInvalidateClick rows, and CopyDate copies
                // from the second onto the first.
                VInvalidateClick click = b as VInvalidateClick;
                VInvalidateClick click2 = d as VInvalidateClick;
                click.CopyDate(click2);
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        private List<object> mCenterGridHelper_GridLoadData(DBKey b, List<long> aUUIDs, SqlColumn[] d)
        {
            // Row loading always uses the shared static filter along with the key, the uuids and
            // the columns requested.
            return BInvalidClick.GridLoadData(b, aUUIDs, mRecordReportFilter, d);
        }

        /// <summary>
        /// If either count is zero the box shows unchecked, if they are equal it shows checked, and
        /// otherwise it shows indeterminate. For example, (3, 10) gives indeterminate, (10, 10)
        /// gives checked and (0, 10) gives unchecked.
        /// </summary>
        private void mCenterGridHelper_GridSelectCountChanged(int b, int d)
        {
            try
            {
                if ((d == 0) || (b == 0))
                {
                    this.mSetSelectAllCheckValue(false);
                }
                else if (b == d)
                {
                    this.mSetSelectAllCheckValue(true);
                }
                else
                {
                    this.mSetSelectAllCheckValue(null);
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// The index query is built from the shared static filter plus the where and sort lists
        /// that the grid helper passes in.
        /// </summary>
        private DbCommand mCenterGridHelper_GridSelectIndexCommand(DBKey b, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn d)
        {
            return BInvalidClick.GridSelectIndexCommand(b, mRecordReportFilter, aWheres, aSorts, d);
        }

        private void mCenterGridHelper_GridSetSelectValue(object b, bool d)
        {
            try
            {
                (b as VInvalidateClick).ProSelected = d;
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Turns a grid header sort into SQL sorts and then asks for a display. mToDisplayCenter
        /// sees that mSort differs from mSortDefault and reloads the index; if no key is loaded,
        /// the request becomes a clear.
        /// </summary>
        private void mCenterGridHelper_GridSortBindingDataIndex(string b, ListSortDirection? sortDirection)
        {
            try
            {
                // An empty column name or a missing direction means the sort was removed, so the
                // default sort comes back.
                if (string.IsNullOrEmpty(b) || !sortDirection.HasValue)
                {
                    this.mSort = DataGridConfig.InvalidateReport.DefaultSort;
                }
                else
                {
                    this.mSort = new List<SqlSort>();
                    ESqlOrder order = ESqlOrder.Ascending;
                    ListSortDirection? nullable = sortDirection;
                    if (nullable.HasValue && (nullable.GetValueOrDefault() == ListSortDirection.Descending))
                    {
                        order = ESqlOrder.Descending;
                    }
                    // The combined plan/group column sorts on two columns in the same direction.
                    // For example, a descending click gives PlanName DESC followed by GroupName
                    // DESC.
                    if (b == "PlanGroupName")
                    {
                        SqlSort item = new SqlSort();
                        item.ColumnName = "PlanName";
                        item.Order = order;
                        item.TableName = MInvalidClick.TableName;
                        this.mSort.Add(item);
                        SqlSort sort2 = new SqlSort();
                        sort2.ColumnName = "GroupName";
                        sort2.Order = order;
                        sort2.TableName = MInvalidClick.TableName;
                        this.mSort.Add(sort2);
                    }
                    else
                    {
                        SqlSort sort3 = new SqlSort();
                        sort3.ColumnName = b;
                        sort3.Order = order;
                        // Report columns are sorted with no table name, and all other columns are
                        // qualified with the invalid-click table.
                        if (DataGridConfig.InvalidateReport.ReportColumns.Contains(b))
                        {
                            sort3.TableName = "";
                        }
                        else
                        {
                            sort3.TableName = MInvalidClick.TableName;
                        }
                        this.mSort.Add(sort3);
                    }
                }
                this.ToDisplayCenter(this.mCurrentDBKey);
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error(exception);
            }
        }

        /// <summary>
        /// Clears synchronously before replacing the shared filter and the where clauses, so the
        /// next display reloads against the new filter. Any failure is logged with a fixed message,
        /// without the exception.
        /// </summary>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                this.ToClearCenter();
                mRecordReportFilter = filter;
                DBKey akey = new DBKey();
                akey.Key = filter.AccountId.ToString();
                akey.DBType = EDBType.Account;
                this.mTimeWhere = new List<SqlWhere>();
                // Dates are compared as calendar days through ToShortDateString. A range that
                // starts today becomes only RDate = today, whatever the end date is.
                if (!filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    DateTime endDate = filter.EndDate;
                    // A range that ends today is split in two. For example, a range from three
                    // days ago to today gives RDate = today OR RDate between three days ago and
                    // yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere where = BLLFactory.InvalidClick.GetWhereEqual(ESqlConnectionSign.Or, "RDate", DateTime.Today);
                        this.mTimeWhere.Add(where);
                        endDate = endDate.AddDays(-1.0);
                    }
                    SqlWhere item = BLLFactory.InvalidClick.GetWhereBetweenAnd(ESqlConnectionSign.Or, "RDate", filter.StartDate, endDate);
                    this.mTimeWhere.Add(item);
                }
                else
                {
                    SqlWhere where3 = BLLFactory.InvalidClick.GetWhereEqual(ESqlConnectionSign.And, "RDate", DateTime.Today);
                    this.mTimeWhere.Add(where3);
                }
                // Every device type except All adds an AND condition on RType.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere where4 = BLLFactory.InvalidClick.GetWhereEqual(ESqlConnectionSign.And, "RType", filter.DeviceType);
                    this.mTimeWhere.Add(where4);
                }
                this.ToDisplayCenter(akey);
            }
            catch (Exception)
            {
                MyLog.Log.Print.Error("用户报表 数据加载失败");
            }
        }

        /// <summary>
        /// Exports only the selected rows of the current account. With nothing selected, it shows a
        /// message and returns false without exporting.
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            List<long> ids = this.mControl_SelectIndex();
            if ((ids == null) || (ids.Count == 0))
            {
                MessageDialog.Show(Application.Current.MainWindow, "导出无效数据报表失败，请先选中左侧的记录");
                return false;
            }
            // Works on a copy, so removing columns for the report level leaves the shared
            // configuration list unchanged.
            List<string> list2 = new List<string>();
            list2.AddRange(ExportColumnConfig.InvalidateRpt);
            // Account level drops both plan and group columns, plan level drops only the group
            // column, and group level keeps both. This matches the optional values that
            // GetContentData writes.
            if (fileFilter.ReportLevel == BaseReportLevel.Account)
            {
                list2.Remove("PlanName");
                list2.Remove("GroupName");
            }
            if (fileFilter.ReportLevel == BaseReportLevel.Plan)
            {
                list2.Remove("GroupName");
            }
            List<string> list = new List<string>();
            foreach (string str in list2)
            {
                // Each remaining column key is turned into its display title, keeping the
                // configured order.
                list.Add(ExportColumnSource.InvalidateColumn[str].Title.ToString());
            }
            return ReportCommand.ExportCommand(new DBKey { Key = fileFilter.AccountId.ToString(), DBType = EDBType.Account }, list, ids, fileFilter);
        }

        /// <summary>
        /// Builds one export row in the same column order that Export lays out: date range,
        /// account, then plan and group as the level allows, then clicks, invalid clicks, invalid
        /// rate and invalid cost. A null row gives an empty list, and after an exception the values
        /// added so far are returned.
        /// </summary>
        public static List<string> GetContentData(VInvalidateClick ORpt, BaseReportFileFilter fileFilter)
        {
            List<string> list = new List<string>();
            try
            {
                if (ORpt != null)
                {
                    list.Add(ORpt.VDateRange);
                    list.Add(ORpt.VAccountName.ToString());
                    // Account level adds neither plan nor group, so the row lines up with the
                    // columns that Export removes for that level.
                    if (fileFilter.ReportLevel == BaseReportLevel.Plan)
                    {
                        list.Add(ORpt.PlanName.ToString());
                    }
                    if (fileFilter.ReportLevel == BaseReportLevel.Group)
                    {
                        list.Add(ORpt.PlanName.ToString());
                        list.Add(ORpt.GroupName.ToString());
                    }
                    list.Add(ORpt.Clicks.ToString());
                    list.Add(ORpt.InvalidClicks.ToString());
                    list.Add(ORpt.VInvalidCtr);
                    list.Add(ORpt.InvalidCost.ToString());
                }
            }
            catch (Exception exception)
            {
                MyLog.Log.Print.Error("当前报表无组装导出数据", exception);
            }
            return list;
        }
    }
}
