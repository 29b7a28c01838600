/*
 * Shows a sliding window of a larger row set in a WPF DataGrid. It loads only the rows that fit,
 * and an external ScrollBar (MScrollBar) whose Value is the index of the first shown row drives
 * the window. Scrolling, resizing and data updates all go through RefreshListData, which bumps a
 * generation counter and loads the window on a thread-pool thread, so a load that a newer request
 * has overtaken is dropped. Selection is kept outside the DataGrid's own selection, in
 * SelectIndexDic, keyed by the row uuids from GridGetIndexByPost, and is pushed to the shown items
 * through GridSetSelectValue. Mouse presses set a click mode that the container's mouse-move
 * handler and two auto-scroll timers read for drag selection, and the owner supplies data and
 * reactions through the public delegates.
 */
using Pro.Common;
using Report.ExControls.Controls;
using Report.Model.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MyLog = Report.Model.Log.MyLog;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// Any selection the DataGrid makes by itself is undone at once, so the only visible selection
    /// is the per-item flag written through GridSetSelectValue.
    /// </summary>
    public class CustomDataGrid : DataGrid
    {
        #region 變量定義
        /// <summary>
        /// Backing store for HeaderContextMenu, registered with plain metadata and no change
        /// callback; this class only stores the menu and does not attach it to any header itself.
        /// </summary>
        public static readonly DependencyProperty HeaderContextMenuProperty = DependencyProperty.Register(("HeaderContextMenu"), typeof(ContextMenu), typeof(Report.MainReport.CustomControls.CenterGrid.CustomDataGrid), new PropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// Absolute index of the row under the last left press without Shift, used as the anchor
        /// for Shift-click and drag ranges. It starts at -1 and BindingDataClear puts it back to
        /// -1, which makes ClickdSingle do nothing. A press on the header or below the last row
        /// sets it to Count, and EditorTimer_Tick checks for that before it opens the editor.
        /// </summary>
        private int MouseDownPost = -1;
        /// <summary>
        /// Generation number of the newest load request. RefreshListData and BindingDataClear
        /// increment it, and LoadData gives up as soon as the number it was queued with no longer
        /// matches it.
        /// </summary>
        private long refreshTimes = 0;
        /// <summary>
        /// Current click mode, set by the press and release handlers and reset to Normal by
        /// EditorTimer_Tick and by a scrollbar release. CheckClickDataGridMouse treats LeftNormal,
        /// LeftClick and LeftShiftNormal, the modes that hold between a press on a row and its
        /// release, as an active drag.
        /// </summary>
        private CustomDataGridTypeList customDataGridTypeList;
        /// <summary>
        /// Selected rows, keyed by uuid, with the row's offset inside the shown window at selection
        /// time as the value. The owner assigns it, and while it is null every DicIndexPos method
        /// does nothing or returns false.
        /// </summary>
        public ConcurrentDictionary<long, int> SelectIndexDic { get; set; }
        /// <summary>
        /// Lock keys for the selection dictionary and for applying a loaded window; the constructor
        /// gives each instance its own values from MyTools.NewGuid.
        /// </summary>
        private readonly string selectIndexDicLock;
        private readonly string refreshListLock;
        private ConcurrentDictionary<String, object> keyHashTable = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Ticks every 80 ms while a drag is below the rows, moving the window down one row per
        /// tick.
        /// </summary>
        private DispatcherTimer winMouseTimer = new DispatcherTimer();
        /// <summary>
        /// Set when the pointer is no longer below the rows during a drag; WinMouseTimer_Tick stops
        /// itself when it sees this.
        /// </summary>
        private bool inControlMove = false;
        /// <summary>
        /// Absolute index of the first shown row, copied from the scrollbar value in LoadData.
        /// Adding it to a window offset gives an absolute row: offset 3 with selectPost 40 is row
        /// 43.
        /// </summary>
        private int selectPost = 0;
        /// <summary>
        /// Upward counterpart of winMouseTimer, ticking every 80 ms while a drag is above the grid.
        /// </summary>
        private DispatcherTimer scrollTopTimer = new DispatcherTimer();
        /// <summary>
        /// Set when the pointer is no longer above the grid; ScrollTopTimer_Tick stops itself when
        /// it sees this.
        /// </summary>
        private bool inControlScroll = false;
        /// <summary>
        /// Restarted on each click handled in ClickdSingle, then polls the left button every 50 ms
        /// so the editor opens after release.
        /// </summary>
        private DispatcherTimer editorTimer = new DispatcherTimer();
        /// <summary>
        /// Set when a click toggles a row through a BoxLabel or the toggle branch, so the next drag
        /// mouse-move returns early instead of clearing the selection.
        /// </summary>
        private bool isClickBoxLabel = false;
        /// <summary>
        /// Chooses the plain-click behaviour in ClickdSingle: 0 replaces the selection with the
        /// clicked row, any other value toggles the clicked row.
        /// </summary>
        private int selectMode;
        /// <summary>
        /// Whole rows that fit below the header, computed in CustomDataGrid_SizeChanged.
        /// </summary>
        private int maxRefreshListCount;
        /// <summary>
        /// Largest allowed first-row index, totalCount minus maxRefreshListCount and never below 0;
        /// both setters in the row-count region keep it current.
        /// </summary>
        private int maxScrollBarValue;
        /// <summary>
        /// Last scrollbar value, cached by MScrollBar_ValueChanged so LoadData can read it on a
        /// pool thread instead of touching the ScrollBar, which would need the UI thread.
        /// </summary>
        private double vScrollBarValue = 0;
        /// <summary>
        /// Total rows in the data set, written only through Count.
        /// </summary>
        private int totalCount;
        #endregion

        #region 初始化類
        public CustomDataGrid()
            : base()
        {
            // The lock keys must exist before any selection or load call, which is why the
            // constructor assigns them first.
            selectIndexDicLock = MyTools.NewGuid();
            refreshListLock = MyTools.NewGuid();
            this.CanUserSortColumns = true;
            this.CanUserAddRows = false;
            this.ColumnHeaderHeight = 32;
            // GetMousePosition and CustomDataGrid_SizeChanged turn pixels into rows by dividing by
            // RowHeight after subtracting ColumnHeaderHeight, so these two heights set all the row
            // arithmetic.
            this.RowHeight = 32;
            this.GridLinesVisibility = DataGridGridLinesVisibility.None;
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;//横向滚动条
            // The grid never scrolls vertically itself; the shown rows are replaced as MScrollBar
            // moves, and only the horizontal scrollbar belongs to the DataGrid.
            this.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;//纵向滚动条
            // Columns are defined by the owner, and the items are whatever objects
            // GridLoadDataByPost returns.
            this.AutoGenerateColumns = false;
        }
        /// <summary>
        /// 自定义表头菜单
        /// </summary>
        public ContextMenu HeaderContextMenu
        {
            get
            {
                return (ContextMenu)GetValue(HeaderContextMenuProperty);
            }
            set
            {
                SetValue(HeaderContextMenuProperty, value);
            }
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        public void InitControl()
        {
            // Must run once, after MScrollBar is assigned, since the scrollbar subscriptions below
            // dereference it; a second call would attach every handler twice.
            // ParentControl_PreviewMouseMove is not subscribed here, and the container must wire
            // it for drag selection to work.
            this.SelectionChanged += CustomDataGrid_SelectionChanged;
            this.SizeChanged += CustomDataGrid_SizeChanged;
            this.PreviewMouseWheel += CustomDataGrid_PreviewMouseWheel;
            this.PreviewMouseLeftButtonDown += CustomDataGrid_PreviewMouseLeftButtonDown;
            this.PreviewMouseRightButtonDown += AttendanceDataGrid_PreviewMouseRightButtonDown;
            this.PreviewMouseLeftButtonUp += CustomDataGrid_PreviewMouseLeftButtonUp;
            this.PreviewMouseDoubleClick += CustomDataGrid_PreviewMouseDoubleClick;
            this.Sorting += CustomDataGrid_Sorting;
            this.MScrollBar.PreviewMouseLeftButtonUp += MScrollBar_PreviewMouseLeftButtonUp;
            this.MScrollBar.PreviewMouseWheel += MScrollBar_PreviewMouseWheel;
            this.MScrollBar.ValueChanged += MScrollBar_ValueChanged;
            this.MScrollBar.Scroll += MScrollBar_Scroll;
            // 80 ms per tick sets the auto-scroll speed during drag selection at about 12.5 rows a
            // second in both directions.
            winMouseTimer.Interval = TimeSpan.FromMilliseconds(80);//设置任务之间的时间间隔
            winMouseTimer.Tick += new EventHandler(WinMouseTimer_Tick);//事件执行方法
            scrollTopTimer.Interval = TimeSpan.FromMilliseconds(80);//设置任务之间的时间间隔
            scrollTopTimer.Tick += new EventHandler(ScrollTopTimer_Tick);//事件执行方法
            // EditorTimer_Tick only polls the left button, so this interval is the longest delay
            // between release and opening the editor.
            editorTimer.Interval = TimeSpan.FromMilliseconds(50);//设置任务之间的时间间隔
            editorTimer.Tick += new EventHandler(EditorTimer_Tick);//事件执行方法
        }
        /// <summary>
        /// 排序
        /// </summary>
        private void CustomDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            try
            {
                // Cycles the column through ascending, then descending, then no sort. Marking the
                // event handled stops the DataGrid from sorting the few items it shows; the real
                // order is left to GridSortBindingDataIndex, which receives the column's
                // SortMemberPath and the new direction and must reload the data itself.
                var sortDirection = e.Column.SortDirection;
                if (sortDirection == null)
                {
                    e.Column.SortDirection = ListSortDirection.Ascending;
                    e.Handled = true;
                    if (this.GridSortBindingDataIndex != null)
                    {
                        this.GridSortBindingDataIndex(e.Column.SortMemberPath, ListSortDirection.Ascending);
                    }
                    return;
                }
                if (sortDirection == ListSortDirection.Ascending)
                {
                    e.Column.SortDirection = ListSortDirection.Descending;
                    e.Handled = true;
                    if (this.GridSortBindingDataIndex != null)
                    {
                        this.GridSortBindingDataIndex(e.Column.SortMemberPath, ListSortDirection.Descending);
                    }
                    return;
                }
                if (sortDirection == ListSortDirection.Descending)
                {
                    e.Column.SortDirection = null;
                    e.Handled = true;
                    if (this.GridSortBindingDataIndex != null)
                    {
                        // Turning sorting off passes an empty member path and a null direction.
                        this.GridSortBindingDataIndex("", null);
                    }
                    return;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 拖選超出底部時向下滾動
        /// </summary>
        private void WinMouseTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Ends the auto-scroll once the drag is over or ParentControl_PreviewMouseMove has
                // seen the pointer come back from below the rows.
                if (Mouse.LeftButton == MouseButtonState.Released || inControlMove == true)
                {
                    winMouseTimer.Stop();
                    return;
                }
                // Moves the window down one row and reloads. During that load LoadData sees the
                // pointer still below the rows and extends the selection onto the new last row
                // through SelectAction. With 100 rows and 10 slots the steps stop at 90, where the
                // last row is in view.
                if (MScrollBar.Value < maxScrollBarValue)
                {
                    MScrollBar.Value += 1;
                    RefreshListData();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 鬆開左鍵後開啟編輯表單
        /// </summary>
        private void EditorTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens while the button is still down, so a drag keeps the editor
                // closed until release.
                if (Mouse.LeftButton == MouseButtonState.Released)
                {
                    customDataGridTypeList = CustomDataGridTypeList.Normal;
                    editorTimer.Stop();
                    // MouseDownPost equals Count after a press on the header or below the last
                    // row, and then no editor opens.
                    if (this.Items != null && MouseDownPost != Count && GridEditorLoad != null)
                    {//常規點擊單個列編輯
                        GridEditorLoad();
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 滾動條鬆開左鍵時刷新
        /// </summary>
        private void MScrollBar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Releasing the thumb ends any click mode and loads the window for the final
                // position.
                customDataGridTypeList = CustomDataGridTypeList.Normal;
                RefreshListData();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 滾動條滾輪操作
        /// </summary>
        private void MScrollBar_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Wheel input is ignored while either mouse button is down, so it cannot move the
                // window during a drag. Each event moves exactly one row whatever the size of
                // Delta, and the value stays within 0 to maxScrollBarValue.
                if (e.Delta == 0 || CheckMouseButton() == true)
                {
                    return;
                }
                if (e.Delta > 0)
                {
                    if (MScrollBar.Value > 0)
                    {
                        MScrollBar.Value -= 1;
                        RefreshListData();
                    }
                }
                else if (MScrollBar.Value < maxScrollBarValue)
                {
                    MScrollBar.Value += 1;
                    RefreshListData();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 拖動滾動條觸發
        /// </summary>
        private void MScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Each Scroll event queues a load; a load overtaken by a newer one is dropped by the
            // generation checks in LoadData.
            RefreshListData();
        }
        /// <summary>
        /// 記錄滾動條當前值
        /// </summary>
        private void MScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps the cache current also when Value is changed in code, as by the timers, the
            // wheel handlers and BindingDataClear.
            vScrollBarValue = e.NewValue;
        }
        /// <summary>
        /// 雙擊事件
        /// </summary>
        private void CustomDataGrid_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only double-clicks below the header count. The row passed to GridDoubleClick is
                // absolute: the window slot from GetMousePosition plus selectPost.
                if (Mouse.GetPosition(this).Y > this.ColumnHeaderHeight)
                {
                    // With Shift held and the pointer on a row, the row goes to GridDoubleClick
                    // and the handler returns; with the pointer off the rows it falls through to
                    // the Ctrl and plain branches.
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            if (this.GridDoubleClick != null)
                            {
                                this.GridDoubleClick(post + selectPost);
                            }
                            return;
                        }
                    }
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            // Slots past the end of the data, which appear when the window holds
                            // fewer items than it has room for, are ignored.
                            if (post + selectPost < Count)
                            {
                                if (this.GridDoubleClick != null)
                                {
                                    this.GridDoubleClick(post + selectPost);
                                }
                            }
                        }
                        return;
                    }
                    else
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            if (post + selectPost < Count)
                            {
                                if (this.GridDoubleClick != null)
                                {
                                    this.GridDoubleClick(post + selectPost);
                                }
                            }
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
        /// 拖選超出頂部時向上滾動
        /// </summary>
        private void ScrollTopTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Mirrors WinMouseTimer_Tick for a drag above the grid: it stops once the button
                // is up or the pointer is no longer above the top.
                if (Mouse.LeftButton == MouseButtonState.Released || inControlScroll == true)
                {
                    scrollTopTimer.Stop();
                    return;
                }
                // Moves up one row per tick until the first row is shown; LoadData then extends
                // the selection onto the new top row.
                if (MScrollBar.Value > 0)
                {
                    MScrollBar.Value -= 1;
                    RefreshListData();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 其他
        /// <summary>
        /// 獲取滑鼠所在行位置
        /// </summary>
        private int GetMousePosition()
        {
            // Returns -2 when the pointer is above the grid, -3 when it is below the last row
            // slot, and otherwise the 0-based slot in the shown window; callers add selectPost to
            // get the absolute row. The result comes back through respost, which the delegate
            // given to InvokeHelper.InvokeOnCheck sets, and it is 0 after an error.
            int respost = 0;
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                try
                {
                    Point pos = Mouse.GetPosition(this);
                    // The margin of one unit still counts a pointer resting on the top edge as
                    // inside.
                    if (pos.Y < -1)
                    {
                        respost = -2;
                        return;
                    }
                    // The bound uses the slot count rather than the item count, so a pointer over
                    // empty slots below a short list still gets a slot number; callers compare the
                    // absolute row with Count.
                    if (pos.Y > this.RowHeight * MaxRefreshListCount + this.ColumnHeaderHeight)
                    {
                        respost = -3;
                        return;
                    }
                    int post = 0;//獲取最大錨點
                    double idif = pos.Y - this.ColumnHeaderHeight;
                    // Finds the first slot whose bottom edge is at or below the pointer. With
                    // header 32, row 32 and Y 100, idif is 68, which first fits at i 3 (96), so
                    // the slot is 2. A pointer over the header gives a negative idif and slot 0,
                    // and with MaxRefreshListCount 0 the loop never runs, so the slot is also 0.
                    for (int i = 1; i <= MaxRefreshListCount; ++i)
                    {
                        if (idif <= this.RowHeight * i)
                        {
                            post = i - 1;
                            break;
                        }
                    }
                    respost = post;
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                    respost = 0;
                }
            }, DispatcherPriority.Normal);
            return respost;
        }
        /// <summary>
        /// 檢查是否有滑鼠單機中或單擊過單位
        /// </summary>
        private bool CheckClickDataGridMouse()
        {
            // True only in the modes that hold between a left press on a row and its release; the
            // release handler switches to other modes, which ends drag selection.
            bool resu = false;
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                try
                {
                    if (customDataGridTypeList == CustomDataGridTypeList.LeftNormal || customDataGridTypeList == CustomDataGridTypeList.LeftClick || customDataGridTypeList == CustomDataGridTypeList.LeftShiftNormal)
                    {
                        resu = true;
                    }
                    else
                    {
                        resu = false;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
            return resu;
        }
        /// <summary>
        /// 檢查是否按鍵
        /// </summary>
        private bool CheckMouseButton()
        {
            // True while the left or right button is down; used to ignore the wheel and, together
            // with the mode check, to detect a drag.
            bool resu = false;
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                try
                {
                    if ((System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed || System.Windows.Input.Mouse.RightButton == System.Windows.Input.MouseButtonState.Pressed))
                    {
                        resu = true;
                    }
                    else
                    {
                        resu = false;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
            return resu;
        }

        /// <summary>
        /// 檢查ctrl是否按下
        /// </summary>
        private bool CheckControlKey()
        {
            // LoadData calls this and the Shift check from its pool thread; like the other checks,
            // the keyboard read is wrapped in InvokeHelper.InvokeOnCheck.
            bool resu = false;
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                try
                {
                    if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        resu = true;
                    }
                    else
                    {
                        resu = false;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
            return resu;
        }

        /// <summary>
        /// 檢查shift是否按下
        /// </summary>
        private bool CheckShiftKey()
        {
            bool resu = false;
            InvokeHelper.InvokeOnCheck(this, () =>
            {
                try
                {
                    if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightShift))
                    {
                        resu = true;
                    }
                    else
                    {
                        resu = false;
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }, DispatcherPriority.Normal);
            return resu;
        }
        /// <summary>
        /// 向上查找指定類型的父控件
        /// </summary>
        private static T GetChildOfType<T>(System.Windows.UIElement depObj)
            where T : System.Windows.UIElement
        {
            // Walks upward from depObj itself through VisualTreeHelper.GetParent and returns the
            // first element that is a T; a null start or reaching the root without a match gives
            // null.
            try
            {
                for (System.Windows.UIElement child = depObj; child != null; child = VisualTreeHelper.GetParent(child) as System.Windows.UIElement)
                {
                    T result = child as T;
                    if (result != null) { return result; }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
            return null;
        }
        /// <summary>
        /// 獲取光標位置的指定類型控件
        /// </summary>
        private static T GetChildOfType2<T>()
            where T : System.Windows.UIElement
        {
            try
            {
                // When Mouse.DirectlyOver is not a UIElement, the cast gives null and so does the
                // result. ClickdSingle uses this to learn whether the press hit a BoxLabel or a
                // Button inside a row.
                return GetChildOfType<T>(Mouse.DirectlyOver as UIElement);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// 控件按下操作
        /// </summary>
        private void CustomDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The event is never marked handled, so the DataGrid still processes the press and
                // CustomDataGrid_SelectionChanged then clears whatever it selects.
                this.Focus();
                if (Mouse.GetPosition(this).Y > this.ColumnHeaderHeight)
                {
                    // A Shift-click keeps MouseDownPost from the previous press as the anchor, so
                    // ClickdSingle selects from that row to this one: a press on row 5 and then a
                    // Shift-click on row 9 selects rows 5 through 9.
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            customDataGridTypeList = CustomDataGridTypeList.LeftShiftNormal;
                            ClickdSingle(post + selectPost);
                            return;
                        }
                    }
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            // A press below the last item sets MouseDownPost to Count without
                            // calling ClickdSingle, which leaves the selection alone and keeps the
                            // editor closed.
                            MouseDownPost = post + selectPost;
                            if (MouseDownPost < this.Count)
                            {
                                customDataGridTypeList = CustomDataGridTypeList.LeftClick;
                                ClickdSingle(post + selectPost);
                            }
                            else
                            {
                                MouseDownPost = Count;
                            }
                        }
                        return;
                    }
                    else
                    {
                        var post = GetMousePosition();
                        if (post != -3 && post != -2 && post != -1)
                        {
                            MouseDownPost = post + selectPost;
                            if (MouseDownPost < this.Count)
                            {
                                customDataGridTypeList = CustomDataGridTypeList.LeftNormal;
                                ClickdSingle(post + selectPost);
                            }
                            else
                            {
                                MouseDownPost = Count;
                            }
                        }
                    }
                }
                else
                {
                    // Header presses also set MouseDownPost to Count, the marker that
                    // EditorTimer_Tick checks before it opens the editor.
                    MouseDownPost = Count;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 控件左鍵點選操作
        /// </summary>
        private void CustomDataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Release moves the mode out of the three drag modes, which ends drag selection in
                // ParentControl_PreviewMouseMove and in LoadData.
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    customDataGridTypeList = CustomDataGridTypeList.LeftShiftClick;
                    return;
                }
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    customDataGridTypeList = CustomDataGridTypeList.LeftRightClick;
                    return;
                }
                customDataGridTypeList = CustomDataGridTypeList.Normal;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 控件右鍵點選操作
        /// </summary>
        private void AttendanceDataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Right presses only take focus; they change neither the selection nor the anchor.
                this.Focus();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 修改控件高度變動事件
        /// </summary>
        private void CustomDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Counts the whole rows that fit after subtracting the header and 20 more units.
                // Height 400 with header 32 and row 32 gives (400 - 32 - 20) / 32 = 10.875, so 10
                // rows. A very small height gives a negative count, which becomes 0.
                int ct = int.Parse(System.Math.Floor((e.NewSize.Height - this.ColumnHeaderHeight - 20) / RowHeight).ToString());
                if (ct < 0)
                {
                    ct = 0;
                }
                if (ct == MaxRefreshListCount)
                {
                    return;//未變化時不處理
                }
                // Setting the count recomputes maxScrollBarValue before the scrollbar is updated,
                // and the window then reloads at its new size.
                MaxRefreshListCount = ct;
                UpdateTotalBindingScroll();
                RefreshListData();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 修改控件選擇事件
        /// </summary>
        private void CustomDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clears the DataGrid's own selection at once, so selection shows only through the
                // item flags written by SelectedItemSynchronization.
                this.SelectedItem = null;
                if (this.SelectedItems.Count > 0)
                {
                    this.SelectedItems.Clear();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 控件滾輪操作
        /// </summary>
        private void CustomDataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Steps one row per event in the same way as MScrollBar_PreviewMouseWheel, here
                // for a wheel turned over the rows.
                if (e.Delta == 0 || CheckMouseButton() == true)
                {
                    return;
                }
                if (e.Delta > 0)
                {
                    if (MScrollBar.Value > 0)
                    {
                        MScrollBar.Value -= 1;
                        RefreshListData();
                    }
                }
                else if (MScrollBar.Value < maxScrollBarValue)
                {
                    MScrollBar.Value += 1;
                    RefreshListData();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 獲取滾動條當前位置
        /// </summary>
        private int GetVScrolleValue()
        {
            try
            {
                // Floors the cached scrollbar value and caps it at maxScrollBarValue, so 12.7
                // gives 12 and a value left above a newly lowered maximum is pulled down to it.
                // Returns 0 when no scrollbar is set or after an error.
                int recv = 0;
                if (MScrollBar != null)
                {
                    recv = Convert.ToInt32(System.Math.Floor(vScrollBarValue));
                }
                return recv > maxScrollBarValue ? maxScrollBarValue : recv;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return 0;
            }
        }
        /// <summary>
        /// 控件單擊
        /// </summary>
        private void ClickdSingle(int post2)
        {
            try
            {
                // post2 is the absolute clicked row; a click past the data is pulled back to the
                // last row, and with Count 0 this gives -1.
                if (Count <= post2)
                {
                    post2 = Count - 1;
                }
                // Does nothing until a press without Shift has set MouseDownPost, so a Shift-click
                // right after BindingDataClear, with MouseDownPost at -1, has no effect.
                if (MouseDownPost >= 0 && this.Items != null)
                {
                    //重新計時開啟編輯表單
                    editorTimer.Stop();
                    // Stopping and then starting restarts the 50 ms poll, so the editor opens
                    // once, after the release of the latest click.
                    editorTimer.Start();
                    // Shift replaces the selection with the range between the anchor and the
                    // clicked row.
                    if (CheckShiftKey())
                    {//連續選擇
                        DicIndexPosClear();
                        SelectActionOfAll(MouseDownPost, post2);
                        return;
                    }
                    // Ctrl toggles only the clicked row. The stored value is the row's window
                    // offset, post2 minus selectPost: row 27 with selectPost 20 stores 7.
                    if (CheckControlKey())
                    {
                        if (GridGetIndexByPost != null)
                        {
                            var uuidList = GridGetIndexByPost(post2, post2);
                            long post = uuidList != null && uuidList.Count > 0 ? uuidList[0] : 0L;
                            if (DicIndexPosTryGetValue(post))
                            {
                                DicIndexPosRemove(post);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            else
                            {
                                DicIndexPosAdd(post, post2 - selectPost);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            SelectedItemSynchronization();
                        }
                        return;
                    }
                    if (GridGetIndexByPost != null)
                    {
                        // A press inside a BoxLabel toggles the row in the same way as Ctrl and
                        // sets isClickBoxLabel, so the first drag mouse-move afterwards returns
                        // before it can clear and rebuild the selection.
                        BoxLabel mlBoxLabel = GetChildOfType2<BoxLabel>();
                        if (mlBoxLabel != null)
                        {//復選單項全選
                            isClickBoxLabel = true;
                            var uuidList = GridGetIndexByPost(post2, post2);
                            long post = uuidList != null && uuidList.Count > 0 ? uuidList[0] : 0L;
                            if (DicIndexPosTryGetValue(post))
                            {
                                DicIndexPosRemove(post);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            else
                            {
                                DicIndexPosAdd(post, post2 - selectPost);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            SelectedItemSynchronization();
                            return;
                        }
                        // A press on a Button inside a row, when GridButtonClick is set, hands
                        // that row's uuid to the callback and leaves the selection unchanged.
                        System.Windows.Controls.Button mButton = GridButtonClick != null ? GetChildOfType2<System.Windows.Controls.Button>() : null;
                        if (GridButtonClick != null && mButton != null)
                        {//按鍵
                            var uuidList = GridGetIndexByPost(post2, post2);
                            long post = uuidList != null && uuidList.Count > 0 ? uuidList[0] : 0L;
                            GridButtonClick(post);
                            return;
                        }
                        // With selectMode 0, a plain click makes MouseDownPost the only selected
                        // row; any other selectMode toggles the clicked row instead.
                        if (selectMode == 0)
                        {
                            DicIndexPosClear();
                            var uuidList = GridGetIndexByPost(MouseDownPost, MouseDownPost);
                            long post = uuidList != null && uuidList.Count > 0 ? uuidList[0] : 0L;
                            DicIndexPosAdd(post, MouseDownPost - selectPost);
                            if (GridSelectCountChanged != null)
                            {
                                GridSelectCountChanged();
                            }
                            SelectedItemSynchronization();
                        }
                        else
                        {
                            isClickBoxLabel = true;
                            var uuidList = GridGetIndexByPost(post2, post2);
                            long post = uuidList != null && uuidList.Count > 0 ? uuidList[0] : 0L;
                            if (DicIndexPosTryGetValue(post))
                            {
                                DicIndexPosRemove(post);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            else
                            {
                                DicIndexPosAdd(post, post2 - selectPost);
                                if (GridSelectCountChanged != null)
                                {
                                    GridSelectCountChanged();
                                }
                            }
                            SelectedItemSynchronization();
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
        /// 刷新選項
        /// </summary>
        private void SelectAction(int end1, int end0)
        {
            try
            {
                // Called by LoadData when auto-scroll brings a new edge row into view during a
                // drag. end0 is the new edge row and end1 its neighbour that was already shown;
                // equal rows mean there is no step to make.
                if (end1 == end0)
                {
                    return;
                }
                //選項刷新
                if (GridGetIndexByPost != null)
                {
                    var post = 0L;
                    var post2 = 0L;
                    // Whichever way the two rows are ordered, post ends as the uuid of end1 and
                    // post2 as the uuid of end0, because the lower row's uuid comes first in the
                    // list.
                    if (end1 <= end0)
                    {
                        var recpols = GridGetIndexByPost(end1, end0);
                        if (recpols != null && recpols.Count > 1)
                        {
                            post = recpols[0];
                            post2 = recpols[1];
                        }
                    }
                    else
                    {
                        var recpols = GridGetIndexByPost(end0, end1);
                        post2 = recpols[0];
                        post = recpols[1];
                    }
                    //刷新前與刷新後值
                    if (DicIndexPosTryGetValue(post2))
                    {
                        if (DicIndexPosTryGetValue(post))
                        {//刪除
                            DicIndexPosRemove(post);
                            if (GridSelectCountChanged != null)
                            {
                                GridSelectCountChanged();
                            }
                        }
                    }
                    else
                    {
                        if (DicIndexPosTryGetValue(post))
                        {//添加
                            DicIndexPosAdd(post2, end0 + selectPost);
                            if (GridSelectCountChanged != null)
                            {
                                GridSelectCountChanged();
                            }
                        }
                    }
                    SelectedItemSynchronization();
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 刷新選項
        /// </summary>
        private void SelectActionOfAll(int end1, int end0)
        {
            try
            {//選項刷新
                // Adds every row from the lower to the higher of end1 and end0 and never removes
                // any, so callers clear first when the range must be rebuilt. Each uuid stores its
                // window offset: with anchor 12, current row 8 and selectPost 5, rows 8 to 12
                // store 3 to 7.
                if (GridGetIndexByPost != null)
                {
                    List<long> metersUUIDList = new List<long>();
                    int metersPost = 0;
                    if (end0 <= end1)//看是否向上選中
                    {
                        metersPost = end0;
                        metersUUIDList = GridGetIndexByPost(end0, end1);
                    }
                    else//否則向下確認選中
                    {
                        metersPost = end1;
                        metersUUIDList = GridGetIndexByPost(end1, end0);
                    }
                    if (metersUUIDList != null && metersUUIDList.Count > 0)
                    {
                        foreach (var item in metersUUIDList)
                        {
                            if (!DicIndexPosTryGetValue(item))
                            {
                                DicIndexPosAdd(item, metersPost - selectPost);
                            }
                            // The position advances for uuids already present as well, which keeps
                            // each offset aligned with its place in the list.
                            metersPost++;
                        }
                        // GridSelectCountChanged fires once per call, even when every row in the
                        // range was already selected.
                        if (GridSelectCountChanged != null)
                        {
                            GridSelectCountChanged();
                        }
                        SelectedItemSynchronization();
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// Rewrites the selected flag of every shown item from SelectIndexDic, asking
        /// GridGetIndexByPost once per item for the uuid at absolute row i + selectPost. It runs
        /// after each selection change and each load, so the flags follow the data as the window
        /// scrolls.
        /// </summary>
        private void SelectedItemSynchronization()
        {
            try
            {
                if (GridGetIndexByPost != null)
                {
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        var item = this.Items[i];
                        var uuid = GridGetIndexByPost(i + selectPost, i + selectPost);
                        var post = uuid != null && uuid.Count > 0 ? uuid[0] : 0;
                        if (DicIndexPosTryGetValue(post))
                        {
                            if (GridSetSelectValue != null)
                            {
                                GridSetSelectValue(item, true);
                            }
                        }
                        else
                        {
                            if (GridSetSelectValue != null)
                            {
                                GridSetSelectValue(item, false);
                            }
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
        /// 加入選中
        /// </summary>
        /// <param name="uuid"></param>
        /// <param name="post"></param>
        public void DicIndexPosAdd(long uuid, int post)
        {
            // A uuid that is already present keeps its first stored offset, and GridSelectAdd is
            // not raised for it again.
            lock (selectIndexDicLock)
            {
                if (SelectIndexDic != null)
                {
                    var aipost = 0;
                    if (!SelectIndexDic.TryGetValue(uuid, out aipost))
                    {
                        SelectIndexDic[uuid] = post;
                        if (GridSelectAdd != null)
                        {
                            GridSelectAdd(uuid);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 清空選中
        /// </summary>
        public void DicIndexPosClear()
        {
            // GridSelectClear fires on every call while the dictionary exists, even when it was
            // already empty.
            lock (selectIndexDicLock)
            {
                if (SelectIndexDic != null)
                {
                    SelectIndexDic.Clear();
                    if (GridSelectClear != null)
                    {
                        GridSelectClear();
                    }
                }
            }
        }

        /// <summary>
        /// 刪除選中
        /// </summary>
        /// <param name="uuid"></param>
        public void DicIndexPosRemove(long uuid)
        {
            // GridSelectRemove fires only for a uuid that was present.
            lock (selectIndexDicLock)
            {
                if (SelectIndexDic != null)
                {
                    var aipost = 0;
                    if (SelectIndexDic.TryGetValue(uuid, out aipost))
                    {
                        var defpost = 0;
                        SelectIndexDic.TryRemove(uuid, out defpost);
                        if (GridSelectRemove != null)
                        {
                            GridSelectRemove(uuid);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 刪除選中
        /// </summary>
        /// <param name="uuidList"></param>
        public void DicIndexPosRemove(List<long> uuidList)
        {
            // Follows the same per-uuid rule as the single overload; the list is iterated only
            // when SelectIndexDic is set, and a null list then throws out of the method.
            lock (selectIndexDicLock)
            {
                if (SelectIndexDic != null)
                {
                    foreach (var uuid in uuidList)
                    {
                        var aipost = 0;
                        if (SelectIndexDic.TryGetValue(uuid, out aipost))
                        {
                            var defpost = 0;
                            SelectIndexDic.TryRemove(uuid, out defpost);
                            if (GridSelectRemove != null)
                            {
                                GridSelectRemove(uuid);
                            }
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// 嘗試獲取一值
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        protected bool DicIndexPosTryGetValue(long uuid)
        {
            // A null dictionary reads as not selected.
            lock (selectIndexDicLock)
            {
                if (SelectIndexDic != null)
                {
                    var post = 0;
                    if (SelectIndexDic.TryGetValue(uuid, out post))
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 清空綁定數據
        /// </summary>
        public void BindingDataClear()
        {
            try
            {
                // Bumping refreshTimes first makes any load already queued or running drop its
                // result instead of refilling the grid after the clear.
                refreshTimes++;
                DicIndexPosClear();
                // MouseDownPost at -1 stops ClickdSingle from acting until the next press on a
                // row.
                MouseDownPost = -1;
                selectPost = 0;
                if (MScrollBar != null)
                {
                    // Dispatcher.Invoke waits for the UI thread, so the scrollbar is at 0 and
                    // ItemsSource is null when the method returns, and the next LoadData installs
                    // its collection directly. Count is not reset here; UpdateBindingData sets it.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        MScrollBar.Value = 0;
                    }));
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.ItemsSource = null;
                }));
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 更新綁定數據
        /// </summary> 
        public void UpdateBindingData(int aTotalCount)
        {
            try
            {
                // Sets Count and the scrollbar range, then queues a load of the window at the
                // current scroll position.
                UpdateBindingScroll(aTotalCount);
                RefreshListData();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 更新綁定滾動條
        /// </summary>
        public void UpdateBindingScroll(int aTotalCount)
        {
            try
            {
                // The Count setter recomputes maxScrollBarValue at once; the scrollbar itself is
                // updated later at Background priority.
                Count = aTotalCount;
                UpdateTotalBindingScroll();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 刷新頁面
        /// </summary>
        private void RefreshListData()
        {
            try
            {
                // Each call gets a new generation number and queues LoadData with it; older loads
                // still running stop at their next generation check.
                refreshTimes++;
                ThreadPool.QueueUserWorkItem(LoadData, refreshTimes);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        /// <summary>
        /// 載入數據
        /// </summary>
        private void LoadData(object aRefreshTimes)
        {
            long temp_refreshTimes = (long)aRefreshTimes;
            try
            {
                // selectPost is set before the first generation check, so even a dropped load
                // moves it to the current scroll position.
                var sourpost = GetVScrolleValue();
                selectPost = sourpost;
                if (temp_refreshTimes != refreshTimes)
                {
                    return;
                }
                // Loads at most one window and fewer when the data is short: with Count 8 and 10
                // slots from row 0, 8 items are requested. GridLoadDataByPost runs on this pool
                // thread.
                int count = System.Math.Min(Count - sourpost, MaxRefreshListCount);
                var items = GridLoadDataByPost(sourpost, count);
                if (temp_refreshTimes != refreshTimes)
                {
                    return;
                }
                // The lock keeps two loads from applying at the same time; the generation is
                // checked again inside it because a newer request may have come in while this one
                // waited.
                lock (refreshListLock)
                {
                    if (temp_refreshTimes != refreshTimes)
                    {
                        return;
                    }
                    if (items != null)
                    {
                        ObservableCollection<object> sources = null;
                        this.Dispatcher.Invoke(new Action(() =>
                        {//加載中
                            sources = this.ItemsSource as ObservableCollection<object>;
                            // The first load installs the returned collection itself as
                            // ItemsSource. Later loads keep the existing item objects, only trim
                            // or extend the collection to the new length, and then copy the new
                            // data into the kept items through GridCopyItem, so shown rows are
                            // updated in place.
                            if (this.ItemsSource == null)
                            {
                                this.ItemsSource = items;
                                sources = this.ItemsSource as ObservableCollection<object>;
                            }
                            else
                            {
                                // With 10 shown and 5 loaded, the last 5 are removed; with 5 shown
                                // and 10 loaded, the new items 5 to 9 are appended.
                                var difcount = sources.Count - items.Count;
                                if (difcount > 0)//刪除後部數據
                                {
                                    for (var i = 0; i < difcount; i++)
                                    {
                                        sources.RemoveAt(sources.Count - 1);
                                    }
                                }
                                if (difcount < 0)//添加數據
                                {
                                    for (var i = sources.Count; i < items.Count; i++)
                                    {
                                        sources.Add(items[i]);
                                    }
                                }
                            }
                        }));
                        if (temp_refreshTimes != refreshTimes)
                        {
                            return;
                        }
                        // GridCopyItem and the drag checks run here on the pool thread, outside
                        // the Dispatcher.Invoke above.
                        for (var i = 0; i < items.Count; i++)
                        {
                            // During a drag that is auto-scrolling, the selection is stretched
                            // onto the row that just came into view: the last row when the pointer
                            // is below the rows (-3), the first row when it is above (-2). Drags
                            // with Ctrl held are excluded.
                            if (CheckMouseButton() && CheckClickDataGridMouse() && CheckControlKey() == false)
                            {//拖動批量選擇
                                var post = GetMousePosition();

                                if (post == -3 && i == items.Count - 1)
                                {//拖過頭
                                    SelectAction(i + selectPost - 1, i + selectPost);
                                }

                                if (post == -2 && i == 0)
                                {//拖過頭
                                    SelectAction(i + selectPost + 1, i + selectPost);
                                }
                            }
                            if (GridCopyItem != null)//將數據加載到界面
                            {
                                GridCopyItem(sources[i], items[i]);
                            }
                        }
                        // The flags are rewritten after the copy so the selection follows the rows
                        // to their new slots.
                        SelectedItemSynchronization();
                    }
                }
                Thread.Sleep(1);
                DoEventHelper.DoEvent();
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 更正滾動條總數
        /// </summary>
        private void UpdateTotalBindingScroll()
        {
            try
            {
                if (MScrollBar != null)
                {
                    // Queued at Background priority, so it runs after pending UI work and reads
                    // maxScrollBarValue and MaxRefreshListCount as they are at that moment.
                    InvokeHelper.BeginInvoke(MScrollBar, () =>
                    {
                        MScrollBar.Maximum = maxScrollBarValue;
                        // The bar is disabled and reset to 0 when there are more slots than rows;
                        // with exactly as many slots as rows it stays enabled with Maximum 0.
                        MScrollBar.IsEnabled = this.MaxRefreshListCount > this.Count ? false : true;
                        double pp = 0.2;
                        // ViewportSize is the range times 0.2 / 0.8, one quarter of the range,
                        // which in a WPF ScrollBar makes the thumb one fifth of the track whatever
                        // the row count. Maximum 90 and Minimum 0 give 22.5, and a range of 0
                        // gives 0.
                        double nn = (MScrollBar.Maximum - MScrollBar.Minimum) * pp / (1 - pp);
                        if (nn != (MScrollBar.ViewportSize))
                        {
                            MScrollBar.ViewportSize = nn;
                        }
                        if (MScrollBar.IsEnabled == false)
                        {
                            MScrollBar.Value = 0;
                        }
                    }, System.Windows.Threading.DispatcherPriority.Background);
                    return;
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 控件操作
        #region 屬性方法
        /// <summary>
        /// External vertical scrollbar whose Value is the first shown row. It must be set before
        /// InitControl, and UpdateTotalBindingScroll manages its Maximum, ViewportSize and enabled
        /// state.
        /// </summary>
        public ScrollBar MScrollBar { get; set; }
        #endregion

        #region 容器事件
        /// <summary>
        /// 容器控件事件
        /// </summary>
        public void ParentControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Public so the container can subscribe it. It drives drag selection only while a
            // button is down, the press started on a row and Ctrl is up.
            if (CheckMouseButton() && CheckClickDataGridMouse() && CheckControlKey() == false && this.Items != null)
            {
                // The first move after a BoxLabel or toggle click is swallowed so that toggle
                // survives.
                if (isClickBoxLabel == true)
                {
                    isClickBoxLabel = false;
                    return;
                }
                // While no auto-scroll timer runs, each move clears the selection and rebuilds the
                // whole range from the anchor to the pointer's row, so moving back shrinks the
                // range. During auto-scroll the range is left to LoadData instead.
                if (winMouseTimer.IsEnabled == false && scrollTopTimer.IsEnabled == false)
                {
                    DicIndexPosClear();
                }
                int post = GetMousePosition();
                int newSelectPost = -1;
                // Target row: on a row, that row; above the grid, the top shown row; below the
                // rows, the last shown row. With selectPost 40 and 10 shown items, a pointer below
                // gives row 49, and the result is then clamped to Count - 1.
                if (post == -2 || post == -1)
                {
                    newSelectPost = selectPost;
                }
                else if (post == -3)
                {
                    newSelectPost = System.Math.Min(this.Items.Count, MaxRefreshListCount) - 1 + selectPost;
                }
                else
                {
                    newSelectPost = post + selectPost;
                }
                if (Count <= newSelectPost)
                {//值溢出修改
                    newSelectPost = Count - 1;
                }
                if (winMouseTimer.IsEnabled == false && scrollTopTimer.IsEnabled == false)
                {
                    SelectActionOfAll(MouseDownPost, newSelectPost);
                }
                // Below the rows the down timer starts once; anywhere else it is stopped, and
                // setting inControlMove also makes WinMouseTimer_Tick stop itself.
                if (post == -3)
                {
                    if (winMouseTimer.IsEnabled == false)
                    {
                        inControlMove = false;
                        winMouseTimer.Start();
                    }
                }
                else
                {
                    inControlMove = true;
                    winMouseTimer.Stop();
                }
                // The same rule applies upward: above the grid the up timer starts once, and
                // anywhere else it is stopped and inControlScroll is set.
                if (post == -2)
                {
                    if (scrollTopTimer.IsEnabled == false)
                    {
                        inControlScroll = false;
                        scrollTopTimer.Start();
                    }
                }
                else
                {
                    inControlScroll = true;
                    scrollTopTimer.Stop();
                }
            }
        }
        #endregion

        #endregion
        #region 委托與事件
        /// <summary>
        /// 複製Item
        /// </summary>
        public Action<Object, Object> GridCopyItem;
        /// <summary>
        /// 綁定DataGrid
        /// </summary>
        public Func<int, int, ObservableCollection<object>> GridLoadDataByPost;
        /// <summary>
        /// 點擊Item中的按鈕
        /// </summary>
        public Action<long> GridButtonClick;
        /// <summary>
        /// 雙擊Item
        /// </summary>
        public Action<int> GridDoubleClick;
        /// <summary>
        /// 通過位置獲取 UUID 值
        /// </summary>
        public Func<int, int, List<long>> GridGetIndexByPost;
        /// <summary>
        /// DataGrid選項：增加選項，使用UUID作為標識
        /// </summary>
        public Action<long> GridSelectAdd;
        /// <summary>
        /// DataGrid選項：清空選項
        /// </summary>
        public Action GridSelectClear;
        /// <summary>
        /// DataGrid選項：選項發生變化時
        /// </summary>
        public Action GridSelectCountChanged;
        /// <summary>
        /// DataGrid選項：刪除選項，使用UUID作為標識
        /// </summary>
        public Action<long> GridSelectRemove;
        /// <summary>
        /// 設置Item的選中狀態
        /// </summary>
        public Action<Object, bool> GridSetSelectValue;
        /// <summary>
        /// 開啟編輯表單
        /// </summary>
        public Action GridEditorLoad;
        /// <summary>
        /// 綁定排序事件
        /// </summary>
        public Action<string, ListSortDirection?> GridSortBindingDataIndex;
        #endregion

        #region 行數與總數
        /// <summary>
        /// Each setter in this region recomputes maxScrollBarValue from both values, so setting
        /// either one keeps the scroll maximum consistent: 100 rows with 10 slots gives 90, and 8
        /// rows with 10 slots gives 0.
        /// </summary>
        internal int MaxRefreshListCount
        {
            get
            {
                return maxRefreshListCount;
            }
            private set
            {
                maxRefreshListCount = value;
                maxScrollBarValue = totalCount - maxRefreshListCount;
                if (maxScrollBarValue < 0)
                {
                    maxScrollBarValue = 0;
                }
            }
        }

        /// <summary>
        /// Total rows in the data, set only through UpdateBindingScroll and read by the click, drag
        /// and load code to clamp absolute rows.
        /// </summary>
        internal int Count
        {
            get
            {
                return totalCount;
            }
            private set
            {
                totalCount = value;
                maxScrollBarValue = totalCount - maxRefreshListCount;
                if (maxScrollBarValue < 0)
                {
                    maxScrollBarValue = 0;
                }
            }
        }
        #endregion
    }
}
