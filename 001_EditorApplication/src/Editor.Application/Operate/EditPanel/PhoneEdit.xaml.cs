/*
 * Binds a phone record's number and pause setting to an edit panel, and writes user changes back
 * through EditCommand.Phone_Edit for every selected record. A caller passes a DBKey to ToLoadData,
 * which queues it on a LIFOTaskTimer; TryLoadData then, under a lock, either clears and disables
 * the panel or reads the selection from GetSelectedUuid and fills the controls through DBKeyToUI.
 * With one selected id the record is loaded from BPhone and kept in inpMSource; with several, the
 * controls are blanked and inpMTarget tracks the values applied to the group. Edit handlers act
 * only once EditCheck confirms that setup and loading have finished and that a key and a selection
 * exist. Every UI write goes through InvokeHelper.Invoke on the control.
 */
using Editor.Application.Command;
using Editor.Application.CustomControls.JwTextBox;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Pro.ExControls.UserControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using log4net;
using Editor.Domain.SQL.Model;
using Editor.Domain.CommEnum;
using Pro.Common;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// PhoneEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneEdit : UserControl
    {
        public PhoneEdit()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// PhoneEdit控件辅助操作
    /// </summary> 
    public class PhoneEditHelper
    {
        #region 变量

        /// <summary>
        /// The panel this helper drives; all control reads and writes go through it.
        /// </summary>
        PhoneEdit inpControl;

        /// <summary>
        /// Shown as the default text and status text while several records are selected.
        /// </summary>
        private readonly string inpPauseDefaultText = "";
        /// <summary>
        /// Supplied by the owner to return the ids of the records being edited; if it is unset,
        /// DBKeyToUI treats the selection as empty.
        /// </summary>
        public Func<List<Int64>> GetSelectedUuid;
        /// <summary>
        /// Record loaded in single-select mode; it is null in multi-select mode, which is how the
        /// edit handlers tell the two modes apart.
        /// </summary>
        MPhone inpMSource = null;
        /// <summary>
        /// Signature of the last multi-selection, built by GetMultiString, used to avoid resetting
        /// the controls when the same group is reloaded.
        /// </summary>
        string inpMultiString = "";
        /// <summary>
        /// Blank MPhone created per new multi-selection; it stores the number last applied to the
        /// group so that an unchanged value is not sent again.
        /// </summary>
        MPhone inpMTarget = null;

        /// <summary>
        /// Set only at the end of a successful InitControl, so EditCheck rejects edits if wiring
        /// failed.
        /// </summary>
        bool inpBindDataRun = false;

        /// <summary>
        /// Cleared by ToLoadData and set again only after DBKeyToUI fills the panel, so edits are
        /// rejected while a load is pending.
        /// </summary>
        bool inpFillDataRun = false;

        /// <summary>
        /// Key of the current data source; TextBox_Num reads it through GetDBKey and every
        /// Phone_Edit call receives it.
        /// </summary>
        DBKey inpDbKeySelect = null;

        LIFOTaskTimer inpLifoTaskTimer;
        /// <summary>
        /// Ids the edits apply to; after a load this is the list instance returned by
        /// GetSelectedUuid.
        /// </summary>
        List<Int64> inpSelectedUuid = new List<long>();
        /// <summary>
        /// Lock object that serializes the UI refresh done inside TryLoadData.
        /// </summary>
        object inpLockThis = MyTools.NewGuid();
        #endregion
        #region 构造方法


        /// <summary>
        /// Wiring happens in the constructor, so the helper must be created after the control's
        /// InitializeComponent has run.
        /// </summary>
        public PhoneEditHelper(PhoneEdit aControl)
        {
            inpControl = aControl;
            InitControl();
        }


        /// <summary>
        /// 控件初始化
        /// </summary>
        private void InitControl()
        {
            try
            {
                // Every queued load request is handed to TryLoadData by this timer.
                inpLifoTaskTimer = new LIFOTaskTimer(TryLoadData);

                // Clicking the panel moves keyboard focus to its nearest focusable ancestor (see
                // the FrameworkElement overload).
                inpControl.MouseLeftButtonDown += OnMouseDownFocus;

                // Gives the number box access to the current key each time it asks, rather than a
                // copy taken at wiring time.
                inpControl.TextBox_Num.GetDBKey = delegate { return inpDbKeySelect; };
                // Called by the number box with its name as sender and the new text as args; only
                // a sender whose text is "TextBox_Num" is handled.
                inpControl.TextBox_Num.ValueChanged = delegate(object sender, string args)
                {
                    try
                    {
                        // Rejects edits before setup and loading finish, or when there is no key
                        // or selection.
                        if (this.EditCheck() == false)
                        {
                            return;
                        }
                        string aOld = args;
                        string aFlag = "";
                        if (sender != null)
                        {
                            aFlag = "" + sender;
                        }
                        //修改属性
                        if (inpMSource != null)
                        {
                            // Single-select mode: the edit is sent only when the text differs from
                            // the loaded record, and the record is updated first so that a
                            // repeated callback with the same value is ignored.
                            if (aFlag == "TextBox_Num" && inpMSource.Num != aOld)
                            {
                                inpMSource.Num = aOld;
                                EditCommand.Phone_Edit(inpDbKeySelect, inpSelectedUuid, aFlag, aOld);
                            }
                        }
                        else
                        {
                            // Multi-select mode: the comparison is against inpMTarget, which
                            // starts blank for each new group, so the first entered number is
                            // always sent to every selected id.
                            if (aFlag == "TextBox_Num" && inpMTarget.Num != aOld)
                            {
                                inpMTarget.Num = aOld;
                                EditCommand.Phone_Edit(inpDbKeySelect, inpSelectedUuid, aFlag, aOld);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                        tmpPrint.Error("", ex);
                    }

                };
                // Items are CommonControlItem objects whose Value holds the EPause and whose Text
                // is displayed.
                inpControl.ComboBox_Pause.SelectedValuePath = "Value";
                inpControl.ComboBox_Pause.DisplayMemberPath = "Text";
                //设置区域字段类型数据源
                inpControl.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                inpControl.ComboBox_Pause.SelectedItem = null;
                // Clearing SelectedItem to null raises this event too, so the null check below
                // keeps a reset from sending an edit.
                inpControl.ComboBox_Pause.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                    try
                    {
                        if (this.EditCheck() == false)
                        {
                            return;
                        }
                        //设置默认值状态
                        if (inpControl.ComboBox_Pause.SelectedItem != null)
                        {
                            //修改属性
                            EPause ePause = (EPause)(inpControl.ComboBox_Pause.SelectedItem as CommonControlItem).Value;
                            // As with the number, single-select mode skips the edit when the
                            // record already has this pause value.
                            if (inpMSource != null)
                            {
                                if (inpMSource.Pause != ePause)
                                {
                                    inpMSource.Pause = ePause;
                                    EditCommand.Phone_Edit(inpDbKeySelect, inpSelectedUuid, "ComboBox_Pause", ePause);
                                }
                            }
                            else
                            {
                                // Multi-select mode has no stored pause value, so every non-null
                                // selection is sent to all selected ids.
                                EditCommand.Phone_Edit(inpDbKeySelect, inpSelectedUuid, "ComboBox_Pause", ePause);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                        tmpPrint.Error(ex);
                    }
                };          
                this.inpControl.Label_Status.Content = "";
                // Marks the wiring complete; EditCheck requires this flag.
                inpBindDataRun = true;
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }
        #endregion
        #region 事件方法

        #region 控件

        /// <summary>
        /// 鼠标左击触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownFocus(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Delegates to the overload that walks the visual parents to find a focus target.
                this.OnMouseDownFocus(this.inpControl);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        #endregion

        #endregion
        #region 公共方法

        #region 单线程数据加载
        /// <summary>
        /// Entry point for showing a record set; passing null clears and disables the panel once
        /// the queued task runs.
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Blocks edits from the moment a new key arrives until DBKeyToUI has refilled the
                // controls.
                inpFillDataRun = false;
                inpDbKeySelect = aKey;
                // A null key is queued as a task with no parameter, which TryLoadData routes to
                // its clear-and-disable branch.
                if (aKey == null)
                {
                    LIFOTaskState aState = new LIFOTaskState(null);
                    inpLifoTaskTimer.AddTask(aState);
                }
                else
                {
                    LIFOTaskState aState = new LIFOTaskState(new object[] { inpDbKeySelect });
                    inpLifoTaskTimer.AddTask(aState);
                }
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// Runs the queued task: a task carrying a key refreshes the panel, and one without a
        /// parameter clears it; a cancelled task does nothing.
        /// </summary>
        private void TryLoadData(LIFOTaskState aTaskState)
        {
            try
            {
                // TaskParam is the one-element object array built in ToLoadData, so element 0 is
                // the DBKey.
                if (aTaskState != null && aTaskState.TaskParam != null)
                {
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }
                    var aDbKey = (aTaskState.TaskParam as object[])[0] as DBKey;
                    // Cancellation is checked again just before the refresh, so a task cancelled
                    // while being unpacked does not touch the UI.
                    if (aTaskState.TaskCancel)
                    {
                        return;
                    }
                    // The lock keeps two tasks from interleaving their writes to the shared fields
                    // and controls.
                    lock (inpLockThis)
                    {
                        DBKeyToUI(aDbKey);
                    }
                }
                else
                {
                    // A null task state skips the cancellation check and still clears the panel.
                    if (aTaskState != null && aTaskState.TaskCancel)
                    {
                        return;
                    }
                    lock (inpLockThis)
                    {
                        this.ToClear();
                        this.EnableControl(false);
                    }
                }
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// Chooses a mode from the selection count: 0 clears and disables, 1 loads and shows that
        /// record, and more than 1 shows a blank group editor.
        /// </summary>
        private void DBKeyToUI(DBKey aDbKey)
        {
            try
            {
                // Reset first so that an unset GetSelectedUuid yields an empty selection rather
                // than the previous one.
                inpSelectedUuid = new List<long>();
                if (this.GetSelectedUuid != null)
                {
                    inpSelectedUuid = this.GetSelectedUuid();
                }
                // An empty or null selection leaves nothing to edit, so the panel is cleared and
                // disabled and inpFillDataRun stays false.
                if (inpSelectedUuid == null || inpSelectedUuid.Count == 0)
                {
                    this.ToClear();
                    this.EnableControl(false);
                    return;
                }

                // Multi-select clears the error list because errors belong to single records.
                if (inpSelectedUuid.Count > 1)
                {
                    this.EnableControl(true);
                    this.SetHasChange(null);
                    string tmpMultiString = this.GetMultiString(inpSelectedUuid);
                    // The controls are blanked and inpMTarget is recreated only when the signature
                    // changes; reloading the same group keeps what the user has typed.
                    if (tmpMultiString != inpMultiString)
                    {
                        inpMultiString = tmpMultiString;
                        inpMTarget = new MPhone();
                        this.SetControlMulti();
                    }
                    // Clearing inpMSource switches the edit handlers into group mode.
                    inpMSource = null;
                    inpFillDataRun = true;
                }
                else if (inpSelectedUuid.Count == 1)
                {
                    this.EnableControl(true);
                    // Loads the single record by key and id; if it is not found, the controls and
                    // inpMSource keep their previous values.
                    MPhone tmpMTarget = Editor.BLL.EditorDB.BPhone.GetByIndex(aDbKey, inpSelectedUuid[0]);
                    if (tmpMTarget != null)
                    {
                        this.SetHasChange(tmpMTarget);
                        // Passing the previous record lets ChangeOldNew rewrite only the fields
                        // that differ, which avoids re-raising change events for unchanged values.
                        this.ChangeOldNew(inpMSource, tmpMTarget);
                        inpMSource = tmpMTarget;
                    }
                    inpMultiString = "";
                    inpMTarget = null;
                    inpFillDataRun = true;
                }
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// Builds a short signature from the count and at most three ids, e.g. ids [10,20,30,40,50]
        /// give middle index 5/2=2 and "5条:10 30 50".
        /// </summary>
        private string GetMultiString(List<long> aSelectedUuid)
        {
            string aResult = "";
            try
            {
                int tmpCount = aSelectedUuid.Count;
                switch (tmpCount)
                {
                    case 1:
                        aResult = "1条:" + aSelectedUuid[0].ToString();
                        break;
                    case 2:
                        aResult = "2条:" + aSelectedUuid[0].ToString() + " " + aSelectedUuid[1].ToString();
                        break;
                    default:
                        // For 3 or more ids the first, middle and last are used, so two groups
                        // that share the count and those three ids produce the same signature.
                        int tmpMiddle = tmpCount / 2;
                        aResult = tmpCount + "条:" + aSelectedUuid[0].ToString() + " " + aSelectedUuid[tmpMiddle].ToString() + " " + aSelectedUuid[tmpCount - 1].ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
            return aResult;
        }

        /// <summary>
        /// 检查编辑处理是否满足条件
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold; a failed load leaves inpFillDataRun false and so
                // blocks all edits.
                if (inpFillDataRun && inpBindDataRun && inpSelectedUuid != null && inpSelectedUuid.Count > 0 && inpDbKeySelect != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 清空控件数据相关
        /// </summary>
        public void ToClear()
        {
            // Resets the key and the selection, so EditCheck rejects edits until the next
            // successful load.
            inpDbKeySelect = null;
            if (inpSelectedUuid != null)
            {
                // Empties the list in place; after a load this is the same instance that
                // GetSelectedUuid returned.
                inpSelectedUuid.Clear();
            }
            inpMSource = null;
            inpMultiString = "";
            inpMTarget = null;
            this.SetHasChange(null);
            this.ClearControlData();
        }

        /// <summary>
        /// 控制界面是否允许可用
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl(bool value)
        {
            try
            {
                // The enable flag is applied through InvokeHelper so that it can be called from
                // the timer's task.
                InvokeHelper.Invoke(inpControl, delegate()
                {
                    this.inpControl.IsEnabled = value;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }
        #endregion    

        #region 控件方法

        /// <summary>
        /// 设置错误与控件状态
        /// </summary>
        /// <param name="a"></param>
        private void SetHasChange(MPhone a)
        {
            try
            {
                // A null record means there are no errors to show, and the list is replaced with
                // an empty one rather than left as before.
                if (a == null)
                {
                    InvokeHelper.Invoke(inpControl, delegate()
                    {
                        this.inpControl.Record_Error.ErrorSource = new List<string>();
                    }, DispatcherPriority.Normal);
                    return;
                }
                var errors = new List<string>();

                // Non-zero status codes are turned into messages by ErrorManager; zero means the
                // record has no issue of that kind.
                if (a.ConflictsStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(a.ConflictsStatus).Message);
                }
                if (a.RepeatStatus != 0)
                {
                    errors.Add(ErrorManager.GetValidationResult(a.RepeatStatus).Message);
                }
                // LocalStatus holds a JSON list of LocalStatusModel, and each entry's ErrorCode
                // adds one message.
                var errInfo = MyJson.Deserialize<List<LocalStatusModel>>(a.LocalStatus);
                if (errInfo != null && errInfo.Count > 0)
                {
                    foreach (var err in errInfo)
                    {
                        errors.Add(ErrorManager.GetValidationResult(err.ErrorCode).Message);
                    }
                }
                InvokeHelper.Invoke(inpControl, delegate()
                {
                    this.inpControl.Record_Error.ErrorSource = errors;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }
        #endregion

        #region 外部控件触发方法

        /// <summary>
        /// 清空控件数据
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Blanks both the text and the default text and clears the pause selection; the
                // null selection does not trigger an edit because of the handler's null check.
                InvokeHelper.Invoke(inpControl, delegate()
                {
                    this.inpControl.TextBox_Num.Text = "";
                    this.inpControl.TextBox_Num.DefaultText = "";
                    this.inpControl.Label_Status.Content = "";
                    //设置默认值状态
                    this.inpControl.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// 设置为多选相关
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Group mode shows no common values: the number and the pause are emptied, and the
                // default text and status take inpPauseDefaultText.
                InvokeHelper.Invoke(inpControl, delegate()
                {
                    this.inpControl.TextBox_Num.Text = "";
                    this.inpControl.TextBox_Num.DefaultText = inpPauseDefaultText;
                    this.inpControl.Label_Status.Content = inpPauseDefaultText;
                    //设置默认值状态
                    this.inpControl.ComboBox_Pause.SelectedItem = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// 控件数据双向转换
        /// </summary>
        /// <param name="aSource"></param>
        /// <param name="aTarget"></param>
        private void ChangeOldNew(MPhone aSource, MPhone aTarget)
        {
            try
            {
                //双向赋值
                InvokeHelper.Invoke(inpControl, delegate()
                {
                    this.inpControl.TextBox_Num.DefaultText = "";
                    // A null aSource means nothing is displayed yet, so every field is written;
                    // otherwise only changed fields are written.
                    if (aSource == null || aSource.Num != aTarget.Num)
                    {
                        this.inpControl.TextBox_Num.Text = aTarget.Num;
                    }
                    if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                    {
                        this.inpControl.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();
                    }
                    // The pause combo is matched by integer value against the items' Value; if no
                    // item matches, the current selection is kept.
                    if (aSource == null || aSource.Pause != aTarget.Pause)
                    {
                        //设置默认值状态
                        foreach (CommonControlItem tmpItem in this.inpControl.ComboBox_Pause.ItemsSource)
                        {
                            // Both sides are compared as int because Value is stored as object.
                            if ((int)tmpItem.Value == (int)aTarget.Pause)
                            {
                                this.inpControl.ComboBox_Pause.SelectedItem = tmpItem;
                                break;
                            }
                        }
                    }
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                var tmpPrint = Pro.Common.LogCenter.LogHelper.Instance.Print;
                tmpPrint.Error(ex);
            }
        }

        /// <summary>
        /// 鼠标左击触发焦点
        /// </summary>
        /// <param name="fe"></param>
        private void OnMouseDownFocus(FrameworkElement fe)
        {
            if (this.inpControl != null)
            {
                //修改左击焦点
                InvokeHelper.Invoke(this.inpControl, delegate()
                {
                    // Walks up the logical parents until it reaches a focusable input element, a
                    // non-input element, or the top.
                    var parent = (FrameworkElement)fe.Parent;
                    // The loop ends with parent null when no ancestor qualifies; `parent as
                    // IInputElement` is then null and is passed that way to SetFocusedElement.
                    while (parent != null && parent is IInputElement && !((IInputElement)parent).Focusable)
                    {
                        parent = (FrameworkElement)parent.Parent;
                    }

                    // Focus is set within the click target's own focus scope, so logical focus
                    // moves to the ancestor found above.
                    DependencyObject scope = FocusManager.GetFocusScope(fe);
                    FocusManager.SetFocusedElement(scope, parent as IInputElement);
                }, DispatcherPriority.Normal);
            }
        }
        #endregion

        #endregion
    }
}
