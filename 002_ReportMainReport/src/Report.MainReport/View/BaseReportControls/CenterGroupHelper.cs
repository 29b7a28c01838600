/*
 * Drives a grid of group report rows for one account: it sets up a DataGridHelper with callbacks
 * into BGroup for row-id queries and row loading, and keeps the select-all checkbox in step with
 * the grid selection. Public entry points (LoadDataByFilter, ToDisplayCenter,
 * ToClearDisplayCenter) do not touch the grid directly; they queue tasks on mTaskTimer, whose
 * callback OnLoadCenterData does the work. OnLoadCenterData does a full reload when the key
 * changes, the sort changes, or this is the first load after a clear; otherwise it only refreshes
 * the bound rows. The state shared by these paths is mKey (written under lock), the sort lists,
 * mOtherWheres and the static filter. The static filter is shared by every instance of this class.
 */
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.GroupReport;
using Report.ExControls.Windows;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model.Export;
using Report.Model;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.SQL;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterGroupHelper
    {
        /// <summary>
        /// Owns binding, paging and selection for the grid; this class plugs its behaviour in
        /// through the delegate properties set in Init.
        /// </summary>
        private DataGridHelper mCenterGridHelper = null;

        #region private var

        /// <summary>
        ///     加载的位置key
        /// </summary>
        private DBKey mKey = null;

        /// <summary>
        /// The view whose grid, scrollbar, checkbox, no-data image and hotkey binding this helper
        /// drives.
        /// </summary>
        private CenterGroup mCenterControl = null;

        /// <summary>
        ///     查询条件
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();

        /// <summary>
        ///     排序
        /// </summary>
        private List<SqlSort> mWhereSorts = Config.DataGridConfig.Group.DefaultSort;

        /// <summary>
        ///     记录上次的排序方式
        /// </summary>
        private List<SqlSort> mLastSorts = Config.DataGridConfig.Group.DefaultSort;

        /// <summary>
        ///     其他搜索条件
        /// </summary>
        private List<SqlWhere> mOtherWheres = null;

        /// <summary>
        ///     LIFO任务栈
        /// </summary>
        private LIFOTaskTimer mTaskTimer = null;

        /// <summary>
        /// Exists only as the command target for the configured select-all hotkey.
        /// </summary>
        private RoutedCommand mDelectHotKeyCommand = new RoutedCommand();
        /// <summary>
        /// Re-entrancy guard. It is true only while SetGroupSelectAllCheckState sets IsChecked in
        /// code, so the Checked and Unchecked handlers raised by that assignment return without
        /// changing the selection.
        /// </summary>
        private bool isSelectAllIndex = false;

        #endregion private var

        #region Init

        public CenterGroupHelper(CenterGroup aControl)
        {
            mCenterControl = aControl;
            // Everything is wired here, so the helper is usable as soon as the constructor
            // returns, unless Init logged an exception.
            Init();
        }

        private void Init()
        {
            try
            {
                // Creates the timer and the grid helper. The callback assignments below
                // dereference mCenterGridHelper, so this block must come first.
                this.mCenterControl.InvokeOnCheck(delegate
                {
                    // Keeps the first four grid columns fixed while scrolling horizontally.
                    this.mCenterControl.CenterAccountGrid.FrozenColumnCount = 4;
                    // Each queued LIFOTaskState is handed to OnLoadCenterData.
                    mTaskTimer = new LIFOTaskTimer(OnLoadCenterData);
                    mCenterGridHelper = new DataGridHelper(mCenterControl, mCenterControl.CenterAccountGrid, mCenterControl.MyScrollBar);
                });
                mCenterControl.SelectAllCheck.Checked += SelectAllGroup_Checked;
                mCenterControl.SelectAllCheck.Unchecked += SelectAllGroup_Unchecked;
                // All callbacks and settings are assigned before InitControl, which is called
                // last.
                mCenterGridHelper.GridCopyItem = GridCopyItem;
                mCenterGridHelper.GridLoadData = GridLoadData;
                mCenterGridHelper.GridSelectCountChanged = GridSelectCountChange;
                mCenterGridHelper.GridSelectIndexCommand = GridSelectIndexCommand;
                mCenterGridHelper.GridSetSelectValue = GridSetSelectValue;
                mCenterGridHelper.GridSortBindingDataIndex = GridSortBindingDataIndex;
                mCenterGridHelper.GridClearMateInfo = GridClearMateInfo;
                mCenterGridHelper.NodataShowImage = NodataShowImage;
                // Passes the list object mLastSorts refers to at this moment; later reassignments
                // of mLastSorts do not change what the helper holds.
                mCenterGridHelper.DefaultSorts = this.mLastSorts;
                mCenterGridHelper.ShowColumns = Config.DataGridConfig.Group.GridShowColumns.ToArray();
                mCenterGridHelper.IndexColumn = Config.DataGridConfig.Group.IndexColumn;
                mCenterGridHelper.InitControl();
                //绑定全选快捷键处理
                HotkeyModel hotkey = null;
                // The hotkey is optional; if "mGroupAll" is not configured, select-all is only
                // reachable through the checkbox.
                hotkey = HotkeyManager.GetHotkey("mGroupAll");
                if (hotkey != null)
                {
                    this.mCenterControl.stackGroupSelectAll.Command = mDelectHotKeyCommand;
                    this.mCenterControl.stackGroupSelectAll.Executed += StackGroupSelectAll_Executed;
                    this.mCenterControl.InputKey.Key = hotkey.Key;
                    this.mCenterControl.InputKey.Modifiers = hotkey.Modifier;
                    // Binds the key gesture to the same command, so pressing it raises
                    // StackGroupSelectAll_Executed.
                    this.mCenterControl.InputKey.Command = this.mCenterControl.stackGroupSelectAll.Command;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so a constructed helper can be only partly
                // wired.
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion Init

        #region intreface API

        /// <summary>
        /// 清空显示数据
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (mCenterControl != null)
                {
                    // A task with a null parameter is the clear request; OnLoadCenterData routes
                    // it to ToClearDateCenter.
                    LIFOTaskState task = new LIFOTaskState(null);
                    mTaskTimer.AddTask(task);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示指定位置数据
        /// </summary>
        /// <param name="akey"></param>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (mCenterControl != null)
                {
                    // A null key is treated exactly like ToClearDisplayCenter.
                    if (akey == null)
                    {
                        LIFOTaskState task = new LIFOTaskState(null);
                        mTaskTimer.AddTask(task);
                    }
                    else
                    {
                        // The key is wrapped in an object array because OnLoadCenterData casts
                        // TaskParam to object[] and reads element 0.
                        LIFOTaskState task = new LIFOTaskState(new object[] { akey});
                        mTaskTimer.AddTask(task);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清空界面数据
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                ToClearDateCenter();
                // Blocks the caller, polling every 10 ms, until the helper reports that binding
                // has finished. LoadDataByFilter depends on this so it swaps the filter only after
                // the clear has settled.
                while (!this.mCenterGridHelper.BindingComplate)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion intreface API

        #region private

        /// <summary>
        ///     当前变化页是否是清空后的加载
        /// </summary>
        private bool LoadDisplay
        {
            // Set by ToClearDateCenter and reset by the next keyed OnLoadCenterData, which forces
            // that load to be a full reload.
            get;
            set;
        }

        private void ToClearDateCenter()
        {
            try
            {
                // mKey is also written under this lock in OnLoadCenterData.
                lock (this)
                {
                    mKey = null;
                }
                LoadDisplay = true;
                // Empties the grid. With mKey null, later select-all refreshes run against no key.
                mCenterGridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void OnLoadCenterData(LIFOTaskState state)
        {
            try
            {
                // A task carrying a parameter means load; a task without one means clear.
                if (state != null && state.TaskParam != null)
                {
                    // A task flagged as cancelled is dropped without touching the grid.
                    if (state.TaskCancel) return;
                    DBKey key = ((object[])state.TaskParam)[0] as DBKey;
                    bool blReLoad = false;
                    // After a clear, the first keyed load always reloads fully and consumes the
                    // flag.
                    if (LoadDisplay)
                    {
                        this.LoadDisplay = false;
                        blReLoad = true;
                    }

                    if (!blReLoad)
                    {
                        // A different key, e.g. switching from one account to another, needs a
                        // fresh row-id query.
                        if (!DataGridCompare.CompareDBKey(key, this.mKey))
                        {
                            blReLoad = true;
                        }
                    }
                    // Copies the type (via GetDBType) and the key into mKey, creating it if a
                    // clear left it null. If key is null, mKey stays an empty DBKey.
                    lock (this)
                    {
                        if (this.mKey == null)
                        {
                            this.mKey = new DBKey();
                        }
                        if (key != null)
                        {
                            this.mKey.DBType = key.GetDBType();
                            this.mKey.Key = key.Key;
                        }
                    }
                    if (!blReLoad)
                    {
                        // Detects a header sort: GridSortBindingDataIndex replaces mWhereSorts, so
                        // it no longer matches the sort used for the previous load.
                        if (!DataGridCompare.CompareSqlSort(mLastSorts, mWhereSorts))
                        {
                            blReLoad = true;
                        }
                    }
                    // Records the sort just applied, so the next task reloads only if the sort
                    // changes again.
                    mLastSorts = mWhereSorts;
                    if (blReLoad)
                    {
                        // Full reload: re-queries row ids with the key, the extra date and device
                        // conditions, the sort and the static filter.
                        mCenterGridHelper.ToLoadBindingDataIndex(mKey, mOtherWheres, mLastSorts, mRecordReportFilter);
                    }
                    else
                    {
                        // Same key and same sort: refreshes the rows already bound instead of
                        // querying ids again.
                        mCenterGridHelper.ToBindingDataUpdate(mKey);
                    }
                }
                else
                {
                    if (state.TaskCancel) return;
                    // A parameterless task clears the grid through the same path as ToClearCenter,
                    // without waiting.
                    ToClearDateCenter();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion

        #region updata

        /// <summary>
        /// 更新设定数据
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aAddDatas"></param>
        /// <param name="aDeleteUuids"></param>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {

        }

        #endregion updata

        #region UI Interactive

        /// <summary>
        /// When the helper passes true, the no-data image is hidden; when it passes false, the
        /// image is shown.
        /// </summary>
        private void NodataShowImage(bool b)
        {
            if (b)
            {
                mCenterControl.InvokeOnCheck(() => { mCenterControl.NoDataImage.Visibility = Visibility.Collapsed; });
            }
            else
            {
                mCenterControl.InvokeOnCheck(() => { mCenterControl.NoDataImage.Visibility = Visibility.Visible; });
            }
        }

        #region SelectAll
        private void SelectAllGroup_Checked(object b, RoutedEventArgs d)
        {
            try
            {
                SetSelectAllCheck();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void SelectAllGroup_Unchecked(object b, RoutedEventArgs d)
        {
            try
            {
                SetNotSelectAllCheck();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// The hotkey only selects; unlike the checkbox, it never deselects.
        /// </summary>
        private void StackGroupSelectAll_Executed(object b, ExecutedRoutedEventArgs d)
        {
            try
            {
                SetSelectAllCheck();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Returns the selected row ids; Export sends these to the export command.
        /// </summary>
        private List<long> ToGetSelected()
        {
            return mCenterGridHelper.ToGetSelected();
        }

        /// <summary>
        /// Clears the selection, selects every index the helper currently holds, and refreshes the
        /// rows.
        /// </summary>
        private void SetSelectAllCheck()
        {
            try
            {
                if (isSelectAllIndex)
                {
                    return;
                }
                // Taken before the selection changes. If binding was still running, the indices
                // may not cover every row, so the checkbox is set to indeterminate instead of
                // checked.
                bool blBinding = this.mCenterGridHelper.BindingComplate;
                this.mCenterGridHelper.ToClearSelect();
                List<long> lstIndex = this.mCenterGridHelper.ToGetIndexAll();
                if (lstIndex != null && lstIndex.Count > 0)
                {
                    foreach (var item in lstIndex)
                    {
                        this.mCenterGridHelper.ToSetSelect(item);
                    }
                }
                this.mCenterGridHelper.ToBindingDataUpdate(this.mKey);
                if (blBinding)
                {
                    SetGroupSelectAllCheckState(true);
                }
                else
                {
                    SetGroupSelectAllCheckState(null);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Does nothing, not even a refresh, when nothing is selected.
        /// </summary>
        private void SetNotSelectAllCheck()
        {
            try
            {
                if (isSelectAllIndex)
                {
                    return;
                }
                if (this.mCenterGridHelper.ToGetSelectCount() != 0)
                {
                    this.mCenterGridHelper.ToClearSelect();
                    this.mCenterGridHelper.ToBindingDataUpdate(this.mKey);
                    SetGroupSelectAllCheckState(false);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Whenever the helper clears its per-row data, the checkbox goes back to unchecked.
        /// </summary>
        private void GridClearMateInfo()
        {
            try
            {
                SetGroupSelectAllCheckState(false);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Tri-state: true means all rows are selected, false means none, null means some.
        /// </summary>
        private void SetGroupSelectAllCheckState(bool? value)
        {
            if (this.mCenterControl != null)
            {
                this.mCenterControl.Invoke(() =>
                {
                    // Without the guard, setting true would run select-all again and setting false
                    // would clear the selection.
                    isSelectAllIndex = true;
                    this.mCenterControl.SelectAllCheck.IsChecked = value;
                    isSelectAllIndex = false;
                });
            }
        }

        #endregion

        #region override DataGridHelper Function

        /// <summary>
        /// The helper calls this to copy freshly loaded values from o2 into the existing row object
        /// o1.
        /// </summary>
        private void GridCopyItem(object o1, object o2)
        {
            try
            {
                VGroup old = o1 as VGroup;
                VGroup n = o2 as VGroup;
                old.CopyDate(n);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Loads the rows for the given ids; the static filter is added to what the helper
        /// supplies.
        /// </summary>
        private List<object> GridLoadData(DBKey key, List<long> aUUIDs, params SqlColumn[] param)
        {
            return BGroup.GridLoadData(key, aUUIDs, mRecordReportFilter, param);
        }

        /// <summary>
        /// index is the selected count. For example, 0 of 50 unchecks the box, 50 of 50 checks it,
        /// and 10 of 50 makes it indeterminate; a total of 0 always unchecks it.
        /// </summary>
        private void GridSelectCountChange(int index, int totalCount)
        {
            try
            {
                if (totalCount == 0 || index == 0)
                {
                    SetGroupSelectAllCheckState(false);
                }
                else
                {
                    if (index == totalCount)
                    {
                        SetGroupSelectAllCheckState(true);
                    }
                    else
                    {
                        SetGroupSelectAllCheckState(null);
                    }
                }

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds the command that selects the sorted, filtered row ids; the static filter is added
        /// here as well.
        /// </summary>
        private DbCommand GridSelectIndexCommand(DBKey key, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn param)
        {
            return BGroup.GridSelectIndexCommand(key, mRecordReportFilter, aWheres, aSorts, param);
        }

        /// <summary>
        /// Marks or unmarks a single row's selection flag.
        /// </summary>
        private void GridSetSelectValue(object o, bool value)
        {
            try
            {
                (o as VGroup).ProSelected = value;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Handles a header click. An empty column or a null direction falls back to the configured
        /// default sort; otherwise a new sort list is built.
        /// </summary>
        private void GridSortBindingDataIndex(string columnName, ListSortDirection? sortDirection)
        {
            try
            {
                if (string.IsNullOrEmpty(columnName) || sortDirection == null)
                {
                    mWhereSorts = Config.DataGridConfig.Group.DefaultSort;
                }
                else
                {
                    this.mWhereSorts = new List<SqlSort>();
                    ESqlOrder order;
                    switch (sortDirection)
                    {
                        case ListSortDirection.Ascending:
                            order = ESqlOrder.Ascending;
                            break;

                        case ListSortDirection.Descending:
                            order = ESqlOrder.Descending;
                            break;

                        default:
                            order = ESqlOrder.Ascending;
                            break;
                    }
                    // This column sorts on two keys, RImpression and then RClick, both in the same
                    // direction.
                    if (columnName == "ROImpression")
                    {
                        SqlSort impressionSql = new SqlSort();
                        impressionSql.ColumnName = nameof(MGroup.RImpression);
                        impressionSql.Order = order;
                        impressionSql.TableName = MGroup.TableName;
                        this.mWhereSorts.Add(impressionSql);

                        SqlSort clickSql = new SqlSort();
                        clickSql.ColumnName = nameof(MGroup.RClick);
                        clickSql.Order = order;
                        clickSql.TableName = MGroup.TableName;
                        this.mWhereSorts.Add(clickSql);
                    }
                    else
                    {
                        SqlSort sql = new SqlSort();
                        sql.ColumnName = columnName;
                        sql.Order = order;
                        // Columns listed in ReportColumns get an empty table name; all others are
                        // tied to MGroup.TableName.
                        if (Config.DataGridConfig.Group.ReportColumns.Contains(columnName))
                        {
                            sql.TableName = "";
                        }
                        else
                        {
                            sql.TableName = MGroup.TableName;
                        }
                        this.mWhereSorts.Add(sql);
                    }
                }
                // Requeues the current key. The changed mWhereSorts then triggers a full reload;
                // if mKey is null, this queues a clear instead.
                ToDisplayCenter(this.mKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion

        #endregion UI Interactive

        #region 接口AR

        private void HandelARClear()
        {
            try
            {
                mCenterGridHelper.ToGetSelectCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void HandelGorupRecordData()
        {

        }

        #endregion 接口AR

        #region Filter

        /// <summary>
        ///     用户筛选
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            try
            {
                // Clears and waits for binding to finish before the shared filter and the extra
                // conditions are replaced.
                ToClearCenter();
                // Replaces the static filter, which every instance uses in its grid callbacks.
                mRecordReportFilter = filter;
                // The key is built from the filter's account id as an Account-type key.
                DBKey key = new DBKey();
                key.Key = filter.AccountId.ToString();
                key.DBType = EDBType.Account;
                // Rebuilt on every call, so earlier date or device conditions never carry over.
                mOtherWheres = new List<SqlWhere>();
                // Dates are compared by their short-date text, i.e. by calendar day. If the range
                // starts today, only today's rows are requested and EndDate is not used.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere where = BLLFactory.Group.GetWhereEqual(ESqlConnectionSign.And, MGroup.RStatDate, DateTime.Today);//今天的行
                    mOtherWheres.Add(where);
                }
                else
                {
                    // If the range ends today, today's rows are requested by an equality condition
                    // and the BETWEEN range stops one day earlier. Example: start on the 1st and
                    // end today, the 10th, gives "= today" OR "between the 1st and the 9th".
                    DateTime endTime = filter.EndDate;
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        SqlWhere where2 = BLLFactory.Group.GetWhereEqual(ESqlConnectionSign.Or, MGroup.RStatDate, DateTime.Today);
                        mOtherWheres.Add(where2);
                        endTime = endTime.AddDays(-1);
                    }
                    SqlWhere where1 = BLLFactory.Group.GetWhereBetweenAnd(ESqlConnectionSign.Or, MGroup.RStatDate, filter.StartDate, endTime);
                    mOtherWheres.Add(where1);
                }
                // Device type is added as an AND condition unless every device is wanted.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere where = BLLFactory.Group.GetWhereEqual(ESqlConnectionSign.And, MGroup.RDeviceType, filter.DeviceType);
                    mOtherWheres.Add(where);
                }

                // Queues a full load, since ToClearCenter set LoadDisplay.
                ToDisplayCenter(key);
            }
            catch (Exception)
            {
                // Only a fixed message is logged; the exception itself is not recorded.
                MyLog.Log.Print.Error("触发了不执行的代码");
            }
        }

        #endregion Filter

        #region Export

        /// <summary>
        /// 导出数据
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            // Only selected rows are exported; with no selection, the user is told there is
            // nothing to export and false is returned.
            List<long> lst = ToGetSelected();
            if (lst == null || lst.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "目前没有需要导出的数据");
                return false;
            }
            List<string> param = new List<string>();
            // Copies the configured export column list, removes "D1" and "F1", and maps each
            // remaining key to its column title.
            param.AddRange(ExportColumnConfig.GroupRpt);
            param.Remove("D1");
            param.Remove("F1");
            List<string> show = new List<string>();
            foreach (var item in param)
            {
                show.Add(ExportColumnSource.GroupColumn[item].Title.ToString());
            }
            // The export key comes from fileFilter's account id, not from mKey.
            return Report.MainReport.Command.ReportCommand.ExportCommand(new DBKey() { Key = fileFilter.AccountId.ToString(), DBType = EDBType.Account }, show, lst, fileFilter);
        }

        #endregion Export

        #region public

        /// <summary>
        /// Produces one export row as nine strings in a fixed order: range, account, plan, group,
        /// impressions, clicks, CTR, cost, CPC. A null row gives an empty list; on an exception,
        /// the strings added so far are returned and the error is logged.
        /// </summary>
        public static List<string> GetContentData(VGroup ORpt)
        {
            List<string> aContents = new List<string>();
            try
            {
                if (ORpt != null)
                {
                    aContents.Add(ORpt.VDataRange);
                    aContents.Add(ORpt.VAccountName.ToString());
                    aContents.Add(ORpt.PlanName.ToString());
                    aContents.Add(ORpt.GroupName.ToString());
                    aContents.Add(ORpt.RImpression.ToString());
                    aContents.Add(ORpt.RClick.ToString());
                    aContents.Add(ORpt.VReportCtr);
                    aContents.Add((ORpt.RCost).ToString());
                    aContents.Add(ORpt.VReportCpc);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("解析帐户数据失败", ex);
            }
            return aContents;
        }

        #endregion public
    }
}
