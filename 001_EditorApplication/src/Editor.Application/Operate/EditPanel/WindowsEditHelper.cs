/*
 * Keeps a record-editing panel in step with the records selected elsewhere and writes the user's
 * changes back through edit commands. ToLoadData stores the database key and queues a task on a
 * LIFOTaskTimer, whose callback LoadAsyn calls LoadData under a lock. LoadData asks the
 * GetSelectedUuid delegate for the selected ids: with none it clears and disables the panel, with
 * several it shows placeholder text, and with one it reads that record and fills only the controls
 * whose values differ from the last record shown. Control changes come back through
 * SetPropertyValueOnChanged, the pause combo box handler and the delete button. Each is gated by
 * EditCheck, compared against a cached record so an unchanged value is not resent, and sent for
 * every selected id. Every write to the controls goes through InvokeHelper.Invoke, because loading
 * runs from the task timer's callback.
 */
using Editor.BLL.EditorDB;
using Editor.Domain;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.Domain.SQL.Model;
using Pro;
using Pro.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 操作项编辑辅助模块
    /// </summary>
    public class WindowsEditHelper
    {
        #region 字段
        /// <summary>
        /// 操作项编辑模块
        /// </summary>
        private WindowsEdit _Control;
        /// <summary>
        /// 默认文本条件： 保持现状
        /// </summary>
        readonly string _DefaultText = ResourceHelper.FindStringResource(ResourceDic.DefaultText);
        /// <summary>
        /// 委托： 获取当前选中项
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// 当前数据库数据项
        /// </summary>
        private MWindows _CurrentFirstItem = null;
        /// <summary>
        /// 当前编辑数据信息
        /// </summary>
        private string _VerifyString = "";
        /// <summary>
        /// 当前编辑的第一个数据
        /// </summary>
        private MWindows _FirstMulti = null;
        /// <summary>
        /// 是否控制件数据初始化完成
        /// </summary>
        private bool _IsControlDataInit = false;
        /// <summary>
        /// 是否控件初始化成功
        /// </summary>
        private bool _IsControlInit = false;
        /// <summary>
        /// 数据库访问路径
        /// </summary>
        private DBKey _DBKey = null;
        /// <summary>
        /// 装载数据线程
        /// </summary>
        private LIFOTaskTimer _TaskTimer = null;
        /// <summary>
        /// Ids the panel is editing, filled from GetSelectedUuid on each load; every edit command
        /// is sent for all of them, and EditCheck refuses edits while the list is empty or null.
        /// </summary>
        private List<long> _SelectedItems = new List<long>();
        /// <summary>
        /// 锁对象
        /// </summary>
        private object _LockObj = MyTools.NewGuid();
        #endregion

        #region ctor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aControl"></param>
        public WindowsEditHelper(WindowsEdit aControl)
        {
            // The control must be stored before Init runs, because Init reads every child control
            // through this field.
            _Control = aControl;

            // Init catches its own exceptions, so construction never fails; a failed wiring only
            // leaves _IsControlInit false, which makes EditCheck refuse every later edit.
            Init();
        }
        /// <summary>
        /// 编辑模块初始化
        /// </summary>
        private void Init()
        {
            // The whole wiring sits in one try block, so _IsControlInit is set only if every
            // assignment below succeeded.
            try
            {
                // The timer is handed LoadAsyn as its callback; ToLoadData later queues task
                // states on it rather than loading directly on the caller's thread.
                this._TaskTimer = new LIFOTaskTimer(this.LoadAsyn);
                {
                    // Each of the sixteen value controls gets this helper's GetDBKey method rather
                    // than a key value, so it reads whatever key is current when it asks,
                    // including null after ToClear.
                    _Control.TextBox_Title1.GetDBKey = GetDBKey;
                    _Control.TextBox_Title2.GetDBKey = GetDBKey;
                    _Control.TextBox_Title3.GetDBKey = GetDBKey;
                    _Control.TextBox_Title4.GetDBKey = GetDBKey;
                    // All value controls share one change handler, which tells them apart by
                    // sender.ToString(); the names matched there, such as "TextBox_Title1", must
                    // match what each control returns from ToString.
                    _Control.TextBox_Title1.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Title2.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Title3.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Title4.ValueChanged = this.SetPropertyValueOnChanged;

                    // Same wiring as the titles: key callback first, then the shared change
                    // handler.
                    _Control.TextBox_Description1.GetDBKey = GetDBKey;
                    _Control.TextBox_Description2.GetDBKey = GetDBKey;
                    _Control.TextBox_Description3.GetDBKey = GetDBKey;
                    _Control.TextBox_Description4.GetDBKey = GetDBKey;
                    _Control.TextBox_Description1.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Description2.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Description3.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Description4.ValueChanged = this.SetPropertyValueOnChanged;

                    // The four image items are wired the same way, and their changes arrive as
                    // strings through the same handler as the text boxes.
                    _Control.ImageItem_Image1.GetDBKey = GetDBKey;
                    _Control.ImageItem_Image2.GetDBKey = GetDBKey;
                    _Control.ImageItem_Image3.GetDBKey = GetDBKey;
                    _Control.ImageItem_Image4.GetDBKey = GetDBKey;
                    _Control.ImageItem_Image1.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.ImageItem_Image2.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.ImageItem_Image3.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.ImageItem_Image4.ValueChanged = this.SetPropertyValueOnChanged;

                    // The four URL boxes complete the set of sixteen controls that
                    // SetPropertyValueOnChanged switches on.
                    _Control.TextBox_Url1.GetDBKey = GetDBKey;
                    _Control.TextBox_Url2.GetDBKey = GetDBKey;
                    _Control.TextBox_Url3.GetDBKey = GetDBKey;
                    _Control.TextBox_Url4.GetDBKey = GetDBKey;
                    _Control.TextBox_Url1.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Url2.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Url3.ValueChanged = this.SetPropertyValueOnChanged;
                    _Control.TextBox_Url4.ValueChanged = this.SetPropertyValueOnChanged;

                    // A left click anywhere on the panel moves logical focus to the nearest
                    // focusable ancestor (see SetSelectedControlFocus).
                    _Control.MouseLeftButtonDown += _Control_MouseLeftButtonDown;

                    // Only the fourth image has a delete button wired here; it sends a delete
                    // command for all selected ids.
                    _Control.Button_Delete4.Click += Button_Delete4_Click;

                    // Items in PauseSource are read as CommonControlItem, with Value as the
                    // selected value and Text as the shown label; the selection handler and
                    // CompareSetControlData both rely on this shape.
                    _Control.ComboBox_Pause.SelectedValuePath = "Value";
                    _Control.ComboBox_Pause.DisplayMemberPath = "Text";
                    _Control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                    // Nothing is selected until a record is loaded, and the null selection is set
                    // before the handler below is attached, so it raises no edit.
                    _Control.ComboBox_Pause.SelectedItem = null;
                    // Attached last, after the combo box has its source and empty selection, so
                    // setting it up sends no command.
                    _Control.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                    // The status label starts blank; it later shows the record's online status or
                    // the multi-select placeholder.
                    _Control.Label_Status.Content = "";
                }
                // Reached only when all wiring above succeeded; this is one of the five conditions
                // EditCheck needs.
                _IsControlInit = true;
            }
            catch (Exception ex)
            {
                // On failure the error is only logged, and the panel stays visible but refuses all
                // edits because _IsControlInit remains false.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

      
        /// <summary>
        /// 删除4图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Delete4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Refuses the delete while a load is in progress, before any record is loaded, or
                // when there is no key or selection.
                if (!EditCheck())
                    return;

                // Sends one delete command for the whole selection with the current key; this
                // class does not refresh the panel afterwards, so the shown image changes only on
                // the next load.
                Command.EditCommand.Windows_Delete4(this._DBKey, this._SelectedItems);
               
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("检查缩略图状态失败", ex);
            }
        }

        /// <summary>
        /// 左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _Control_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Passes the panel itself; the focus search starts at its parent, not at the
                // panel.
                SetSelectedControlFocus(this._Control);
            }
            catch (Exception ex)
            {
                // Logs and swallows errors so a failed focus change never breaks the mouse event.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 暂停时间选改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Pause_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Selection changes made while loading or clearing are ignored here, because
                // _IsControlDataInit is false until LoadData finishes.
                if (!EditCheck())
                    return;

                // ClearControlData and SetControlMulti set the selection to null, which lands here
                // and is skipped, so clearing the box never writes a pause value.
                if (_Control.ComboBox_Pause.SelectedItem != null)
                {
                    // The item is cast to CommonControlItem and its Value to EPause, which holds
                    // as long as ItemsSource is CommonDataSource.PauseSource as set in Init.
                    EPause value = (EPause)((_Control.ComboBox_Pause.SelectedItem as CommonControlItem).Value);

                    // A non-null cached record means exactly one record is selected; with several
                    // selected, the cache is null.
                    if (this._CurrentFirstItem != null)
                    {
                        // Compares against the cached record so that picking the value the record
                        // already has sends nothing; the cache is updated before sending so a
                        // repeat pick is also skipped.
                        if (this._CurrentFirstItem.Pause != value)
                        {
                            this._CurrentFirstItem.Pause = value;
                            // The combo box's Name is passed as the property identifier, the same
                            // way the text controls pass their names.
                            Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, this._Control.ComboBox_Pause.Name, value);
                        }
                    }
                    else
                        Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, this._Control.ComboBox_Pause.Name, value);

                }
            }
            catch (Exception ex)
            {
                // A failed cast or command is logged and the selection stays as the user chose it.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 读取数据
        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="aKey">数据库Key值</param>
        public void ToLoadData(DBKey aKey)
        {
            // Returns at once; the real load happens later when the timer runs LoadAsyn with the
            // queued state.
            try
            {
                // Cleared before queuing so that EditCheck blocks edits from here until LoadData
                // has filled the controls for the new key.
                this._IsControlDataInit = false;
                // Stored right away so GetDBKey, EditCheck and the command calls see the new key
                // before the queued load runs.
                this._DBKey = aKey;
                // A null key queues a state with no parameter, which LoadAsyn treats as a request
                // to clear and disable the panel.
                if (aKey == null)
                {
                    LIFOTaskState state = new LIFOTaskState(null);
                    this._TaskTimer.AddTask(state);
                }
                else
                {
                    // The key is wrapped in an object array, which LoadAsyn unpacks by taking
                    // element zero.
                    LIFOTaskState state = new LIFOTaskState(new object[] { this._DBKey });
                    this._TaskTimer.AddTask(state);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 异步装载数据回调方法
        /// </summary>
        /// <param name="aTaskState">任务状态值</param>
        private void LoadAsyn(LIFOTaskState aTaskState)
        {
            // Both branches are wrapped so a failing load is logged and does not escape into the
            // timer.
            try
            {
                // A state with a parameter means a load request; a null state or one without a
                // parameter falls to the clear branch.
                if (aTaskState != null && aTaskState.TaskParam != null)
                {
                    // Cancellation is checked before and after unpacking, so a task cancelled in
                    // that window does not start loading.
                    if (aTaskState.TaskCancel)
                        return;
                    // Element zero is the key placed there by ToLoadData; a non-DBKey value
                    // becomes null.
                    DBKey aKey = ((object[])aTaskState.TaskParam)[0] as DBKey;

                    if (aTaskState.TaskCancel)
                        return;

                    // The lock keeps a load and a clear from running at the same time and
                    // interleaving their changes to the shared fields and controls.
                    lock (_LockObj)
                    {
                        LoadData(aKey);
                    }

                }
                else
                {

                    // A null state has no cancel flag to read, so only a real state can cancel the
                    // clear.
                    if (aTaskState != null && aTaskState.TaskCancel)
                        return;
                    lock (_LockObj)
                    {
                        // Clearing comes before disabling; both run under the same lock as
                        // loading.
                        ToClear();
                        EnableControl(false);

                    }
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 装载数据
        /// </summary>
        /// <param name="aKey">数据库Key值</param>
        private void LoadData(DBKey aKey)
        {
            try
            {
                // The selection is rebuilt on each load; if GetSelectedUuid is not set, it stays
                // empty and the panel is cleared and disabled below.
                this._SelectedItems = new List<long>();
                if (this.GetSelectedUuid != null)
                    this._SelectedItems = this.GetSelectedUuid();

                // No selection is handled like a null key: all cached state and controls are reset
                // and the panel is disabled, leaving _IsControlDataInit false.
                if (this._SelectedItems == null || this._SelectedItems.Count == 0)
                {
                    ToClear();
                    EnableControl(false);

                }
                else if (this._SelectedItems.Count > 1)
                {
                    // Several selected records: the panel stays editable, and any edit is applied
                    // to all of them.
                    EnableControl(true);
                    // No single record's errors apply to a mixed selection, so the error list is
                    // emptied.
                    SetErrorMessage(null);
                    // The signature uses the count plus the first, middle and last ids. For
                    // example, ids [10, 11, 12, 13, 14] give "5][10][12][14".
                    string tagVerifyString = GetVerifyString(this._SelectedItems);
                    // The placeholders and a fresh _FirstMulti are set up only when the signature
                    // changes. Reloading the same selection keeps the last values sent, so an
                    // unchanged value is still not resent. Two selections with the same count and
                    // the same first, middle and last ids count as unchanged.
                    if (tagVerifyString != this._VerifyString)
                    {
                        this._VerifyString = tagVerifyString;
                        // A blank record that remembers what was last sent for each text or image
                        // property while this multi selection lasts.
                        this._FirstMulti = new MWindows();
                        SetControlMulti();
                    }
                    // Null here sends later edits to the _FirstMulti branch of
                    // SetPropertyValueOnChanged and makes the pause handler send every pick.
                    _CurrentFirstItem = null;

                    // Only now does EditCheck allow edits again.
                    this._IsControlDataInit = true;
                }
                else if (this._SelectedItems.Count == 1)
                {
                    // Enabled before the record is read, so the panel is usable even if the read
                    // returns nothing.
                    EnableControl(true);

                    // Reads the one selected record by key and id through the business layer.
                    MWindows tagItem = Editor.BLL.EditorDB.BWindows.GetByIndex(aKey, _SelectedItems[0]);
                    // If no record comes back, the controls and cached record keep what they held
                    // before, though edits are allowed again below.
                    if (tagItem != null)
                    {
                        // Shows the record's conflict, repeat and local status messages.
                        SetErrorMessage(tagItem);
                        //初始化控件数据，通过对象赋控件的值
                        CompareSetControlData(_CurrentFirstItem, tagItem);
                        // Becomes the cache that edits compare against and update, and the source
                        // for the next single-record comparison.
                        this._CurrentFirstItem = tagItem;
                    }
                    // Leaving multi mode resets its signature, so returning to the same multi
                    // selection rebuilds the placeholders.
                    this._VerifyString = "";
                    this._FirstMulti = null;
                    // Set even when the read returned null, so edits are allowed again.
                    this._IsControlDataInit = true;
                }
            }
            catch (Exception ex)
            {
                // A failed load is logged and leaves _IsControlDataInit false, so edits stay
                // blocked until the next successful load.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// 获取校验字符串
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string GetVerifyString(List<long> aSelectedUuid)
        {
            // Returns an empty string if building the signature throws.
            string value = "";
            try
            {
                // The count is both the first part of the signature and what selects the format.
                int index = aSelectedUuid.Count;
                switch (index)
                {
                    // One id gives, for example, "1[42".
                    case 1:
                        value = index + "[" + aSelectedUuid[0];
                        break;
                    // Two ids [5, 9] give "2[5][9".
                    case 2:
                        value = index + "[" + aSelectedUuid[0] + "][" + aSelectedUuid[1];
                        break;
                    // Three or more ids use the first, middle (count / 2) and last entries. A
                    // count of zero also lands here, where index -1 throws, the error is logged
                    // and an empty string is returned; LoadData only calls this with two or more
                    // ids.
                    default:
                        // Integer division: four ids give a middle index of 2, the third entry.
                        int aMidIndex = index / 2;
                        value = index + "][" + aSelectedUuid[0] + "][" + aSelectedUuid[aMidIndex] + "][" + aSelectedUuid[index - 1];
                        break;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return value;
        }
        /// <summary>
        /// 属性值改变事件
        /// </summary>
        /// <param name="e"></param>
        private void SetPropertyValueOnChanged(object sender, string e)
        {
            // Called by every text and image control through its ValueChanged delegate.
            try
            {
                // Blocks writes during loading, before the first load, and after a clear, so
                // values filled in by the helper itself are not sent back as edits.
                if (!EditCheck())
                    return;

                string value = e;
                string pName = "";
                // The control is identified by its string form; a null sender leaves the name
                // empty, which matches no case and writes nothing.
                if (sender != null)
                    pName = sender.ToString();
                // A cached single record means one record is selected; otherwise the multi-select
                // tracker is used.
                if (_CurrentFirstItem != null)
                {
                    switch (pName)
                    {
                        // Each case compares the new value with the cache, updates the cache
                        // first, and then sends the edit with the control name as the property
                        // identifier. Typing the same value again sends nothing.
                        case "TextBox_Title1":

                            if (_CurrentFirstItem.Title1 != value)
                            {
                                _CurrentFirstItem.Title1 = value;
                                // The command gets the whole selection list, which holds exactly
                                // one id in this branch.
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title2":
                            if (_CurrentFirstItem.Title2 != value)
                            {
                                _CurrentFirstItem.Title2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title3":
                            if (_CurrentFirstItem.Title3 != value)
                            {
                                _CurrentFirstItem.Title3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title4":
                            if (_CurrentFirstItem.Title4 != value)
                            {
                                _CurrentFirstItem.Title4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description1":
                            if (_CurrentFirstItem.Description1 != value)
                            {
                                _CurrentFirstItem.Description1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description2":
                            if (_CurrentFirstItem.Description2 != value)
                            {
                                _CurrentFirstItem.Description2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description3":
                            if (_CurrentFirstItem.Description3 != value)
                            {
                                _CurrentFirstItem.Description3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description4":
                            if (_CurrentFirstItem.Description4 != value)
                            {
                                _CurrentFirstItem.Description4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        // Image values arrive as strings, compared and sent like the text fields.
                        case "ImageItem_Image1":
                            if (_CurrentFirstItem.Image1 != value)
                            {
                                _CurrentFirstItem.Image1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image2":
                            if (_CurrentFirstItem.Image2 != value)
                            {
                                _CurrentFirstItem.Image2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image3":
                            if (_CurrentFirstItem.Image3 != value)
                            {
                                _CurrentFirstItem.Image3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image4":
                            if (_CurrentFirstItem.Image4 != value)
                            {
                                _CurrentFirstItem.Image4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        // URL boxes follow the same compare, update and send pattern.
                        case "TextBox_Url1":
                            if (_CurrentFirstItem.Url1 != value)
                            {
                                _CurrentFirstItem.Url1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url2":
                            if (_CurrentFirstItem.Url2 != value)
                            {
                                _CurrentFirstItem.Url2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url3":
                            if (_CurrentFirstItem.Url3 != value)
                            {
                                _CurrentFirstItem.Url3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url4":
                            if (_CurrentFirstItem.Url4 != value)
                            {
                                _CurrentFirstItem.Url4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            // Names not listed fall through without any update or command.
                            break;

                    }
                }
                else
                {
                    // Multi-select branch: _FirstMulti starts blank for each new selection, so the
                    // first value for a property is sent unless it equals the blank record's
                    // value, and later repeats are suppressed.
                    switch (pName)
                    {
                        // The command is applied to every selected id at once.
                        case "TextBox_Title1":
                            if (_FirstMulti.Title1 != value)
                            {
                                _FirstMulti.Title1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title2":
                            if (_FirstMulti.Title2 != value)
                            {
                                _FirstMulti.Title2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title3":
                            if (_FirstMulti.Title3 != value)
                            {
                                _FirstMulti.Title3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Title4":
                            if (_FirstMulti.Title4 != value)
                            {
                                _FirstMulti.Title4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description1":
                            if (_FirstMulti.Description1 != value)
                            {
                                _FirstMulti.Description1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description2":
                            if (_FirstMulti.Description2 != value)
                            {
                                _FirstMulti.Description2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description3":
                            if (_FirstMulti.Description3 != value)
                            {
                                _FirstMulti.Description3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Description4":
                            if (_FirstMulti.Description4 != value)
                            {
                                _FirstMulti.Description4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        // Image paths in multi mode overwrite the same image slot on every
                        // selected record.
                        case "ImageItem_Image1":
                            if (_FirstMulti.Image1 != value)
                            {
                                _FirstMulti.Image1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image2":
                            if (_FirstMulti.Image2 != value)
                            {
                                _FirstMulti.Image2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image3":
                            if (_FirstMulti.Image3 != value)
                            {
                                _FirstMulti.Image3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "ImageItem_Image4":
                            if (_FirstMulti.Image4 != value)
                            {
                                _FirstMulti.Image4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        // URL edits in multi mode follow the same pattern as the other fields.
                        case "TextBox_Url1":
                            if (_FirstMulti.Url1 != value)
                            {
                                _FirstMulti.Url1 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url2":
                            if (_FirstMulti.Url2 != value)
                            {
                                _FirstMulti.Url2 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url3":
                            if (_FirstMulti.Url3 != value)
                            {
                                _FirstMulti.Url3 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                        case "TextBox_Url4":
                            if (_FirstMulti.Url4 != value)
                            {
                                _FirstMulti.Url4 = value;
                                Command.EditCommand.Windows_Edit(this._DBKey, this._SelectedItems, pName, value);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The method name is logged with the error; the cache may already hold the new
                // value if the command threw.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("SetPropertyValueOnChanged", ex);
            }
        }
        /// <summary>
        /// 获取DBKey 回调方法
        /// </summary>
        /// <returns></returns>
        private DBKey GetDBKey()
        {
            // Returns the live field, so a control asking after ToClear gets null.
            return this._DBKey;
        }
        #endregion
        #region 辅助方法

        /// <summary>
        ///  是否可以编辑检查
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold: loading has finished, wiring succeeded, at least
                // one id is selected, and a key is set. Any missing one turns every edit handler
                // into a no-op.
                if (this._IsControlDataInit && this._IsControlInit && this._SelectedItems != null && this._SelectedItems.Count > 0 && this._DBKey != null)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // Any unexpected error counts as "not editable".
                return false;
            }
        }
        /// <summary>
        /// 清除编辑模块数据信息
        /// </summary>
        public void ToClear()
        {
            // Dropping the key makes EditCheck fail until ToLoadData sets a new one.
            this._DBKey = null;
            // The current list is emptied in place rather than replaced.
            this._SelectedItems.Clear();
            // With no cached record or signature left, the next single load rewrites every control
            // and the next multi load rebuilds the placeholders.
            this._CurrentFirstItem = null;
            this._VerifyString = "";
            this._FirstMulti = null;
         
            // Error list and control contents are reset through the same UI-thread wrapper as the
            // loading path.
            SetErrorMessage(null);
            this.ClearControlData();


        }
        /// <summary>
        /// 设置编辑模块控件可用状态
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            try
            {
                // Marshalled through InvokeHelper like every other UI write here, since LoadAsyn
                // calls this from the task timer's callback.
                InvokeHelper.Invoke(_Control, () =>
                {
                    _Control.IsEnabled = value;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 设置错误信息
        /// </summary>
        /// <param name="aItem"></param>
        private void SetErrorMessage(MWindows aItem)
        {
            try
            {
                // Null means "no record to report on" and shows an empty error list; LoadData
                // passes null for multi selections and ToClear does the same.
                if (aItem == null)
                {

                    InvokeHelper.Invoke(_Control, () =>
                    {
                        _Control.Record_Error.ErrorSource = new List<string>();
                    });


                    return;
                }

                // Messages are collected in a fixed order: conflict status, repeat status, then
                // each local status entry.
                List<string> errors = new List<string>();
                // Only non-default statuses add a message; each is turned into text through
                // ErrorManager.
                if (aItem.ConflictsStatus != EConflictsStatus.NoConflict)
                {
                    errors.Add(ErrorManager.GetValidationResult(aItem.ConflictsStatus).Message);
                }
                if (aItem.RepeatStatus != ERepeatStatus.NoRepeat)
                {
                    errors.Add(ErrorManager.GetValidationResult(aItem.RepeatStatus).Message);
                }
                // LocalStatus holds a JSON array of LocalStatusModel entries; each entry adds one
                // message looked up by its ErrorCode.
                List<LocalStatusModel> rows = MyJson.Deserialize<List<LocalStatusModel>>(aItem.LocalStatus);
                // A null or empty result adds nothing, so a record with only a conflict shows one
                // message.
                if (rows != null&&rows.Count>0)
                {
                    foreach (var r in rows)
                    {
                        errors.Add(ErrorManager.GetValidationResult(r.ErrorCode).Message);
                    }
                }


                // The finished list is assigned in one step on the UI side, replacing the previous
                // errors.
                InvokeHelper.Invoke(_Control, () =>
                {
                    _Control.Record_Error.ErrorSource = errors;
                });

            }
            catch (Exception ex)
            {
                // A malformed status or failed lookup is logged, and the previously shown errors
                // stay.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 清除编辑模块控件数据
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Empties every value control, removes placeholders and resets the status and
                // pause selection, leaving the panel blank.
                InvokeHelper.Invoke(_Control, () =>
                {
                    _Control.TextBox_Title1.Text = "";
                    _Control.TextBox_Title2.Text = "";
                    _Control.TextBox_Title3.Text = "";
                    _Control.TextBox_Title4.Text = "";

                    // Empty DefaultText removes any multi-select placeholder left in the title
                    // boxes.
                    _Control.TextBox_Title1.DefaultText = "";
                    _Control.TextBox_Title2.DefaultText = "";
                    _Control.TextBox_Title3.DefaultText = "";
                    _Control.TextBox_Title4.DefaultText = "";

                    _Control.TextBox_Description1.Text = "";
                    _Control.TextBox_Description2.Text = "";
                    _Control.TextBox_Description3.Text = "";
                    _Control.TextBox_Description4.Text = "";

                    _Control.TextBox_Description1.DefaultText = "";
                    _Control.TextBox_Description2.DefaultText = "";
                    _Control.TextBox_Description3.DefaultText = "";
                    _Control.TextBox_Description4.DefaultText = "";

                    // Images are cleared with ClearImagePath rather than set to empty strings.
                    _Control.ImageItem_Image1.ClearImagePath();
                    _Control.ImageItem_Image2.ClearImagePath();
                    _Control.ImageItem_Image3.ClearImagePath();
                    _Control.ImageItem_Image4.ClearImagePath();

                    _Control.TextBox_Url1.Text = "";
                    _Control.TextBox_Url2.Text = "";
                    _Control.TextBox_Url3.Text = "";
                    _Control.TextBox_Url4.Text = "";

                    // URL placeholders are reset the same way as titles and descriptions.
                    _Control.TextBox_Url1.DefaultText = "";
                    _Control.TextBox_Url2.DefaultText = "";
                    _Control.TextBox_Url3.DefaultText = "";
                    _Control.TextBox_Url4.DefaultText = "";





                    // The status label shows nothing when no record is loaded.
                    _Control.Label_Status.Content = "";
                    // A null selection is ignored by the pause handler, so clearing sends no edit.
                    _Control.ComboBox_Pause.SelectedItem = null;


                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 设置编辑模块控件数据为多选数据
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Blanks every value and shows the shared placeholder text, since several records
                // with possibly different values are selected.
                InvokeHelper.Invoke(_Control, () =>
                {
                    _Control.TextBox_Title1.Text = "";
                    _Control.TextBox_Title2.Text = "";
                    _Control.TextBox_Title3.Text = "";
                    _Control.TextBox_Title4.Text = "";
                    // The placeholder comes from the DefaultText resource and shows that the field
                    // is left as it is unless the user types a value.
                    _Control.TextBox_Title1.DefaultText = _DefaultText;
                    _Control.TextBox_Title2.DefaultText = _DefaultText;
                    _Control.TextBox_Title3.DefaultText = _DefaultText;
                    _Control.TextBox_Title4.DefaultText = _DefaultText;

                    _Control.TextBox_Description1.Text = "";
                    _Control.TextBox_Description2.Text = "";
                    _Control.TextBox_Description3.Text = "";
                    _Control.TextBox_Description4.Text = "";
                    _Control.TextBox_Description1.DefaultText = _DefaultText;
                    _Control.TextBox_Description2.DefaultText = _DefaultText;
                    _Control.TextBox_Description3.DefaultText = _DefaultText;
                    _Control.TextBox_Description4.DefaultText = _DefaultText;

                    // Images have no placeholder; they are just cleared.
                    _Control.ImageItem_Image1.ClearImagePath();
                    _Control.ImageItem_Image2.ClearImagePath();
                    _Control.ImageItem_Image3.ClearImagePath();
                    _Control.ImageItem_Image4.ClearImagePath();

                    _Control.TextBox_Url1.Text = "";
                    _Control.TextBox_Url2.Text = "";
                    _Control.TextBox_Url3.Text = "";
                    _Control.TextBox_Url4.Text = "";
                    // URL boxes get the same placeholder as titles and descriptions.
                    _Control.TextBox_Url1.DefaultText = _DefaultText;
                    _Control.TextBox_Url2.DefaultText = _DefaultText;
                    _Control.TextBox_Url3.DefaultText = _DefaultText;
                    _Control.TextBox_Url4.DefaultText = _DefaultText;

                    // The status label shows the same placeholder text instead of an online
                    // status.
                    _Control.Label_Status.Content = _DefaultText;
                    // No pause value is preselected, so a pick in multi mode sends a value for all
                    // records.
                    _Control.ComboBox_Pause.SelectedItem = null;


                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 比较设置控件的值
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aTarget"></param>
        private void CompareSetControlData(MWindows aSource, MWindows aTarget)
        {
            try
            {
                // The whole fill runs as one invoked delegate on the control's side.
                InvokeHelper.Invoke(_Control, () =>
                {
                    // Exceptions inside the delegate are caught here, since they would not reach
                    // the outer try through InvokeHelper in every case.
                    try
                    {
                        // Placeholders from multi mode are always removed, even for fields whose
                        // text is not rewritten below.
                        _Control.TextBox_Title1.DefaultText = "";
                        _Control.TextBox_Title2.DefaultText = "";
                        _Control.TextBox_Title3.DefaultText = "";
                        _Control.TextBox_Title4.DefaultText = "";

                        _Control.TextBox_Description1.DefaultText = "";
                        _Control.TextBox_Description2.DefaultText = "";
                        _Control.TextBox_Description3.DefaultText = "";
                        _Control.TextBox_Description4.DefaultText = "";

                        _Control.TextBox_Url1.DefaultText = "";
                        _Control.TextBox_Url2.DefaultText = "";
                        _Control.TextBox_Url3.DefaultText = "";
                        _Control.TextBox_Url4.DefaultText = "";

                        // Each field is written only when there is no previous record or the value
                        // differs. For example, switching from a record with Title1 "A" to another
                        // with Title1 "A" leaves the box untouched, while "B" replaces it.
                        if (aSource == null || aSource.Title1 != aTarget.Title1)
                            _Control.TextBox_Title1.Text = aTarget.Title1;
                        if (aSource == null || aSource.Title2 != aTarget.Title2)
                            _Control.TextBox_Title2.Text = aTarget.Title2;
                        if (aSource == null || aSource.Title3 != aTarget.Title3)
                            _Control.TextBox_Title3.Text = aTarget.Title3;
                        if (aSource == null || aSource.Title4 != aTarget.Title4)
                            _Control.TextBox_Title4.Text = aTarget.Title4;

                        // Images load through SetImagePathAsyn, and only when the path changed.
                        if (aSource == null || aSource.Image1 != aTarget.Image1)
                            _Control.ImageItem_Image1.SetImagePathAsyn(aTarget.Image1);
                        if (aSource == null || aSource.Image2 != aTarget.Image2)
                            _Control.ImageItem_Image2.SetImagePathAsyn(aTarget.Image2);
                        if (aSource == null || aSource.Image3 != aTarget.Image3)
                            _Control.ImageItem_Image3.SetImagePathAsyn(aTarget.Image3);
                        if (aSource == null || aSource.Image4 != aTarget.Image4)
                            _Control.ImageItem_Image4.SetImagePathAsyn(aTarget.Image4);

                        // Descriptions follow the same changed-only rule as titles.
                        if (aSource == null || aSource.Description1 != aTarget.Description1)
                            _Control.TextBox_Description1.Text = aTarget.Description1;
                        if (aSource == null || aSource.Description2 != aTarget.Description2)
                            _Control.TextBox_Description2.Text = aTarget.Description2;
                        if (aSource == null || aSource.Description3 != aTarget.Description3)
                            _Control.TextBox_Description3.Text = aTarget.Description3;
                        if (aSource == null || aSource.Description4 != aTarget.Description4)
                            _Control.TextBox_Description4.Text = aTarget.Description4;

                        // URLs follow the same changed-only rule.
                        if (aSource == null || aSource.Url1 != aTarget.Url1)
                            _Control.TextBox_Url1.Text = aTarget.Url1;
                        if (aSource == null || aSource.Url2 != aTarget.Url2)
                            _Control.TextBox_Url2.Text = aTarget.Url2;
                        if (aSource == null || aSource.Url3 != aTarget.Url3)
                            _Control.TextBox_Url3.Text = aTarget.Url3;
                        if (aSource == null || aSource.Url4 != aTarget.Url4)
                            _Control.TextBox_Url4.Text = aTarget.Url4;

                        // The online status is shown as its attached display data, not its raw
                        // enum value.
                        if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                            _Control.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();
                        // The pause box is reselected only when the pause value changed.
                        if (aSource == null || aSource.Pause != aTarget.Pause)
                        {
                            // Finds the item whose Value equals the record's pause as an int; the
                            // first match is selected.
                            foreach (var row in _Control.ComboBox_Pause.ItemsSource)
                            {
                                CommonControlItem item = (CommonControlItem)row;
                                // If no item matches, the previous selection is kept.
                                if ((int)item.Value == (int)aTarget.Pause)
                                {
                                    _Control.ComboBox_Pause.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs a failed load of control values; fields before the failing one keep
                        // their new values.
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("加载信息失败", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Logs errors raised while dispatching the delegate itself.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Moves logical focus to the nearest focusable ancestor of the given element within its
        /// focus scope.
        /// </summary>
        private void SetSelectedControlFocus(FrameworkElement aControl)
        {
            // Does nothing if no panel is attached.
            if (_Control != null)
            {
                InvokeHelper.Invoke(_Control, () =>
                {
                    // The search starts at the parent, so the element passed in is never chosen
                    // itself.
                    FrameworkElement element = (FrameworkElement)aControl.Parent;
                    // Walks up the logical tree until it finds a focusable element or runs out of
                    // parents.
                    while (element != null && element != null && !element.Focusable)
                        element = (FrameworkElement)element.Parent;

                    // The focus scope is looked up from the element passed in; if no focusable
                    // ancestor was found, null is passed as the focused element.
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(aControl), element);
                });
            }
        }



        #endregion
    }
}
