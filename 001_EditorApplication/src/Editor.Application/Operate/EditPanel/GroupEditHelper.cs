/*
 * Binds a group editing panel to the current selection: ToLoadData queues a load or clear task on
 * _TaskTimer, and TaskCallback runs it under _LockObject through ToLoadSelectedData or ToClear.
 * Loading reads the selected IDs from GetSelectedUuid. One ID fills the controls from the stored
 * group. Several IDs show placeholder text and keep a blank shared MGroup. The control handlers
 * wired in Init send changes through EditCommand.Group_Edit. Each handler first passes EditCheck,
 * which stays false while a reload is pending or after a clear. Every UI write goes through
 * InvokeHelper on the control's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Editor.Application.Command;
using Editor.Application.CustomControls;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.Domain.SQL.Model;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 推广组编辑器
    /// </summary>
    public class GroupEditHelper
    {
        /// <summary>
        /// 推广组编辑器
        /// </summary>
        private GroupEdit EditControl;

        /// <summary>
        /// 获取所选中推广组ID的事件
        /// </summary>
        public Func<List<long>> GetSelectedUuid;

        //用于显示多选为空时候的样式
        private readonly string _WithoutValue;

        #region 私有变量

        //当前编辑对象
        private MGroup _CurrentGroup;
        //当前选中的文本
        private string _SelectedString = "";

        //多选对象
        private MGroup _MultiGroup;


        //是否启用正常编辑
        private bool _EnableNormalEdit;

        //窗口是否加载完成
        private bool _WindowLoaded;

        //当前编辑的账户关键字
        private DBKey _CurrentKey;

        /// <summary>
        /// 当前编辑的ID集合
        /// </summary>
        private List<long> _CurrentEditGroupUuids = new List<long>();

        //对象加锁
        private object _LockObject = Pro.Common.MyTools.NewGuid();

        /// <summary>
        /// 后进先出的任务队列
        /// </summary>
        private LIFOTaskTimer _TaskTimer;

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aControl"></param>
        public GroupEditHelper(GroupEdit aControl)
        {
            // Must be assigned before Init, because Init writes it into the negative-word button
            // caption.
            _WithoutValue = "多个值存在";

            EditControl = aControl;

            Init();
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        private void Init()
        {
            try
            {
                this._TaskTimer = new LIFOTaskTimer(this.TaskCallback);

                this.EditControl.MouseLeftButtonDown += EditControl_MouseLeftButtonDown;

                // Both text boxes share the same two handlers. The parameterless overload returns
                // _CurrentKey for GetDBKey. The (sender, string) overload uses sender.ToString()
                // to tell the name box from the price box, matching JW_Group.UI_Name or
                // JW_Group.UI_Price.
                this.EditControl.TextBox_Name.GetDBKey = TextBox_Name_SomethingChanged;
                this.EditControl.TextBox_Name.ValueChanged = TextBox_Name_SomethingChanged;

                this.EditControl.TextBox_Price.GetDBKey = TextBox_Name_SomethingChanged;
                this.EditControl.TextBox_Price.ValueChanged = TextBox_Name_SomethingChanged;

                this.EditControl.Button_NegativeWord.Content = _WithoutValue;
                this.EditControl.Button_NegativeWord.Click += Button_NegativeWord_Click;


                this.EditControl.ComboBox_Pause.SelectedValuePath = "Value";
                this.EditControl.ComboBox_Pause.DisplayMemberPath = "Text";
                this.EditControl.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                // The selection is cleared before SelectionChanged is subscribed, so this
                // assignment does not fire the pause handler.
                this.EditControl.ComboBox_Pause.SelectedItem = null;
                this.EditControl.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                //状态
                this.EditControl.Label_Status.Content = "";

                // Reached only if every step above succeeded.
                this._WindowLoaded = true;


            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 编辑区域获得焦点的时候清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Passes the panel itself, so focus moves to its nearest focusable ancestor.
                this.SetBtnStatusFocus(this.EditControl);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 暂停操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //配置检查
                if (!this.EditCheck())
                {
                    return;
                }

                // A null item comes from ClearControlData or SetControlMulti resetting the combo
                // box, and must not be sent as an edit.
                if (this.EditControl.ComboBox_Pause.SelectedItem != null)
                {
                    EPause tmpValue = (EPause)((CommonControlItem)(this.EditControl.ComboBox_Pause.SelectedItem)).Value;

                    // With one group selected, the cached _CurrentGroup is updated before sending,
                    // so selecting the same value again sends nothing. With several selected there
                    // is no cached value, so every choice is sent to all selected IDs.
                    if (this._CurrentGroup != null)
                    {
                        if (this._CurrentGroup.Pause != tmpValue)
                        {
                            this._CurrentGroup.Pause = tmpValue;
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, JW_Group.UI_Pause, tmpValue);
                        }
                    }
                    else
                    {
                        EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, JW_Group.UI_Pause, tmpValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 打开否定词界面的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_NegativeWord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //配置检查
                if (!this.EditCheck())
                {
                    return;
                }

                //否定词编辑界面
                GroupNegativeWord tmpWindow = new GroupNegativeWord(this._CurrentKey, this._CurrentEditGroupUuids);

                tmpWindow.Owner = System.Windows.Application.Current.MainWindow;
                tmpWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // The dialog is modal. Its result is read only after it closes, and a false
                // ReturnResult discards the edit.
                tmpWindow.ShowDialog();

                if (!tmpWindow.ReturnResult)
                {
                    return;
                }

                NegativeWordModel tmpData = tmpWindow.ReturnData;

                if (this._CurrentGroup != null)
                {
                    // For Merge_Less the replacement lists are serialized and compared with the
                    // stored JSON strings, and the edit is sent only if either string differs. Any
                    // other edit type is sent only when at least one of the four add or delete
                    // lists is non-empty.
                    if (tmpData.EditType == PlanEditType.Merge_Less)
                    {
                        string tmpNegativeValue = Pro.Common.MyJson.SerializeObject(tmpData.ReplaceNegative);
                        string tmpExactNegativeValue = Pro.Common.MyJson.SerializeObject(tmpData.ReplaceExactNegative);

                        if (this._CurrentGroup.Negative != tmpNegativeValue || this._CurrentGroup.ExactNegative != tmpExactNegativeValue)
                        {
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, JW_Group.UI_Negative, tmpData);
                        }
                    }
                    else
                    {
                        if (tmpData.CommonExactNegativeAdd.Count != 0
                            || tmpData.CommonExactNegativeDelete.Count != 0
                            || tmpData.CommonNegativeAdd.Count != 0
                            || tmpData.CommonNegativeDelete.Count != 0)
                        {
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, JW_Group.UI_Negative_Common, tmpData);
                        }
                    }
                }
                else
                {
                    // With several groups selected, nothing is cached to compare against, so the
                    // common add/delete edit is always sent.
                    EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, JW_Group.UI_Negative_Common, tmpData);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 当名称文本框发生变化的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_Name_SomethingChanged(object sender, string e)
        {
            try
            {
                //配置检查
                if (!this.EditCheck())
                {
                    return;
                }

                string tmpValue = e;

                string tmpObject = "";

                // A null sender leaves tmpObject empty, so neither the name branch nor the price
                // branch matches and nothing is sent.
                if (sender != null)
                {
                    tmpObject = sender.ToString();
                }

                if (this._CurrentGroup != null)
                {
                    if (tmpObject == JW_Group.UI_Name)
                    {
                        if (this._CurrentGroup.Name != tmpValue)
                        {
                            this._CurrentGroup.Name = tmpValue;
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, tmpObject, tmpValue);
                        }
                    }
                    else if (tmpObject == JW_Group.UI_Price)
                    {
                        // An empty price box saves as 0. Other text is parsed, formatted to two
                        // decimals and parsed again, so "3.456" becomes 3.46. Equal rounded values
                        // such as "5" and "5.00" then compare equal and send nothing.
                        double tmpNewValue = 0;

                        if (string.IsNullOrEmpty(tmpValue))
                        {
                            tmpNewValue = 0;
                        }
                        else
                        {
                            tmpNewValue = Pro.Common.MyConvert.ToDouble(Pro.Common.MyConvert.ToDouble(tmpValue).ToString("0.00"));
                        }

                        if (this._CurrentGroup.Price != tmpNewValue)
                        {
                            this._CurrentGroup.Price = tmpNewValue;
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, tmpObject, tmpNewValue);
                        }
                    }
                }
                else
                {
                    if (tmpObject == JW_Group.UI_Name)
                    {
                        // _MultiGroup starts as a fresh MGroup for each new multi-selection. The
                        // first value typed is compared with that object's defaults, not with the
                        // groups' stored values.
                        if (this._MultiGroup.Name != tmpValue)
                        {
                            this._MultiGroup.Name = tmpValue;
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, tmpObject, tmpValue);
                        }
                    }
                    else if (tmpObject == JW_Group.UI_Price)
                    {
                        double tmpNewValue = 0;

                        if (string.IsNullOrEmpty(tmpValue))
                        {
                            tmpNewValue = 0;
                        }
                        else
                        {
                            tmpNewValue = Pro.Common.MyConvert.ToDouble(Pro.Common.MyConvert.ToDouble(tmpValue).ToString("0.00"));
                        }

                        if (this._MultiGroup.Price != tmpNewValue)
                        {
                            this._MultiGroup.Price = tmpNewValue;
                            EditCommand.Group_Edit(this._CurrentKey, this._CurrentEditGroupUuids, tmpObject, tmpNewValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("当名称发生变化保存的时候出现意外GroupEditHelper.TextBox_Name_SomethingChanged", ex);
            }
        }

        /// <summary>
        /// Overload handed to the text boxes as GetDBKey; it returns the key of the data set being
        /// edited, or null after a clear.
        /// </summary>
        private DBKey TextBox_Name_SomethingChanged()
        {
            return this._CurrentKey;
        }

        /// <summary>
        /// 外部接口，通过这个进行所有的数据加载和重加载
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                //数据编辑暂停
                this._EnableNormalEdit = false;

                this._CurrentKey = aKey;

                // A null key is queued as a task with a null parameter, and TaskCallback treats
                // that as a clear request.
                if (aKey == null)
                {
                    //清空控件数据
                    LIFOTaskState tmpState = new LIFOTaskState(null);

                    this._TaskTimer.AddTask(tmpState);
                }
                else
                {
                    LIFOTaskState tmpState = new LIFOTaskState(new object[] { this._CurrentKey });

                    this._TaskTimer.AddTask(tmpState);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 任务执行里面的回调
        /// </summary>
        private void TaskCallback(LIFOTaskState aObj)
        {
            try
            {
                // The cancel flag is checked before and after unpacking the key, so a task
                // cancelled by a newer one does no load work.
                if (aObj != null && aObj.TaskParam != null)
                {
                    //数据过滤
                    if (aObj.TaskCancel)
                    {
                        return;
                    }

                    DBKey tmpKey = ((object[])aObj.TaskParam)[0] as DBKey;

                    //数据过滤
                    if (aObj.TaskCancel)
                    {
                        return;
                    }

                    lock (this._LockObject)
                    {
                        this.ToLoadSelectedData(tmpKey);
                    }
                }
                else
                {
                    //数据过滤
                    if (aObj != null && aObj.TaskCancel)
                    {
                        return;
                    }

                    // This branch handles both a clear request and a null task. The panel is
                    // emptied and then disabled.
                    lock (this._LockObject)
                    {
                        //清空控件数据
                        this.ToClear();

                        //使用控件的FrameWork.Enable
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
        /// 加载对象数据
        /// </summary>
        /// <param name="aKey">数据KEY</param>
        private void ToLoadSelectedData(DBKey aKey)
        {
            try
            {
                // The field gets a new list before the selection callback is read, so a missing
                // GetSelectedUuid gives an empty selection.
                this._CurrentEditGroupUuids = new List<long>();

                if (this.GetSelectedUuid != null)
                {
                    this._CurrentEditGroupUuids = this.GetSelectedUuid();
                }

                // An empty or null selection clears and disables the panel. ToClear also nulls
                // _CurrentKey, so EditCheck stays false until the next ToLoadData with a key.
                if (this._CurrentEditGroupUuids == null || this._CurrentEditGroupUuids.Count == 0)
                {
                    //清空控件数据
                    this.ToClear();

                    //使用控件的FrameWork.Enable
                    this.EnableControl(false);

                    return;
                }

                if (this._CurrentEditGroupUuids.Count > 1)
                {
                    //使用控件的FrameWork.Enable
                    this.EnableControl(true);

                    //计算唯一编码
                    string tmpCode = CaculateGroupUuidCode(this._CurrentEditGroupUuids);

                    // Placeholders and _MultiGroup are rebuilt only when the selection signature
                    // changes. Reloading the same multi-selection keeps values already typed and
                    // avoids blanking the boxes.
                    if (tmpCode != _SelectedString)
                    {
                        this._SelectedString = tmpCode;

                        this._MultiGroup = new MGroup();

                        this.SetControlMulti();
                    }

                    //多选错误控件
                    this.SetErrorControl(null);

                    this._CurrentGroup = null;

                    this._EnableNormalEdit = true;
                }
                else if (this._CurrentEditGroupUuids.Count == 1)
                {

                    //使用控件的FrameWork.Enable
                    this.EnableControl(true);

                    //单个时候
                    MGroup tmpCurrentGroup = BGroup.GetByIndex(aKey, this._CurrentEditGroupUuids[0]);

                    // If the stored group is not found, the controls and _CurrentGroup keep their
                    // previous contents, but editing is still re-enabled below.
                    if (tmpCurrentGroup != null)
                    {
                        this.SetErrorControl(tmpCurrentGroup);

                        // The previous _CurrentGroup is passed as the source, so only the fields
                        // that differ are rewritten. After a multi-selection or a clear the source
                        // is null, so every field is written.
                        RefreshControlData(this._CurrentGroup, tmpCurrentGroup);

                        this._CurrentGroup = tmpCurrentGroup;
                    }

                    // Clearing the signature makes a later return to the same multi-selection
                    // rebuild its placeholders.
                    _SelectedString = "";

                    this._MultiGroup = null;

                    this._EnableNormalEdit = true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 根据推广组ID集合计算得到唯一字符串
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string CaculateGroupUuidCode(List<long> aSelectedUuid)
        {
            // Returned unchanged when indexing fails, for example on an empty list, or when the
            // list is null.
            string tmpResult = "";

            try
            {
                int tmpCurrentCount = aSelectedUuid.Count;

                // The signature is the count followed by sampled IDs: all of them for one or two
                // IDs, otherwise the first, middle and last. For [10,20,30,40,50] the middle index
                // is 5/2 = 2, giving "5^-^10^-^30^-^50". Selections sharing count and these three
                // IDs produce the same code.
                switch (tmpCurrentCount)
                {
                    case 1:
                        tmpResult = tmpCurrentCount + "^-^" + aSelectedUuid[0];
                        break;
                    case 2:
                        tmpResult = tmpCurrentCount + "^-^" + aSelectedUuid[0] + "^-^" + aSelectedUuid[1];
                        break;
                    default:
                        int tmpSearchIndex = tmpCurrentCount / 2;

                        tmpResult = tmpCurrentCount + "^-^" + aSelectedUuid[0] + "^-^" + aSelectedUuid[tmpSearchIndex] + "^-^" + aSelectedUuid[tmpCurrentCount - 1];
                        break;
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            return tmpResult;
        }

        /// <summary>
        /// 判断编辑条件是否满足
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold: the load has finished, Init completed, at least
                // one ID is selected, and a key is set.
                if (_EnableNormalEdit && _WindowLoaded && _CurrentEditGroupUuids != null && _CurrentEditGroupUuids.Count > 0 && _CurrentKey != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);

                return false;
            }
        }

        /// <summary>
        /// 清空控件数据
        /// </summary>
        public void ToClear()
        {
            // Resets all edit state but does not disable the panel. Both callers follow it with
            // EnableControl(false).
            this._CurrentKey = null;

            this._CurrentEditGroupUuids.Clear();

            this._CurrentGroup = null;

            this._SelectedString = "";

            this._MultiGroup = null;

            this.SetErrorControl(null);

            this.ClearControlData();
        }

        /// <summary>
        /// 控制控件的可用性
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            try
            {
                // IsEnabled is set on the control's dispatcher at Normal priority, so this can be
                // called from the task callback.
                InvokeHelper.Invoke(EditControl, new Action(delegate
                {
                    this.EditControl.IsEnabled = value;
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置Error控件的错误
        /// </summary>
        /// <param name="aData"></param>
        private void SetErrorControl(MGroup aData)
        {
            try
            {
                //设置错误信息控件
                if (aData == null)
                {
                    // A null group empties the error list. This is used for clears and for
                    // multi-selection, where no single record's errors apply.
                    InvokeHelper.Invoke(EditControl, new Action(delegate
                    {
                        EditControl.Record_Error.ErrorSource = new List<string>();
                    }), DispatcherPriority.Normal);
                    return;
                }

                List<string> errors = new List<string>();

                // Non-zero conflict and repeat codes each add one message. Then each entry in the
                // LocalStatus JSON adds the message for its ErrorCode.
                if (aData.ConflictsStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(aData.ConflictsStatus).Message);
                }

                if (aData.RepeatStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(aData.RepeatStatus).Message);
                }

                //上传状态
                List<LocalStatusModel> statusList = Pro.Common.MyJson.Deserialize<List<LocalStatusModel>>(aData.LocalStatus);
                if (statusList != null && statusList.Count > 0)
                {
                    foreach (var status in statusList)
                    {
                        errors.Add(ErrorManager.GetValidationResult(status.ErrorCode).Message);
                    }
                }

                // The message list is built on the calling thread and handed to the control only
                // inside the dispatcher call.
                InvokeHelper.Invoke(EditControl, new Action(delegate
                {
                    EditControl.Record_Error.ErrorSource = errors;
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清理控件数据
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(EditControl, new Action(delegate
                {
                    // Text and DefaultText are both emptied. SetControlMulti differs by putting
                    // the placeholder into DefaultText and the status label.
                    EditControl.TextBox_Name.Text = "";
                    EditControl.TextBox_Price.Text = "";

                    EditControl.TextBox_Name.DefaultText = "";
                    EditControl.TextBox_Price.DefaultText = "";

                    EditControl.Button_NegativeWord.Content = _WithoutValue;
                    EditControl.Label_Status.Content = "";
                    EditControl.ComboBox_Pause.SelectedItem = null;
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置控件的默认文本
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Empty Text with the placeholder as DefaultText shows the placeholder without
                // creating a value. Clearing the pause selection sends nothing, because the pause
                // handler ignores a null item.
                InvokeHelper.Invoke(EditControl, new Action(delegate
                {
                    EditControl.TextBox_Name.Text = "";
                    EditControl.TextBox_Price.Text = "";

                    EditControl.TextBox_Name.DefaultText = _WithoutValue;
                    EditControl.TextBox_Price.DefaultText = _WithoutValue;

                    EditControl.Button_NegativeWord.Content = _WithoutValue;
                    EditControl.Label_Status.Content = _WithoutValue;
                    EditControl.ComboBox_Pause.SelectedItem = null;
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 刷新控件数据
        /// </summary>
        /// <param name="aSource">多个对象的时候这个为NULL</param>
        /// <param name="aTarget">多个对象的时候这个是第一个值的对象</param>
        private void RefreshControlData(MGroup aSource, MGroup aTarget)
        {
            try
            {
                InvokeHelper.Invoke(EditControl, new Action(delegate
                {
                    RefreshControlData_Inner(aSource, aTarget);
                }), DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 刷新控件数据
        /// </summary>
        /// <param name="aSource">多个对象的时候这个为NULL</param>
        /// <param name="aTarget">多个对象的时候这个是第一个值的对象</param>
        private void RefreshControlData_Inner(MGroup aSource, MGroup aTarget)
        {
            // Placeholders left over from a multi-selection are removed before single-group values
            // are shown.
            this.EditControl.TextBox_Name.DefaultText = "";
            this.EditControl.TextBox_Price.DefaultText = "";

            // Name, price, online status and pause are rewritten only when aSource is null or the
            // field differs from aTarget. The negative-word caption is always recomputed.
            if (aSource == null || aSource.Name != aTarget.Name)
            {
                this.EditControl.TextBox_Name.Text = aTarget.Name;
            }

            if (aSource == null || aSource.Price != aTarget.Price)
            {
                this.EditControl.TextBox_Price.Text = aTarget.Price.ToString("0.00");
            }

            List<string> tmpNegative = Pro.Common.MyJson.Deserialize<List<string>>(aTarget.Negative);
            List<string> tmpExactNegative = Pro.Common.MyJson.Deserialize<List<string>>(aTarget.ExactNegative);

            // Both lists are read from JSON. If both are null or empty, the button shows the add
            // prompt. Otherwise it shows both counts, so 3 phrase and 2 exact negatives format as
            // "部分3-短2".
            if ((tmpNegative == null || tmpNegative.Count == 0) && (tmpExactNegative == null || tmpExactNegative.Count == 0))
            {
                this.EditControl.Button_NegativeWord.Content = "添加否定关键词";
            }
            else
            {
                int negativeCount = tmpNegative == null ? 0 : tmpNegative.Count;

                int tmpExactNegativeCount = tmpExactNegative == null ? 0 : tmpExactNegative.Count;

                string tmpValue = string.Format("部分{0}-短{1}", negativeCount, tmpExactNegativeCount);

                this.EditControl.Button_NegativeWord.Content = tmpValue;
            }

            if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
            {
                this.EditControl.Label_Status.Content = Pro.Common.EnumExtensions.GetAttachBinderData(aTarget.OnlineStatus);
            }

            if (aSource == null || aSource.Pause != aTarget.Pause)
            {
                // The pause item is matched by comparing integer values of each item's Value and
                // the group's Pause. If none matches, the previous selection stays.
                foreach (CommonControlItem tmpItem in this.EditControl.ComboBox_Pause.ItemsSource)
                {
                    if ((int)tmpItem.Value == (int)aTarget.Pause)
                    {
                        this.EditControl.ComboBox_Pause.SelectedItem = tmpItem;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 设置光标聚焦
        /// </summary>
        /// <param name="aElement"></param>
        private void SetBtnStatusFocus(FrameworkElement aElement)
        {
            if (EditControl == null)
            {
                return;
            }

            InvokeHelper.Invoke(EditControl, new Action(delegate
            {
                // Walks up the logical parents while they are focusable-capable input elements
                // that cannot take focus. It stops at the first focusable one, at an element that
                // is not an IInputElement, or at the top.
                FrameworkElement parent = (FrameworkElement)aElement.Parent;

                while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
                {
                    parent = (FrameworkElement)parent.Parent;
                }

                DependencyObject scope = FocusManager.GetFocusScope(aElement);

                // Focus is set inside the element's focus scope. If the walk ended on null or on a
                // non-input element, null is passed as the focused element.
                FocusManager.SetFocusedElement(scope, parent as IInputElement);

            }), DispatcherPriority.Normal);
        }
    }
}
