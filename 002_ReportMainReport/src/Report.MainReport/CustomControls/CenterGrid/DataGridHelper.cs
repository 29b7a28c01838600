/*
 * Keeps an ordered list of row ids for a virtualized CustomDataGrid and turns the grid's
 * position-based requests into rows through callbacks set by the owner. ToLoadBindingDataIndex
 * builds a DbCommand through GridSelectIndexCommand and queues it on a DataGridTask. The task then
 * feeds ids back one at a time into DataIndex_ReadIndex, which appends them to m_DataIndex and
 * refreshes the grid in growing batches. The grid asks for id ranges and row objects by position;
 * these are answered from m_DataIndex and GridLoadData. Selection lives in a ConcurrentDictionary
 * that both this helper and the control hold. Callers construct the helper, call InitControl, set
 * IndexColumn, ShowColumns and the callbacks, and then load.
 */
using Pro.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Report.Model.Log;
using System.Data.Common;
using System.ComponentModel;
using Report.Model.SQL.Model;
using Report.Model.Common;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using Report.MainReport.Config;
using System.Windows.Threading;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// Every public method catches and logs its own exceptions, so a failure shows up only in the
    /// log and as a default result such as null, an empty list or 0.
    /// </summary>
    public class DataGridHelper
    {
        #region ====================初始化参数、变量、控件,构造初始化===============
        /// <summary>
        /// Selected row ids; init hands this same instance to the control, so selections made in
        /// the grid are what ToGetSelected and ToGetSelectCount read. ToSetSelect stores 0 as the
        /// value.
        /// </summary>
        ConcurrentDictionary<long, int> m_SelectIndexDic = new ConcurrentDictionary<long, int>();
        /// <summary>
        /// Ordered row ids of the current result, together with indexKey, the DBKey they were
        /// loaded for; add, delete and update calls are matched against that key.
        /// </summary>
        DataGridIndex m_DataIndex = new DataGridIndex();
        /// <summary>
        /// Created on the first load that has a command, then reused for every later load.
        /// </summary>
        DataGridTask m_DataTask;
        UserControl m_DataGridParent;
        CustomDataGrid m_Control;
        ScrollBar m_ScrollBar;
        /// <summary>
        /// Held only by ToLoadBindingDataIndex, so overlapping load calls run one after another;
        /// the task callbacks do not take it.
        /// </summary>
        object m_LockLoad = MyTools.NewGuid();

        /// <summary>
        /// Current batch size for grid refreshes while ids stream in; DataIndex_ReadIndex doubles
        /// it after each refresh, and it is reset at completion and in clear.
        /// </summary>
        int m_ReadCount = ReportConfig.DataGridPerReadCount;
        /// <summary>
        /// Upper bound for m_ReadCount, so refreshes never get further apart than this many rows.
        /// </summary>
        int m_NeedRefreshCount = ReportConfig.DataGridMaxReadCount;
        /// <summary>
        /// Value that m_ReadCount is reset to, and the row count at which the first page is drawn
        /// during a load.
        /// </summary>
        int m_DefaultReadCount = ReportConfig.DataGridPerReadCount;

        /// <summary>
        ///  构建
        /// </summary>
        /// <param name="aDataGridParent"></param>
        /// <param name="aControl"></param>
        /// <param name="aScrollBar"></param>
        public DataGridHelper(UserControl aDataGridParent, CustomDataGrid aControl, ScrollBar aScrollBar)
        {
            // The constructor only stores references; InitControl must be called before the
            // control is wired to this helper.
            try
            {
                this.m_DataGridParent = aDataGridParent;
                m_Control = aControl;
                m_ScrollBar = aScrollBar;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        public void InitControl()
        {
            try
            {
                // init subscribes to a WPF event and configures the control, so it is passed to
                // InvokeHelper with the control and a dispatcher priority instead of being called
                // directly.
                InvokeHelper.InvokeOnCheck(m_Control, init, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        void init()
        {
            // Each call to InitControl adds another subscription to the parent's PreviewMouseMove,
            // which is forwarded to the control.
            this.m_DataGridParent.PreviewMouseMove += DataGridParent_PreviewMouseMove;
            // Shares the selection dictionary by reference instead of copying it, so the helper
            // and the grid see the same selections.
            this.m_Control.SelectIndexDic = m_SelectIndexDic;
            this.m_Control.MScrollBar = m_ScrollBar;
            this.m_Control.InitControl();
            // These lines copy the current delegate values of the helper's properties into the
            // control. A handler assigned to GridCopyItem, GridSetSelectValue,
            // GridSortBindingDataIndex, GridEditorLoad, GridButtonClick or the GridSelect*
            // properties after InitControl does not reach the control.
            this.m_Control.GridCopyItem = this.GridCopyItem;
            // Position-to-id lookup; unlike the copied delegates, these wrapper methods read the
            // helper's state each time they are called.
            this.m_Control.GridGetIndexByPost = new Func<int, int, List<long>>(Get_GetIndexPost);
            // Position-to-row loading, used by the control to fill a visible page.
            this.m_Control.GridLoadDataByPost = new Func<int, int, ObservableCollection<object>>(Get_GetDataPost);
            this.m_Control.GridSetSelectValue = this.GridSetSelectValue;
            this.m_Control.GridSortBindingDataIndex = this.GridSortBindingDataIndex;
            this.m_Control.GridEditorLoad = this.GridEditorLoad;
            this.m_Control.GridSelectCountChanged = this.Get_SelectCountChanged;
            this.m_Control.GridDoubleClick = (new Action<int>(this.Get_DoubleClick));
            this.m_Control.GridButtonClick = this.GridButtonClick;
            this.m_Control.GridSelectAdd = this.GridSelectAdd;
            this.m_Control.GridSelectClear = this.GridSelectClear;
            this.m_Control.GridSelectRemove = this.GridSelectRemove;
        }
        #endregion
        #region ====================外部属性和事件==========================
        /// <summary>
        /// 清除信息
        /// </summary>
        public Action GridClearMateInfo { get; set; }

        /// <summary>
        /// 复制
        /// </summary>
        public Action<object, object> GridCopyItem { get; set; }

        /// <summary>
        /// 双击
        /// </summary>
        public Action<object> GridDoubleClick { get; set; }

        /// <summary>
        /// 在记录多时编辑框出错
        /// </summary>
        public Action GridEditorLoad { get; set; }

        /// <summary>
        /// 要显示无数据的图片时调用该方法
        /// </summary>
        public Action<bool> NodataShowImage { get; set; }

        /// <summary>
        /// 获取数据
        /// </summary>
        public Func<DBKey, List<long>, SqlColumn[], List<object>> GridLoadData { get; set; }

        /// <summary>
        /// 选择数量变化
        /// </summary>
        public Action<int, int> GridSelectCountChanged { get; set; }

        /// <summary>
        /// 拿到获取特定数据集的DbCommand，第一个参数是DBKey，第二个是筛选条件，第三个是排序条件，第四个是索引列
        /// </summary>
        public Func<DBKey, List<SqlWhere>, List<SqlSort>, SqlColumn, DbCommand> GridSelectIndexCommand { get; set; }
        /// <summary>
        /// 当设置了选择后调用的事件
        /// </summary>
        public Action<object, bool> GridSetSelectValue { get; set; }
        /// <summary>
        /// 按钮被点击事件
        /// </summary>
        public Action<long> GridButtonClick { get; set; }

        /// <summary>
        /// 添加新选项
        /// </summary>
        public Action<long> GridSelectAdd { get; set; }
        /// <summary>
        /// 删除新选项
        /// </summary>
        public Action<long> GridSelectRemove { get; set; }

        /// <summary>
        /// 清空选项
        /// </summary>
        public Action GridSelectClear { get; set; }

        /// <summary>
        /// 排序被发生更改的事件，用来更新资源中的字段
        /// </summary>
        public Action<string, ListSortDirection?> GridSortBindingDataIndex { get; set; }
        /// <summary>
        /// 更新编辑框数据事件
        /// </summary>
        public Action GridUpdateEditData { get; set; }
        /// <summary>
        /// 更新记录记录数
        /// </summary>
        public Action GridUpdateRecordCount { get; set; }

        /// <summary>
        /// 默认排序规则
        /// </summary>
        public List<SqlSort> DefaultSorts { get; set; }


        /// <summary>
        /// 要输出到显示的列集合 中的Column
        /// </summary>
        public SqlColumn[] ShowColumns { get; set; }

        /// <summary>
        /// 资源文件索引列集合  中的column，比column多一个UUID所在位置
        /// </summary>
        public SqlColumn IndexColumn { get; set; }

        /// <summary>
        /// True once the background read has reported completion, and also set by clear; false
        /// while ids are still streaming in.
        /// </summary>
        private bool m_BindingComplate;
        /// <summary>
        /// 完成添加
        /// </summary>
        public bool BindingComplate
        {
            get { return m_BindingComplate; }
            set { m_BindingComplate = value; }
        }
        #endregion
        #region ==============对外函数信息==============
        /// <summary>
        /// 新增和删除会调用的方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="addDatas"></param>
        /// <param name="deleteuuids"></param>
        public void ToBindingDataAddDelete(DBKey key, List<DataGridIndexData> addDatas, List<long> deleteuuids)
        {
            // Changes apply only when the key's ToString matches the loaded indexKey; a null key,
            // a key for another source, or no load yet makes this a no-op. The grid is not redrawn
            // here, so a refresh needs ToBindingDataUpdate or a new load.
            try
            {
                //判断操作是否指向当前控件
                if (key != null && m_DataIndex.indexKey != null
                    && m_DataIndex.indexKey.ToString() == key.ToString())
                {
                    //增加padkey中的添加
                    if (addDatas != null)
                    {
                        // Added rows go through AddFirst, not the AddLast used while streaming.
                        m_DataIndex.AddFirst(addDatas);
                    }

                    //增加padkey中的删除
                    if (deleteuuids != null)
                    {
                        // Deleted ids are removed from the index and also passed to the control's
                        // DicIndexPosRemove, so both sides drop them.
                        m_DataIndex.Remove(deleteuuids);
                        m_Control.DicIndexPosRemove(deleteuuids);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除绑定，将数据清空
        /// </summary>
        public void ToBindingDataClear()
        {
            try
            {
                // Resets the batch size, empties the index and grid, and redraws with zero rows.
                clear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="key"></param>
        public void ToBindingDataUpdate(DBKey key)
        {
            try
            {
                // Same key guard as ToBindingDataAddDelete; on a match, the grid is redrawn with
                // the current count and the select-count callback fires.
                if (key != null && m_DataIndex.indexKey != null
                    && m_DataIndex.indexKey.ToString() == key.ToString())
                {
                    //更新数据
                    update();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <param name="key">要加载的DBKey</param>
        /// <param name="wheres">筛选条件</param>
        /// <param name="sorts">排序条件</param>
        /// <param name="fileFilter">文件类型</param>
        public void ToLoadBindingDataIndex(DBKey key, List<SqlWhere> wheres, List<SqlSort> sorts, BaseReportFileFilter fileFilter)
        {
            try
            {

                // The grid and the index are emptied and the key is swapped while the lock is
                // held, so two loads cannot mix their steps.
                lock (m_LockLoad)
                {
                    m_Control.BindingDataClear();
                    if (GridClearMateInfo != null)
                    {
                        GridClearMateInfo();
                    }
                    // DefaultSorts is used only when no sort is given; if DefaultSorts is also
                    // null, the given null or empty list is passed on.
                    if (sorts == null || sorts.Count == 0)
                    {
                        if (DefaultSorts != null)
                        {
                            sorts = DefaultSorts;
                        }
                    }
                    // The index is cleared and the new key is set before the command is queued.
                    // Ids that the task reports are then stored under this key, and add and delete
                    // calls for it pass the key check.
                    m_DataIndex.Clear();
                    m_DataIndex.indexKey = key;
                    // With no GridSelectIndexCommand, the index stays empty and no completion
                    // callback ever runs, so NodataShowImage is not called.
                    if (GridSelectIndexCommand != null)
                    {
                        DbCommand com = GridSelectIndexCommand(key, wheres, sorts, this.IndexColumn);
                        // IndexColumn must be set before the first load; its ColumnName is copied
                        // into the task only here, so a later change of IndexColumn does not reach
                        // the task.
                        if (this.m_DataTask == null)
                        {
                            this.m_DataTask = new DataGridTask();
                            this.m_DataTask.TaskReadIndex = new Action<DataGridIndexData, bool>(this.DataIndex_ReadIndex);
                            this.m_DataTask.TaskClearIndex = new Action(this.DataIndex_Clear);
                            this.m_DataTask.TaskIndexColumn = this.IndexColumn.ColumnName;
                        }
                        // Each load queues its key and command on the same task instance.
                        this.m_DataTask.AddTask(key, com);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return;
            }
        }
        /// <summary>
        /// 通过UUID获取数据
        /// </summary>
        /// <param name="uUID"></param>
        public DataGridIndexData ToGetDataByIndex(long uUID)
        {
            try
            {
                // Looks the row up by id rather than by position; any exception from the index is
                // logged and null is returned.
                return m_DataIndex[uUID];
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 获取所有索引
        /// </summary>
        public List<long> ToGetIndexAll()
        {
            try
            {
                return m_DataIndex.GetAll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return new List<long>();
            }
        }

        /// <summary>
        /// 获取索引数量
        /// </summary>
        public int ToGetIndexCount()
        {
            try
            {
                return m_DataIndex.GetCount();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return 0;
            }

        }

        /// <summary>
        /// 获取已选
        /// </summary>
        /// <returns></returns>
        public List<long> ToGetSelected()
        {
            try
            {
                // Returns a snapshot list, so later selection changes do not alter it.
                return m_SelectIndexDic.Keys.ToList();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return new List<long>();
            }
        }

        /// <summary>
        /// 获取选了多少个
        /// </summary>
        public int ToGetSelectCount()
        {
            try
            {
                return m_SelectIndexDic.Count;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return 0;
            }
        }

        /// <summary>
        /// 清空选择
        /// </summary>
        public void ToClearSelect()
        {
            try
            {
                // Clearing goes through the control, which holds the same dictionary that
                // ToGetSelected reads.
                m_Control.DicIndexPosClear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置索引对应的选择
        /// </summary>
        /// <param name="index"></param>
        public void ToSetSelect(long index)
        {
            try
            {
                // Selection is added through the control with 0 as the stored value.
                m_Control.DicIndexPosAdd(index, 0);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion
        #region ==============内部函数信息==============
        private void DataIndex_Clear()
        {
            try
            {
                clear();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Task callback: result false comes with one id to append, and result true marks the end
        /// of the read. Example with a per-read count of 100 and a max of 1000: the grid refreshes
        /// when the 101st, 201st, 401st and 801st ids arrive, and every 1000 after that. Only the
        /// first of these refreshes also redraws the rows.
        /// </summary>
        private void DataIndex_ReadIndex(DataGridIndexData cmd, bool result)
        {
            try
            {

                this.BindingComplate = result;
                //说明读取数据完成
                if (this.BindingComplate)
                {
                    // At completion the batch size is reset for the next load, and a final scroll
                    // and row refresh runs.
                    this.m_ReadCount = this.m_DefaultReadCount;
                    // NodataShowImage receives false when no rows were read and true when there
                    // are rows.
                    if (this.m_DataIndex.GetCount() == 0)
                    {
                        if (this.NodataShowImage != null)
                        {
                            this.NodataShowImage(false);
                        }
                    }
                    else
                    {
                        if (this.NodataShowImage != null)
                        {
                            this.NodataShowImage(true);
                        }
                        this.updateScroll();
                        this.update();
                    }
                    // The completion call stops here, so any cmd passed along with result true is
                    // not added.
                    return;
                }
                if (cmd != null)
                {
                    // The count is taken before the append, so a refresh happens as the row just
                    // past a batch boundary arrives (beforCount 100 means the 101st id).
                    int beforCount = this.m_DataIndex.GetCount();
                    this.m_DataIndex.AddLast(cmd);
                    if (beforCount != 0 && beforCount % this.m_ReadCount == 0)
                    {
                        this.updateScroll();
                        // Only at the first boundary are the rows redrawn, so the first page
                        // appears early; later boundaries update only the scroll range and record
                        // count.
                        if (beforCount == this.m_DefaultReadCount)
                        {
                            this.update();
                        }
                        // Doubling spaces refreshes further apart as the result grows; the cap
                        // keeps them at most m_NeedRefreshCount rows apart.
                        this.m_ReadCount *= 2;
                        if (this.m_ReadCount >= this.m_NeedRefreshCount)
                        {
                            this.m_ReadCount = this.m_NeedRefreshCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }



        /// <summary>
        /// 使用指定数据加载子元素
        /// </summary>
        /// <param name="index">0的下标</param>
        /// <param name="count">要显示的数量</param>
        /// <returns></returns>
        private ObservableCollection<object> GetIndexData(int index, int count)
        {
            // Converts a position range into ids and then into row objects. Example: index 5,
            // count 1 gives max_index 5, which reads only position 5 and only if at least 6 ids
            // exist.
            ObservableCollection<object> datagirdDatas = new ObservableCollection<object>();
            try
            {
                ConcurrentDictionary<long, int> dics = new ConcurrentDictionary<long, int>();
                List<long> uuids = new List<long>();
                int max_index = index + count - 1;
                // The whole range must lie inside the index; a range running past the end yields
                // no ids at all, not a shortened list.
                if (max_index < m_DataIndex.GetCount())
                {
                    uuids = m_DataIndex[index, max_index];
                }
                if (uuids != null && uuids.Count > 0)
                {
                    for (int i = 0; i < uuids.Count; i++)
                    {
                        dics[uuids[i]] = index + i;
                    }
                }
                // GridLoadData is called even with an empty id list. Without GridLoadData, an
                // empty collection is returned.
                if (GridLoadData != null)
                {
                    foreach (var item in GridLoadData(m_DataIndex.indexKey, uuids, this.ShowColumns))
                    {
                        datagirdDatas.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            return datagirdDatas;
        }

        private void DataGridParent_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Passes the parent's mouse moves on to the control unchanged.
                this.m_Control.ParentControl_PreviewMouseMove(sender, e);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void update()
        {
            try
            {
                // Pushes the current row count to the control, then lets the owner refresh edit
                // data, then reports selected versus total counts.
                m_Control.UpdateBindingData(m_DataIndex.GetCount());
                if (GridUpdateEditData != null)
                {
                    GridUpdateEditData();
                }
                int count = this.m_SelectIndexDic.Count;
                int kcount = this.m_DataIndex.GetCount();
                if (this.GridSelectCountChanged != null)
                {
                    this.GridSelectCountChanged(count, kcount);
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        private void updateScroll()
        {
            try
            {
                // Updates the control's scroll range from the row count and lets the owner refresh
                // its record count display.
                m_Control.UpdateBindingScroll(m_DataIndex.GetCount());
                if (GridUpdateRecordCount != null)
                {
                    GridUpdateRecordCount();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        private void clear()
        {
            try
            {
                // The batch size is reset first, so a load that follows starts again from the
                // first page boundary.
                m_ReadCount = m_DefaultReadCount;
                m_DataIndex.Clear();
                m_Control.BindingDataClear();
                if (GridClearMateInfo != null)
                {
                    GridClearMateInfo();
                }
                // The cleared state counts as a finished read, so BindingComplate reads true until
                // the next load streams ids.
                m_BindingComplate = true;
                updateScroll();
                update();
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Loads the single row at the given position through GetIndexData and hands it to
        /// GridDoubleClick. Nothing is loaded when no handler is set, or when the position is past
        /// the end.
        /// </summary>
        private void Get_DoubleClick(int SelectRowIndex)
        {

            try
            {
                if (this.GridDoubleClick != null)
                {
                    ObservableCollection<object> list = this.GetIndexData(SelectRowIndex, 1);
                    if (list != null && list.Count > 0)
                    {
                        this.GridDoubleClick(list[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Clamps the range to the index end. Example: 250 ids, start 200, count 100 gives
        /// Math.Min(300, 250) - 1 = 249, so ids 200 to 249. A start at or beyond the count returns
        /// an empty list.
        /// </summary>
        private List<long> Get_GetIndexPost(int startindex, int count)
        {
            try
            {
                List<long> datas = new List<long>();
                if (this.m_DataIndex != null)
                {
                    if (this.m_DataIndex.GetCount() > startindex)
                    {
                        datas = this.m_DataIndex[startindex, Math.Min(startindex + count, this.m_DataIndex.GetCount()) - 1];
                        return datas;
                    }
                    else
                    {
                        return datas;
                    }
                }
                return datas;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return new List<long>();
            }
        }

        /// <summary>
        /// Same conversion as GetIndexData; this is the version the control calls to fetch a page
        /// of rows by position.
        /// </summary>
        private ObservableCollection<object> Get_GetDataPost(int index, int count)
        {
            ObservableCollection<object> datagirdDatas = new ObservableCollection<object>();
            try
            {
                ConcurrentDictionary<long, int> dics = new ConcurrentDictionary<long, int>();
                List<long> uuids = new List<long>();
                int max_index = index + count - 1;
                if (max_index < m_DataIndex.GetCount())
                {
                    uuids = m_DataIndex[index, max_index];
                }
                if (uuids != null && uuids.Count > 0)
                {
                    for (int i = 0; i < uuids.Count; i++)
                    {
                        dics[uuids[i]] = index + i;
                    }
                }
                if (GridLoadData != null)
                {
                    foreach (var item in GridLoadData(m_DataIndex.indexKey, uuids, this.ShowColumns))
                    {
                        datagirdDatas.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            return datagirdDatas;
        }

        /// <summary>
        /// Invoked by the control when its selection changes; both counts are read at call time
        /// from the shared dictionary and the index.
        /// </summary>
        private void Get_SelectCountChanged()
        {
            try
            {
                int count = this.m_SelectIndexDic.Count;
                int kcount = this.m_DataIndex.GetCount();
                GridSelectCountChanged(count, kcount);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion
    }
}
