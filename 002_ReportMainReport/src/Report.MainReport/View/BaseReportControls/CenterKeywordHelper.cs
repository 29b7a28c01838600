/*
 * Connects the keyword report grid control to a DataGridHelper and drives its loading, sorting,
 * selection and export. The helper is handed callbacks that fetch row indexes and row data through
 * BKeyword, copy rows, set selection flags and report selection counts. Display and clear requests
 * are queued on a LIFO task timer, and LoadCenterRpt runs them. It chooses between a full index
 * reload and an in-place refresh by comparing the stored key, a pending reset flag and the sort.
 * Shared state includes the current key mDBKeyTemp, the static filter, the where list and the two
 * sort lists; the select-all checkbox is kept in step with the grid's selection.
 */
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.Export;
using Report.Bll.KeywordReport;
using Report.ExControls.Windows;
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
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterKeywordHelper
    {
        /// <summary>
        /// Created only inside Load, and only when the host account list delegate is set.
        /// </summary>
        private DataGridHelper gridHelper;
        private CenterKeyword MyCs;
        /// <summary>
        /// Key of the report currently shown; null after a clear. LoadCenterRpt overwrites the
        /// fields of this one instance rather than keeping the caller's object.
        /// </summary>
        private DBKey mDBKeyTemp;
        /// <summary>
        /// Static, so one filter is shared by every instance; LoadDataByFilter replaces it, and
        /// GridLoadData and GridSelectIndexCommand pass it to BKeyword.
        /// </summary>
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();
        /// <summary>
        /// Set by ToInitClearCenter and reset by LoadCenterRpt, so the first display after a clear
        /// always does a full reload even when the key has not changed.
        /// </summary>
        private bool AllCheckChangedEvent;
        /// <summary>
        /// Sort used by the last load; LoadCenterRpt compares it with DefaultSort to detect a new
        /// sort request.
        /// </summary>
        private List<SqlSort> mSortConditionflg;
        /// <summary>
        /// Requested sort; GridSortBindingDataIndex replaces it with a new list or with the
        /// configured default.
        /// </summary>
        private List<SqlSort> DefaultSort;
        /// <summary>
        /// Date and device conditions built by LoadDataByFilter; null until that method has run.
        /// </summary>
        private List<SqlWhere> mRecordReportWheres;
        private LIFOTaskTimer Ltimer;
        private RoutedCommand HotkeyF1;
        /// <summary>
        /// True while AllCheckChangeValue sets the checkbox from code, so the Checked/Unchecked
        /// handlers return early instead of changing the selection again.
        /// </summary>
        private bool EditingMode;

        public CenterKeywordHelper(CenterKeyword aControl)
        {
            // Both sort fields start as the same configured list, so the first load finds no sort
            // change.
            this.DefaultSort = Config.DataGridConfig.Keyword.DefaultSort;
            this.mSortConditionflg = Config.DataGridConfig.Keyword.DefaultSort;
            this.HotkeyF1 = new RoutedCommand();
            this.MyCs = aControl;
            this.Load();
        }

        /// <summary>
        /// Sets up the grid only when the host has supplied its account list; otherwise gridHelper
        /// and Ltimer stay null.
        /// </summary>
        private void Load()
        {
            //宿主已登录（宿主交出了账户列表）；表格在选账户之前建好
            if ((AccountManager.D_GetAccountList != null))
            {
                try
                {
                    // gridHelper and Ltimer are assigned inside this delegate, and the lines below
                    // dereference gridHelper.
                    InvokeHelper.InvokeOnCheck(this.MyCs, new Action(delegate
                    {
                        this.MyCs.CenterAccountGrid.FrozenColumnCount = 4;
                        this.Ltimer = new LIFOTaskTimer(LoadCenterRpt);
                        this.gridHelper = new DataGridHelper(this.MyCs, this.MyCs.CenterAccountGrid, this.MyCs.MyScrollBar);
                    }), System.Windows.Threading.DispatcherPriority.Normal);

                    this.MyCs.SelectAllCheck.Checked += new System.Windows.RoutedEventHandler(SelectAllCheck_Checked);
                    this.MyCs.SelectAllCheck.Unchecked += new System.Windows.RoutedEventHandler(SelectAllCheck_Unchecked);

                    //设置表格事件
                    this.gridHelper.GridCopyItem = GridCopyItem;
                    this.gridHelper.GridLoadData = GridLoadData;
                    this.gridHelper.GridSelectCountChanged = GridSelectCountChanged;
                    this.gridHelper.GridSelectIndexCommand = GridSelectIndexCommand;
                    this.gridHelper.GridSetSelectValue = GridSetSelectValue;
                    this.gridHelper.GridSortBindingDataIndex = GridSortBindingDataIndex;
                    this.gridHelper.GridClearMateInfo = GridClearMateInfo;
                    this.gridHelper.NodataShowImage = NodataShowImage;
                    // The helper receives the same list reference that is held in
                    // mSortConditionflg.
                    this.gridHelper.DefaultSorts = this.mSortConditionflg;
                    this.gridHelper.ShowColumns = Config.DataGridConfig.Keyword.GridShowColumns.ToArray();
                    this.gridHelper.IndexColumn = Config.DataGridConfig.Keyword.IndexColumn;
                    // Runs after every callback and column setting above has been assigned.
                    this.gridHelper.InitControl();

                    HotkeyModel OneKeyModel = null;

                    // Binds the configured "OneKeyClear" key and modifiers to HotkeyF1, whose
                    // Execute handler selects all rows. If no such hotkey is configured, nothing
                    // is bound.
                    OneKeyModel = HotkeyManager.GetHotkey("OneKeyClear");

                    if (OneKeyModel != null)
                    {
                        MyCs.HotkeyF1.Command = HotkeyF1;
                        MyCs.HotkeyF1.Executed += Execute;
                        MyCs.key1.Key = OneKeyModel.Key;
                        MyCs.key1.Modifiers = OneKeyModel.Modifier;
                        MyCs.key1.Command = MyCs.HotkeyF1.Command;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }
        }

        private bool GetAllCheckEventValue()
        {
            return this.AllCheckChangedEvent;
        }
        private void SetAllCheckEventValue(bool value)
        {
            this.AllCheckChangedEvent = value;
        }

        /// <summary>
        /// 清空中间报告显示汇总
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (this.MyCs != null)
                {
                    LIFOTaskState ltaskState = new LIFOTaskState(null);
                    this.Ltimer.AddTask(ltaskState);
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }
        /// <summary>
        /// 显示中间报告
        /// </summary>
        /// <param name="akey"></param>
        public void ToDisplayCenter(DBKey akey)
        {
            try
            {
                if (this.MyCs != null)
                {
                    if (akey == null)
                    {
                        LIFOTaskState ltaskState = new LIFOTaskState(null);
                        this.Ltimer.AddTask(ltaskState);
                    }
                    else
                    {
                        LIFOTaskState ltaskState = new LIFOTaskState(new object[] { akey });
                        this.Ltimer.AddTask(ltaskState);
                    }

                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// 清空中间报告
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                this.ToInitClearCenter();
                while (!this.gridHelper.BindingComplate) { Thread.Sleep(10); }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Drops the current key under the same lock LoadCenterRpt uses, and sets the flag that
        /// forces the next display to reload fully.
        /// </summary>
        private void ToInitClearCenter()
        {
            try
            {
                lock (this)
                {
                    mDBKeyTemp = null;
                }
                SetAllCheckEventValue(true);
                gridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 显示中间报告（数据来自两个地方，一个是当操作新的汇总、一个是当查看/操作已有的汇总）
        /// </summary>
        private void LoadCenterRpt(LIFOTaskState b)
        {
            if ((AccountManager.D_GetAccountList != null) == false)
                return;

            try
            {
                if (b != null && b.TaskParam != null)
                {
                    if (b.TaskCancel) return;
                    DBKey akey = (b.TaskParam as object[])[0] as DBKey;

                    bool LIsUpDate = false;

                    if (GetAllCheckEventValue() == true)
                    {
                        SetAllCheckEventValue(false);
                        LIsUpDate = true;
                    }
                    if (LIsUpDate == false)
                    {
                        // Compares against the previous key before the lock block below overwrites
                        // it.
                        if (DataGridCompare.CompareDBKey(akey, this.mDBKeyTemp) == false)
                            LIsUpDate = true;
                    }

                    lock (this)
                    {
                        if (this.mDBKeyTemp == null)
                            this.mDBKeyTemp = new DBKey();
                        if (akey != null)
                        {
                            // The type is taken from GetDBType() rather than from the DBType
                            // field.
                            this.mDBKeyTemp.DBType = akey.GetDBType();
                            this.mDBKeyTemp.Key = akey.Key;
                        }
                    }

                    if (LIsUpDate == false)
                    {
                        if (DataGridCompare.CompareSqlSort(this.mSortConditionflg, this.DefaultSort) == false)
                            LIsUpDate = true;
                    }

                    // After this assignment both fields refer to one list, so the next run sees no
                    // sort change until DefaultSort is replaced.
                    this.mSortConditionflg = this.DefaultSort;

                    if (LIsUpDate)
                    {
                        gridHelper.ToLoadBindingDataIndex(mDBKeyTemp, mRecordReportWheres, mSortConditionflg, mRecordReportFilter);
                    }
                    else
                    {
                        gridHelper.ToBindingDataUpdate(this.mDBKeyTemp);
                    }
                }
                else
                {
                    if (b.TaskCancel) return;
                    this.ToInitClearCenter();
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        #region 中间报告数据处理
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }
        #endregion

        #region 中间表格编辑界面绑定,处理事件
        /// <summary>
        /// A true value hides the no-data image; a false value shows it. Both changes are
        /// marshalled to the control's dispatcher.
        /// </summary>
        private void NodataShowImage(bool value)
        {
            if (value)
            {
                InvokeHelper.InvokeOnCheck(this.MyCs, new Action(delegate
                {
                    this.MyCs.NoDataImage.Visibility = Visibility.Collapsed;
                }), System.Windows.Threading.DispatcherPriority.Normal);
                return;
            }

            InvokeHelper.InvokeOnCheck(this.MyCs, new Action(delegate
            {
                this.MyCs.NoDataImage.Visibility = Visibility.Visible;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectAll();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        private void SelectAllCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectNone();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// Handler for the OneKeyClear hotkey; it selects every row, the same as ticking the
        /// select-all box.
        /// </summary>
        private void Execute(Object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                SelectAll();
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        private List<long> GetSelected()
        {
            return this.gridHelper.ToGetSelected();
        }

        /// <summary>
        /// Uses InvokeHelper.Invoke and brackets the assignment with EditingMode, so the
        /// Checked/Unchecked events it raises are ignored by SelectAll and SelectNone.
        /// </summary>
        private void AllCheckChangeValue(bool? value)
        {
            if (this.MyCs != null)
            {
                InvokeHelper.Invoke(this.MyCs, new Action(delegate
                {
                    EditingMode = true;
                    this.MyCs.SelectAllCheck.IsChecked = value;
                    EditingMode = false;
                }), System.Windows.Threading.DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Reads BindingComplate before changing the selection. While binding is still running, the
        /// checkbox is set to indeterminate (null) rather than checked. The selection is cleared
        /// first, each indexed id is then selected, and the rows are refreshed for the current key.
        /// </summary>
        private void SelectAll()
        {
            if ((AccountManager.D_GetAccountList != null))
            {
                try
                {
                    if (EditingMode) return;
                    bool bindingComplate = this.gridHelper.BindingComplate;
                    this.gridHelper.ToClearSelect();
                    List<long> IndexData = this.gridHelper.ToGetIndexAll();
                    if (IndexData != null && IndexData.Count > 0)
                    {
                        foreach (long item in IndexData)
                        {
                            this.gridHelper.ToSetSelect(item);
                        }
                    }
                    gridHelper.ToBindingDataUpdate(mDBKeyTemp);
                    if (bindingComplate)
                        AllCheckChangeValue(true);
                    else
                        AllCheckChangeValue(null);
                }
                catch (Exception err)
                {
                    MyLog.Log.Print.Error(err);
                }
            }
        }
        /// <summary>
        /// Does nothing when nothing is selected, so unticking an already empty selection triggers
        /// no refresh.
        /// </summary>
        private void SelectNone()
        {
            try
            {
                if (EditingMode) return;
                if (this.gridHelper.ToGetSelectCount() != 0)
                {
                    this.gridHelper.ToClearSelect();
                    gridHelper.ToBindingDataUpdate(mDBKeyTemp);
                    AllCheckChangeValue(false);
                }
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// Grid callback that unticks the select-all checkbox.
        /// </summary>
        private void GridClearMateInfo()
        {
            try
            {
                AllCheckChangeValue(false);
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }
        /// <summary>
        /// 复制指定行数据到目标行的列数据,不复制ID
        /// </summary>
        private void GridCopyItem(object srcItem, object dstItem)
        {
            try
            {
                VKeyword src = srcItem as VKeyword;
                VKeyword dst = dstItem as VKeyword;
                src.CopyDate(dst);
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// Loads the row objects for the given ids, filtered by the shared static filter and
        /// limited to the given columns.
        /// </summary>
        private List<object> GridLoadData(DBKey key, List<long> aUUIDs, SqlColumn[] mKeywordShowcolumns)
        {
            return BKeyword.GridLoadData(key, aUUIDs, mRecordReportFilter, mKeywordShowcolumns);
        }

        /// <summary>
        /// Maps the counts to the tri-state checkbox. For example, 0 of 10 gives false, 10 of 10
        /// gives true and 3 of 10 gives null (indeterminate). A total of zero always gives false.
        /// </summary>
        private void GridSelectCountChanged(int selcount, int selall)
        {
            try
            {
                if (selall == 0 || selcount == 0)
                    AllCheckChangeValue(false);
                else if (selcount == selall)
                    AllCheckChangeValue(true);
                else
                    AllCheckChangeValue(null);
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// Builds the command that selects the ordered row ids for the key, the conditions and the
        /// sort.
        /// </summary>
        private DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aPrimaryIndex)
        {
            return BKeyword.GridSelectIndexCommand(aKey, mRecordReportFilter, aWheres, aSorts, aPrimaryIndex);
        }

        /// <summary>
        /// Sets the row's ProSelected flag; a non-VKeyword item throws and the exception is logged.
        /// </summary>
        private void GridSetSelectValue(object dataitem, bool value)
        {
            try
            {
                VKeyword dst = dataitem as VKeyword;
                dst.ProSelected = value;
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }

        /// <summary>
        /// Turns a grid header sort into SqlSort entries and queues a redisplay. An empty column
        /// name or a null direction restores the configured default sort.
        /// </summary>
        private void GridSortBindingDataIndex(string columnName, ListSortDirection? sortDirection)
        {
            if ((AccountManager.D_GetAccountList != null) == false)
                return;

            try
            {
                if (string.IsNullOrEmpty(columnName) || sortDirection == null)
                {
                    this.DefaultSort = Config.DataGridConfig.Keyword.DefaultSort;
                }
                else
                {
                    this.DefaultSort = new List<SqlSort>();
                    ESqlOrder order = ESqlOrder.Ascending;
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

                    // "TextOrder" is sorted by two columns of the MKeyword table: DelStatus first,
                    // then OrderNum, both in the chosen direction.
                    if (columnName == "TextOrder")
                    {
                        SqlSort OSqlSort1 = new SqlSort();
                        OSqlSort1.ColumnName = "DelStatus";
                        OSqlSort1.Order = order;
                        OSqlSort1.TableName = MKeyword.TableName;
                        this.DefaultSort.Add(OSqlSort1);

                        SqlSort OSqlSort2 = new SqlSort();
                        OSqlSort2.ColumnName = "OrderNum";
                        OSqlSort2.Order = order;
                        OSqlSort2.TableName = MKeyword.TableName;
                        this.DefaultSort.Add(OSqlSort2);
                    }
                    else
                    {
                        SqlSort OSqlSort = new SqlSort();
                        OSqlSort.ColumnName = columnName;
                        OSqlSort.Order = order;

                        // Columns listed in ReportColumns get an empty table name; every other
                        // column is qualified with the MKeyword table.
                        if (Config.DataGridConfig.Keyword.ReportColumns.Contains(columnName))
                            OSqlSort.TableName = string.Empty;
                        else
                            OSqlSort.TableName = MKeyword.TableName;

                        this.DefaultSort.Add(OSqlSort);
                    }

                }
                // Redisplays with the current key. If the grid was cleared and the key is null,
                // this queues a clear instead.
                ToDisplayCenter(mDBKeyTemp);
            }
            catch (Exception err)
            {
                MyLog.Log.Print.Error(err);
            }
        }
        #endregion

        /// <summary>
        /// 获取当前选中数量
        /// </summary>
        private void ToCalculative()
        {
            try
            {
                int temp = this.gridHelper.ToGetSelectCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

        private void BaiduToReport()
        {
        }

        /// <summary>
        /// 加载选择查看中间报告的方式
        /// </summary>
        /// <param name="filter"></param>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            if ((AccountManager.D_GetAccountList != null) == false)
                return;
            try
            {
                this.ToClearCenter();

                mRecordReportFilter = filter;

                DBKey Key = new DBKey();
                Key.Key = filter.AccountId.ToString();
                Key.DBType = EDBType.Account;

                this.mRecordReportWheres = new List<SqlWhere>();

                // Compares calendar dates through ToShortDateString. A start date of today limits
                // the query to rows whose RDate equals today.
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))//查询今天的数据
                {
                    SqlWhere dateWhere = BLLFactory.Keyword.GetWhereEqual(ESqlConnectionSign.And, nameof(MKeyword.RDate), DateTime.Today);//取临时数据
                    this.mRecordReportWheres.Add(dateWhere);
                }
                else
                {
                    DateTime endTime = filter.EndDate;
                    // When the range ends today, rows dated today are excluded and the range end
                    // moves back one day. For example, a range from three days ago to today gives
                    // RDate not today AND RDate between three days ago and yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))//如果结束时间为今天，则把临时数据去掉
                    {
                        SqlWhere dateWhere2 = BLLFactory.Keyword.GetWhereEqual(ESqlConnectionSign.AndNot, nameof(MKeyword.RDate), DateTime.Today);//不是今天
                        this.mRecordReportWheres.Add(dateWhere2);
                        endTime = endTime.AddDays(-1);
                    }
                    SqlWhere dateWhere = BLLFactory.Keyword.GetWhereBetweenAnd(ESqlConnectionSign.None, nameof(MKeyword.RDate), filter.StartDate, endTime);
                    this.mRecordReportWheres.Add(dateWhere);
                }
                
                // Adds a device condition unless all device types are requested.
                if (filter.DeviceType != DeviceType.All)
                {
                    SqlWhere deviceWhere = BLLFactory.Keyword.GetWhereEqual(ESqlConnectionSign.And, nameof(MKeyword.RType), filter.DeviceType);
                    this.mRecordReportWheres.Add(deviceWhere);
                }
                this.ToDisplayCenter(Key);
            }
            catch (Exception)
            {
                // Only a fixed message is logged; the exception itself is not passed to the log.
                MyLog.Log.Print.Error("加载选择查看中间报告的方式");
            }
        }

        /// <summary>
        /// Shows a message and returns false when no rows are selected. Otherwise it maps each
        /// configured export column name to its display title and exports the selected ids. The
        /// account key is built from the given filter, not from the stored one.
        /// </summary>
        public bool Export(BaseReportFileFilter fileFilter)
        {
            List<long> selectIds = GetSelected();
            if (selectIds == null || selectIds.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "请选择要导出的数据！");
                return false;
            }
            else
            {
                List<string> mColumnsName = new List<string>();
                mColumnsName.AddRange(ExportColumnConfig.KeywordRpt);
                List<string> mColumnsDisplayName = new List<string>();//标题
                foreach (var item in mColumnsName)
                {
                    mColumnsDisplayName.Add(ExportColumnSource.KeywordColumn[item].Title.ToString());
                }
                DBKey Key = new DBKey();
                Key.Key = fileFilter.AccountId.ToString();
                Key.DBType = EDBType.Account;
                return Report.MainReport.Command.ReportCommand.ExportCommand(Key, mColumnsDisplayName, selectIds, fileFilter);
            }
        }

        /// <summary>
        /// 获取到内容数据
        /// </summary>
        /// <param name="ORpt"></param>
        /// <returns></returns>
        public static List<String> GetContentData(Report.Model.ReportDB.VKeyword ORpt)
        {
            List<String> ContentStrArray = new List<string>();
            try
            {

                if (ORpt != null)
                {
                    ContentStrArray.Add(ORpt.VDateRange);
                    ContentStrArray.Add(ORpt.VAccountName.ToString());
                    ContentStrArray.Add(ORpt.PlanName.ToString());
                    ContentStrArray.Add(ORpt.GroupName.ToString());
                    ContentStrArray.Add(ORpt.KeywordName.ToString());
                    ContentStrArray.Add(ORpt.RImpression.ToString());
                    ContentStrArray.Add(ORpt.RClick.ToString());
                    ContentStrArray.Add(ORpt.VReportCtr);
                    ContentStrArray.Add(ORpt.RCost.ToString());
                    ContentStrArray.Add(ORpt.VReportCpc);
                    ContentStrArray.Add(ORpt.VAvgPosition);
                    ContentStrArray.Add(ORpt.VMAvgPosition);
                }
            }
            catch (System.Exception ex)
            {
                MyLog.Log.Print.Error("[GetContent] 引起异常错误", ex);
            }
            return ContentStrArray;
        }
    }
}
