/*
 * Drives the account report grid inside a CenterAccount control. It hands a DataGridHelper a set
 * of callbacks that load rows and index queries from BAccountRpt, copy and select rows, and react
 * to header sorting. Display requests are queued on a LIFOTaskTimer, and TimeAction later chooses
 * between a full reload (a clear is pending, the account key changed, or the sort changed) and an
 * in-place refresh. LoadDataByFilter turns a report filter into SQL where clauses and an account
 * key before queuing. The current key, sort lists, where clauses and static filter are shared
 * state read by those callbacks, while CheckChanged keeps the select-all checkbox in step with the
 * grid selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.ExControls.Windows;
using Report.MainReport.Command;
using Report.MainReport.CustomControls.CenterGrid;
using Report.MainReport.Manage;
using Report.MainReport.Model.Export;
using Report.Model;
using Report.Model.Common;
using Report.Model.CommEnum;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.Model.SysConfig;
using Enum = System.Enum;
using String = System.String;
using Report.Model.Log;
using Report.MainReport.Config;
using Report.MainReport.Model;
using DataGridHelper = Report.MainReport.CustomControls.CenterGrid.DataGridHelper;

namespace Report.MainReport.View.BaseReportControls
{
    public class CenterAccountHelper
    {
        /// <summary>
        /// Grid engine that does paging, binding and selection; it calls back into this class
        /// through the delegates assigned in Init.
        /// </summary>
        private DataGridHelper _gridHelper;
        private CenterAccount _centerAccounts;
        //当前主账户关键值
        private DBKey _nowAccoutKey = null;
        //报表查询筛选条件
        public static BaseReportFileFilter mRecordReportFilter = new BaseReportFileFilter();
        //当前指定了什么列排序
        private List<SqlSort> mCurSorts = MainReport.Config.DataGridConfig.Account.DefaultSort;
        /// <summary>
        /// Both sort fields start out pointing at the same default list, so the first TimeAction
        /// sees no sort change; only a new list assigned by GridSortBindingDataIndex makes them
        /// differ.
        /// </summary>
        private List<SqlSort> mLastSorts = MainReport.Config.DataGridConfig.Account.DefaultSort;
        //预览主账户的筛选条件
        private List<SqlWhere> mCurSqlWheres;
        /// <summary>
        /// Set by Show_ResetAll and consumed by the next non-clear TimeAction, which then does a
        /// full reload whatever the key and sort are.
        /// </summary>
        private bool m_NeedClear = false;
        //任务监视绑定
        private LIFOTaskTimer m_Timer;

        private RoutedCommand m_ExportRowCommand = new RoutedCommand();
        /// <summary>
        /// True only while ChangeIsChecked sets the checkbox from code, so the Checked/Unchecked
        /// handlers can tell that change apart from a user click and skip re-running selection.
        /// </summary>
        private bool CheckChanged = false;
        public CenterAccountHelper(CenterAccount aControl)
        {
            _centerAccounts = aControl;
            Init();
        }

        /// <summary>
        /// The timer and grid helper are created inside InvokeOnCheck, and the rest of this method
        /// uses _gridHelper right after; any exception here is only logged, which can leave the
        /// helper without callbacks.
        /// </summary>
        private void Init()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(_centerAccounts, () =>
                {
                    _centerAccounts.CenterAccountGrid.FrozenColumnCount = 4;
                    m_Timer = new LIFOTaskTimer(TimeAction);
                    _gridHelper = new DataGridHelper(_centerAccounts, _centerAccounts.CenterAccountGrid,_centerAccounts.MyScrollBar);
                });
                _centerAccounts.SelectAllCheck.Checked += SelectAllCheck_Checked;
                _centerAccounts.SelectAllCheck.Unchecked += SelectAllCheck_UNChecked;

              
               
                
                //注册这些方法
                _gridHelper.GridCopyItem = GridCopyItem;
                _gridHelper.GridLoadData = GridLoadData;
              
                _gridHelper.GridSelectCountChanged = GridSelectCountChanged;
                _gridHelper.GridSelectIndexCommand = GridSelectIndexCommand;
                _gridHelper.GridSetSelectValue = GridSetSelectValue;
                _gridHelper.GridSortBindingDataIndex = GridSortBindingDataIndex;
                _gridHelper.GridClearMateInfo = GridClearMateInfo;
                _gridHelper.NodataShowImage = SetNoDataShowImage;
                // The grid helper gets the same list object as mLastSorts, so its default sort
                // matches what TimeAction compares against.
                _gridHelper.DefaultSorts = mLastSorts;

                _gridHelper.ShowColumns = DataGridConfig.Account.GridShowColumns.ToArray();
                _gridHelper.IndexColumn = DataGridConfig.Account.IndexColumn;

                //初始化控件
                _gridHelper.InitControl();

                //注册导出结果快捷键事件
                HotkeyModel hotkey = null;
                // The export shortcut is bound only when a hotkey named ExportGridRow is
                // configured; without one the ExportRow command stays unbound.
                hotkey = HotkeyManager.GetHotkey("ExportGridRow");
                if (hotkey != null)
                {
                    _centerAccounts.ExportRow.Command = m_ExportRowCommand;
                    // The hotkey's Executed handler runs the same select-all routine as checking
                    // the header box.
                    _centerAccounts.ExportRow.Executed += mShowEvery_Executed;
                    _centerAccounts.ExportBinding.Key = hotkey.Key;
                    _centerAccounts.ExportBinding.Modifiers = hotkey.Modifier;
                    _centerAccounts.ExportBinding.Command = _centerAccounts.ExportRow.Command;
                }
                

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private bool NeedClear
        {
            get { return m_NeedClear; }
            set { m_NeedClear = value; }
        }
      
        /// <summary>
        /// 清除全部数据显示.
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (_centerAccounts == null)
                    return;

                // A task with a null parameter is the clear request; TimeAction routes it to
                // Show_ResetAll unless the task was cancelled.
                LIFOTaskState tsi = new LIFOTaskState(null);
                m_Timer.AddTask(tsi);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据进行显示.
        /// </summary>
        public void ToDisplayCenter(DBKey akey )
        {
            try
            {
                if (_centerAccounts == null)
                    return;

                #region 不加限制的方式进行
                // A null key is queued as a clear, the same as ToClearDisplayCenter; otherwise the
                // key travels wrapped in a one-element object array, which TimeAction unpacks at
                // index 0.
                if (akey == null)
                {
                    var tsi = new LIFOTaskState(null);
                    m_Timer.AddTask(tsi);
                }
                else
                {
                    var tsi = new LIFOTaskState(new object[] { akey });
                    m_Timer.AddTask(tsi);
                }
                #endregion
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 清除中心
        /// </summary>
        public void ToClearCenter()
        {
            // Runs synchronously on the caller's thread rather than through the timer, and blocks
            // by polling every 10 ms until the grid helper reports BindingComplate, so callers
            // wait for the cleared binding before going on.
            try
            {
                //清除显示
                Show_ResetAll();
                //等待绑定完成
                while (!this._gridHelper.BindingComplate)
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void Show_ResetAll()
        {
            try
            {
                // The key is nulled under lock(this), the same lock TimeAction takes when it
                // writes the key.
                lock (this)
                {
                    this._nowAccoutKey = null;
                }
                // Marking NeedClear makes the next displayed key trigger a full reload even if it
                // equals the key shown before the clear.
                this.NeedClear = true;
                this._gridHelper.ToBindingDataClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
     

        //时间内显示
        private void TimeAction(LIFOTaskState tsi1)
        {
            //进行显示
            
            {
                // The three reload triggers are tested in order with short-circuiting, so a
                // pending clear skips the key and sort comparisons, though mLastSorts is still
                // updated.
                try
                {
                    if (tsi1 != null && tsi1.TaskParam != null)
                    {
                        if (tsi1.TaskCancel)
                            return;
                        
                        // The parameter is the object array built by ToDisplayCenter; element 0 is
                        // the requested account key.
                        DBKey tkey = (tsi1.TaskParam as object[])[0] as DBKey;

                      

                        bool ToUpdateGrid = false;

                        if (NeedClear)
                        {
                            NeedClear = false;
                            ToUpdateGrid = true;
                        }
                        //检测父账户是否改变
                        if (!ToUpdateGrid
                            && !DataGridCompare.CompareDBKey(tkey, _nowAccoutKey))
                        {
                            ToUpdateGrid = true;
                        }
                        // The existing key object is kept and its fields are overwritten instead
                        // of the reference being replaced, so anything holding _nowAccoutKey sees
                        // the new account; a null tkey leaves the previous values in place.
                        lock (this)
                        {
                            if (this._nowAccoutKey == null)
                            {
                                this._nowAccoutKey = new DBKey();
                            }
                            if (tkey != null)
                            {
                                this._nowAccoutKey.DBType = tkey.GetDBType();
                                this._nowAccoutKey.Key = tkey.Key;
                            }

                        }

                        //检测排序发生变化，必须指定数据变化
                       
                        if (!ToUpdateGrid &&
                            !DataGridCompare.CompareSqlSort(mLastSorts, mCurSorts))
                        {
                            ToUpdateGrid = true;
                        }
                        // Recording the applied sort here means a later request with no header
                        // change only refreshes rows instead of reloading them.
                        mLastSorts = mCurSorts;

                        //如果检测到改变了父账户，就重新绑定Gridview
                        if (ToUpdateGrid)
                        {
                            // A full reload rebuilds the row index from the database using the
                            // current where clauses, sort and the static report filter.
                            this._gridHelper.ToLoadBindingDataIndex(this._nowAccoutKey, mCurSqlWheres, mLastSorts, mRecordReportFilter);
                        }
                        else
                        {
                            //同一个父容器，直接同步信息
                            this._gridHelper.ToBindingDataUpdate(this._nowAccoutKey);
                        }
                    }
                    else
                    {
                        // A cancelled clear task does nothing; a live one resets the key and the
                        // grid.
                        if (tsi1.TaskCancel)
                            return;
                        //清除中心数据
                        Show_ResetAll();
                    }

                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// ToBinding数据库增删
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aAddDatas"></param>
        /// <param name="aDeleteUuids"></param>
        public void ToBindingDataAddDelete(DBKey aKey, List<DataGridIndexData> aAddDatas, List<long> aDeleteUuids)
        {
        }

        /// <summary>
        /// 设置数据显示
        /// </summary>
        /// <param name="b"></param>
        private void SetNoDataShowImage(bool b)
        {
            // The flag means the grid has data, so true hides the no-data image and false shows
            // it; both paths marshal to the control's dispatcher through InvokeOnCheck.
            if (b)
            {
                //隐藏图片
                InvokeHelper.InvokeOnCheck(_centerAccounts, () =>
                {
                    _centerAccounts.NoDataImage.Visibility = Visibility.Collapsed;
                });

            }
            else
            {
                //显示图片
                InvokeHelper.InvokeOnCheck(_centerAccounts, () =>
                {
                    _centerAccounts.NoDataImage.Visibility = Visibility.Visible;
                }); ;
            }

        }

      
    

        void mShowEvery_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                SelectChanged();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }
        void SelectAllCheck_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SelectChanged();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

        void SelectAllCheck_UNChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CancelSelect();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

      


       
        /// <summary>
        /// 获取到选中的长整数值.
        /// </summary>
        /// <returns></returns>
        private List<long> GetSelectUuids()
        {
            return _gridHelper.ToGetSelected();
        }

        /// <summary>
        /// A null value puts the three-state checkbox into its indeterminate state; CheckChanged is
        /// raised around the assignment because setting IsChecked fires Checked/Unchecked at once,
        /// which would otherwise re-enter SelectChanged or CancelSelect.
        /// </summary>
        private void ChangeIsChecked(bool?value)
        {
            if (_centerAccounts == null)
                return;
            InvokeHelper.Invoke(_centerAccounts, () =>
            {
                CheckChanged = true;
                _centerAccounts.SelectAllCheck.IsChecked = value;
                CheckChanged = false;
            });
        }
        //选中改变
        private void SelectChanged()
        {
            try
            {
                // Programmatic checkbox changes return here so they do not reselect every row.
                if (CheckChanged)
                {
                    return;
                }
                // BindingComplate is read before selecting: if the grid was still binding, not
                // every row may be indexed yet, so the box is left indeterminate instead of
                // checked.
                var tIfAll = _gridHelper.BindingComplate;
                this._gridHelper.ToClearSelect();
                // Selection is rebuilt from scratch: existing marks are cleared, then each indexed
                // uuid is marked, so an empty or null index leaves nothing selected.
                List<long> allKeys = _gridHelper.ToGetIndexAll();
                if (allKeys != null && allKeys.Count > 0)
                {
                    foreach (var s1 in allKeys)
                    {
                        this._gridHelper.ToSetSelect(s1);
                    }
                }

                //添加选择活动
                this._gridHelper.ToBindingDataUpdate(_nowAccoutKey);
                if (tIfAll)
                {
                    ChangeIsChecked(true);
                }
                else
                {
                    ChangeIsChecked(null);
                }


            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }

        //取消选中
        private void CancelSelect()
        {
            try
            {
                if (CheckChanged)
                {
                    return;
                }
                //判断是否还有选中
                if (this._gridHelper.ToGetSelectCount() == 0)
                    return;
                this._gridHelper.ToClearSelect();
                this._gridHelper.ToBindingDataUpdate(_nowAccoutKey);

                ChangeIsChecked(false);

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }

        }



        #region DataGridHelper注册事件

      
        /// <summary>
        /// Grid callback fired when its selection information is cleared; it only resets the header
        /// checkbox to unchecked.
        /// </summary>
        private void GridClearMateInfo()
        {
            try
            {
                //设置为复选框未选中
                ChangeIsChecked(false);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        //复制子对象
        private void GridCopyItem(object aSource, object aDest)
        {
            try
            {
                // Both items are expected to be VAccountRpt rows, and data is copied from source
                // into destination; if the source is not one, spro is null, the call throws and
                // the error is only logged.
                VAccountRpt spro = aSource as VAccountRpt;
                VAccountRpt dpro = aDest as VAccountRpt;
                spro.CopyDate(dpro);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        //从数据加载到dataGrid
        private List<object> GridLoadData(DBKey dbParent, List<long> aUUIDs , SqlColumn[] aColumns)
        {
            // Rows are loaded for the given uuids and columns, filtered by the static report
            // filter last stored by LoadDataByFilter.
            return BAccountRpt.GridLoadData(dbParent, aUUIDs, mRecordReportFilter,aColumns);
        }
     
        //选中改变
        private void GridSelectCountChanged(int showitem, int selectedItem)
        {
            try
            {
                // Maps the counts to the checkbox: nothing shown or nothing selected gives
                // unchecked, all shown selected gives checked, and a partial selection, such as 5
                // of 20, gives the indeterminate null state.
                if (selectedItem == 0 || showitem == 0)
                {
                    ChangeIsChecked(false); 
                }
                else
                {
                    if (showitem == selectedItem)
                    {
                        ChangeIsChecked(true);
                    }
                    else
                    {
                        ChangeIsChecked(null);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        //从数据库中获取到索引
        private DbCommand GridSelectIndexCommand(DBKey dbParent, List<SqlWhere> aWheres ,
            List<SqlSort> aSorts, SqlColumn aSelectColumn)
        {
            // Builds the command that fetches the ordered row index; the grid helper supplies the
            // wheres and sorts that TimeAction passed it, and this adds the static report filter.
            return BAccountRpt.GridSelectIndexCommand(dbParent, mRecordReportFilter, aWheres, aSorts, aSelectColumn);
        }

        //设置选中
        private void GridSetSelectValue(object aSetValue, bool aSelect)
        {
            try
            {
                VAccountRpt spro = aSetValue as VAccountRpt;
                // Selection is kept on the row object itself through ProSelected, so the grid's
                // bindings can show the checked state.
                spro.ProSelected = aSelect;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        //排序,收到数据


        private void GridSortBindingDataIndex(string sortPath, ListSortDirection? sortDirection)
        {
            // An empty sort path or a null direction, as when sorting is removed, restores the
            // configured default sort list.
            try
            {
                //返回常规方法获取列
                
                if (string.IsNullOrEmpty(sortPath)||sortDirection==null)
                {
                    mCurSorts = MainReport.Config.DataGridConfig.Account.DefaultSort;
                }
                else
                {
                    mCurSorts = new List<SqlSort>();
                    ESqlOrder order=ESqlOrder.Ascending;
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

                    // The ImpressionRank column has no sort of its own here; it becomes two sorts
                    // in the chosen direction, Impression first and Click as the tie-breaker, both
                    // on the account report table.
                    if (sortPath == "ImpressionRank")
                    {
                        SqlSort tSo = new SqlSort();
                        tSo.ColumnName = "Impression";
                        tSo.Order = order;
                        tSo.TableName = MAccountRpt.TableName;
                        mCurSorts.Add(tSo);

                        SqlSort tSo1 = new SqlSort();
                        tSo1.ColumnName = "Click";
                        tSo1.Order = order;
                        tSo1.TableName = MAccountRpt.TableName;
                        mCurSorts.Add(tSo1);
                    }
                    else
                    {
                        SqlSort tSo = new SqlSort();
                        tSo.ColumnName = sortPath;
                        tSo.Order = order;
                        //如果是细节列，不能给表名字，否则会出现SQL错误.
                        if (MainReport.Config.DataGridConfig.Account.ReportColumns.Contains(sortPath))
                        {
                            tSo.TableName = "";
                        }
                        else
                        {
                            tSo.TableName = MAccountRpt.TableName;
                        }
                        mCurSorts.Add(tSo);
                    }
                }
                // Queues a display of the current account so TimeAction can compare the new
                // mCurSorts with mLastSorts and reload; if no account is shown the key is null and
                // the request becomes a clear.
                ToDisplayCenter(_nowAccoutKey);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
           
        }

        #endregion
        /// <summary>
        /// Returns at once in test builds. It clears the grid synchronously before replacing the
        /// static filter, so no binding still running reads the new filter halfway through.
        /// </summary>
        public void LoadDataByFilter(BaseReportFileFilter filter)
        {
            if (BaseConfig.IsTestVersion)
                return;
            try
            {
                ToClearCenter();
                //保存筛选条件
                mRecordReportFilter = filter;

                var dkeyNewAccount = new DBKey();
                dkeyNewAccount.Key = filter.AccountId.ToString(); 
                dkeyNewAccount.DBType = EDBType.Account;

                
                mCurSqlWheres = new List<SqlWhere>();
                //指定日期的筛选条件
                if (filter.StartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //如果开始日期和结束日期都是今天,则只显示今天
                    var sWhere = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And,
                       MAccountRpt.DataRange , DateTime.Today);
                    mCurSqlWheres.Add(sWhere);
                }
                else
                {
                    //不然就检测时间区间
                    DateTime tLastDate = filter.EndDate;
                    // When the range ends today, today's rows are matched by equality and the
                    // range end moves back a day; for example a range from three days ago to today
                    // becomes DataRange equal to today or between three days ago and yesterday.
                    if (filter.EndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        //显示最后的Today
                        var sWhereTemp = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.Or,
                        MAccountRpt.DataRange, DateTime.Today);

                        mCurSqlWheres.Add(sWhereTemp);

                        tLastDate = tLastDate.AddDays(-1);
                       

                     
                    }


                    // Both date clauses are joined with Or so that either the today clause or the
                    // range can match a row.
                    var sWhere1 = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or,
                        MAccountRpt.DataRange, filter.StartDate,   tLastDate);
                    mCurSqlWheres.Add(sWhere1);
                    
                }

                //WebType
                if (filter.DeviceType!= DeviceType.All)
                {
                    var sWhere1 = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And,
                        MAccountRpt.DeviceType, filter.DeviceType);
                    mCurSqlWheres.Add(sWhere1);
                }

                // The new account key goes through the timer; because ToClearCenter set NeedClear,
                // the grid fully reloads even for the same account.
                this.ToDisplayCenter(dkeyNewAccount);
            }
            catch (Exception)
            {
                MyLog.Log.Print.Error("[CenterAccountHelper][LoadDataByFilter]:");
            }
           
        }

        public bool Export(BaseReportFileFilter fileFilter)
        {
            // Only rows the user has selected are exported; with none selected a message dialog is
            // shown and false is returned without exporting.
            var uuids = GetSelectUuids();
            var colmun = new List<List<string>>();
            #region 设置列
            if (uuids == null || uuids.Count == 0)
            {
                MessageDialog.Show(Application.Current.MainWindow, "请先选择要导出的数据");
                return false;
            }

            var exportCulumns = new List<string>();
            exportCulumns.AddRange(ExportColumnConfig.AccountRpt);
            // For AppointTime reports the ActivityPrice and ChatCount columns are dropped before
            // the header titles are built.
            if (fileFilter.ReportMold == ReportMold.AppointTime)
            {
                //移除活动
                exportCulumns.Remove("ActivityPrice");
                exportCulumns.Remove("ChatCount");
            }
            var dataList = new List<string>();
            foreach (var exportCulumn in exportCulumns)
            {
                // Each remaining column name is mapped to its display title through
                // ExportColumnSource, keeping the configured column order; a name missing from
                // AccountColumn throws out of Export.
                dataList.Add(ExportColumnSource.AccountColumn[exportCulumn].Title.ToString());
            }
            #endregion
            

            // The account key is rebuilt from the filter passed in, not from the key currently
            // shown in the grid.
            var dkeyNewAccount = new DBKey();
            dkeyNewAccount.Key = fileFilter.AccountId.ToString();
            dkeyNewAccount.DBType = EDBType.Account;
            return ReportCommand.ExportCommand(dkeyNewAccount, dataList, uuids, fileFilter);
        }

        /// <summary>
        /// Builds one export row as seven strings in a fixed order: date range, account name,
        /// impressions, clicks, CTR, cost and CPC. A null row gives an empty list, and an exception
        /// is logged and returns the values added so far.
        /// </summary>
        public static List<String> GetContentData(VAccountRpt ORpt)
        {
            var list = new List<String>();
            try
            {
                if(ORpt!=null)
                {
                    list.Add(ORpt.VDataRange);
                    list.Add(ORpt.VAccountName.ToString());
                    list.Add(ORpt.RImpression.ToString());
                    list.Add(ORpt.RClick.ToString());
                    list.Add(ORpt.VReportCtr);
                    list.Add(ORpt.RCost.ToString());
                    list.Add(ORpt.VReportCpc);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("【OpMateOneAccountString】:", ex);
            }
            return list;
        }

    }
}
