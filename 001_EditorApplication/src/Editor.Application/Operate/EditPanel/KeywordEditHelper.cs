/*
 * Drives the keyword edit panel: it wires the KeywordEdit control's text boxes, combo boxes,
 * group-price check box and price buttons to handlers, loads the selected keyword rows into the
 * panel, and turns user changes into EditCommand calls. A caller supplies the selection through
 * the GetSelectedUuid delegate and starts each load with ToLoadData, which stores the DBKey and
 * queues a LIFOTaskState on mTaskLoadSelectedKeyword. That task's callback, under
 * mlockLoadKeyword, either clears and disables the panel or loads one row or a batch. With one
 * row, the row from BKeyword.GetByIndex is cached in cKeywordSelectSingleInfo, and edits use the
 * plain column names and are sent only when the value differs from the cache. With several rows,
 * an empty MKeyword in cKeywordMultiChangedInfoCollection remembers what was already sent, and
 * edits use the _MULTI column names. Every edit handler first asks EditCheck, and the load path
 * writes to the control through InvokeHelper.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Application.CustomControls;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.BLL.EditorDB;
using Pro.Common;
using System.Windows.Input;
using System.Windows.Threading;
using Editor.Domain.SQL.Model;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 关键词编辑项
    /// </summary>
    public class KeywordEditHelper
    {
        /// <summary>
        /// The panel control this helper drives; every handler and display method reads or writes
        /// its child controls, and in this class it is only assigned in the constructor.
        /// </summary>
        KeywordEdit mKeywordEditItem = null;

        /// <summary>
        /// 获取选中的项
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// Placeholder text looked up once from resources; SetControlMulti shows it in every field
        /// while several rows are selected, and Initialized puts it in the lowest-price label
        /// before any row is loaded.
        /// </summary>
        readonly string notSet = ResourceHelper.FindStringResource(ResourceDic.NotSet);
        #region 字段

        /// <summary>
        /// 当前选中多个值，保存消息文本
        /// </summary>
        string lastSubmitSelectMultiInfo = "";

        /// <summary>
        /// 当前选中单个关键词数据项
        /// </summary>
        MKeyword cKeywordSelectSingleInfo = null;

        /// <summary>
        /// 当前选中多个关键词的修改信息
        /// </summary>
        MKeyword cKeywordMultiChangedInfoCollection = null;

        /// <summary>
        /// isInit becomes true only at the end of a successful Initialized, so events raised while
        /// the controls are being set up are ignored. hasEverSelected is false from ToLoadData
        /// until the queued load has handled a one-row or multi-row selection, which makes
        /// EditCheck refuse edits while a new key is still loading.
        /// </summary>
        bool hasEverSelected = false, isInit = false;

        /// <summary>
        /// 关键词数据的关键字
        /// </summary>
        DBKey cTaskKeyIndex = null;

        /// <summary>
        /// 关键词加载任务
        /// </summary>
        LIFOTaskTimer mTaskLoadSelectedKeyword;

        /// <summary>
        /// 选中的行的UUID
        /// </summary>
        List<long> cSelectedUuid = new List<long>();

        /// <summary>
        /// 任务加载锁
        /// </summary>
        object mlockLoadKeyword = Pro.Common.MyTools.NewGuid();
        #endregion 字段

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aControl">关键词编辑项</param>
        public KeywordEditHelper(KeywordEdit aControl)
        {
            mKeywordEditItem = aControl;

            // Runs after the control is stored because it attaches handlers to the control's
            // children.
            Initialized();
        }
        #region 事件

        /// <summary>
        /// 第一步：控件事件绑定完成初始化自己相关工作
        /// </summary>
        void Initialized()
        {
            // For one QHLaunchProduct setting nothing is wired: no handlers, no load task, and
            // isInit stays false, so every isInit or EditCheck guard ends its handler early.
            if (WorkEnvironment.Product == QHLaunchProduct.QHCameranalysis)
                return;

            try
            {
                // The load task is given ToLoadSelectedKeyword(LIFOTaskState) as its action;
                // ToLoadData is the only code here that queues work on it.
                mTaskLoadSelectedKeyword = new LIFOTaskTimer(new Action<LIFOTaskState>(ToLoadSelectedKeyword));

                // A click anywhere on the panel moves logical focus to the nearest focusable
                // ancestor, handled by AddKeywordMouseLeftButtonDown.
                mKeywordEditItem.MouseLeftButtonDown += MessageBox_MouseLeftButtonDown;

                #region 关键词属性的含键盘按键事件的处理

                // Each editable text box gets ToGetDBKey so it can read the key of the data
                // currently loaded, and Keyword_TextChanged as its change callback; that callback
                // picks the column from the sender's ToString(), so the four boxes share one
                // handler.
                mKeywordEditItem.TextBox_Word.GetDBKey = ToGetDBKey;
                mKeywordEditItem.TextBox_Word.ValueChanged = Keyword_TextChanged;

                mKeywordEditItem.TextBox_VisitUrl.GetDBKey = ToGetDBKey;
                mKeywordEditItem.TextBox_VisitUrl.ValueChanged = Keyword_TextChanged;
                mKeywordEditItem.TextBox_MobileVisitUrl.GetDBKey = ToGetDBKey;
                mKeywordEditItem.TextBox_MobileVisitUrl.ValueChanged = Keyword_TextChanged;
                mKeywordEditItem.TextBox_Price.GetDBKey = ToGetDBKey;
                mKeywordEditItem.TextBox_Price.ValueChanged = Keyword_TextChanged;

                // The box is unchecked before its handlers are attached, so this initial state
                // sends no edit; once attached, any programmatic change to IsChecked, as in
                // ToCompareKeyword or ClearControlData, also runs the handlers.
                mKeywordEditItem.CheckBox_IsGroupPrice.IsChecked = false;
                mKeywordEditItem.CheckBox_IsGroupPrice.Checked += KeywordIsGroupPrice_Checked;
                mKeywordEditItem.CheckBox_IsGroupPrice.Unchecked += KeywordIsGroupPrice_Unckecked;

                //用最低价，左三，左二
                mKeywordEditItem.Label_PCLowestPrice.Content = notSet;
                // Each price button asks EditCommand.Keyword_UseLowestPrice to apply one stored
                // price column to the current selection.
                mKeywordEditItem.Button_PCLowestPrice.Click += key_pclowestprice_click;
                mKeywordEditItem.Button_PCLeftThreePrice.Click += key_pcleftthreeprice_click;
                mKeywordEditItem.Button_PCLeftPrice.Click += key_pcleftprice_click;
                #endregion 关键词属性的含键盘按键事件的处理

                #region 设置下拉列表项初始化选定

                // Items are CommonControlItem objects whose Value holds the enum that the
                // SelectionChanged handlers cast back to EMatchType or EPause. SelectedItem starts
                // null so nothing is chosen until a row is loaded, and the handler is attached
                // after ItemsSource and SelectedItem are set, so these setup assignments trigger
                // no edit.
                mKeywordEditItem.ComboBox_MatchType.SelectedValuePath = "Value";
                mKeywordEditItem.ComboBox_MatchType.DisplayMemberPath = "Text";
                mKeywordEditItem.ComboBox_MatchType.ItemsSource = CommonDataSource.MatchTypeSource;
                mKeywordEditItem.ComboBox_MatchType.SelectedItem = null;
                mKeywordEditItem.ComboBox_MatchType.SelectionChanged += MatchType_SelectionChanged;
                mKeywordEditItem.ComboBox_Pause.SelectedValuePath = "Value";
                mKeywordEditItem.ComboBox_Pause.DisplayMemberPath = "Text";
                mKeywordEditItem.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                mKeywordEditItem.ComboBox_Pause.SelectedItem = null;
                mKeywordEditItem.ComboBox_Pause.SelectionChanged += Pause_SelectionChanged;

                // Tab items are MTabs objects; Tabs_SelectionChanged sends their UUID, and
                // ToCompareKeyword selects the item whose UUID equals the row's Tab.
                mKeywordEditItem.ComboBox_Tabs.ItemsSource = CommonDataSource.TabsSource;
                mKeywordEditItem.ComboBox_Tabs.SelectionChanged += Tabs_SelectionChanged;
                mKeywordEditItem.Label_Status.Content = "";
                mKeywordEditItem.Label_MobileStatus.Content = "";
                #endregion 设置下拉列表项初始化选定

                // Set only when every step above succeeded; an exception leaves isInit false and
                // keeps all guarded handlers inert.
                isInit = true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 点击关键词编辑控件，获取键盘 FocusVisualStyle 焦点
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">消息参数</param>
        void MessageBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any exception from the focus move is logged here rather than leaving the mouse
                // event handler.
                AddKeywordMouseLeftButtonDown(mKeywordEditItem);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 暂停复选框改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The three combo handlers share one pattern: ignore events before initialization or
            // when EditCheck fails, ignore a null selection, then send the single-row column when
            // one row is cached and its value differs, or the _MULTI column otherwise.
            if (!isInit)
                return;

            try
            {
                if (!EditCheck())
                {
                    return;
                }
                ComboBox ccb = mKeywordEditItem.ComboBox_Pause as ComboBox;

                // SelectedItem becomes null when the panel is cleared or reset for a batch; that
                // is not an edit, so nothing is sent.
                if (ccb.SelectedItem != null)
                {
                    EPause v = (EPause)(ccb.SelectedItem as CommonControlItem).Value;
                    
                    if (null != cKeywordSelectSingleInfo)
                    {
                        // Updating the cache before sending means a later selection of the same
                        // value, for example one written back while this row is shown, compares
                        // equal and sends nothing.
                        if (cKeywordSelectSingleInfo.Pause != v)
                        {
                            cKeywordSelectSingleInfo.Pause = v;
                            EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_PAUSE, v);
                        }
                    }
                    else
                    {
                        // In batch mode nothing is compared: every non-null pick is sent for all
                        // UUIDs in cSelectedUuid, even when the same value is chosen twice.
                        EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_PAUSE_MULTI, v);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 对标元素改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInit)
                return;

            try
            {
                if (!EditCheck())
                {
                    return;
                }
                ComboBox ccb = mKeywordEditItem.ComboBox_Tabs as ComboBox;

                if (ccb.SelectedItem != null)
                {
                    // The value sent is the chosen tab's UUID, read by casting the item to MTabs
                    // and then JW_Tabs, not the item's position in the list.
                    long v = (((ccb.SelectedItem) as MTabs) as JW_Tabs).UUID;
                    if (null != cKeywordSelectSingleInfo)
                    {
                        if (cKeywordSelectSingleInfo.Tab != v)
                        {
                            cKeywordSelectSingleInfo.Tab = v;
                            EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_TAB, v);
                        }
                    }
                    else
                    {
                        EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_TAB_MULTI, v);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 匹配类型中下拉框改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MatchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInit)
                return;

            try
            {
                if (!EditCheck())
                {
                    return;
                }
                ComboBox cmbMatchType=mKeywordEditItem.ComboBox_MatchType;

                if (cmbMatchType.SelectedItem != null)
                {
                    // Same flow as Pause_SelectionChanged, using the match-type columns and
                    // comparing against the cached row's MatchType.
                    EMatchType v = (EMatchType)(cmbMatchType.SelectedItem as CommonControlItem).Value;
                    
                    if (null != cKeywordSelectSingleInfo)
                    {
                        if (cKeywordSelectSingleInfo.MatchType != v)
                        {
                            cKeywordSelectSingleInfo.MatchType = v;
                            EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_MATCH_TYPE, v);
                        }
                    }
                    else
                    {
                        EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_MATCH_TYPE_MULTI, v);
                    }
                }
                
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 批量关键词价格取消用户组的价格计划
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">消息参数</param>
        void KeywordIsGroupPrice_Unckecked(object sender, RoutedEventArgs e)
        {
            // Unlike the Checked handler this one sends no edit: it re-enables, empties and
            // focuses the price box, and the new price reaches the data only through the box's
            // ValueChanged callback, Keyword_TextChanged.
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                mKeywordEditItem.TextBox_Price.IsEnabled = true;
                mKeywordEditItem.TextBox_Price.Text = "";
                mKeywordEditItem.TextBox_Price.Focus();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 批量关键词价格启用用户组的价格计划
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="e">消息参数</param>
        void KeywordIsGroupPrice_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box stores price 0, the value ToCompareKeyword later reads back as a
            // checked box, and locks the price box showing the KeywordPriceCourse text in place of
            // a number.
            if (!isInit)
                return;

            try
            {
                if (!EditCheck())
                {
                    return;
                }
                mKeywordEditItem.TextBox_Price.IsEnabled = false;
                mKeywordEditItem.TextBox_Price.Text = Editor.Domain.Tool.GlobalIconData.KeywordPriceCourse;
                double dbPrice = 0;
                // With one row cached, the edit is sent only when that row's price is not already
                // 0; in batch mode 0 is always sent for every selected row.
                if (null != cKeywordSelectSingleInfo)
                {
                    if (cKeywordSelectSingleInfo.Price != dbPrice)
                    {
                        cKeywordSelectSingleInfo.Price = dbPrice;
                        Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_PRICE, dbPrice);
                    }
                }
                else
                {
                    Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, JW_Keyword.C_PRICE_MULTI, dbPrice);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Applies the stored price named by the single SqlColumn (here JW_Keyword.C_PRICE) to the
        /// selection. With one row cached nothing is sent while its PCLowestPrice is 0, which
        /// ToCompareKeyword shows as fixed placeholder text; with several rows the command is
        /// always sent.
        /// </summary>
        private void key_pclowestprice_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                {
                    return;
                }

                SqlColumn[] cols = new SqlColumn[] { new SqlColumn() { ColumnName = JW_Keyword.C_PRICE, TableName = JW_Keyword.TableName } };
                if (cKeywordSelectSingleInfo != null)
                {
                    if (cKeywordSelectSingleInfo.PCLowestPrice != 0)
                    {
                        EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                    }
                }
                else
                {
                    EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("关键词编辑项 key_pclowestprice_click最低价",ex);
            }
        }

        private void key_pcleftthreeprice_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                {
                    return;
                }

                // Same flow as key_pclowestprice_click, but passes the C_ONTHREEPRICEPIONEER
                // column and checks the cached row's PCLeftThreePrice.
                SqlColumn[] cols = new SqlColumn[] { new SqlColumn() { ColumnName = JW_Keyword.C_ONTHREEPRICEPIONEER, TableName = JW_Keyword.TableName } };
                if (cKeywordSelectSingleInfo != null)
                {
                    if (cKeywordSelectSingleInfo.PCLeftThreePrice != 0)
                    {
                        EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                    }
                }
                else
                {
                    EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("关键词编辑项 key_pcleftthreeprice_click 左三价", ex);
            }
        }

        private void key_pcleftprice_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                {
                    return;
                }

                // Same flow as key_pclowestprice_click, but passes the C_ONPRICEPIONEER column and
                // checks the cached row's PCLeftPrice.
                SqlColumn[] cols = new SqlColumn[] { new SqlColumn() { ColumnName = JW_Keyword.C_ONPRICEPIONEER, TableName = JW_Keyword.TableName } };
                if (cKeywordSelectSingleInfo != null)
                {
                    if (cKeywordSelectSingleInfo.PCLeftPrice != 0)
                    {
                        EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                    }
                }
                else
                {
                    EditCommand.Keyword_UseLowestPrice(cTaskKeyIndex, cSelectedUuid, cols);
                }


            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("关键词编辑项 key_pcleftprice_click左二价", ex);
            }
        }
        /// <summary>
        /// 编辑性的文本信息改变都要发出关键词修改的控制消息
        /// </summary>
        /// <param name="sender">发送源</param>
        /// <param name="val">新的文本</param>
        void Keyword_TextChanged(object sender, string val)
        {
            if (!isInit)
                return;

            try
            {
                if (!EditCheck())
                {
                    return;
                }
                string v = val;

                string speDataType = "";
                // The sender's ToString() is used as the column name; a null sender leaves the
                // name empty, which matches no case and sends nothing.
                if (null != sender)
                {
                    speDataType = sender.ToString();
                }
                // One cached row selects the single-row column names and a batch the _MULTI names;
                // a name from the other set matches no case in the active switch, so that change
                // is ignored.
                if (null != cKeywordSelectSingleInfo)
                {
                    switch (speDataType)
                    {
                        case JW_Keyword.C_WORD:
                            // Returning on an unchanged value keeps repeated callbacks, such as
                            // the same text being written back, from producing duplicate edits.
                            if (cKeywordSelectSingleInfo.Word == v)
                                return;
                            cKeywordSelectSingleInfo.Word = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        case JW_Keyword.C_VISITURL:
                            if (cKeywordSelectSingleInfo.VisitUrl == v)
                                return;

                            cKeywordSelectSingleInfo.VisitUrl = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        case JW_Keyword.C_MOBILE_VISITURL:
                            if (cKeywordSelectSingleInfo.MobileVisitUrl == v)
                                return;

                            cKeywordSelectSingleInfo.MobileVisitUrl = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        case JW_Keyword.C_PRICE:
                            
                            // Price text is rounded to two decimals by formatting with "0.00" and
                            // converting again, so text parsed as 7.129 is stored as 7.13; empty
                            // text becomes 0, the value that stands for the group price plan. Only
                            // a changed rounded value is cached and sent.
                            double dv = 0;
                            if (string.IsNullOrEmpty(v))
                            {
                                dv = 0;
                            }
                            else
                            {
                                dv = MyConvert.ToDouble(MyConvert.ToDouble(v).ToString("0.00"));
                            }
                            if (cKeywordSelectSingleInfo.Price != dv)
                            {
                                cKeywordSelectSingleInfo.Price = dv;
                                Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, dv);
                            }
                            break;
                    }
                }
                else
                {
                    switch (speDataType)
                    {
                        case JW_Keyword.C_WORD_MULTI:
                            // cKeywordMultiChangedInfoCollection is a fresh MKeyword for each new
                            // batch, so it only remembers values already sent for this batch;
                            // entering the same word again for the same batch sends nothing.
                            if (cKeywordMultiChangedInfoCollection.Word == v)
                                return;

                            cKeywordMultiChangedInfoCollection.Word = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        case JW_Keyword.C_PC_VISITURL_MULTI:
                            if (cKeywordMultiChangedInfoCollection.VisitUrl == v)
                                return;

                            cKeywordMultiChangedInfoCollection.VisitUrl = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        case JW_Keyword.C_MOBILE_VISITURL_MULTI:
                            if (cKeywordMultiChangedInfoCollection.MobileVisitUrl == v)
                                return;

                            cKeywordMultiChangedInfoCollection.MobileVisitUrl = v;
                            Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, v);
                            break;
                        // Uses the same two-decimal rounding as the single-row case, but compares
                        // against the last price sent for this batch instead of a stored row.
                        case JW_Keyword.C_PRICE_MULTI:
                            double dv = 0;
                            if (string.IsNullOrEmpty(v))
                            {
                                dv = 0;
                            }
                            else
                            {
                                dv = MyConvert.ToDouble(MyConvert.ToDouble(v).ToString("0.00"));
                            }
                            if (cKeywordMultiChangedInfoCollection.Price != dv)
                            {
                                cKeywordMultiChangedInfoCollection.Price = dv;
                                Editor.Application.Command.EditCommand.Keyword_Edit(cTaskKeyIndex, cSelectedUuid, speDataType, dv);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("关键词编辑项 Keyword_TextChanged 文本修改", ex);
            }
        }
        #endregion 事件

        #region 方法

        /// <summary>
        /// 将界面关键词数据的关键字 改变通知
        /// </summary>
        /// <returns>关键词数据的关键字</returns>
        DBKey ToGetDBKey()
        {
            // Returns the key current at call time, so the text boxes see a new key as soon as
            // ToLoadData stores it, and null after ToClear.
            return cTaskKeyIndex;
        }

        /// <summary>
        /// 第三步、第三步、关键词数据的编辑信息的装载
        /// </summary>
        /// <param name="aKey">关键词数据的关键字</param>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Clearing hasEverSelected first makes EditCheck refuse edits until the queued
                // load has finished, so a change event raised against the old panel contents is
                // not sent under the new key.
                hasEverSelected = false;
                // The key is stored here, not in the task, so ToGetDBKey and the edit handlers use
                // it from this point on.
                cTaskKeyIndex = aKey;
                
                if (null == aKey)
                {
                    // Both branches queue a state; the callback decides between loading and
                    // clearing from the state's TaskParam.
                    LIFOTaskState LIFO_TB = new LIFOTaskState(null);
                    mTaskLoadSelectedKeyword.AddTask(LIFO_TB);
                }
                else
                {
                    LIFOTaskState LIFO_TB = new LIFOTaskState(aKey);
                    mTaskLoadSelectedKeyword.AddTask(LIFO_TB);
                }
                
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 第四步、关键词数据装入 类型信息
        /// </summary>
        /// <param name="aState">任务执行条件</param>
        void ToLoadSelectedKeyword(LIFOTaskState aState)
        {
            // TaskCancel is checked before and after reading the key, so a state cancelled since
            // it was queued stops before it touches the panel.
            if (null == aState)
                return;

            try
            {
                if (null != aState && null != aState.TaskParam)
                {
                    if (aState.TaskCancel)
                        return;

                    // The key to load is read from the first TaskParam entry.
                    DBKey aKey = aState.TaskParam[0] as DBKey;
                    if (aState.TaskCancel)
                        return;

                    // The lock keeps two task runs from loading or clearing at the same time,
                    // since both paths rewrite the selection fields and the panel.
                    lock (mlockLoadKeyword)
                    {
                        ToLoadSelectedKeyword(aKey);
                    }

                    return;
                }

                if (aState.TaskCancel)
                    return;

                // A state without TaskParam means there is nothing to load: the panel is emptied
                // and disabled.
                lock (mlockLoadKeyword)
                {
                    ToClear();
                    EnableControl(false);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        ///  关键词数据装入信息
        /// </summary>
        /// <param name="aKey">任务执行条件</param>
        void ToLoadSelectedKeyword(DBKey aKey)
        {
            try
            {
                // A fresh list is taken on each load; without a GetSelectedUuid delegate, or when
                // it returns null or an empty list, the panel is cleared and disabled.
                cSelectedUuid = new List<long>();
                if (null != GetSelectedUuid)
                {                    
                    cSelectedUuid = GetSelectedUuid();
                }
                ////1、判断关键词选中行项表集合 列表是否有数据 大于0
                ///如果没有数据，表示没有选中不显示
                if (null == cSelectedUuid || cSelectedUuid.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }

                ////2、关键词选中行表集合数据 等于 1个，获取单个的关键词数据内容
                if (cSelectedUuid.Count > 1)
                {
                    /////2.1 如果选中行大于1个，获取多个的数据内容
                    EnableControl(true);
                    // The selection is reduced to a short signature by ToSelectedRowsMessage; only
                    // when it differs from the last batch is the accumulator replaced and the
                    // fields reset to the placeholder, so reloading the same batch keeps what the
                    // fields already hold.
                    string cValue = ToSelectedRowsMessage(cSelectedUuid);
                    if (cValue != lastSubmitSelectMultiInfo)
                    {
                        lastSubmitSelectMultiInfo = cValue;

                        // 批量编辑
                        cKeywordMultiChangedInfoCollection = new MKeyword();
                        SetControlMulti();
                    }
                    // A batch shows no error list, and clearing cKeywordSelectSingleInfo switches
                    // every handler to the _MULTI column names.
                    ToSetErrorSource(null);

                    cKeywordSelectSingleInfo = null;
                    hasEverSelected = true;
                }
                else if (cSelectedUuid.Count == 1)
                {
                    /////2.2 获取单个的关键词数据内容
                    EnableControl(true);
                    ////3、根据关键词主键和关键词UUID信息，获取数据库关键词数据表的一个关键词信息
                    MKeyword cKSwitchDataItem = BKeyword.GetByIndex(aKey, cSelectedUuid[0]);

                    // The row is read by key and its single UUID. ToCompareKeyword receives the
                    // previously cached row so that only fields differing between the two rows are
                    // rewritten, and the new row becomes the cache only afterwards.
                    if (null != cKSwitchDataItem)
                    {
                        //4、判断数据
                        #region 如果获取到一个关键词对象类，显示在界面属性上
                        ToSetErrorSource(cKSwitchDataItem);

                        ToCompareKeyword(cKeywordSelectSingleInfo, cKSwitchDataItem);

                        cKeywordSelectSingleInfo = cKSwitchDataItem;
                        #endregion
                    }

                    // Leaving batch mode forgets the batch signature, so selecting the same batch
                    // later resets its fields again.
                    lastSubmitSelectMultiInfo = "";
                    cKeywordMultiChangedInfoCollection = null;
                    hasEverSelected = true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 数据选中行消息
        /// </summary>
        /// <param name="aSelectedUuid">表集合</param>
        /// <returns>数据选中行消息</returns>
        string ToSelectedRowsMessage(List<long> aSelectedUuid)
        {
            // The signature is the count, a separator, then up to three UUIDs: the first two for
            // two rows, or first, middle (index Count/2) and last for more. For [4, 9, 12, 20, 31]
            // the middle index is 2 and the result is "5：4,12,31". Selections with the same count
            // and the same three UUIDs give equal signatures even if other rows differ.
            string rvValue = "";
            try
            {
                int cCount = aSelectedUuid.Count;
                switch (cCount)
                {
                    case 1:
                        rvValue = cCount + "：" + aSelectedUuid[0].ToString();
                        break;
                    case 2:
                        rvValue = cCount + "：" + aSelectedUuid[0].ToString() + "," + aSelectedUuid[1].ToString();
                        break;
                    default:
                        // An empty list fails on the first index; the exception is logged and an
                        // empty string returned, though the only caller passes more than one UUID.
                        int cHalf = cCount / 2;
                        rvValue = cCount + "：" + aSelectedUuid[0].ToString() + "," + aSelectedUuid[cHalf].ToString() + "," + aSelectedUuid[cCount - 1].ToString();
                        break;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return rvValue;
        }
        #endregion 方法

        /// <summary>
        /// 关键词是否可以编辑
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // All five conditions must hold: handlers were wired, a load has finished for the
                // current key, a non-empty selection was read, and a key is set. ToClear nulls the
                // key and empties the selection, so afterwards every edit handler does nothing
                // until the next ToLoadData completes.
                if (hasEverSelected
                    && isInit
                    && null != cSelectedUuid
                    && cSelectedUuid.Count > 0 
                    && null != cTaskKeyIndex)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }



        /// <summary>
        /// 清除界面关键词信息
        /// </summary>
        public void ToClear()
        {
            // Selection state is reset before the controls; because the key is already null when
            // ClearControlData runs its resets, EditCheck stops the check-box and combo handlers
            // those resets raise from sending edits.
            cTaskKeyIndex = null;
            if (null != cSelectedUuid)
                cSelectedUuid.Clear();

            cKeywordSelectSingleInfo = null;
            lastSubmitSelectMultiInfo = "";

            cKeywordMultiChangedInfoCollection = null;

            ToSetErrorSource(null);
            ClearControlData();
        }

        /// <summary>
        /// 启用关键词编辑框
        /// </summary>
        /// <param name="value">启用</param>
        public void EnableControl(bool value)
        {
            try
            {
                // Setting IsEnabled on the whole KeywordEdit control also disables all of its
                // children, so a cleared panel cannot be edited.
                Editor.Domain.Common.InvokeHelper.Invoke(mKeywordEditItem, () =>
                {
                    mKeywordEditItem.IsEnabled = value;
                },
                DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 比较两个关键词界面框
        /// </summary>
        /// <param name="aSource">资源关键词对象数据</param>
        /// <param name="aTarget">目标关键词对象数据</param>
        void ToCompareKeyword(MKeyword aSource,MKeyword aTarget)
        {
            // For one product setting the panel contents are never filled from a row.
            if (WorkEnvironment.Product == QHLaunchProduct.QHVideo)
                return;

            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.mKeywordEditItem, () =>
                {
                    // Placeholder texts that SetControlMulti may have set are removed, since a
                    // single row has real values.
                    mKeywordEditItem.TextBox_Word.DefaultText = "";
                    mKeywordEditItem.TextBox_VisitUrl.DefaultText = "";
                    mKeywordEditItem.TextBox_Price.DefaultText = "";
                    mKeywordEditItem.TextBox_MobileVisitUrl.DefaultText = "";
                    
                    // System-tagged rows allow editing the word but not choosing a tab; all other
                    // rows lock the word and allow a tab.
                    if (aTarget.Tag == ETagType.System)
                    {
                        mKeywordEditItem.TextBox_Word.IsReadOnly = false;
                        mKeywordEditItem.ComboBox_Tabs.IsEnabled = false;
                    }
                    else
                    {
                        mKeywordEditItem.TextBox_Word.IsReadOnly = true;
                        mKeywordEditItem.ComboBox_Tabs.IsEnabled = true;
                    }


                    // Each field is rewritten only when aSource is null or its value differs, so
                    // moving between rows that share a value leaves that control untouched.
                    if (null == aSource || aSource.Word != aTarget.Word)
                    {
                        mKeywordEditItem.TextBox_Word.Text = aTarget.Word;                        
                    }
                    if (null == aSource || aSource.VisitUrl != aTarget.VisitUrl)
                    {
                        mKeywordEditItem.TextBox_VisitUrl.Text = aTarget.VisitUrl;
                    }
                    if (null == aSource || aSource.MobileVisitUrl != aTarget.MobileVisitUrl)
                    {
                        mKeywordEditItem.TextBox_MobileVisitUrl.Text = aTarget.MobileVisitUrl;
                    }
                    if (null == aSource || aSource.Price != aTarget.Price)
                    {
                        // Price 0 is shown as the group price plan: the box is checked and the
                        // price box locked with the KeywordPriceCourse text. Other prices are
                        // shown with two decimals, so 5.5 appears as "5.50". Changing IsChecked
                        // here raises the Checked or Unchecked handler, which still goes through
                        // EditCheck.
                        if (0 == aTarget.Price)
                        {
                            mKeywordEditItem.TextBox_Price.IsEnabled = false;
                            mKeywordEditItem.CheckBox_IsGroupPrice.IsChecked = true;
                            mKeywordEditItem.TextBox_Price.Text = Editor.Domain.Tool.GlobalIconData.KeywordPriceCourse;
                        }
                        else
                        {
                            mKeywordEditItem.TextBox_Price.IsEnabled = true;
                            mKeywordEditItem.CheckBox_IsGroupPrice.IsChecked = false;
                            mKeywordEditItem.TextBox_Price.Text = aTarget.Price.ToString("0.00");
                        }
                    }
                    // The three price labels are always rewritten, whatever aSource holds; a price
                    // of 0 shows fixed placeholder text instead of a number.
                    if (0 == aTarget.PCLowestPrice)
                    {
                        mKeywordEditItem.Label_PCLowestPrice.Content = "≥ 4";
                    }
                    else
                    {
                        mKeywordEditItem.Label_PCLowestPrice.Content = aTarget.PCLowestPrice.ToString("0.00");
                    }
                    if (0 == aTarget.PCLeftPrice)
                    {
                        mKeywordEditItem.Label_PCLeftPrice.Content = "≥ 10";
                    }
                    else
                    {
                        mKeywordEditItem.Label_PCLeftPrice.Content = aTarget.PCLeftPrice.ToString("0.00");
                    }
                    if (0 == aTarget.PCLeftThreePrice)
                    {
                        mKeywordEditItem.Label_PCLeftThreePrice.Content = "≥ 16";
                    }
                    else
                    {
                        mKeywordEditItem.Label_PCLeftThreePrice.Content = aTarget.PCLeftThreePrice.ToString("0.00");
                    }
                    
                    // Combo items are matched by comparing the item's Value and the row's enum as
                    // integers; if no item matches, the previous selection stays.
                    if (null == aSource || aSource.MatchType != aTarget.MatchType)
                    {
                        foreach (CommonControlItem item in mKeywordEditItem.ComboBox_MatchType.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.MatchType)
                            {
                                mKeywordEditItem.ComboBox_MatchType.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    if (null == aSource || aSource.Pause != aTarget.Pause)
                    {
                        foreach (CommonControlItem item in mKeywordEditItem.ComboBox_Pause.ItemsSource)
                        {
                            if ((int)item.Value == (int)aTarget.Pause)
                            {
                                mKeywordEditItem.ComboBox_Pause.SelectedItem = item;
                                break;
                            }
                        }
                    }
                    
                    // Status labels show the text GetAttachBinderData returns for the row's status
                    // value.
                    if (null == aSource || aSource.OnlineStatus != aTarget.OnlineStatus)
                    {
                        mKeywordEditItem.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();
                    }
                    if (null == aSource || aSource.MobileOnlineStatus != aTarget.MobileOnlineStatus)
                    {
                        mKeywordEditItem.Label_MobileStatus.Content = aTarget.MobileOnlineStatus.GetAttachBinderData();
                    }
                    if (null == aSource || aSource.Tab != aTarget.Tab)
                    {
                        // Tab 0 clears the tab selection; otherwise the item whose UUID matches is
                        // selected, and no match leaves the previous selection.
                        if (0 == aTarget.Tab)
                        {
                            mKeywordEditItem.ComboBox_Tabs.SelectedItem = null;
                        }
                        else
                        {
                            foreach (MTabs item in mKeywordEditItem.ComboBox_Tabs.ItemsSource)
                            {
                                if ((int)item.UUID == (int)aTarget.Tab)
                                {
                                    mKeywordEditItem.ComboBox_Tabs.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                    }
                },
                 DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置出错数据集合
        /// </summary>
        /// <param name="aKeyword">关键词数据内容对象</param>
        void ToSetErrorSource(MKeyword aKeyword)
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.mKeywordEditItem, () =>
                {
                    // A null row, used for batches and clears, shows an empty error list rather
                    // than leaving the previous row's errors visible.
                    if (null == aKeyword)
                    {
                        mKeywordEditItem.Record_Error.ErrorSource = new List<string>();
                        return;
                    }

                    List<string> errors = new List<string>();

                    // Messages are collected in a fixed order: conflict status, repeat status,
                    // then each code from LocalStatus; a status of 0 adds nothing.
                    if (aKeyword.ConflictsStatus != 0) errors.Add(ErrorManager.GetValidationResult(aKeyword.ConflictsStatus).Message);

                    if (aKeyword.RepeatStatus != 0) errors.Add(ErrorManager.GetValidationResult(aKeyword.RepeatStatus).Message);

                    // LocalStatus holds JSON for a list of LocalStatusModel; a null or empty
                    // result adds no messages.
                    List<Editor.Domain.Common.LocalStatusModel> status = MyJson.Deserialize<List<Editor.Domain.Common.LocalStatusModel>>(aKeyword.LocalStatus);
                    if (status != null && status.Count > 0)
                    {
                        foreach (var item in status)
                        {
                            errors.Add(Editor.Domain.Error.ErrorManager.GetValidationResult(item.ErrorCode).Message);
                        }
                    }

                    mKeywordEditItem.Record_Error.ErrorSource = errors;

                },
                DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除界面关键词状态
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.mKeywordEditItem, () =>
                {
                    // For the same product setting that ToCompareKeyword skips, the controls are
                    // left as they are.
                    if (WorkEnvironment.Product != QHLaunchProduct.QHVideo)
                    {
                        mKeywordEditItem.TextBox_Word.Text = "";
                        mKeywordEditItem.TextBox_VisitUrl.Text = "";
                        mKeywordEditItem.TextBox_MobileVisitUrl.Text = "";
                        mKeywordEditItem.TextBox_Price.Text = "";

                        mKeywordEditItem.TextBox_Word.DefaultText = "";
                        mKeywordEditItem.TextBox_VisitUrl.DefaultText = "";
                        mKeywordEditItem.TextBox_MobileVisitUrl.DefaultText = "";
                        mKeywordEditItem.TextBox_Price.DefaultText = "";

                        mKeywordEditItem.TextBox_Price.Text = "";
                        // Unchecking the group-price box and re-enabling the price box restores
                        // the state shown for a row with a non-zero price.
                        mKeywordEditItem.TextBox_Price.IsEnabled = true;
                        mKeywordEditItem.CheckBox_IsGroupPrice.IsChecked = false;

                        mKeywordEditItem.Label_PCLowestPrice.Content = "";


                        // Null selections are ignored by the SelectionChanged handlers, so these
                        // resets send no edits.
                        mKeywordEditItem.ComboBox_MatchType.SelectedItem = null;
                        mKeywordEditItem.ComboBox_Pause.SelectedItem = null;
                        mKeywordEditItem.ComboBox_Tabs.SelectedItem = null;
                        mKeywordEditItem.Label_Status.Content = "";
                        mKeywordEditItem.Label_MobileStatus.Content = "";
                    }
                },
                DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 界面显示多个关键词的信息
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.mKeywordEditItem, () =>
                {
                    // Skipped for the same product setting as ClearControlData and
                    // ToCompareKeyword.
                    if (WorkEnvironment.Product == QHLaunchProduct.QHVideo)
                        return;

                    // The word box is made writable for every batch, unlike the single-row view,
                    // which decides by the row's Tag.
                    mKeywordEditItem.TextBox_Word.IsReadOnly = false;

                    // Fields are emptied and given notSet as their DefaultText; the group-price
                    // box is unchecked and the combos cleared, so no batch value appears chosen
                    // until the user picks one.
                    mKeywordEditItem.TextBox_Word.Text = "";
                    mKeywordEditItem.TextBox_VisitUrl.Text = "";
                    mKeywordEditItem.TextBox_MobileVisitUrl.Text = "";
                    mKeywordEditItem.TextBox_Price.Text = "";

                    mKeywordEditItem.TextBox_Price.IsEnabled = true;

                    mKeywordEditItem.TextBox_Word.DefaultText = notSet;
                    mKeywordEditItem.TextBox_VisitUrl.DefaultText = notSet;
                    mKeywordEditItem.TextBox_MobileVisitUrl.DefaultText = notSet;
                    mKeywordEditItem.TextBox_Price.DefaultText = notSet;

                    mKeywordEditItem.CheckBox_IsGroupPrice.IsChecked = false;
                    mKeywordEditItem.Label_PCLowestPrice.Content = notSet;
                    mKeywordEditItem.Label_PCLeftPrice.Content = notSet;
                    mKeywordEditItem.Label_PCLeftThreePrice.Content = notSet;

                    mKeywordEditItem.ComboBox_MatchType.SelectedItem = null;
                    mKeywordEditItem.ComboBox_Pause.SelectedItem = null;
                    mKeywordEditItem.ComboBox_Tabs.SelectedItem = null;
                    mKeywordEditItem.Label_Status.Content = notSet;
                    mKeywordEditItem.Label_MobileStatus.Content = notSet;
                },
                 DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 增加关键词编辑框 鼠标左键按下事件
        /// </summary>
        /// <param name="aFrameWorkElement">关键词编辑框</param>
        void AddKeywordMouseLeftButtonDown(FrameworkElement aFrameWorkElement)
        {
            // The walk starts at the element's logical Parent, so the element itself is never
            // chosen, and climbs until a Focusable FrameworkElement is found. It ends with null
            // when a parent is missing or not a FrameworkElement.
            if (null != this.mKeywordEditItem)
            {
                Editor.Domain.Common.InvokeHelper.Invoke(this.mKeywordEditItem, () =>
                {
                    //向上查找第一个可获得焦点的父元素
                    FrameworkElement cControl = aFrameWorkElement.Parent as FrameworkElement;
                    while (null != cControl && !cControl.Focusable)
                    {
                        cControl = cControl.Parent as FrameworkElement;
                    }
                    // Sets the found ancestor, or null when none was found, as the focused element
                    // of the clicked element's focus scope.
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(aFrameWorkElement), cControl);
                },
                 DispatcherPriority.Normal);
            }
        }
    }
}
