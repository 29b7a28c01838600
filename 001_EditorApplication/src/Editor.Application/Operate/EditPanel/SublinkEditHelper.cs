/*
 * Keeps an editor panel for sublink records in step with the current selection and sends user
 * edits back as edit commands. ToLoadData queues a task on a LIFOTaskTimer, and Timer_SetData runs
 * it under a lock, either clearing the panel or calling ToLoadData_Timer. ToLoadData_Timer reads
 * the selected ids through the GetSelectedUuid delegate and switches between empty, single and
 * multi mode. In single mode the loaded record is bound into the controls. In multi mode a blank
 * MSublink is the baseline and placeholders are shown. The change handlers send Desc, DescUrl and
 * Pause through EditCommand.Sublink_Edit for every selected id, but only while EditCheck passes,
 * and all control updates go through InvokeHelper.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Editor.Application.Command;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 采集源编辑器
    /// </summary>
    public class SublinkEditHelper
    {
        /// <summary>
        /// Panel whose text boxes, labels and pause combo box this helper drives; it is set once in
        /// the constructor.
        /// </summary>
        private SublinkEdit _Control;

        /// <summary>
        /// 获取选择的UUID
        /// </summary>
        public Func<List<long>> GetSelectedUuid;

        /// <summary>
        /// Placeholder text from resources, shown in multi mode where the selected records may hold
        /// different values.
        /// </summary>
        private readonly string NOTSET = ResourceHelper.FindStringResource(ResourceDic.DefaultText);

        /// <summary>
        /// 上次选择的稿件
        /// </summary>
        private MSublink _PreSelect = null;
        /// <summary>
        /// Signature of the last multi-selection built by GetWhereID; empty while in single mode or
        /// after a clear, so the next multi-selection always counts as new.
        /// </summary>
        private string _PreSelectKeys = "";
        /// <summary>
        /// 多选禁用稿件ID
        /// </summary>
        private MSublink _EmptySublink = null;

        /// <summary>
        /// 禁用加载事件
        /// </summary>
        private bool _DisableLoad = false;

        /// <summary>
        /// 数据加载中
        /// </summary>
        private bool _LoadDataFinish = false;

        /// <summary>
        /// 频道
        /// </summary>
        private DBKey _CurrentKey;
        /// <summary>
        /// 加载数据任务队列
        /// </summary>
        private LIFOTaskTimer _SetDataTimer;
        /// <summary>
        /// 当前选择的UUID
        /// </summary>
        private List<long> _SelectedUuids = new List<long>();
        /// <summary>
        /// Used only as a lock object, so that a load run and a clear run never overlap.
        /// </summary>
        private object _Seam = Pro.Common.MyTools.NewGuid();

        /// <summary>
        /// 编辑器
        /// </summary>
        /// <param name="aControl"></param>
        public SublinkEditHelper(SublinkEdit aControl)
        {
            _Control = aControl;
            // Init wires the handlers and the task timer before any load can be queued.
            Init();
        }

        private void Init()
        {
            try
            {
                // Each queued LIFOTaskState is passed to Timer_SetData, which does all loading and
                // clearing.
                this._SetDataTimer = new LIFOTaskTimer(this.Timer_SetData);

                // Both text boxes ask for the current channel key and report changes back to
                // InputText_Changed. The sender's ToString() text is used as the field name.
                _Control.TextBox_Desc.GetDBKey = GetDBKey;
                _Control.TextBox_Desc.ValueChanged = InputText_Changed;
                _Control.TextBox_DescUrl.GetDBKey = GetDBKey;
                _Control.TextBox_DescUrl.ValueChanged = InputText_Changed;


                _Control.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(Control_MouseLeftButtonDown);
                _Control.Label_DeviceType.Content = "";
                _Control.ComboBox_Pause.SelectedValuePath = "Value";
                _Control.ComboBox_Pause.DisplayMemberPath = "Text";
                _Control.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                // Starts with no pause selection, so the combo shows nothing until a record is
                // bound.
                _Control.ComboBox_Pause.SelectedItem = null;
                _Control.ComboBox_Pause.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ComboBox_Pause_SelectionChanged);
                _Control.Label_Status.Content = "";
                // Set only if every step above succeeded; EditCheck refuses all edits while it is
                // false.
                this._LoadDataFinish = true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void Control_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the panel itself moves logical focus to the first focusable ancestor
                // (see SetFocus).
                SetFocus(this._Control);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// 状态选择变化
        /// </summary>
        private void ComboBox_Pause_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection changes made while the panel is being loaded or cleared are not sent as
            // edits, because EditCheck fails until a load has completed for a current key.
            if (!this.EditCheck())
                return;

            try
            {
                // SetControlMulti and ClearControlData set SelectedItem to null, and that change
                // sends nothing.
                if (_Control.ComboBox_Pause.SelectedItem != null)
                {
                    EPause val = (EPause)((_Control.ComboBox_Pause.SelectedItem as CommonControlItem).Value);
                    if (this._PreSelect != null)
                    {
                        // Comparing with the bound record means that re-selecting the value it
                        // already holds sends no edit. In multi mode (_PreSelect null) every
                        // selection is sent to all selected ids.
                        if (this._PreSelect.Pause != val)
                        {
                            this._PreSelect.Pause = val;
                            EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, "Pause", val);
                        }
                    }
                    else
                        EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, "Pause", val);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 输入控件变化
        /// </summary>
        private void InputText_Changed(object sender, string e)
        {
            if (!this.EditCheck())
                return;
            try
            {
                string val = e;
                string keys = "";
                // The sender's text decides which field is edited; keys other than "Desc" and
                // "DescUrl" fall through both switches and are ignored.
                if (sender != null)
                    keys = sender.ToString();

                if (this._PreSelect != null)
                {
                    switch (keys)
                    {
                        case "Desc":
                            // The cached record is updated before the command is sent, so a
                            // repeated event with the same text sends nothing a second time.
                            if (this._PreSelect.Desc != val)
                            {
                                this._PreSelect.Desc = val;
                                EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, keys, val);
                            }
                            break;
                        case "DescUrl":
                            if (this._PreSelect.DescUrl != val)
                            {
                                this._PreSelect.DescUrl = val;
                                EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, keys, val);
                            }
                            break;
                    }
                }
                else
                {
                    // Multi mode: _EmptySublink holds the last value sent to the whole selection,
                    // so typing the same text again sends no command.
                    switch (keys)
                    {
                        case "Desc":
                            if (this._EmptySublink.Desc != val)
                            {
                                this._EmptySublink.Desc = val;
                                EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, keys, val);
                            }
                            break;
                        case "DescUrl":
                            if (this._EmptySublink.DescUrl != val)
                            {
                                this._EmptySublink.DescUrl = val;
                                EditCommand.Sublink_Edit(this._CurrentKey, this._SelectedUuids, keys, val);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("文章编辑器变化出错.", ex);
            }
        }

        private DBKey GetDBKey()
        {
            return this._CurrentKey;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Clearing this flag blocks edits from the change handlers until ToLoadData_Timer
                // finishes the queued load and sets it again.
                this._DisableLoad = false;
                this._CurrentKey = aKey;
                if (aKey == null)
                {
                    // A task with null parameters tells Timer_SetData to clear and disable the
                    // panel instead of loading.
                    var task = new LIFOTaskState((object[])null);
                    this._SetDataTimer.AddTask(task);
                }
                else
                {
                    // The key is captured in the task parameters, so the task uses the key given
                    // to this call even if _CurrentKey changes later.
                    var task = new LIFOTaskState(new object[] { _CurrentKey }) { };
                    this._SetDataTimer.AddTask(task);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据任务
        /// </summary>
        private void Timer_SetData(LIFOTaskState state)
        {
            try
            {
                if (state != null && state.TaskParam != null)
                {
                    // The cancel flag is checked before and after reading the key, so a task
                    // marked cancelled returns without touching the panel.
                    if (state.TaskCancel)
                        return;
                    var key = (state.TaskParam as object[])[0] as DBKey;

                    if (state.TaskCancel)
                        return;

                    // Loading runs under _Seam, so it cannot overlap a clear from another task.
                    lock (_Seam)
                    {
                        this.ToLoadData_Timer(key);
                    }
                    return;
                }

                // This is the clear path, reached when the task has no parameters; a cancelled
                // task still returns first.
                if (state != null && state.TaskCancel)
                    return;

                lock (_Seam)
                {
                    this.ToClear();
                    this.EnableControl(false);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 加载数据任务
        /// </summary>
        private void ToLoadData_Timer(DBKey aKey)
        {
            try
            {
                // The selection is read afresh on each load; if no GetSelectedUuid delegate is
                // set, the selection is empty and the panel is cleared.
                _SelectedUuids = new List<long>();
                if (this.GetSelectedUuid != null)
                {
                    _SelectedUuids = this.GetSelectedUuid();
                }

                // With nothing selected, the panel is cleared and disabled, and _DisableLoad stays
                // false, so EditCheck blocks all edits.
                if (this._SelectedUuids == null || this._SelectedUuids.Count == 0)
                {
                    this.ToClear();
                    this.EnableControl(false);
                    return;
                }

                if (this._SelectedUuids.Count > 1)
                {
                    this.EnableControl(true);
                    this.SetControlError(null);

                    // Placeholders and the blank baseline are reset only when the selection
                    // signature changes. Reloading the same multi-selection keeps what the user
                    // already typed for it.
                    string filedStr = GetWhereID(_SelectedUuids);
                    if (_PreSelectKeys != filedStr)
                    {
                        _PreSelectKeys = filedStr;
                        this._EmptySublink = new MSublink();
                        this.SetControlMulti();
                    }

                    // With _PreSelect null, the change handlers compare against _EmptySublink
                    // instead of a loaded record.
                    this._PreSelect = null;

                    this._DisableLoad = true;
                }
                else if (this._SelectedUuids.Count == 1)
                {
                    this.EnableControl(true);
                    // The single selected record is read with an empty column array. If nothing
                    // comes back, the fields and _PreSelect keep their previous values, yet
                    // editing is still enabled below.
                    MSublink model = BSublink.GetByIndex(aKey, _SelectedUuids[0], new SqlColumn[0]);
                    if (model != null)
                    {
                        this.SetControlError(model);
                        // The previous record is passed first, so BindControlData rewrites only
                        // fields whose values differ; after a clear or multi mode it is null and
                        // every field is written.
                        this.BindControlData(this._PreSelect, model);
                        this._PreSelect = model;
                    }
                    // Leaving multi mode resets the signature, so going back to the same
                    // multi-selection shows the placeholders again.
                    this._PreSelectKeys = "";
                    this._EmptySublink = null;

                    this._DisableLoad = true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 获取Where语句
        /// </summary>
        private string GetWhereID(List<long> aSelectedUuid)
        {
            // Builds a short signature of a selection from its count and a few ids. For example,
            // [5, 9, 12, 20] gives mid = 4 / 2 = 2 and "4_5_12_20", and [7, 8] gives "2_7_8". Two
            // selections with the same count and the same sampled ids give the same string.
            string filedStr = "";
            try
            {
                switch (aSelectedUuid.Count)
                {
                    case 1:
                        filedStr = aSelectedUuid.Count + "_" + aSelectedUuid[0];
                        break;
                    case 2:
                        filedStr = aSelectedUuid.Count + "_" + aSelectedUuid[0] + "_" + aSelectedUuid[1];
                        break;
                    default:
                        var mid = aSelectedUuid.Count / 2;
                        filedStr = aSelectedUuid.Count + "_" + aSelectedUuid[0] + "_" + aSelectedUuid[mid] + "_" + aSelectedUuid[aSelectedUuid.Count - 1];
                        break;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return filedStr;
        }

        /// <summary>
        /// 检查编辑框
        /// </summary>
        public bool EditCheck()
        {
            try
            {
                // Edits are allowed only after Init finished, a load completed for a current key
                // and at least one id is selected.
                if (this._DisableLoad && this._LoadDataFinish && this._SelectedUuids != null && this._SelectedUuids.Count > 0 && this._CurrentKey != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 清空控件
        /// </summary>
        public void ToClear()
        {
            // Dropping the key makes EditCheck fail until the next ToLoadData supplies one.
            this._CurrentKey = null;
            this._SelectedUuids.Clear();
            this._PreSelect = null;
            this._PreSelectKeys = "";
            this._EmptySublink = null;
            // Clears the error list and the field values on the UI thread through the helpers
            // below.
            this.SetControlError(null);
            this.ClearControlData();
        }


        /// <summary>
        /// 禁用/可用编辑器控件
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                // Runs on the control's dispatcher, so it can be called from the timer's task.
                InvokeHelper.Invoke(this._Control, () =>
                {
                    this._Control.IsEnabled = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置错误
        /// </summary>
        private void SetControlError(MSublink model)
        {
            try
            {
                // A null model only empties the error list shown in Record_Error.
                if (model == null)
                {
                    InvokeHelper.Invoke(this._Control, () =>
                    {
                        _Control.Record_Error.ErrorSource = new List<string>();
                    }, DispatcherPriority.Normal);
                    return;
                }

                var errors = new List<string>();
                // One message is added for each non-default status: the conflict status, then the
                // repeat status, then each entry from the LocalStatus JSON. Each code is looked up
                // through ErrorManager.
                if (model.ConflictsStatus != EConflictsStatus.NoConflict)
                {
                    errors.Add(ErrorManager.GetValidationResult(((long)model.ConflictsStatus)).Message);
                }
                if (model.RepeatStatus != ERepeatStatus.NoRepeat)
                {
                    errors.Add(ErrorManager.GetValidationResult(((long)model.RepeatStatus)).Message);
                }
                // LocalStatus is stored as JSON; a null or empty list adds no messages.
                var localStatus = MyJson.Deserialize<List<LocalStatusModel>>(model.LocalStatus);
                if (localStatus != null && localStatus.Count > 0)
                {
                    foreach (var item in localStatus)
                    {
                        errors.Add(ErrorManager.GetValidationResult(item.ErrorCode).Message);
                    }
                }

                InvokeHelper.Invoke(this._Control, () =>
                {
                    this._Control.Record_Error.ErrorSource = errors;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清空编辑器数据
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(this._Control, () =>
                {
                    _Control.TextBox_Desc.Text = "";
                    _Control.TextBox_DescUrl.Text = "";
                    // Clearing DefaultText as well removes any placeholder left over from multi
                    // mode.
                    _Control.TextBox_Desc.DefaultText = "";
                    _Control.TextBox_DescUrl.DefaultText = "";
                    _Control.Label_Status.Content = "";
                    _Control.Label_DeviceType.Content = "";
                    _Control.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 编辑器绑定多个数据
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                InvokeHelper.Invoke(this._Control, () =>
                {
                    _Control.TextBox_Desc.Text = "";
                    _Control.TextBox_DescUrl.Text = "";
                    // Text is emptied while the default text shows the placeholder, so the boxes
                    // show that values differ until the user types something.
                    _Control.TextBox_Desc.DefaultText = this.NOTSET;
                    _Control.TextBox_DescUrl.DefaultText = this.NOTSET;
                    _Control.Label_Status.Content = this.NOTSET;
                    _Control.Label_DeviceType.Content = this.NOTSET;
                    _Control.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 编辑器绑定单个数据
        /// </summary>
        private void BindControlData(MSublink aSource, MSublink aTarget)
        {
            try
            {
                InvokeHelper.Invoke(this._Control, () =>
                {
                    // Placeholders from multi mode are removed before the single record's values
                    // are shown.
                    this._Control.TextBox_Desc.DefaultText = "";
                    this._Control.TextBox_DescUrl.DefaultText = "";
                    // Each field is written only when there is no previous record or its value
                    // changed. This avoids resetting text the box already shows.
                    if (aSource == null || aSource.Desc != aTarget.Desc)
                    {
                        this._Control.TextBox_Desc.Text = aTarget.Desc;
                    }
                    if (aSource == null || aSource.DescUrl != aTarget.DescUrl)
                    {
                        this._Control.TextBox_DescUrl.Text = aTarget.DescUrl;
                    }
                    if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                    {
                        this._Control.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();
                    }
                    if (aSource == null || aSource.DeviceType != aTarget.DeviceType)
                    {
                        this._Control.Label_DeviceType.Content = aTarget.DeviceType.GetAttachBinderData();
                    }
                    if (aSource == null || aSource.Pause != aTarget.Pause)
                    {
                        // Looks for the combo item whose Value matches the record's pause state.
                        // If none matches, the previous selection stays.
                        foreach (CommonControlItem item in this._Control.ComboBox_Pause.ItemsSource)
                        {
                            if ((EPause)item.Value == aTarget.Pause)
                            {
                                this._Control.ComboBox_Pause.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        /// <param name="aControl"></param>
        private void SetFocus(System.Windows.FrameworkElement aControl)
        {
            if (this._Control == null) return;
            InvokeHelper.Invoke(this._Control, () =>
            {
                // Walks up the logical Parent chain from the given element until a focusable
                // ancestor is found, then makes it the focused element in the element's focus
                // scope.
                System.Windows.FrameworkElement parent = (System.Windows.FrameworkElement)aControl.Parent;
                while (parent != null && parent != null && !parent.Focusable)
                {
                    parent = (System.Windows.FrameworkElement)parent.Parent;
                }

                System.Windows.Input.FocusManager.SetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(aControl), parent);
            }, DispatcherPriority.Normal);
        }
    }
}
