/*
 * Drives the sublink report grid inside a CenterSublink control. LoadDataByFilter turns a report
 * filter into an account key plus SQL where clauses, and ToDisplayCenter queues that key on a task
 * timer whose callback, OnDisplayTask, picks either a full index reload or a plain binding
 * refresh. DataGridHelper does the binding and calls back into this class through delegates for
 * loading rows, building the index query, copying items, setting selection and sorting. Header
 * sorts and the refresh hotkey feed back through ToDisplayCenter. The select-all checkbox is kept
 * in step with the grid's selection count through SetSelectAllChecked. The static filter is shared
 * by every instance and passed to the row-load and index-query calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using sT = System.Threading;
using Report.Bll.BLLManager;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.MainReport.Command;
using Report.MainReport.Config;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model;
using Report.MainReport.Model.Export;
using Report.MainReport.Utils;
using Report.ExControls.Windows;
using System.Windows.Threading;
using Report.MainReport.View.BaseReportControls;
using Report.Bll.BCommons;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterSublinkHelper
    {
        /// <summary>
        /// Created in InitGrid; every grid callback below is wired onto this helper, so it must
        /// exist before InitHelper assigns them.
        /// </summary>
        private Report.MainReport.CustomControls.CenterGrid.DataGridHelper mGridHelper;
        private CenterSublink mControl;
        /// <summary>
        /// Key of the data currently shown; written under lock (this) in ClearData and
        /// OnDisplayTask, and null after a clear.
        /// </summary>
        private Report.Model.Common.DBKey mCurrentKey;
        /// <summary>
        /// Static, so a filter set by LoadDataByFilter on one instance is what every instance's
        /// load and index-query callbacks use.
        /// </summary>
        public static Report.Model.Common.BaseReportFileFilter mRecordReportFilter;
        /// <summary>
        /// Sort requested by the latest header click; OnDisplayTask compares it with mCurrentSorts
        /// and then copies it there.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlSort> mSorts;
        /// <summary>
        /// Sort last applied to the grid; both start as the same DefaultSort list, so the first
        /// display sees no sort change.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlSort> mCurrentSorts;
        /// <summary>
        /// Where clauses rebuilt by LoadDataByFilter and used only when a full index reload runs.
        /// </summary>
        private List<Report.Model.SQL.Model.SqlWhere> mWheres;
        /// <summary>
        /// Forces the next OnDisplayTask to do a full reload even when key and sort are unchanged;
        /// set by ClearData and the refresh command.
        /// </summary>
        private bool mNeedReload;
        private Report.Bll.BCommons.LIFOTaskTimer mTaskTimer;
        private RoutedCommand mRefreshCommand;
        /// <summary>
        /// True while SetSelectAllChecked changes the checkbox in code, so the Checked/Unchecked
        /// handlers it raises return early.
        /// </summary>
        private bool mIsSettingCheck;
        static CenterSublinkHelper()
        {
            // Gives the shared filter a value before any instance's first load.
            mRecordReportFilter = new Report.Model.Common.BaseReportFileFilter();
        }
        public CenterSublinkHelper(CenterSublink aControl)
        {
            mSorts = Report.MainReport.Config.DataGridConfig.Sublink.DefaultSort;
            mCurrentSorts = Report.MainReport.Config.DataGridConfig.Sublink.DefaultSort;
            mRefreshCommand = new RoutedCommand();
            mControl = aControl;
            InitHelper();
        }
        private void InitHelper()
        {
            
            try
            {
                // InitGrid runs first because it creates mGridHelper and mTaskTimer, which the
                // lines below use.
                Report.Model.Common.InvokeHelper.InvokeOnCheck(mControl, new System.Action(InitGrid), System.Windows.Threading.DispatcherPriority.Normal);

                mControl.SelectAllCheck.Checked += new RoutedEventHandler(SelectAllCheck_Checked);
                mControl.SelectAllCheck.Unchecked += new RoutedEventHandler(SelectAllCheck_Unchecked);
                mGridHelper.GridCopyItem = new Action<Object, Object>(OnGridCopyItem);
                mGridHelper.GridLoadData = new Func<Report.Model.Common.DBKey, List<long>, Report.Model.SQL.Model.SqlColumn[], List<Object>>(OnGridLoadData);
                mGridHelper.GridSelectCountChanged = new System.Action<int, int>(OnGridSelectCountChanged);
                mGridHelper.GridSelectIndexCommand = new Func<Report.Model.Common.DBKey, List<Report.Model.SQL.Model.SqlWhere>, List<Report.Model.SQL.Model.SqlSort>, Report.Model.SQL.Model.SqlColumn, System.Data.Common.DbCommand>(OnGridSelectIndexCommand);
                mGridHelper.GridSetSelectValue = new System.Action<Object, bool>(OnGridSetSelectValue);
                mGridHelper.GridSortBindingDataIndex = new System.Action<string, System.Nullable<System.ComponentModel.ListSortDirection>>(OnGridSortBindingDataIndex);
                mGridHelper.GridClearMateInfo = new System.Action(OnGridClearMateInfo);
                mGridHelper.NodataShowImage = new System.Action<bool>(OnNodataShowImage);
                // The grid helper gets the same list instance as mCurrentSorts.
                mGridHelper.DefaultSorts = mCurrentSorts;
                mGridHelper.ShowColumns = Report.MainReport.Config.DataGridConfig.Sublink.GridShowColumns.ToArray();
                mGridHelper.IndexColumn = Report.MainReport.Config.DataGridConfig.Sublink.IndexColumn;
                mGridHelper.InitControl();
                Report.MainReport.Manage.HotkeyModel ORpt = null;
                // The refresh command and key binding are set up only when a hotkey with this name
                // is configured; otherwise the control has no refresh shortcut.
                ORpt = Report.MainReport.Manage.HotkeyManager.GetHotkey("刷新列表");
                if (ORpt != null)
                {
                    mControl.RefreshCommandBinding.Command = (System.Windows.Input.ICommand)mRefreshCommand;
                    mControl.RefreshCommandBinding.Executed += new ExecutedRoutedEventHandler(RefreshCommand_Executed);
                    mControl.RefreshKeyBinding.Key = ORpt.Key;
                    mControl.RefreshKeyBinding.Modifiers = ORpt.Modifier;
                    // The key binding shares the command object of the command binding, so
                    // pressing the key runs RefreshCommand_Executed.
                    mControl.RefreshKeyBinding.Command = mControl.RefreshCommandBinding.Command;
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void InitGrid()
        {
            // The first four grid columns stay frozen while scrolling horizontally.
            mControl.CenterAccountGrid.FrozenColumnCount = 4;
            // Tasks added to this timer are handled by OnDisplayTask.
            mTaskTimer = new Report.Bll.BCommons.LIFOTaskTimer(new System.Action<Report.Bll.BCommons.LIFOTaskState>(OnDisplayTask));
            mGridHelper = new Report.MainReport.CustomControls.CenterGrid.DataGridHelper(mControl, mControl.CenterAccountGrid, mControl.MyScrollBar);
        }
        private bool GetNeedReload()
        {
            return mNeedReload;
        }
        private void SetNeedReload(bool value)
        {
            mNeedReload = value;
        }
        public void ToClearDisplayCenter()
        {
            try
            {
                if (mControl != null)
                {
                    // A task with a null parameter makes OnDisplayTask take its clear branch.
                    Report.Bll.BCommons.LIFOTaskState ORpt = new Report.Bll.BCommons.LIFOTaskState(null);
                    mTaskTimer.AddTask(ORpt);
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        public void ToDisplayCenter(Report.Model.Common.DBKey akey)
        {
            try
            {

                if (mControl != null)
                {

                    // A null key is queued as a clear, the same as ToClearDisplayCenter, so
                    // RefreshCommand_Executed with no current key empties the grid.
                    if (akey == null)
                    {
                        Report.Bll.BCommons.LIFOTaskState ORpt = new Report.Bll.BCommons.LIFOTaskState(null);
                        mTaskTimer.AddTask(ORpt);
                    }
                    else
                    {
                        // The key is wrapped in an object array because OnDisplayTask reads it
                        // back as element 0 of TaskParam.
                        Report.Bll.BCommons.LIFOTaskState u79v = new Report.Bll.BCommons.LIFOTaskState(new object[] { akey });
                        mTaskTimer.AddTask(u79v);
                    }

                }

            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }

        }
        public void ToClearCenter()
        {
            try
            {
                // Unlike ToClearDisplayCenter, this clears at once on the calling thread instead
                // of queuing a task.
                ClearData();
                // Blocks the caller, polling every 10 ms with no time limit, until the grid helper
                // reports that its binding has finished.
                while (!mGridHelper.BindingComplate)
                {
                    sT::Thread.Sleep(10);
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }

        }
        private void ClearData()
        {
            try
            {
                lock (this)
                {
                    // Dropping the key makes the next OnDisplayTask see a key change against null.
                    mCurrentKey = null;

                }
                // Also set so that a later display of the same key still does a full reload after
                // the clear.
                SetNeedReload(true);
                mGridHelper.ToBindingDataClear();

            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Runs each queued display task: a task carrying a key ends in a full reload or a binding
        /// update, and a task without one clears the grid.
        /// </summary>
        private void OnDisplayTask(Report.Bll.BCommons.LIFOTaskState b)
        {
            
            try
            {
                if (b != null && b.TaskParam != null)
                {
                    // A task cancelled before it runs does nothing.
                    if (b.TaskCancel)
                    {
                        return;
                    }
                    Report.Model.Common.DBKey akey = ((Object[])b.TaskParam)[0] as Report.Model.Common.DBKey;
                    bool abool = false;
                    // The reload flag is consumed here, so one flagged request causes exactly one
                    // full reload.
                    if (GetNeedReload())
                    {
                        SetNeedReload(false);
                        abool = true;
                    }
                    if (!abool)
                    {
                        // A key different from the one shown also forces a reload; for example
                        // switching from account A to account B reloads even with the same sort.
                        if (!Report.MainReport.CustomControls.CenterGrid.DataGridCompare.CompareDBKey(akey, mCurrentKey))
                        {
                            abool = true;
                        }
                    }
                    // The current key object is reused and overwritten field by field rather than
                    // replaced, and a null key leaves it unchanged.
                    lock (this)
                    {
                        if (mCurrentKey == null)
                        {
                            mCurrentKey = new Report.Model.Common.DBKey();
                        }
                        if (akey != null)
                        {
                            mCurrentKey.DBType = akey.GetDBType();
                            mCurrentKey.Key = akey.Key;
                        }
                    }
                    if (!abool)
                    {
                        // Checked only when nothing above already forced a reload; a header click
                        // that put a new list into mSorts reloads here when CompareSqlSort reports
                        // a difference.
                        if (!Report.MainReport.CustomControls.CenterGrid.DataGridCompare.CompareSqlSort(mCurrentSorts, mSorts))
                        {
                            abool = true;
                        }
                    }
                    // Done on both paths, so the requested sort counts as applied after this task.
                    mCurrentSorts = mSorts;
                    if (abool)
                    {
                        // Full reload: rebuilds the row index from the key, current where clauses,
                        // sort and the shared filter.
                        mGridHelper.ToLoadBindingDataIndex(mCurrentKey, mWheres, mCurrentSorts, mRecordReportFilter);
                    }
                    else
                    {
                        // Nothing changed, so only the rows already bound are refreshed.
                        mGridHelper.ToBindingDataUpdate(mCurrentKey);
                    }

                }
                else
                {
                    // Reached for a null parameter; a cancelled clear is skipped.
                    if (b.TaskCancel)
                    {
                        return;
                    }
                    ClearData();
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        public void ToBindingDataAddDelete(Report.Model.Common.DBKey aKey, List<Report.MainReport.CustomControls.CenterGrid.DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// True hides the no-data image and false shows it; both changes are marshalled to the
        /// control's dispatcher.
        /// </summary>
        private void OnNodataShowImage(bool b)
        {
            
            if (b)
            {
                Report.Model.Common.InvokeHelper.InvokeOnCheck(mControl, new System.Action(HideNoDataImage), System.Windows.Threading.DispatcherPriority.Normal);
            }
            else
            {
                Report.Model.Common.InvokeHelper.InvokeOnCheck(mControl, new System.Action(ShowNoDataImage), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }
        private void HideNoDataImage()
        {
            mControl.NoDataImage.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void ShowNoDataImage()
        {
            mControl.NoDataImage.Visibility = System.Windows.Visibility.Visible;
        }
        private void SelectAllCheck_Checked(Object b, System.Windows.RoutedEventArgs d)
        {
            try
            {
                SelectAll();
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void SelectAllCheck_Unchecked(Object b, System.Windows.RoutedEventArgs d)
        {
            try
            {
                UnselectAll();
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Setting the reload flag first makes the queued display rebuild the index even though the
        /// key and sort are unchanged.
        /// </summary>
        private void RefreshCommand_Executed(Object b, ExecutedRoutedEventArgs d)
        {
            
            try
            {
                SetNeedReload(true);
                ToDisplayCenter(mCurrentKey);
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private List<long> GetSelectedUuids()
        {
            
            List<long> ORpt = mGridHelper.ToGetSelected();
            return ORpt;
        }
        /// <summary>
        /// Null puts the checkbox in its indeterminate state; the change runs on the dispatcher
        /// with mIsSettingCheck raised around it.
        /// </summary>
        private void SetSelectAllChecked(bool? value)
        {
            
            if (mControl != null)
            {
                Report.Model.Common.InvokeHelper.Invoke(mControl, new System.Action(delegate
                {
                    mIsSettingCheck = true;
                    mControl.SelectAllCheck.IsChecked = value;
                    mIsSettingCheck = false;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }
        private void SelectAll()
        {
            
            try
            {
                // Ignores the Checked event raised by SetSelectAllChecked itself.
                if (mIsSettingCheck)
                {
                    return;
                }
                bool abool;
                // Read before selecting: if binding was still in progress, the index may be
                // partial, and the checkbox ends indeterminate instead of checked.
                abool = mGridHelper.BindingComplate;
                // Existing selection is cleared, then every id in the index is marked selected one
                // by one.
                mGridHelper.ToClearSelect();
                List<long> aUUIDs = mGridHelper.ToGetIndexAll();
                if (aUUIDs != null && aUUIDs.Count > 0)
                {
                    foreach (long avar in aUUIDs)
                    {
                        mGridHelper.ToSetSelect(avar);
                    }
                }
                // Refreshes the bound rows so their selected flags show.
                mGridHelper.ToBindingDataUpdate(mCurrentKey);
                if (abool)
                {
                    SetSelectAllChecked(true);
                }
                else
                {
                    SetSelectAllChecked(null);

                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void UnselectAll()
        {
            
            try
            {

                // Ignores the Unchecked event raised by SetSelectAllChecked itself.
                if (mIsSettingCheck)
                {
                    return;
                }
                // With nothing selected there is nothing to clear or redraw.
                if (mGridHelper.ToGetSelectCount() != 0)
                {
                    mGridHelper.ToClearSelect();
                    mGridHelper.ToBindingDataUpdate(mCurrentKey);
                    SetSelectAllChecked(false);
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void OnGridClearMateInfo()
        {
            
            try
            {
                SetSelectAllChecked(false);
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Copies data from d into b; if b is not a VSublinkRpt the call throws and the error is
        /// only logged.
        /// </summary>
        private void OnGridCopyItem(Object b, Object d)
        {
            try
            {
                VSublinkRpt ORpt = b as VSublinkRpt;
                VSublinkRpt u79v = d as VSublinkRpt;
                ORpt.CopyDate(u79v);
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Loads the rows for the given ids and columns for the key, filtered by the shared static
        /// filter.
        /// </summary>
        private List<Object> OnGridLoadData(Report.Model.Common.DBKey b, List<long> aUUIDs, Report.Model.SQL.Model.SqlColumn[] d)
        {
            
            return Report.Bll.ReportDB.BSublink.GridLoadData(b, aUUIDs, mRecordReportFilter, d);
        }
        /// <summary>
        /// Maps the two counts onto the checkbox: either one zero gives unchecked, equal counts
        /// give checked, anything else indeterminate; for example (3, 10) is indeterminate and (10,
        /// 10) is checked.
        /// </summary>
        private void OnGridSelectCountChanged(int b, int d)
        {
            
            try
            {
                if (d == 0 || b == 0)
                {
                    SetSelectAllChecked(false);
                }
                else if (b == d)
                {
                    SetSelectAllChecked(true);
                }
                else
                {
                    SetSelectAllChecked(null);
                }
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Builds the command that selects the row index, again scoped by the shared static filter.
        /// </summary>
        private DbCommand OnGridSelectIndexCommand(Report.Model.Common.DBKey b, List<Report.Model.SQL.Model.SqlWhere> aWheres, List<Report.Model.SQL.Model.SqlSort> aSorts, Report.Model.SQL.Model.SqlColumn d)
        {
            
            return Report.Bll.ReportDB.BSublink.GridSelectIndexCommand(b, mRecordReportFilter, aWheres, aSorts, d);
        }
        /// <summary>
        /// Writes the grid's selection state onto the row item; a non-VSublinkRpt item throws and
        /// is logged.
        /// </summary>
        private void OnGridSetSelectValue(Object b, bool d)
        {
            try
            {
                (b as VSublinkRpt).ProSelected = d;
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void OnGridSortBindingDataIndex(string b, System.Nullable<System.ComponentModel.ListSortDirection> sortDirection)
        {
            
            try
            {
                // An empty column name or no direction, as when sorting is cleared, falls back to
                // the default sort.
                if (string.IsNullOrEmpty(b) || !sortDirection.HasValue)
                {
                    mSorts = Report.MainReport.Config.DataGridConfig.Sublink.DefaultSort;
                }
                else
                {
                    mSorts = new List<Report.Model.SQL.Model.SqlSort>();
                    Report.Model.SQL.Enum.ESqlOrder order = ESqlOrder.Ascending;
                    // Any direction other than Descending maps to ascending.
                    switch (sortDirection.GetValueOrDefault())
                    {
                        case System.ComponentModel.ListSortDirection.Ascending:
                            order = ESqlOrder.Ascending;
                            break;
                        case System.ComponentModel.ListSortDirection.Descending:
                            order = ESqlOrder.Descending;
                            break;
                        default:
                            order = ESqlOrder.Ascending;
                            break;
                    }
                    // The date-range column sorts on two columns, RDate then RHour, both in the
                    // same direction, so rows of one day are ordered by hour.
                    if (b == "VDateRange")
                    {
                        Report.Model.SQL.Model.SqlSort dateSort = new Report.Model.SQL.Model.SqlSort();
                        dateSort.ColumnName = "RDate";
                        dateSort.Order = order;
                        dateSort.TableName = MSublinkRpt.TableName;
                        mSorts.Add(dateSort);
                        Report.Model.SQL.Model.SqlSort hourSort = new Report.Model.SQL.Model.SqlSort();
                        hourSort.ColumnName = "RHour";
                        hourSort.Order = order;
                        hourSort.TableName = MSublinkRpt.TableName;
                        mSorts.Add(hourSort);
                    }
                    else
                    {
                        Report.Model.SQL.Model.SqlSort columnSort = new Report.Model.SQL.Model.SqlSort();
                        columnSort.ColumnName = b;
                        columnSort.Order = order;
                        // Columns listed in ReportColumns get an empty table name, while all other
                        // columns are qualified with the sublink report table.
                        if (Report.MainReport.Config.DataGridConfig.Sublink.ReportColumns.Contains(b))
                        {
                            columnSort.TableName = "";
                        }
                        else
                        {
                            columnSort.TableName = MSublinkRpt.TableName;
                        }
                        mSorts.Add(columnSort);
                    }
                }
                // Queues a display with the current key; OnDisplayTask sees the changed sort and
                // reloads.
                ToDisplayCenter(mCurrentKey);
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }
        private void UpdateSelectCount()
        {
            try
            {
                int aini = mGridHelper.ToGetSelectCount();
            }
            catch (System.Exception ex)
            {
                Report.Model.Log.MyLog.Log.Print.Error(ex);
            }
        }

        private void RefreshData()
        {
        }

        /// <summary>
        /// Replaces the shared filter and rebuilds the key and where clauses, then queues a display
        /// for the filter's account.
        /// </summary>
        public void LoadDataByFilter(Report.Model.Common.BaseReportFileFilter filter)
        {
            try
            {
                // Clears the grid and waits for binding to finish before the filter and clauses
                // are swapped.
                ToClearCenter();
                mRecordReportFilter = filter;
                Report.Model.Common.DBKey OKey = new DBKey();
                OKey.Key = filter.AccountId.ToString();
                mWheres = new List<SqlWhere>();
                OKey.DBType = EDBType.Account;
                // Dates are compared by their short-date strings, so only the day part matters.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    Report.Model.SQL.Model.SqlWhere ONy = Report.Bll.BLLManager.BLLFactory.SublinkRpt.GetWhereEqual(ESqlConnectionSign.And, MSublinkRpt.ColRDate, DateTime.Today);//今天的行
                    mWheres.Add(ONy);
                }
                else
                {
                    DateTime aendtime = filter.EndDate;
                    // When the range ends today but starts earlier, today's rows are excluded and
                    // the range end moves back a day; for a range from three days ago to today
                    // this gives RDate not today and RDate between three days ago and yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        Report.Model.SQL.Model.SqlWhere akk6 = Report.Bll.BLLManager.BLLFactory.SublinkRpt.GetWhereEqual(ESqlConnectionSign.AndNot, MSublinkRpt.ColRDate, DateTime.Today);//不是今天
                        mWheres.Add(akk6);
                        aendtime = aendtime.AddDays(-1);
                    }
                    Report.Model.SQL.Model.SqlWhere awQ = Report.Bll.BLLManager.BLLFactory.SublinkRpt.GetWhereBetweenAnd(ESqlConnectionSign.None, MSublinkRpt.ColRDate, filter.StartDate, aendtime);
                    mWheres.Add(awQ);
                }
                // A device-type clause is added only when a specific type is chosen.
                if (filter.DeviceType != Report.Model.DeviceType.All)
                {
                    Report.Model.SQL.Model.SqlWhere asg = Report.Bll.BLLManager.BLLFactory.SublinkRpt.GetWhereEqual(ESqlConnectionSign.And, MSublinkRpt.ColDeviceType, filter.DeviceType);
                    mWheres.Add(asg);
                }

                // The key differs from the cleared null key, so this display always does a full
                // index reload.
                ToDisplayCenter(OKey);
            }
            catch (System.Exception)
            {
                // Only a fixed message is logged; the exception itself is discarded.
                Report.Model.Log.MyLog.Log.Print.Error("加载链接报表出错");
            }
        }
        /// <summary>
        /// Exports the selected rows for the filter's account; returns false after a message when
        /// nothing is selected, otherwise the result of ReportCommand.ExportCommand.
        /// </summary>
        public bool Export(Report.Model.Common.BaseReportFileFilter fileFilter)
        {
            List<long> aUUIDList = GetSelectedUuids();
            if (aUUIDList == null || aUUIDList.Count == 0)
            {
                Report.ExControls.Windows.MessageDialog.Show(System.Windows.Application.Current.MainWindow, "请选择需要导出的数据！");
                return false;
            }
            List<string> aColumns = new List<string>();
            aColumns.AddRange(ExportColumnConfig.SublinkRpt);
            //下标全部转成标题
            List<string> aTitleList = new List<string>();
            // Turns each configured export column key into its display title, keeping the
            // configured order.
            foreach (string s in aColumns)
            {
                aTitleList.Add(ExportColumnSource.SublinkColumn[s].Title.ToString());
            }
            DBKey OKey = new DBKey();
            OKey.Key = fileFilter.AccountId.ToString();
            OKey.DBType = Report.Model.CommEnum.EDBType.Account;
            return ReportCommand.ExportCommand(OKey, aTitleList, aUUIDList, fileFilter);
        }
        /// <summary>
        /// Builds one row of text in a fixed order: date range, account, plan, group, type,
        /// impressions, clicks, CTR, cost, CPC.
        /// </summary>
        public static List<string> GetContentData(VSublinkRpt ORpt)
        {
            List<string> ORpt2 = new List<string>();
            try
            {
                // A null row yields an empty list.
                if (ORpt != null)
                {
                    ORpt2.Add(ORpt.VDateRange);
                    ORpt2.Add(ORpt.VAccountName.ToString());
                    ORpt2.Add(ORpt.PlanName.ToString());
                    ORpt2.Add(ORpt.GroupName.ToString());
                    ORpt2.Add(ORpt.VRType);
                    ORpt2.Add(ORpt.RImpression.ToString());
                    ORpt2.Add(ORpt.RClick.ToString());
                    ORpt2.Add(ORpt.VRCtr);
                    ORpt2.Add(ORpt.RCost.ToString());
                    ORpt2.Add(ORpt.VRCpc);
                }
            }
            catch (Exception ex)
            {
                // On an error, the values added so far are still returned.
                Report.Model.Log.MyLog.Log.Print.Error("中间列表得到链接报表分析表行数据出错", ex);
            }
            return ORpt2;
        }
    }
}
