/*
 * Drives a WPF edit panel for MShortGuides records. It binds four title boxes, sixteen text boxes,
 * sixteen URL boxes, two delete buttons, a pause combo box and a click on the panel to handlers
 * here, then turns each user change into an EditCommand call for the selected ids. Loading starts
 * in ToLoadData, which queues a LIFOTaskState; the queue's callback TaskAction then either calls
 * LoadData or clears the panel, under a shared lock. With one record selected, cacheSource holds
 * that record and absorbs each edit, so a value is sent only when it differs; with several
 * selected, cacheSource is null and firstData plays that role. Every edit handler first passes
 * EditCheck, and UI writes go through InvokeHelper.Invoke on the panel.
 */
using System;
using System.Collections.Generic;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 简报
    /// </summary>
    public class ShortGuidesEditHelper
    {
        #region Property and Filed
        /// <summary>
        /// 控件
        /// </summary>
        private ShortGuidesEdit editControl;

        /// <summary>
        /// 获取所有选择的UUID
        /// </summary>
        public Func<List<long>> GetSelectedUuid;

        /// <summary>
        /// 多选的Title4
        /// </summary>
        private readonly string MultiTitle;

        /// <summary>
        /// 编辑前单条数据的缓存
        /// </summary>
        private Editor.Domain.EditorDB.MShortGuides cacheSource = null;

        /// <summary>
        /// 多选的摘要
        /// </summary>
        private string cacheIdents = string.Empty;

        /// <summary>
        /// 选择多条数据（批量编辑）的时，放置第1个元素 或 选择单条数据的时候为空（单条编辑）
        /// </summary>
        private Editor.Domain.EditorDB.MShortGuides firstData = null;

        /// <summary>
        /// 正在执行转换表格，则置为false。（当界面处于转换表格的过程中，任何数据改变，不保存。）
        /// </summary>
        private bool isLoadData = false;

        /// <summary>
        /// 初始化完成置为true
        /// </summary>
        private bool isInitComplete = false;

        /// <summary>
        /// 当前数据的DBKey
        /// </summary>
        private Editor.Domain.Common.DBKey aDBKey;

        /// <summary>
        /// 队列
        /// </summary>
        private Editor.Domain.Common.TaskQueue.LIFOTaskTimer taskQueue;

        /// <summary>
        /// 选择的数据UUID
        /// </summary>
        private List<long> select_Uuid = new List<long>();

        /// <summary>
        /// 刷新UI的锁
        /// </summary>
        private object obj = Pro.Common.MyTools.NewGuid();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aControl"></param>
        public ShortGuidesEditHelper(ShortGuidesEdit aControl)
        {
            // MultiTitle is readonly and assigned only here. The placeholder that SetControlMulti
            // writes into every DefaultText, and into Label_Status when several records are
            // selected, is therefore always this empty string.
            this.MultiTitle = "";
            // The panel is stored before InitHelper runs, because every binding in InitHelper
            // reaches the controls through this.editControl.
            this.editControl = aControl;
            // If InitHelper returns early or throws, the handlers may be left unbound, taskQueue
            // may stay null and isInitComplete stays false. In that case EditCheck returns false
            // for the life of this helper.
            this.InitHelper();
        }

        /// <summary>
        /// 初始化Helper
        /// </summary>
        private void InitHelper()
        {
            // This checks the global ConstInfo.IsInitData flag. When it is false, all setup is
            // skipped: no control gets a delegate or event handler, and no queue is created.
            if (!Editor.Domain.Common.ConstInfo.IsInitData)
                return;
            try
            {
                // The queue gets TaskAction as its callback. ToLoadData hands it LIFOTaskState
                // objects, and TaskAction is where they are unpacked, so the queue must exist
                // before the first load request.
                this.taskQueue = new Domain.Common.TaskQueue.LIFOTaskTimer(this.TaskAction);

                //绑定控件
                this.editControl.TextBox_Title1.GetDBKey = this.GetKey;

                // Each box gets the same GetKey delegate rather than a copy of the key. A box
                // therefore sees the key as it stands when it asks: the one set by the latest
                // ToLoadData, or null after ToClear.
                this.editControl.TextBox_Title2.GetDBKey = this.GetKey;

                this.editControl.TextBox_Title3.GetDBKey = this.GetKey;

                this.editControl.TextBox_Title4.GetDBKey = this.GetKey;


                // All boxes share one EditValueChanged handler, which tells them apart only by
                // sender.ToString(). That text is hashed to choose the cached field and is also
                // passed to ShortGuides_Edit as the field name.
                this.editControl.TextBox_Title1.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Title2.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Title3.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Title4.ValueChanged = this.EditValueChanged;

                #region
				// Text11 through Text44 form a block named by two digits, four by four. They get
				// the same key and change delegates as the titles, and EditValueChanged has a case
				// for each of them in both its multi and single branches.
				this.editControl.TextBox_Text11.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text12.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text13.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text14.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text21.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text22.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text23.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text24.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text31.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text32.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text33.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text34.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text41.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text42.GetDBKey = this.GetKey;

                this.editControl.TextBox_Text43.GetDBKey = this.GetKey;

                // This is the last of the sixteen text-box key delegates. The change delegates for
                // the same boxes follow.
                this.editControl.TextBox_Text44.GetDBKey = this.GetKey;
                // The order of these assignments has no effect on events: EditValueChanged returns
                // at once until isInitComplete is set at the end of this method.
                this.editControl.TextBox_Text11.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text12.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text13.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text14.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text21.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text22.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text23.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text24.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text31.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text32.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text33.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text34.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text41.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text42.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Text43.ValueChanged = this.EditValueChanged;

                // After this line each of the twenty text and title boxes has both delegates. A
                // box missing either one would neither report edits nor be able to ask for the
                // current key.
                this.editControl.TextBox_Text44.ValueChanged = this.EditValueChanged;
				#endregion
				#region
				// The URL block mirrors the text block, Url11 through Url44. Each box needs a
				// matching case in both switches of EditValueChanged and a line in
				// ClearControlData, SetControlMulti and SetControlData.
				this.editControl.TextBox_Url11.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url12.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url13.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url14.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url21.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url22.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url23.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url24.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url31.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url32.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url33.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url34.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url41.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url42.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url43.GetDBKey = this.GetKey;

                this.editControl.TextBox_Url44.GetDBKey = this.GetKey;
                // These change delegates for the URL boxes complete the thirty-six boxes that feed
                // EditValueChanged.
                this.editControl.TextBox_Url11.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url12.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url13.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url14.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url21.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url22.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url23.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url24.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url31.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url32.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url33.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url34.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url41.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url42.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url43.ValueChanged = this.EditValueChanged;

                this.editControl.TextBox_Url44.ValueChanged = this.EditValueChanged;
				#endregion
				

                // A left-button press that reaches the panel calls ClearFocus with the panel
                // itself. That moves logical focus to the nearest focusable ancestor of the panel.
                this.editControl.MouseLeftButtonDown += this.editControl_MouseLeftButtonDown;

                // Both delete handlers follow the same pattern: pass EditCheck, then hand the
                // current key and the stored selection to their EditCommand method.
                this.editControl.Button_Delete3.Click += this.Button_Delete3_Click;
                this.editControl.Button_Delete4.Click += this.Button_Delete4_Click;

                //绑定枚举数据对象的值. 
                this.editControl.ComboBox_Pause.SelectedValuePath = "Value";
                // PauseSource items are read elsewhere as CommonControlItem objects. The selection
                // handler and SetControlData cast them and compare their Value, while Text is what
                // the box displays.
                this.editControl.ComboBox_Pause.DisplayMemberPath = "Text";
                this.editControl.ComboBox_Pause.ItemsSource = Editor.Domain.Common.CommonDataSource.PauseSource;
                // The box starts with no selection, so no pause value shows until a single record
                // is loaded.
                this.editControl.ComboBox_Pause.SelectedItem = null;
                // The handler is subscribed after ItemsSource and SelectedItem are set, so those
                // two assignments never reach it. It also returns early while isInitComplete is
                // false.
                this.editControl.ComboBox_Pause.SelectionChanged += this.ComboBox_Pause_SelectionChanged;

                //初始化发布状态文本.  
                this.editControl.Label_Status.Content = "";

                // This is set last, so a throw anywhere above leaves it false, and the edit
                // handlers keep returning without sending commands.
                this.isInitComplete = true;
            }
            catch (Exception ex)
            {
                // A setup failure is only logged. The helper stays constructed but does not react
                // to edits.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

        }

        /// <summary>
        /// 删除按钮选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Delete4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The try block keeps an exception from the command layer from escaping the click
            // handler; it is logged instead.
            try
            {
                // EditCheck rejects clicks before a load has finished, with no selection, or
                // without a key. Without this check the command would receive a null key or an
                // empty id list.
                if (!this.EditCheck())
                    return;

                // This passes the select_Uuid list LoadData last stored, together with the current
                // key. Nothing here checks the count, so one or many ids go in a single call.
                Editor.Application.Command.EditCommand.ShortGuides_Delete4(this.aDBKey, this.select_Uuid);
            }
            catch (Exception ex)
            {
                // Both delete handlers log under the same label, so the log text alone does not
                // tell which button failed.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("清空按钮事件", ex);
            }
        }

        /// <summary>
        /// 删除按钮选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Delete3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // This check matches the one in Button_Delete4_Click: init complete, load
                // finished, non-empty selection and a non-null key.
                if (!this.EditCheck())
                    return;

                // Same call shape as the other delete button, but through ShortGuides_Delete3,
                // with the whole current selection in one call.
                Editor.Application.Command.EditCommand.ShortGuides_Delete3(this.aDBKey, this.select_Uuid);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("清空按钮事件", ex);
            }
        }

        /// <summary>
        /// 点击空白处
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The panel itself is passed, so ClearFocus starts its search at the panel's
                // parent rather than at any control inside it.
                this.ClearFocus(this.editControl);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 当画界枚举改变的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Pause_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This ignores the selection changes raised while InitHelper is still preparing the
            // combo box.
            if (!this.isInitComplete)
                return;
            try
            {
                // EditCheck is false from the moment ToLoadData runs until LoadData sets
                // isLoadData at its end. Pause selections that SetControlData makes before that
                // point are therefore not sent back as edits.
                if (!this.EditCheck())
                    return;

                // ClearControlData and SetControlMulti set SelectedItem to null, which also raises
                // this event. This check keeps that reset from being sent as an edit.
                if (this.editControl.ComboBox_Pause.SelectedItem != null)
                {
                    //取得判界类型
                    Domain.CommEnum.EPause choice = (Domain.CommEnum.EPause)(this.editControl.ComboBox_Pause.SelectedItem as Domain.Common.CommonControlItem).Value;

                    // cacheSource is set only when a single record is loaded. In that case the
                    // choice is sent only when it differs from the cached Pause, and the cache is
                    // updated first, so picking the same value again sends nothing.
                    if (cacheSource != null)
                    {
                        if (cacheSource.Pause != choice)
                        {
                            cacheSource.Pause = choice;
                            // The field name passed to the command is the literal "Pause", in the
                            // same way EditValueChanged passes the sender text as the field name.
                            Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, "Pause", choice);
                        }
                    }
                    else
                    {
                        // With several records selected there is no cached pause to compare
                        // against. Every non-null choice is therefore sent for all of select_Uuid,
                        // including a choice equal to the one already shown.
                        Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, "Pause", choice);
                    }

                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 执行加载数据
        /// </summary>
        /// <param name="aKey"></param>
        public void ToLoadData(Editor.Domain.Common.DBKey aKey)
        {
            try
            {
                // isLoadData is cleared before queuing, so EditCheck rejects edits from the moment
                // a new load is requested until LoadData finishes.
                this.isLoadData = false;
                // The field is set here, not inside the task. GetKey and the edit handlers use the
                // new key at once, even while the controls may still show the previous record.
                this.aDBKey = aKey;
                // A null key queues a task whose parameter is null. TaskAction reads that as a
                // request to clear and disable the panel rather than load.
                if (aKey == null)
                {
                    var taskState = new Domain.Common.TaskQueue.LIFOTaskState(null);
                    taskQueue.AddTask(taskState);
                }
                else
                {
                    // The key travels inside a one-element object array because TaskAction casts
                    // TaskParam to object[] and reads element 0.
                    var taskState = new Domain.Common.TaskQueue.LIFOTaskState(new object[] { this.aDBKey });
                    taskQueue.AddTask(taskState);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 要执行的任务
        /// </summary>
        /// <param name="key"></param>
        private void TaskAction(Editor.Domain.Common.TaskQueue.LIFOTaskState key)
        {
            // While the global init flag is false, a dequeued task does nothing; neither a load
            // nor a clear runs.
            if (!Editor.Domain.Common.ConstInfo.IsInitData)
                return;
            try
            {
                // A state with a parameter is a load request. A null state or a null parameter is
                // treated as a clear request by the else branch.
                if (key != null && key.TaskParam != null)
                {
                    // TaskCancel is checked before and after unpacking. A state whose flag is set
                    // never reaches LoadData. Nothing in this class sets the flag.
                    if (key.TaskCancel == true)
                        return;

                    // The local aDBKey hides the field of the same name. LoadData uses only this
                    // value to fetch the record, while the edit commands keep using the field that
                    // ToLoadData set.
                    var aDBKey = (key.TaskParam as object[])[0] as Editor.Domain.Common.DBKey;

                    if (key.TaskCancel == true)
                        return;

                    // obj is the lock for both branches, so a load and a clear started through
                    // TaskAction never run at the same time.
                    lock (this.obj)
                    {
                        this.LoadData(aDBKey);
                    }
                }
                else
                {
                    // A null state has no flag to read, so the clear still runs; a non-null state
                    // with TaskCancel set is dropped.
                    if (key != null && key.TaskCancel == true)
                        return;

                    lock (this.obj)
                    {
                        // ToClear resets the key, the selection, both caches, the publish status
                        // and the controls before the panel is disabled. The disabled panel then
                        // shows blank fields.
                        this.ToClear();
                        this.EnableControl(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 执行加载数据
        /// </summary>
        /// <param name="aKey"></param>
        private void LoadData(Editor.Domain.Common.DBKey aKey)
        {
            // LoadData repeats the global init check, because it can be reached only through
            // TaskAction, which also checks the flag.
            if (!Editor.Domain.Common.ConstInfo.IsInitData)
                return;
            try
            {
                // A fresh list is assigned first, so if GetSelectedUuid is not set the selection
                // is empty rather than the previous one.
                this.select_Uuid = new List<long>();

                if (this.GetSelectedUuid != null)
                {
                    // The list returned by GetSelectedUuid is stored as returned, without a copy.
                    // ToClear later calls Clear on that same list object.
                    this.select_Uuid = this.GetSelectedUuid();
                }
                // A null or empty selection ends the same way as a clear task: key, caches and
                // controls are reset and the panel is disabled. isLoadData stays false.
                if (this.select_Uuid == null || this.select_Uuid.Count == 0)
                {
                    this.ToClear();
                    this.EnableControl(false);
                    return;
                }

                #region 当选择多条数据
                // With several records selected, the panel is enabled and the error list is
                // emptied, because no single record's status can be shown.
                if (this.select_Uuid.Count > 1)
                {
                    this.EnableControl(true);
                    this.SetPublishStatus(null);

                    // The ident summarises only the count and the first, middle and last ids. For
                    // example, [1,2,3,4] and [1,9,3,4] both give count 4, middle index 4/2 = 2
                    // (value 3), first 1 and last 4. They count as the same selection, so the
                    // controls and firstData are kept.
                    var ident = GetMultiIdent(this.select_Uuid);
                    if (ident != cacheIdents)
                    {
                        cacheIdents = ident;
                        // A new MShortGuides becomes the baseline for the multi branch of
                        // EditValueChanged. A field is sent only when the typed value differs from
                        // what this object holds, and the object then keeps the sent value.
                        firstData = new Domain.EditorDB.MShortGuides();

                        //设置控件的提示
                        this.SetControlMulti();
                    }
                    // A null cacheSource is how EditValueChanged and the pause handler know that
                    // edits apply to several records.
                    this.cacheSource = null;
                    // From this point EditCheck can pass, so edits made during the load above were
                    // not sent.
                    this.isLoadData = true;
                }
                #endregion

                #region 当选择单条数据
                else if (this.select_Uuid.Count == 1)
                {
                    // The panel is enabled before the record is read. If the lookup finds nothing,
                    // the panel stays enabled with its previous contents.
                    this.EnableControl(true);

                    // The record is fetched with the key passed in by TaskAction and the only
                    // selected id.
                    var table = Editor.BLL.EditorDB.BShortGuides.GetByIndex(aKey, this.select_Uuid[0]);
                    // If no record is found, the controls, publish status and cacheSource stay as
                    // they were, but isLoadData below still becomes true.
                    if (table != null)
                    {
                        // The error list comes from the record's conflict, repeat and local status
                        // fields, through SetPublishStatus.
                        this.SetPublishStatus(table);
                        // The previous cacheSource is the baseline, so only fields that differ
                        // from it are written to the boxes. The cache is replaced by the new
                        // record only after the controls are filled. After a multi-selection the
                        // baseline is null, so every field is written.
                        this.SetControlData(this.cacheSource, table);
                        this.cacheSource = table;
                    }
                    // Emptying the multi summary means the next multi-selection always rebuilds
                    // the multi controls, even if it matches the one before this single record.
                    this.cacheIdents = "";
                    this.firstData = null;
                    this.isLoadData = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 多选时的数据的标题
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string GetMultiIdent(List<long> aSelectedUuid)
        {
            // Ident starts empty, and that empty value is returned if the lookup throws. A null
            // list fails at Count, and an empty list fails when the default branch reads index 0;
            // both are caught and logged.
            string Ident = "";
            try
            {
                int aSelectedRowsCount = aSelectedUuid.Count;
                // The branch depends only on the number of ids: one, two, or three and more.
                switch (aSelectedRowsCount)
                {
                    case 1:
                        Ident = aSelectedRowsCount + "条数据,UUID:" + aSelectedUuid[0].ToString();
                        break;
                    case 2:
                        // For example, ids 7 and 9 give "2条数据,UUID:7 和 9".
                        Ident = aSelectedRowsCount + "条数据,UUID:" + aSelectedUuid[0].ToString() + " 和 " + aSelectedUuid[1].ToString();
                        break;

                    default:
                        //取得中间的数据
                        int start = aSelectedRowsCount / 2;
                        // For example, five ids [10,20,30,40,50] give start = 5/2 = 2 and
                        // "5条数据,UUID:10,... 30 ...,50". With four ids start is also 2, the third
                        // id.
                        Ident = aSelectedRowsCount + "条数据,UUID:" + aSelectedUuid[0].ToString() + ",... " + aSelectedUuid[start].ToString() + " ...," + aSelectedUuid[aSelectedRowsCount - 1].ToString() + "";
                        break;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return Ident;
        }

        #region 选择多条数据（批量编辑）

        /// <summary>
        /// 计算字段名的哈希值
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static uint ComputeStringHash(string s)
        {
            // This is 32-bit FNV-1a, starting from its offset basis. The loop works on UTF-16
            // chars rather than bytes, so for non-ASCII names the result differs from a byte-wise
            // FNV-1a of the same text.
            uint hash = 2166136261u;
            // A null string skips the loop and returns the starting value unchanged.
            if (s != null)
            {
                // unchecked makes the multiplication wrap modulo 2^32 even when the project
                // compiles with overflow checking, which would otherwise throw.
                unchecked
                {
                    for (int i = 0; i < s.Length; i++)
                    {
                        // Each char code is XORed into the running hash, and the result is
                        // multiplied by the FNV prime; the XOR comes before the multiply, as
                        // FNV-1a requires.
                        hash = (s[i] ^ hash) * 16777619u;
                    }
                }
            }
            return hash;
        }

        /// <summary>
        /// 编辑值发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void EditValueChanged(object sender, string value)
        {
            // Changes raised before InitHelper finishes are ignored.
            if (!this.isInitComplete)
                return;
            try
            {
                // This also drops changes raised while a load is under way, because isLoadData is
                // false until LoadData ends.
                if (!this.EditCheck())//防止未加载数据前编辑控件数据，而报错
                    return;

                string cValue = value;
                string cSender = "";
                // A null sender becomes an empty name instead of throwing on ToString.
                if (sender != null)
                    cSender = sender.ToString();

                #region 当选择多条数据（批量编辑）

                // cacheSource is null only after a multi-selection load or a clear. In this
                // branch, firstData, created by LoadData, is the baseline.
                if (this.cacheSource == null)
                {
                    // The sender name's hash is compared with each case constant, and the case
                    // body shows which MShortGuides field it maintains. The raw cSender, not the
                    // field, is what ShortGuides_Edit receives. A new control needs a case here
                    // and in the single branch.
                    switch (ComputeStringHash(cSender))
                    {
                        case 2456736328:
                            // Every case follows this pattern: compare with the baseline, store
                            // the new value, then send the edit for the whole selection. Storing
                            // first means a second ValueChanged with the same text sends nothing.
                            if (firstData.Title1 != cValue)
                            {
                                this.firstData.Title1 = cValue;
                                // The edit goes to every id in select_Uuid in one call, with the
                                // sender text as the field name and the typed text as the value.
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2507069185:
                            if (firstData.Title2 != cValue)
                            {
                                this.firstData.Title2 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2490291566:
                            if (firstData.Title3 != cValue)
                            {
                                this.firstData.Title3 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2540624423:
                            if (firstData.Title4 != cValue)
                            {
                                this.firstData.Title4 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // The text-box cases start here and follow the same compare, store and
                        // send pattern against firstData.
                        case 3083549540:
                            if (firstData.Text11 != cValue)
                            {
                                this.firstData.Text11 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3133882397:
                            if (firstData.Text12 != cValue)
                            {
                                this.firstData.Text12 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3117104778:
                            if (firstData.Text13 != cValue)
                            {
                                this.firstData.Text13 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3033216683:
                            if (firstData.Text14 != cValue)
                            {
                                this.firstData.Text14 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2814666351:
                            if (firstData.Text21 != cValue)
                            {
                                this.firstData.Text21 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2831443970:
                            if (firstData.Text22 != cValue)
                            {
                                this.firstData.Text22 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2848221589:
                            if (firstData.Text23 != cValue)
                            {
                                this.firstData.Text23 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2730778256:
                            if (firstData.Text24 != cValue)
                            {
                                this.firstData.Text24 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2881923922:
                            if (firstData.Text31 != cValue)
                            {
                                this.firstData.Text31 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2865146303:
                            if (firstData.Text32 != cValue)
                            {
                                this.firstData.Text32 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2848368684:
                            if (firstData.Text33 != cValue)
                            {
                                this.firstData.Text33 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2831591065:
                            if (firstData.Text34 != cValue)
                            {
                                this.firstData.Text34 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 1002389309:
                            if (firstData.Text41 != cValue)
                            {
                                this.firstData.Text41 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 952056452:
                            if (firstData.Text42 != cValue)
                            {
                                this.firstData.Text42 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 968834071:
                            if (firstData.Text43 != cValue)
                            {
                                this.firstData.Text43 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 918501214:
                            if (firstData.Text44 != cValue)
                            {
                                this.firstData.Text44 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // The URL cases start here, still comparing against firstData. Case order
                        // has no effect, since each label is a distinct constant.
                        case 2385417028:
                            if (firstData.Url11 != cValue)
                            {
                                this.firstData.Url11 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2435749885:
                            if (firstData.Url12 != cValue)
                            {
                                this.firstData.Url12 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2418972266:
                            if (firstData.Url13 != cValue)
                            {
                                this.firstData.Url13 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2335084171:
                            if (firstData.Url14 != cValue)
                            {
                                this.firstData.Url14 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4263965903:
                            if (firstData.Url21 != cValue)
                            {
                                this.firstData.Url21 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4280743522:
                            if (firstData.Url22 != cValue)
                            {
                                this.firstData.Url22 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // The Url23 case, like each case, is chosen only by an exact match between
                        // this constant and the sender name's hash.
                        case 2553845:
                            if (firstData.Url23 != cValue)
                            {
                                this.firstData.Url23 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4180077808:
                            if (firstData.Url24 != cValue)
                            {
                                this.firstData.Url24 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 36256178:
                            if (firstData.Url31 != cValue)
                            {
                                this.firstData.Url31 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 19478559:
                            if (firstData.Url32 != cValue)
                            {
                                this.firstData.Url32 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2700940:
                            if (firstData.Url33 != cValue)
                            {
                                this.firstData.Url33 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4280890617:
                            if (firstData.Url34 != cValue)
                            {
                                this.firstData.Url34 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2451688861:
                            if (firstData.Url41 != cValue)
                            {
                                this.firstData.Url41 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2401356004:
                            if (firstData.Url42 != cValue)
                            {
                                this.firstData.Url42 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2418133623:
                            if (firstData.Url43 != cValue)
                            {
                                this.firstData.Url43 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2367800766:
                            if (firstData.Url44 != cValue)
                            {
                                this.firstData.Url44 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // A name whose hash matches no case is dropped: no cache field changes and
                        // no command is sent.
                        default: break;
                    }

                }
                #endregion

                #region 当选择单条数据

                else
                {
                    // This switch uses the same constants, but the baseline is cacheSource, the
                    // loaded record. The cache therefore tracks both loaded and typed values, and
                    // SetControlData later compares the next loaded record against it.
                    switch (ComputeStringHash(cSender))
                    {
                        case 2456736328:
                            // As in the multi branch, the cache is updated before the command, so
                            // a repeated identical change is ignored. select_Uuid here holds
                            // exactly one id.
                            if (this.cacheSource.Title1 != cValue)
                            {
                                this.cacheSource.Title1 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2507069185:
                            if (this.cacheSource.Title2 != cValue)
                            {
                                this.cacheSource.Title2 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2490291566:
                            if (this.cacheSource.Title3 != cValue)
                            {
                                this.cacheSource.Title3 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2540624423:
                            if (this.cacheSource.Title4 != cValue)
                            {
                                this.cacheSource.Title4 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // The single-record text cases start here and mirror the multi ones, with
                        // cacheSource in place of firstData.
                        case 3083549540:
                            if (this.cacheSource.Text11 != cValue)
                            {
                                this.cacheSource.Text11 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3133882397:
                            if (this.cacheSource.Text12 != cValue)
                            {
                                this.cacheSource.Text12 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3117104778:
                            if (this.cacheSource.Text13 != cValue)
                            {
                                this.cacheSource.Text13 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 3033216683:
                            if (this.cacheSource.Text14 != cValue)
                            {
                                this.cacheSource.Text14 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2814666351:
                            if (this.cacheSource.Text21 != cValue)
                            {
                                this.cacheSource.Text21 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2831443970:
                            if (this.cacheSource.Text22 != cValue)
                            {
                                this.cacheSource.Text22 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2848221589:
                            if (this.cacheSource.Text23 != cValue)
                            {
                                this.cacheSource.Text23 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2730778256:
                            if (this.cacheSource.Text24 != cValue)
                            {
                                this.cacheSource.Text24 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2881923922:
                            if (this.cacheSource.Text31 != cValue)
                            {
                                this.cacheSource.Text31 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2865146303:
                            if (this.cacheSource.Text32 != cValue)
                            {
                                this.cacheSource.Text32 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2848368684:
                            if (this.cacheSource.Text33 != cValue)
                            {
                                this.cacheSource.Text33 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2831591065:
                            if (this.cacheSource.Text34 != cValue)
                            {
                                this.cacheSource.Text34 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 1002389309:
                            if (this.cacheSource.Text41 != cValue)
                            {
                                this.cacheSource.Text41 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 952056452:
                            if (this.cacheSource.Text42 != cValue)
                            {
                                this.cacheSource.Text42 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 968834071:
                            if (this.cacheSource.Text43 != cValue)
                            {
                                this.cacheSource.Text43 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 918501214:
                            if (this.cacheSource.Text44 != cValue)
                            {
                                this.cacheSource.Text44 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // The single-record URL cases start here; each keeps cacheSource equal to
                        // what the box last sent.
                        case 2385417028:
                            if (this.cacheSource.Url11 != cValue)
                            {
                                this.cacheSource.Url11 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2435749885:
                            if (this.cacheSource.Url12 != cValue)
                            {
                                this.cacheSource.Url12 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2418972266:
                            if (this.cacheSource.Url13 != cValue)
                            {
                                this.cacheSource.Url13 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2335084171:
                            if (this.cacheSource.Url14 != cValue)
                            {
                                this.cacheSource.Url14 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4263965903:
                            if (this.cacheSource.Url21 != cValue)
                            {
                                this.cacheSource.Url21 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4280743522:
                            if (this.cacheSource.Url22 != cValue)
                            {
                                this.cacheSource.Url22 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2553845:
                            if (this.cacheSource.Url23 != cValue)
                            {
                                this.cacheSource.Url23 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4180077808:
                            if (this.cacheSource.Url24 != cValue)
                            {
                                this.cacheSource.Url24 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 36256178:
                            if (this.cacheSource.Url31 != cValue)
                            {
                                this.cacheSource.Url31 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 19478559:
                            if (this.cacheSource.Url32 != cValue)
                            {
                                this.cacheSource.Url32 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2700940:
                            if (this.cacheSource.Url33 != cValue)
                            {
                                this.cacheSource.Url33 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 4280890617:
                            if (this.cacheSource.Url34 != cValue)
                            {
                                this.cacheSource.Url34 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2451688861:
                            if (this.cacheSource.Url41 != cValue)
                            {
                                this.cacheSource.Url41 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2401356004:
                            if (this.cacheSource.Url42 != cValue)
                            {
                                this.cacheSource.Url42 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2418133623:
                            if (this.cacheSource.Url43 != cValue)
                            {
                                this.cacheSource.Url43 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        case 2367800766:
                            if (this.cacheSource.Url44 != cValue)
                            {
                                this.cacheSource.Url44 = cValue;
                                Editor.Application.Command.EditCommand.ShortGuides_Edit(this.aDBKey, this.select_Uuid, cSender, cValue);
                            }
                            break;
                        // An unmatched name leaves cacheSource untouched and sends nothing.
                        default: break;
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Exceptions from the command layer for any field are logged under one label, so
                // the field is not named in the log.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("编辑值改变事件", ex);
            }

        }
        #endregion

        /// <summary>
        /// 取DBKey用于文本框的快捷键
        /// </summary>
        /// <returns></returns>
        private Editor.Domain.Common.DBKey GetKey()
        {
            // The field is returned as it stands at call time: the key from the latest ToLoadData,
            // or null before any load and after ToClear.
            return this.aDBKey;
        }

        /// <summary>
        /// 编辑检查
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold. For example, after ToClear the key is null and
                // the list is empty, so this returns false even though isLoadData may still be
                // true from the last load.
                if (this.isLoadData && this.isInitComplete && this.select_Uuid != null && this.select_Uuid.Count > 0 && this.aDBKey != null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // Any exception counts as failing the check, so the caller skips the edit.
                return false;
            }
        }

        /// <summary>
        /// 清除缓存数据
        /// </summary>
        public void ToClear()
        {
            // The key is nulled first, so GetKey and EditCheck stop accepting edits for the
            // previous selection.
            this.aDBKey = null;
            // The list is emptied in place; it is the same object that LoadData stored from
            // GetSelectedUuid.
            if (this.select_Uuid != null)
                this.select_Uuid.Clear();
            // Without a cache, the next single load passes null to SetControlData, which then
            // writes every field.
            this.cacheSource = null;
            // An empty summary makes the next multi load call SetControlMulti again.
            this.cacheIdents = "";
            this.firstData = null;
            // A null record makes SetPublishStatus assign an empty error list.
            this.SetPublishStatus(null);
            // The boxes, status label and pause box are blanked last. ClearControlData also resets
            // DefaultText, so no multi placeholder is left behind.
            this.ClearControlData();
        }

        /// <summary>
        /// 控制控件是否禁用状态
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            try
            {
                // In WPF, disabling the panel also disables every control inside it, so one flag
                // blocks input to all thirty-six boxes, both buttons and the pause box.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                    {
                        this.editControl.IsEnabled = value;
                    });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 发布状态

        /// <summary>
        /// 设置先发布状态
        /// </summary>
        /// <param name="aData"></param>
        private void SetPublishStatus(Editor.Domain.EditorDB.MShortGuides aData)
        {
            // When the global init flag is false, the error control keeps whatever it showed
            // before.
            if (!Editor.Domain.Common.ConstInfo.IsInitData)
                return;
            try
            {
                // A null record clears the displayed errors by assigning a new empty list on the
                // panel's thread.
                if (aData == null)
                {
                    Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                    {
                        this.editControl.Record_Error.ErrorSource = new List<string>();
                    });
                    return;
                }

                // The list is built on the calling thread and handed to the control in one
                // assignment on the panel's thread.
                List<string> errors = new List<string>();
                // The conflict and repeat enum values are cast to long and looked up in
                // ErrorManager as error codes, in the same way as the local status codes below.
                if (aData.ConflictsStatus != Editor.Domain.CommEnum.EConflictsStatus.NoConflict)
                    errors.Add(Editor.Domain.Error.ErrorManager.GetValidationResult((long)aData.ConflictsStatus).Message);
                if (aData.RepeatStatus != Editor.Domain.CommEnum.ERepeatStatus.NoRepeat)
                    errors.Add(Editor.Domain.Error.ErrorManager.GetValidationResult((long)aData.RepeatStatus).Message);

                // LocalStatus is JSON for a list of LocalStatusModel. A null result or an empty
                // list adds nothing. For example, a conflict plus two local entries gives three
                // messages, with the conflict message first.
                List<Editor.Domain.Common.LocalStatusModel> lstErrors = Pro.Common.MyJson.Deserialize<List<Domain.Common.LocalStatusModel>>(aData.LocalStatus);
                if (lstErrors != null && lstErrors.Count > 0)
                {
                    foreach (var item in lstErrors)
                    {
                        errors.Add(Editor.Domain.Error.ErrorManager.GetValidationResult(item.ErrorCode).Message);
                    }
                }

                // All collected messages replace the previous error list in a single assignment.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                {
                    this.editControl.Record_Error.ErrorSource = errors;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 通过全局方法，来控制编辑区域数据的显示

        /// <summary>
        /// 清除编辑控件中的所有数据。
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Every reset below happens inside one invoke on the panel, so the controls are
                // not left half cleared by a thread switch.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                {
                    #region 标题栏
                    // Text and DefaultText are both reset, so neither a value nor a multi
                    // placeholder from the last selection remains.
                    this.editControl.TextBox_Title1.Text = "";
                    this.editControl.TextBox_Title2.Text = "";
                    this.editControl.TextBox_Title3.Text = "";
                    this.editControl.TextBox_Title4.Text = "";
                    this.editControl.TextBox_Title1.DefaultText = "";
                    this.editControl.TextBox_Title2.DefaultText = "";
                    this.editControl.TextBox_Title3.DefaultText = "";
                    this.editControl.TextBox_Title4.DefaultText = "";
                    #endregion
                    #region 文本栏
					// The sixteen text boxes are cleared the same way as the titles.
					this.editControl.TextBox_Text11.Text = "";
                    this.editControl.TextBox_Text12.Text = "";
                    this.editControl.TextBox_Text13.Text = "";
                    this.editControl.TextBox_Text14.Text = "";
                    this.editControl.TextBox_Text21.Text = "";
                    this.editControl.TextBox_Text22.Text = "";
                    this.editControl.TextBox_Text23.Text = "";
                    this.editControl.TextBox_Text24.Text = "";
                    this.editControl.TextBox_Text31.Text = "";
                    this.editControl.TextBox_Text32.Text = "";
                    this.editControl.TextBox_Text33.Text = "";
                    this.editControl.TextBox_Text34.Text = "";
                    this.editControl.TextBox_Text41.Text = "";
                    this.editControl.TextBox_Text42.Text = "";
                    this.editControl.TextBox_Text43.Text = "";
                    this.editControl.TextBox_Text44.Text = "";
                    this.editControl.TextBox_Text11.DefaultText = "";
                    this.editControl.TextBox_Text12.DefaultText = "";
                    this.editControl.TextBox_Text13.DefaultText = "";
                    this.editControl.TextBox_Text14.DefaultText = "";
                    this.editControl.TextBox_Text21.DefaultText = "";
                    this.editControl.TextBox_Text22.DefaultText = "";
                    this.editControl.TextBox_Text23.DefaultText = "";
                    this.editControl.TextBox_Text24.DefaultText = "";
                    this.editControl.TextBox_Text31.DefaultText = "";
                    this.editControl.TextBox_Text32.DefaultText = "";
                    this.editControl.TextBox_Text33.DefaultText = "";
                    this.editControl.TextBox_Text34.DefaultText = "";
                    this.editControl.TextBox_Text41.DefaultText = "";
                    this.editControl.TextBox_Text42.DefaultText = "";
                    this.editControl.TextBox_Text43.DefaultText = "";
                    this.editControl.TextBox_Text44.DefaultText = "";
					#endregion
					#region 链接栏
					// The sixteen URL boxes are cleared the same way.
					this.editControl.TextBox_Url11.Text = "";
                    this.editControl.TextBox_Url12.Text = "";
                    this.editControl.TextBox_Url13.Text = "";
                    this.editControl.TextBox_Url14.Text = "";
                    this.editControl.TextBox_Url21.Text = "";
                    this.editControl.TextBox_Url22.Text = "";
                    this.editControl.TextBox_Url23.Text = "";
                    this.editControl.TextBox_Url24.Text = "";
                    this.editControl.TextBox_Url31.Text = "";
                    this.editControl.TextBox_Url32.Text = "";
                    this.editControl.TextBox_Url33.Text = "";
                    this.editControl.TextBox_Url34.Text = "";
                    this.editControl.TextBox_Url41.Text = "";
                    this.editControl.TextBox_Url42.Text = "";
                    this.editControl.TextBox_Url43.Text = "";
                    this.editControl.TextBox_Url44.Text = "";
                    this.editControl.TextBox_Url11.DefaultText = "";
                    this.editControl.TextBox_Url12.DefaultText = "";
                    this.editControl.TextBox_Url13.DefaultText = "";
                    this.editControl.TextBox_Url14.DefaultText = "";
                    this.editControl.TextBox_Url21.DefaultText = "";
                    this.editControl.TextBox_Url22.DefaultText = "";
                    this.editControl.TextBox_Url23.DefaultText = "";
                    this.editControl.TextBox_Url24.DefaultText = "";
                    this.editControl.TextBox_Url31.DefaultText = "";
                    this.editControl.TextBox_Url32.DefaultText = "";
                    this.editControl.TextBox_Url33.DefaultText = "";
                    this.editControl.TextBox_Url34.DefaultText = "";
                    this.editControl.TextBox_Url41.DefaultText = "";
                    this.editControl.TextBox_Url42.DefaultText = "";
                    this.editControl.TextBox_Url43.DefaultText = "";
                    this.editControl.TextBox_Url44.DefaultText = "";
					#endregion
					
                    // The status label loses the publish status that SetControlData wrote.
                    this.editControl.Label_Status.Content = "";
                    // Setting SelectedItem to null raises SelectionChanged; the handler's null
                    // check keeps that from being sent as an edit.
                    this.editControl.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件文本默认为多个文本，当单个文本内容和编辑区域的内容不同时值为MultiTitle.
        /// 用于在选择多条数据
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Every box is emptied and given MultiTitle as its default text. Because the boxes
                // start empty, whatever the user types is compared only with firstData, not with
                // any of the selected records.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                {
                    #region 标题栏
                    this.editControl.TextBox_Title1.Text = "";
                    this.editControl.TextBox_Title2.Text = "";
                    this.editControl.TextBox_Title3.Text = "";
                    this.editControl.TextBox_Title4.Text = "";
                    // DefaultText is the value shown for an empty box. Here it is MultiTitle, the
                    // empty string set in the constructor.
                    this.editControl.TextBox_Title1.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Title2.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Title3.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Title4.DefaultText = this.MultiTitle;
                    #endregion
                    #region 文本栏
					// The text block is reset to the same multi state as the titles.
					this.editControl.TextBox_Text11.Text = "";
                    this.editControl.TextBox_Text12.Text = "";
                    this.editControl.TextBox_Text13.Text = "";
                    this.editControl.TextBox_Text14.Text = "";
                    this.editControl.TextBox_Text21.Text = "";
                    this.editControl.TextBox_Text22.Text = "";
                    this.editControl.TextBox_Text23.Text = "";
                    this.editControl.TextBox_Text24.Text = "";
                    this.editControl.TextBox_Text31.Text = "";
                    this.editControl.TextBox_Text32.Text = "";
                    this.editControl.TextBox_Text33.Text = "";
                    this.editControl.TextBox_Text34.Text = "";
                    this.editControl.TextBox_Text41.Text = "";
                    this.editControl.TextBox_Text42.Text = "";
                    this.editControl.TextBox_Text43.Text = "";
                    this.editControl.TextBox_Text44.Text = "";
                    this.editControl.TextBox_Text11.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text12.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text13.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text14.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text21.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text22.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text23.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text24.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text31.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text32.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text33.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text34.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text41.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text42.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text43.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Text44.DefaultText = this.MultiTitle;
					#endregion
					#region 链接栏
					// The URL block is reset to the same multi state.
					this.editControl.TextBox_Url11.Text = "";
                    this.editControl.TextBox_Url12.Text = "";
                    this.editControl.TextBox_Url13.Text = "";
                    this.editControl.TextBox_Url14.Text = "";
                    this.editControl.TextBox_Url21.Text = "";
                    this.editControl.TextBox_Url22.Text = "";
                    this.editControl.TextBox_Url23.Text = "";
                    this.editControl.TextBox_Url24.Text = "";
                    this.editControl.TextBox_Url31.Text = "";
                    this.editControl.TextBox_Url32.Text = "";
                    this.editControl.TextBox_Url33.Text = "";
                    this.editControl.TextBox_Url34.Text = "";
                    this.editControl.TextBox_Url41.Text = "";
                    this.editControl.TextBox_Url42.Text = "";
                    this.editControl.TextBox_Url43.Text = "";
                    this.editControl.TextBox_Url44.Text = "";
                    this.editControl.TextBox_Url11.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url12.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url13.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url14.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url21.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url22.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url23.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url24.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url31.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url32.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url33.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url34.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url41.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url42.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url43.DefaultText = this.MultiTitle;
                    this.editControl.TextBox_Url44.DefaultText = this.MultiTitle;
					#endregion
					
                    // The status label shows MultiTitle instead of a single record's online
                    // status.
                    this.editControl.Label_Status.Content = this.MultiTitle;
                    // No pause value is preselected for several records, so any pick in the pause
                    // box is sent to all of them.
                    this.editControl.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件的值，当单个文本内容和编辑区域的内容不同时=“”。
        /// 用于在选择单条数据
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aTarget"></param>
        private void SetControlData(Editor.Domain.EditorDB.MShortGuides aSource, Editor.Domain.EditorDB.MShortGuides aTarget)
        {
            // Without the global init flag, the controls keep whatever they showed before.
            if (!Editor.Domain.Common.ConstInfo.IsInitData)
                return;
            try
            {

                // The fill runs inside one invoke with its own try. A failure while filling is
                // logged under "显示数据"; the outer catch only sees failures of the invoke call
                // itself.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                {
                    try
                    {
                        // DefaultText is cleared on all thirty-six boxes unconditionally, removing
                        // multi placeholders left by SetControlMulti even for fields whose text is
                        // not rewritten below.
                        this.editControl.TextBox_Title1.DefaultText = "";
                        this.editControl.TextBox_Title2.DefaultText = "";
                        this.editControl.TextBox_Title3.DefaultText = "";
                        this.editControl.TextBox_Title4.DefaultText = "";
                        this.editControl.TextBox_Text11.DefaultText = "";
                        this.editControl.TextBox_Text12.DefaultText = "";
                        this.editControl.TextBox_Text13.DefaultText = "";
                        this.editControl.TextBox_Text14.DefaultText = "";
                        this.editControl.TextBox_Text21.DefaultText = "";
                        this.editControl.TextBox_Text22.DefaultText = "";
                        this.editControl.TextBox_Text23.DefaultText = "";
                        this.editControl.TextBox_Text24.DefaultText = "";
                        this.editControl.TextBox_Text31.DefaultText = "";
                        this.editControl.TextBox_Text32.DefaultText = "";
                        this.editControl.TextBox_Text33.DefaultText = "";
                        this.editControl.TextBox_Text34.DefaultText = "";
                        this.editControl.TextBox_Text41.DefaultText = "";
                        this.editControl.TextBox_Text42.DefaultText = "";
                        this.editControl.TextBox_Text43.DefaultText = "";
                        this.editControl.TextBox_Text44.DefaultText = "";
                        this.editControl.TextBox_Url11.DefaultText = "";
                        this.editControl.TextBox_Url12.DefaultText = "";
                        this.editControl.TextBox_Url13.DefaultText = "";
                        this.editControl.TextBox_Url14.DefaultText = "";
                        this.editControl.TextBox_Url21.DefaultText = "";
                        this.editControl.TextBox_Url22.DefaultText = "";
                        this.editControl.TextBox_Url23.DefaultText = "";
                        this.editControl.TextBox_Url24.DefaultText = "";
                        this.editControl.TextBox_Url31.DefaultText = "";
                        this.editControl.TextBox_Url32.DefaultText = "";
                        this.editControl.TextBox_Url33.DefaultText = "";
                        this.editControl.TextBox_Url34.DefaultText = "";
                        this.editControl.TextBox_Url41.DefaultText = "";
                        this.editControl.TextBox_Url42.DefaultText = "";
                        this.editControl.TextBox_Url43.DefaultText = "";
                        this.editControl.TextBox_Url44.DefaultText = "";

                        #region
                        // A field is written only when there is no baseline or its value differs.
                        // For example, a cached Title1 "A" and a loaded "A" leave TextBox_Title1
                        // alone, while a cached "C" and a loaded "B" set it to "B". aTarget must
                        // not be null; LoadData passes only a found record.
                        if (aSource == null || aSource.Title1 != aTarget.Title1)
                        {
                            this.editControl.TextBox_Title1.Text = aTarget.Title1;
                        }
                        if (aSource == null || aSource.Title2 != aTarget.Title2)
                        {
                            this.editControl.TextBox_Title2.Text = aTarget.Title2;
                        }
                        if (aSource == null || aSource.Title3 != aTarget.Title3)
                        {
                            this.editControl.TextBox_Title3.Text = aTarget.Title3;
                        }
                        if (aSource == null || aSource.Title4 != aTarget.Title4)
                        {
                            this.editControl.TextBox_Title4.Text = aTarget.Title4;
                        }
                        // Text boxes follow the same rule. A box that is skipped keeps its current
                        // text, which equals the baseline, because EditValueChanged updates
                        // cacheSource with each sent value.
                        if (aSource == null || aSource.Text11 != aTarget.Text11)
                        {
                            this.editControl.TextBox_Text11.Text = aTarget.Text11;
                        }
                        if (aSource == null || aSource.Text12 != aTarget.Text12)
                        {
                            this.editControl.TextBox_Text12.Text = aTarget.Text12;
                        }
                        if (aSource == null || aSource.Text13 != aTarget.Text13)
                        {
                            this.editControl.TextBox_Text13.Text = aTarget.Text13;
                        }
                        if (aSource == null || aSource.Text14 != aTarget.Text14)
                        {
                            this.editControl.TextBox_Text14.Text = aTarget.Text14;
                        }
                        if (aSource == null || aSource.Text21 != aTarget.Text21)
                        {
                            this.editControl.TextBox_Text21.Text = aTarget.Text21;
                        }
                        if (aSource == null || aSource.Text22 != aTarget.Text22)
                        {
                            this.editControl.TextBox_Text22.Text = aTarget.Text22;
                        }
                        if (aSource == null || aSource.Text23 != aTarget.Text23)
                        {
                            this.editControl.TextBox_Text23.Text = aTarget.Text23;
                        }
                        if (aSource == null || aSource.Text24 != aTarget.Text24)
                        {
                            this.editControl.TextBox_Text24.Text = aTarget.Text24;
                        }
                        if (aSource == null || aSource.Text31 != aTarget.Text31)
                        {
                            this.editControl.TextBox_Text31.Text = aTarget.Text31;
                        }
                        if (aSource == null || aSource.Text32 != aTarget.Text32)
                        {
                            this.editControl.TextBox_Text32.Text = aTarget.Text32;
                        }
                        if (aSource == null || aSource.Text33 != aTarget.Text33)
                        {
                            this.editControl.TextBox_Text33.Text = aTarget.Text33;
                        }
                        if (aSource == null || aSource.Text34 != aTarget.Text34)
                        {
                            this.editControl.TextBox_Text34.Text = aTarget.Text34;
                        }
                        if (aSource == null || aSource.Text41 != aTarget.Text41)
                        {
                            this.editControl.TextBox_Text41.Text = aTarget.Text41;
                        }
                        if (aSource == null || aSource.Text42 != aTarget.Text42)
                        {
                            this.editControl.TextBox_Text42.Text = aTarget.Text42;
                        }
                        if (aSource == null || aSource.Text43 != aTarget.Text43)
                        {
                            this.editControl.TextBox_Text43.Text = aTarget.Text43;
                        }
                        if (aSource == null || aSource.Text44 != aTarget.Text44)
                        {
                            this.editControl.TextBox_Text44.Text = aTarget.Text44;
                        }
                        // URL boxes follow the same rule against the same baseline.
                        if (aSource == null || aSource.Url11 != aTarget.Url11)
                        {
                            this.editControl.TextBox_Url11.Text = aTarget.Url11;
                        }
                        if (aSource == null || aSource.Url12 != aTarget.Url12)
                        {
                            this.editControl.TextBox_Url12.Text = aTarget.Url12;
                        }
                        if (aSource == null || aSource.Url13 != aTarget.Url13)
                        {
                            this.editControl.TextBox_Url13.Text = aTarget.Url13;
                        }
                        if (aSource == null || aSource.Url14 != aTarget.Url14)
                        {
                            this.editControl.TextBox_Url14.Text = aTarget.Url14;
                        }
                        if (aSource == null || aSource.Url21 != aTarget.Url21)
                        {
                            this.editControl.TextBox_Url21.Text = aTarget.Url21;
                        }
                        if (aSource == null || aSource.Url22 != aTarget.Url22)
                        {
                            this.editControl.TextBox_Url22.Text = aTarget.Url22;
                        }
                        if (aSource == null || aSource.Url23 != aTarget.Url23)
                        {
                            this.editControl.TextBox_Url23.Text = aTarget.Url23;
                        }
                        if (aSource == null || aSource.Url24 != aTarget.Url24)
                        {
                            this.editControl.TextBox_Url24.Text = aTarget.Url24;
                        }
                        if (aSource == null || aSource.Url31 != aTarget.Url31)
                        {
                            this.editControl.TextBox_Url31.Text = aTarget.Url31;
                        }
                        if (aSource == null || aSource.Url32 != aTarget.Url32)
                        {
                            this.editControl.TextBox_Url32.Text = aTarget.Url32;
                        }
                        if (aSource == null || aSource.Url33 != aTarget.Url33)
                        {
                            this.editControl.TextBox_Url33.Text = aTarget.Url33;
                        }
                        if (aSource == null || aSource.Url34 != aTarget.Url34)
                        {
                            this.editControl.TextBox_Url34.Text = aTarget.Url34;
                        }
                        if (aSource == null || aSource.Url41 != aTarget.Url41)
                        {
                            this.editControl.TextBox_Url41.Text = aTarget.Url41;
                        }
                        if (aSource == null || aSource.Url42 != aTarget.Url42)
                        {
                            this.editControl.TextBox_Url42.Text = aTarget.Url42;
                        }
                        if (aSource == null || aSource.Url43 != aTarget.Url43)
                        {
                            this.editControl.TextBox_Url43.Text = aTarget.Url43;
                        }
                        if (aSource == null || aSource.Url44 != aTarget.Url44)
                        {
                            this.editControl.TextBox_Url44.Text = aTarget.Url44;
                        }

                        // The label shows whatever GetAttachBinderData returns for the record's
                        // OnlineStatus, and is rewritten only when that status changes.
                        if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                        {
                            this.editControl.Label_Status.Content = Pro.Common.EnumExtensions.GetAttachBinderData(aTarget.OnlineStatus);
                        }

                        if (aSource == null || aSource.Pause != aTarget.Pause)
                        {
                            // The pause item is found by comparing integer values. If nothing
                            // matches, the previous selection stays, and setting a match raises
                            // the selection handler.
                            foreach (Editor.Domain.Common.CommonControlItem item in this.editControl.ComboBox_Pause.ItemsSource)
                            {
                                if ((int)item.Value == (int)aTarget.Pause)
                                {
                                    this.editControl.ComboBox_Pause.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the UI delegate are logged here, so the remaining fields
                        // are not written after the failing one.
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("显示数据", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // This catch handles only errors thrown by the Invoke call itself.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 清楚焦点
        /// <summary>
        /// 清除控件上所有的焦点(文本选择，光标焦点等效果)
        /// </summary>
        /// <param name="element"></param>
        private void ClearFocus(System.Windows.FrameworkElement element)
        {
            // The focus change is skipped when there is no panel to dispatch through.
            if (this.editControl != null)
            {
                // FocusManager.SetFocusedElement sets the logical focus of element's focus scope
                // to the ancestor found below, or to null when none is focusable. Either way the
                // text box that had logical focus in that scope loses it.
                Editor.Domain.Common.InvokeHelper.Invoke(this.editControl, () =>
                {
                    // The search starts at element's logical parent, never at element itself.
                    var Parent = element.Parent as System.Windows.FrameworkElement;

                    //查看此容器是否可以获取焦点
                    while (Parent != null && Parent.Focusable == false)
                    {
                        // The walk climbs logical parents until it finds a focusable
                        // FrameworkElement or reaches the top; a non-FrameworkElement parent also
                        // ends it with null.
                        Parent = Parent.Parent as System.Windows.FrameworkElement;
                    }

                    //清除容器所有的焦点
                    System.Windows.Input.FocusManager.SetFocusedElement(
                    System.Windows.Input.FocusManager.GetFocusScope(element), Parent as System.Windows.IInputElement);
                });
            }
        }
        #endregion
    }
}
