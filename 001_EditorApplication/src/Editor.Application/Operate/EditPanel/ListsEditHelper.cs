using Editor.Application.Command;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.CommEnum;
using Editor.Domain.Controls;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 洗单 - 编辑Helper
    /// </summary>
    public class ListsEditHelper
    {
        private ListsEdit uiControl;

        public Func<List<long>> GetSelectedUuid;

        /// <summary>
        /// 注意：此处特指控件的默认值而非标准概念上的默认值。
        /// 标准的默认值为NULL。
        /// </summary>
        private readonly string DefaultValue;
        /// <summary>
        /// 记录最近一次单选条件下的记录浅表副本
        /// </summary>
        private MLists _Lists_RecentSingle { get; set; }
        /// <summary>
        /// 记录最近一次多选条件下的记录浅表副本
        /// </summary>
        private string _Lists_RecentMultiHashCode { get; set; }
        /// <summary>
        /// 记录最近一次多选条件下的记录浅表副本
        /// </summary>
        private MLists _Lists_RecentMulty { get; set; }

        /// <summary>
        /// 编辑模式标识。
        /// 当且仅当选择的记录发生变化时为True。
        /// </summary>
        private bool _EditContext = false;
        /// <summary>
        /// 控件状态标识。
        /// 当且仅当DB存在数据（且关闭编辑禁用时）才启用编辑。
        /// DB存在数据指单独挂载后刷新的数据。
        /// </summary>
        private bool _IsActive = false;

        /// <summary>
        /// 初始化编辑DB
        /// </summary>
        private DBKey _DbKey { get; set; }

        #region 业务数据

        /// <summary>
        /// 当前选中的记录
        /// </summary>
        private List<long> _UuidList { get; set; }

        #endregion

        private LIFOTaskTimer LIFOLoadData = null;
        private object objLoadData = Pro.Common.MyTools.NewGuid();

        public ListsEditHelper(ListsEdit aControl)
        {
            DefaultValue = ResourceHelper.FindStringResource(ResourceDic.DefaultText);

            _Lists_RecentMultiHashCode = "";
            _UuidList = new List<long>();
            objLoadData = Pro.Common.MyTools.NewGuid();
            uiControl = aControl;
            InitializeUiView();
        }

        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitializeUiView()
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                LIFOLoadData = new LIFOTaskTimer(LIFOLoadDataProcess);
                uiControl.TextBox_Title1.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title2.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title3.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title4.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title5.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title6.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Title1.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Title2.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Title3.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Title4.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Title5.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Title6.ValueChanged = TextEdit_ValueChanged;

                uiControl.TextBox_Description1.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description2.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description3.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description4.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description5.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description6.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Description1.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Description2.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Description3.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Description4.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Description5.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Description6.ValueChanged = TextEdit_ValueChanged;

                uiControl.TextBox_Text1.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text2.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text3.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text4.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text5.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text6.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Text1.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Text2.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Text3.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Text4.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Text5.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Text6.ValueChanged = TextEdit_ValueChanged;

                uiControl.TextBox_Url1.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url2.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url3.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url4.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url5.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url6.GetDBKey = MyGetDBKey;
                uiControl.TextBox_Url1.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Url2.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Url3.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Url4.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Url5.ValueChanged = TextEdit_ValueChanged;
                uiControl.TextBox_Url6.ValueChanged = TextEdit_ValueChanged;

                uiControl.ComboBox_ClickTitle1.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle1.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle1.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle1.SelectedItem = null;
                uiControl.ComboBox_ClickTitle1.SelectionChanged += ComboBox1_ValueChanged;

                uiControl.ComboBox_ClickTitle2.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle2.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle2.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle2.SelectedItem = null;
                uiControl.ComboBox_ClickTitle2.SelectionChanged += ComboBox2_ValueChanged;

                uiControl.ComboBox_ClickTitle3.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle3.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle3.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle3.SelectedItem = null;
                uiControl.ComboBox_ClickTitle3.SelectionChanged += ComboBox3_ValueChanged;

                uiControl.ComboBox_ClickTitle4.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle4.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle4.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle4.SelectedItem = null;
                uiControl.ComboBox_ClickTitle4.SelectionChanged += ComboBox4_ValueChanged;

                uiControl.ComboBox_ClickTitle5.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle5.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle5.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle5.SelectedItem = null;
                uiControl.ComboBox_ClickTitle5.SelectionChanged += ComboBox5_ValueChanged;

                uiControl.ComboBox_ClickTitle6.SelectedValuePath = "Value";
                uiControl.ComboBox_ClickTitle6.DisplayMemberPath = "Text";
                uiControl.ComboBox_ClickTitle6.ItemsSource = CommonDataSource.ClickTitleSource;
                uiControl.ComboBox_ClickTitle6.SelectedItem = null;
                uiControl.ComboBox_ClickTitle6.SelectionChanged += ComboBox6_ValueChanged;

                uiControl.MouseLeftButtonDown += MouseLeftButtonDown;
                uiControl.Button_Delete5.Click += Click_Delete5;
                uiControl.Button_Delete6.Click += Click_Delete6;
                uiControl.ComboBox_Pause.SelectedValuePath = "Value";
                uiControl.ComboBox_Pause.DisplayMemberPath = "Text";
                uiControl.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                uiControl.ComboBox_Pause.SelectedItem = null;
                uiControl.ComboBox_Pause.SelectionChanged += ComboBox_Pause_ValueChanged;
                uiControl.Label_Status.Content = "";
                _IsActive = true;
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void Click_Delete6(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                EditCommand.Lists_Delete6(_DbKey, _UuidList);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error($"券类型E Delete6 Button Click error", ee);
            }
        }

        private void Click_Delete5(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                EditCommand.Lists_Delete5(_DbKey, _UuidList);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error($"券类型E Delete5 Button Click error", ee);
            }
        }

        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                RecoveryFocus(uiControl);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox_Pause_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_Pause.SelectedItem != null)
                {
                    EPause item = (EPause)(uiControl.ComboBox_Pause.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.Pause != item)
                        {
                            _Lists_RecentSingle.Pause = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.Pause), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.Pause), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox1_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle1.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle1.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle1 != item)
                        {
                            _Lists_RecentSingle.ClickTitle1 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle1), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle1), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox2_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle2.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle2.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle2 != item)
                        {
                            _Lists_RecentSingle.ClickTitle2 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle2), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle2), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox3_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle3.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle3.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle3 != item)
                        {
                            _Lists_RecentSingle.ClickTitle3 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle3), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle3), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox4_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle4.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle4.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle4 != item)
                        {
                            _Lists_RecentSingle.ClickTitle4 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle4), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle4), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox5_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle5.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle5.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle5 != item)
                        {
                            _Lists_RecentSingle.ClickTitle5 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle5), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle5), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ComboBox6_ValueChanged(object sender, SelectionChangedEventArgs e)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                if (uiControl.ComboBox_ClickTitle6.SelectedItem != null)
                {
                    string item = (string)(uiControl.ComboBox_ClickTitle6.SelectedItem as CommonControlItem).Value;

                    if (_Lists_RecentSingle != null)
                    {
                        if (_Lists_RecentSingle.ClickTitle6 != item)
                        {
                            _Lists_RecentSingle.ClickTitle6 = item;
                            EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentSingle.ClickTitle6), item);
                        }
                    }
                    else
                    {
                        EditCommand.Lists_Edit(_DbKey, _UuidList, nameof(_Lists_RecentMulty.ClickTitle6), item);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                _EditContext = false;
                _DbKey = aKey;
                if (aKey == null)
                {
                    LIFOTaskState lts = new LIFOTaskState(null);
                    LIFOLoadData.AddTask(lts);
                }
                else
                {
                    LIFOTaskState lts = new LIFOTaskState(new object[] { _DbKey });
                    LIFOLoadData.AddTask(lts);
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void LIFOLoadDataProcess(LIFOTaskState a)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (a != null && a.TaskParam != null)
                {
                    if (a.TaskCancel)
                    {
                        return;
                    }

                    DBKey aKey = (a.TaskParam as object[])[0] as DBKey;

                    if (a.TaskCancel)
                    {
                        return;
                    }
                    lock (objLoadData)
                    {
                        ToLoadDataCore(aKey);
                    }
                }
                else
                {
                    if (a != null && a.TaskCancel)
                    {
                        return;
                    }
                    lock (objLoadData)
                    {
                        ToClear();
                        EnableControl(false);
                    }
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private void ToLoadDataCore(DBKey a)
        {
            try
            {
                //XSingle -- 当挂载的数据变化时刷新
                _UuidList = new List<long>();
                if (GetSelectedUuid != null)
                {
                    _UuidList = GetSelectedUuid();
                }
                if (_UuidList == null || _UuidList.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }
                if (_UuidList.Count > 1)
                {
                    //多选时一律启用控件
                    EnableControl(true);
                    //清除异常提示
                    ResetUIData(null);

                    string tempMultiHashCode = GetMultiHashCode(_UuidList);
                    if (tempMultiHashCode != _Lists_RecentMultiHashCode)
                    {
                        _Lists_RecentMultiHashCode = tempMultiHashCode;
                        _Lists_RecentMulty = new MLists();
                        SetControlMulti();
                    }
                    _Lists_RecentSingle = null;
                    _EditContext = true;
                }
                else if (_UuidList.Count == 1)
                {
                    EnableControl(true);
                    //比较新旧记录差异部分
                    MLists aTarget = BLists.GetByIndex(a, _UuidList[0]);
                    if (aTarget != null)
                    {
                        //展示异常记录
                        ResetUIData(aTarget);
                        SetControl(_Lists_RecentSingle, aTarget);
                        _Lists_RecentSingle = aTarget;
                    }
                    _Lists_RecentMultiHashCode = "";
                    _Lists_RecentMulty = null;
                    _EditContext = true;
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        private string GetMultiHashCode(List<long> aSelectedUuid)
        {
            string ss = "";
            try
            {

                int count = aSelectedUuid.Count;
                switch (count)
                {
                    case 1:
                        ss = count + "-" + aSelectedUuid[0];
                        break;
                    case 2:
                        ss = count + "-" + aSelectedUuid[0] + "-" + aSelectedUuid[1];
                        break;
                    default:
                        int mId = count / 2;
                        ss = count + "-" + aSelectedUuid[0] + "-" + aSelectedUuid[mId] + "-" + aSelectedUuid[count - 1];
                        break;
                }
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
            return ss;
        }

        private void TextEdit_ValueChanged(object sender, string value)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                if (!EditCheck())
                {
                    return;
                }
                string att = value;
                string tag = "";
                if (sender != null)
                {
                    tag = sender.ToString();
                }


                if (_Lists_RecentSingle != null)
                {
                    switch (tag)
                    {
                        case nameof(ListsController.Control_Title1):
                            if (_Lists_RecentSingle.Title1 != att)
                            {
                                _Lists_RecentSingle.Title1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title2):
                            if (_Lists_RecentSingle.Title2 != att)
                            {
                                _Lists_RecentSingle.Title2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title3):
                            if (_Lists_RecentSingle.Title3 != att)
                            {
                                _Lists_RecentSingle.Title3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title4):
                            if (_Lists_RecentSingle.Title4 != att)
                            {
                                _Lists_RecentSingle.Title4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title5):
                            if (_Lists_RecentSingle.Title5 != att)
                            {
                                _Lists_RecentSingle.Title5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title6):
                            if (_Lists_RecentSingle.Title6 != att)
                            {
                                _Lists_RecentSingle.Title6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description1):
                            if (_Lists_RecentSingle.Description1 != att)
                            {
                                _Lists_RecentSingle.Description1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description2):
                            if (_Lists_RecentSingle.Description2 != att)
                            {
                                _Lists_RecentSingle.Description2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description3):
                            if (_Lists_RecentSingle.Description3 != att)
                            {
                                _Lists_RecentSingle.Description3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description4):
                            if (_Lists_RecentSingle.Description4 != att)
                            {
                                _Lists_RecentSingle.Description4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description5):
                            if (_Lists_RecentSingle.Description5 != att)
                            {
                                _Lists_RecentSingle.Description5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description6):
                            if (_Lists_RecentSingle.Description6 != att)
                            {
                                _Lists_RecentSingle.Description6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text1):
                            if (_Lists_RecentSingle.Text1 != att)
                            {
                                _Lists_RecentSingle.Text1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text2):
                            if (_Lists_RecentSingle.Text2 != att)
                            {
                                _Lists_RecentSingle.Text2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text3):
                            if (_Lists_RecentSingle.Text3 != att)
                            {
                                _Lists_RecentSingle.Text3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text4):
                            if (_Lists_RecentSingle.Text4 != att)
                            {
                                _Lists_RecentSingle.Text4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text5):
                            if (_Lists_RecentSingle.Text5 != att)
                            {
                                _Lists_RecentSingle.Text5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text6):
                            if (_Lists_RecentSingle.Text6 != att)
                            {
                                _Lists_RecentSingle.Text6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url1):
                            if (_Lists_RecentSingle.Url1 != att)
                            {
                                _Lists_RecentSingle.Url1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url2):
                            if (_Lists_RecentSingle.Url2 != att)
                            {
                                _Lists_RecentSingle.Url2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url3):
                            if (_Lists_RecentSingle.Url3 != att)
                            {
                                _Lists_RecentSingle.Url3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url4):
                            if (_Lists_RecentSingle.Url4 != att)
                            {
                                _Lists_RecentSingle.Url4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url5):
                            if (_Lists_RecentSingle.Url5 != att)
                            {
                                _Lists_RecentSingle.Url5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url6):
                            if (_Lists_RecentSingle.Url6 != att)
                            {
                                _Lists_RecentSingle.Url6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    switch (tag)
                    {
                        case nameof(ListsController.Control_Title1):
                            if (_Lists_RecentMulty.Title1 != att)
                            {
                                _Lists_RecentMulty.Title1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title2):
                            if (_Lists_RecentMulty.Title2 != att)
                            {
                                _Lists_RecentMulty.Title2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title3):
                            if (_Lists_RecentMulty.Title3 != att)
                            {
                                _Lists_RecentMulty.Title3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title4):
                            if (_Lists_RecentMulty.Title4 != att)
                            {
                                _Lists_RecentMulty.Title4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title5):
                            if (_Lists_RecentMulty.Title5 != att)
                            {
                                _Lists_RecentMulty.Title5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Title6):
                            if (_Lists_RecentMulty.Title6 != att)
                            {
                                _Lists_RecentMulty.Title6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;


                        case nameof(ListsController.Control_Description1):
                            if (_Lists_RecentMulty.Description1 != att)
                            {
                                _Lists_RecentMulty.Description1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description2):
                            if (_Lists_RecentMulty.Description2 != att)
                            {
                                _Lists_RecentMulty.Description2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description3):
                            if (_Lists_RecentMulty.Description3 != att)
                            {
                                _Lists_RecentMulty.Description3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description4):
                            if (_Lists_RecentMulty.Description4 != att)
                            {
                                _Lists_RecentMulty.Description4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description5):
                            if (_Lists_RecentMulty.Description5 != att)
                            {
                                _Lists_RecentMulty.Description5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Description6):
                            if (_Lists_RecentMulty.Description6 != att)
                            {
                                _Lists_RecentMulty.Description6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;

                        case nameof(ListsController.Control_Text1):
                            if (_Lists_RecentMulty.Text1 != att)
                            {
                                _Lists_RecentMulty.Text1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text2):
                            if (_Lists_RecentMulty.Text2 != att)
                            {
                                _Lists_RecentMulty.Text2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text3):
                            if (_Lists_RecentMulty.Text3 != att)
                            {
                                _Lists_RecentMulty.Text3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text4):
                            if (_Lists_RecentMulty.Text4 != att)
                            {
                                _Lists_RecentMulty.Text4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text5):
                            if (_Lists_RecentMulty.Text5 != att)
                            {
                                _Lists_RecentMulty.Text5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Text6):
                            if (_Lists_RecentMulty.Text6 != att)
                            {
                                _Lists_RecentMulty.Text6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;

                        case nameof(ListsController.Control_Url1):
                            if (_Lists_RecentMulty.Url1 != att)
                            {
                                _Lists_RecentMulty.Url1 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url2):
                            if (_Lists_RecentMulty.Url2 != att)
                            {
                                _Lists_RecentMulty.Url2 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url3):
                            if (_Lists_RecentMulty.Url3 != att)
                            {
                                _Lists_RecentMulty.Url3 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url4):
                            if (_Lists_RecentMulty.Url4 != att)
                            {
                                _Lists_RecentMulty.Url4 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url5):
                            if (_Lists_RecentMulty.Url5 != att)
                            {
                                _Lists_RecentMulty.Url5 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        case nameof(ListsController.Control_Url6):
                            if (_Lists_RecentMulty.Url6 != att)
                            {
                                _Lists_RecentMulty.Url6 = att;
                                EditCommand.Lists_Edit(_DbKey, _UuidList, tag, att);
                            }
                            break;
                        default:
                            break;
                    }
                }


            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error($"券类型E -\r\n", ee);
            }
        }

        /// <summary>
        /// 便利方法
        /// </summary>
        private DBKey MyGetDBKey()
        {
            return this._DbKey;
        }

        public bool EditCheck()
        {
            try
            {
                if (_EditContext &&
                    _IsActive && _UuidList != null && _UuidList.Count > 0 && _DbKey != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
                return false;
            }
        }
        /// <summary>
        /// 清除编辑框的数据(可能来自多选)
        /// </summary>
        public void ToClear()
        {
            _DbKey = null;
            _UuidList?.Clear();
            _Lists_RecentSingle = null;
            _Lists_RecentMultiHashCode = "";
            _Lists_RecentMulty = null;
            ResetUIData(null);
            ClearControlData();
        }

        public void EnableControl(bool value)
        {
            try
            {
                InvokeHelper.Invoke(uiControl,
                  new Action(
                      delegate { uiControl.IsEnabled = value; }
                  ), DispatcherPriority.Normal);

            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        /// <summary>
        /// 异常展示用的辅助方法
        /// </summary>
        private void ResetUIData(MLists aLists)
        {
#if PRIVATE_LEVEL3
            return;
#endif
            try
            {
                InvokeHelper.Invoke(uiControl,
                () =>
                {
                    List<string> errors = new List<string>();
                    if (aLists != null)
                    {
                        if (aLists.ConflictsStatus != EConflictsStatus.NoConflict)
                        {
                            errors.Add(
                               ErrorManager.GetValidationResult((long)aLists.ConflictsStatus).Message);
                        }
                        if (aLists.RepeatStatus != ERepeatStatus.NoRepeat)
                        {
                            errors.Add(
                               ErrorManager.GetValidationResult((long)aLists.RepeatStatus).Message);
                        }
                        List<LocalStatusModel> model = Pro.Common.MyJson.Deserialize<List<LocalStatusModel>>(aLists.LocalStatus);
                        if (model != null && model.Count > 0)
                        {
                            foreach (var item in model)
                            {
                                errors.Add(
                                ErrorManager.GetValidationResult(item.ErrorCode).Message);
                            }
                        }
                    }
                    uiControl.Record_Error.ErrorSource = errors;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        public void ClearControlData()
        {
            try
            {
                InvokeHelper.Invoke(uiControl,
                    new Action(
                        delegate
                        {
                            uiControl.TextBox_Title1.Text = "";
                            uiControl.TextBox_Title2.Text = "";
                            uiControl.TextBox_Title3.Text = "";
                            uiControl.TextBox_Title4.Text = "";
                            uiControl.TextBox_Title5.Text = "";
                            uiControl.TextBox_Title6.Text = "";
                            uiControl.TextBox_Title1.DefaultText = "";
                            uiControl.TextBox_Title2.DefaultText = "";
                            uiControl.TextBox_Title3.DefaultText = "";
                            uiControl.TextBox_Title4.DefaultText = "";
                            uiControl.TextBox_Title5.DefaultText = "";
                            uiControl.TextBox_Title6.DefaultText = "";

                            uiControl.TextBox_Description1.Text = "";
                            uiControl.TextBox_Description2.Text = "";
                            uiControl.TextBox_Description3.Text = "";
                            uiControl.TextBox_Description4.Text = "";
                            uiControl.TextBox_Description5.Text = "";
                            uiControl.TextBox_Description6.Text = "";
                            uiControl.TextBox_Description1.DefaultText = "";
                            uiControl.TextBox_Description2.DefaultText = "";
                            uiControl.TextBox_Description3.DefaultText = "";
                            uiControl.TextBox_Description4.DefaultText = "";
                            uiControl.TextBox_Description5.DefaultText = "";
                            uiControl.TextBox_Description6.DefaultText = "";

                            uiControl.TextBox_Text1.Text = "";
                            uiControl.TextBox_Text2.Text = "";
                            uiControl.TextBox_Text3.Text = "";
                            uiControl.TextBox_Text4.Text = "";
                            uiControl.TextBox_Text5.Text = "";
                            uiControl.TextBox_Text6.Text = "";
                            uiControl.TextBox_Text1.DefaultText = "";
                            uiControl.TextBox_Text2.DefaultText = "";
                            uiControl.TextBox_Text3.DefaultText = "";
                            uiControl.TextBox_Text4.DefaultText = "";
                            uiControl.TextBox_Text5.DefaultText = "";
                            uiControl.TextBox_Text6.DefaultText = "";

                            uiControl.TextBox_Url1.Text = "";
                            uiControl.TextBox_Url2.Text = "";
                            uiControl.TextBox_Url3.Text = "";
                            uiControl.TextBox_Url4.Text = "";
                            uiControl.TextBox_Url5.Text = "";
                            uiControl.TextBox_Url6.Text = "";
                            uiControl.TextBox_Url1.DefaultText = "";
                            uiControl.TextBox_Url2.DefaultText = "";
                            uiControl.TextBox_Url3.DefaultText = "";
                            uiControl.TextBox_Url4.DefaultText = "";
                            uiControl.TextBox_Url5.DefaultText = "";
                            uiControl.TextBox_Url6.DefaultText = "";

                            uiControl.Label_Status.Content = "";

                            uiControl.ComboBox_Pause.SelectedItem = null;

                            uiControl.ComboBox_ClickTitle1.SelectedItem = null;
                            uiControl.ComboBox_ClickTitle2.SelectedItem = null;
                            uiControl.ComboBox_ClickTitle3.SelectedItem = null;
                            uiControl.ComboBox_ClickTitle4.SelectedItem = null;
                            uiControl.ComboBox_ClickTitle5.SelectedItem = null;
                            uiControl.ComboBox_ClickTitle6.SelectedItem = null;
                        }
                    ), DispatcherPriority.Normal);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }


        /// <summary>
        /// 多选
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                InvokeHelper.Invoke(uiControl,
                  new Action(
                      delegate
                      {
                          uiControl.TextBox_Title1.Text = "";
                          uiControl.TextBox_Title2.Text = "";
                          uiControl.TextBox_Title3.Text = "";
                          uiControl.TextBox_Title4.Text = "";
                          uiControl.TextBox_Title5.Text = "";
                          uiControl.TextBox_Title6.Text = "";
                          uiControl.TextBox_Title1.DefaultText = DefaultValue;
                          uiControl.TextBox_Title2.DefaultText = DefaultValue;
                          uiControl.TextBox_Title3.DefaultText = DefaultValue;
                          uiControl.TextBox_Title4.DefaultText = DefaultValue;
                          uiControl.TextBox_Title5.DefaultText = DefaultValue;
                          uiControl.TextBox_Title6.DefaultText = DefaultValue;



                          uiControl.TextBox_Description1.Text = "";
                          uiControl.TextBox_Description2.Text = "";
                          uiControl.TextBox_Description3.Text = "";
                          uiControl.TextBox_Description4.Text = "";
                          uiControl.TextBox_Description5.Text = "";
                          uiControl.TextBox_Description6.Text = "";
                          uiControl.TextBox_Description1.DefaultText = DefaultValue;
                          uiControl.TextBox_Description2.DefaultText = DefaultValue;
                          uiControl.TextBox_Description3.DefaultText = DefaultValue;
                          uiControl.TextBox_Description4.DefaultText = DefaultValue;
                          uiControl.TextBox_Description5.DefaultText = DefaultValue;
                          uiControl.TextBox_Description6.DefaultText = DefaultValue;



                          uiControl.TextBox_Text1.Text = "";
                          uiControl.TextBox_Text2.Text = "";
                          uiControl.TextBox_Text3.Text = "";
                          uiControl.TextBox_Text4.Text = "";
                          uiControl.TextBox_Text5.Text = "";
                          uiControl.TextBox_Text6.Text = "";
                          uiControl.TextBox_Text1.DefaultText = DefaultValue;
                          uiControl.TextBox_Text2.DefaultText = DefaultValue;
                          uiControl.TextBox_Text3.DefaultText = DefaultValue;
                          uiControl.TextBox_Text4.DefaultText = DefaultValue;
                          uiControl.TextBox_Text5.DefaultText = DefaultValue;
                          uiControl.TextBox_Text6.DefaultText = DefaultValue;



                          uiControl.TextBox_Url1.Text = "";
                          uiControl.TextBox_Url2.Text = "";
                          uiControl.TextBox_Url3.Text = "";
                          uiControl.TextBox_Url4.Text = "";
                          uiControl.TextBox_Url5.Text = "";
                          uiControl.TextBox_Url6.Text = "";
                          uiControl.TextBox_Url1.DefaultText = DefaultValue;
                          uiControl.TextBox_Url2.DefaultText = DefaultValue;
                          uiControl.TextBox_Url3.DefaultText = DefaultValue;
                          uiControl.TextBox_Url4.DefaultText = DefaultValue;
                          uiControl.TextBox_Url5.DefaultText = DefaultValue;
                          uiControl.TextBox_Url6.DefaultText = DefaultValue;



                          uiControl.Label_Status.Content = DefaultValue;
                          uiControl.ComboBox_Pause.SelectedItem = null;

                          uiControl.ComboBox_ClickTitle1.SelectedItem = null;
                          uiControl.ComboBox_ClickTitle2.SelectedItem = null;
                          uiControl.ComboBox_ClickTitle3.SelectedItem = null;
                          uiControl.ComboBox_ClickTitle4.SelectedItem = null;
                          uiControl.ComboBox_ClickTitle5.SelectedItem = null;
                          uiControl.ComboBox_ClickTitle6.SelectedItem = null;

                      }
                  ), DispatcherPriority.Normal);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        /// <summary>
        /// 比较更新窗体展现(batch update条件下必须选择了一个控件)
        /// </summary>
        private void SetControl(MLists aSource, MLists aTarget)
        {
            try
            {
                InvokeHelper.Invoke(uiControl,
                    new Action(
                        delegate
                        {
                            try
                            {
                                uiControl.TextBox_Title1.DefaultText = "";
                                uiControl.TextBox_Title2.DefaultText = "";
                                uiControl.TextBox_Title3.DefaultText = "";
                                uiControl.TextBox_Title4.DefaultText = "";
                                uiControl.TextBox_Title5.DefaultText = "";
                                uiControl.TextBox_Title6.DefaultText = "";

                                uiControl.TextBox_Description1.DefaultText = "";
                                uiControl.TextBox_Description2.DefaultText = "";
                                uiControl.TextBox_Description3.DefaultText = "";
                                uiControl.TextBox_Description4.DefaultText = "";
                                uiControl.TextBox_Description5.DefaultText = "";
                                uiControl.TextBox_Description6.DefaultText = "";

                                uiControl.TextBox_Text1.DefaultText = "";
                                uiControl.TextBox_Text2.DefaultText = "";
                                uiControl.TextBox_Text3.DefaultText = "";
                                uiControl.TextBox_Text4.DefaultText = "";
                                uiControl.TextBox_Text5.DefaultText = "";
                                uiControl.TextBox_Text6.DefaultText = "";

                                uiControl.TextBox_Url1.DefaultText = "";
                                uiControl.TextBox_Url2.DefaultText = "";
                                uiControl.TextBox_Url3.DefaultText = "";
                                uiControl.TextBox_Url4.DefaultText = "";
                                uiControl.TextBox_Url5.DefaultText = "";
                                uiControl.TextBox_Url6.DefaultText = "";


                                if (aSource == null || aSource.Title1 != aTarget.Title1)
                                {
                                    uiControl.TextBox_Title1.Text = aTarget.Title1;
                                }
                                if (aSource == null || aSource.Title2 != aTarget.Title2)
                                {
                                    uiControl.TextBox_Title2.Text = aTarget.Title2;
                                }
                                if (aSource == null || aSource.Title3 != aTarget.Title3)
                                {
                                    uiControl.TextBox_Title3.Text = aTarget.Title3;
                                }
                                if (aSource == null || aSource.Title4 != aTarget.Title4)
                                {
                                    uiControl.TextBox_Title4.Text = aTarget.Title4;
                                }
                                if (aSource == null || aSource.Title5 != aTarget.Title5)
                                {
                                    uiControl.TextBox_Title5.Text = aTarget.Title5;
                                }
                                if (aSource == null || aSource.Title6 != aTarget.Title6)
                                {
                                    uiControl.TextBox_Title6.Text = aTarget.Title6;
                                }

                                if (aSource == null || aSource.Text1 != aTarget.Text1)
                                {
                                    uiControl.TextBox_Text1.Text = aTarget.Text1;
                                }
                                if (aSource == null || aSource.Text2 != aTarget.Text2)
                                {
                                    uiControl.TextBox_Text2.Text = aTarget.Text2;
                                }
                                if (aSource == null || aSource.Text3 != aTarget.Text3)
                                {
                                    uiControl.TextBox_Text3.Text = aTarget.Text3;
                                }
                                if (aSource == null || aSource.Text4 != aTarget.Text4)
                                {
                                    uiControl.TextBox_Text4.Text = aTarget.Text4;
                                }
                                if (aSource == null || aSource.Text5 != aTarget.Text5)
                                {
                                    uiControl.TextBox_Text5.Text = aTarget.Text5;
                                }
                                if (aSource == null || aSource.Text6 != aTarget.Text6)
                                {
                                    uiControl.TextBox_Text6.Text = aTarget.Text6;
                                }

                                if (aSource == null || aSource.Description1 != aTarget.Description1)
                                {
                                    uiControl.TextBox_Description1.Text = aTarget.Description1;
                                }
                                if (aSource == null || aSource.Description2 != aTarget.Description2)
                                {
                                    uiControl.TextBox_Description2.Text = aTarget.Description2;
                                }
                                if (aSource == null || aSource.Description3 != aTarget.Description3)
                                {
                                    uiControl.TextBox_Description3.Text = aTarget.Description3;
                                }
                                if (aSource == null || aSource.Description4 != aTarget.Description4)
                                {
                                    uiControl.TextBox_Description4.Text = aTarget.Description4;
                                }
                                if (aSource == null || aSource.Description5 != aTarget.Description5)
                                {
                                    uiControl.TextBox_Description5.Text = aTarget.Description5;
                                }
                                if (aSource == null || aSource.Description6 != aTarget.Description6)
                                {
                                    uiControl.TextBox_Description6.Text = aTarget.Description6;
                                }

                                if (aSource == null || aSource.Url1 != aTarget.Url1)
                                {
                                    uiControl.TextBox_Url1.Text = aTarget.Url1;
                                }
                                if (aSource == null || aSource.Url2 != aTarget.Url2)
                                {
                                    uiControl.TextBox_Url2.Text = aTarget.Url2;
                                }
                                if (aSource == null || aSource.Url3 != aTarget.Url3)
                                {
                                    uiControl.TextBox_Url3.Text = aTarget.Url3;
                                }
                                if (aSource == null || aSource.Url4 != aTarget.Url4)
                                {
                                    uiControl.TextBox_Url4.Text = aTarget.Url4;
                                }
                                if (aSource == null || aSource.Url5 != aTarget.Url5)
                                {
                                    uiControl.TextBox_Url5.Text = aTarget.Url5;
                                }
                                if (aSource == null || aSource.Url6 != aTarget.Url6)
                                {
                                    uiControl.TextBox_Url6.Text = aTarget.Url6;
                                }


                                if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                                {
                                    uiControl.Label_Status.Content = Pro.Common.EnumExtensions.GetAttachBinderData(aTarget.OnlineStatus);
                                }

                                if (aSource == null || aSource.Pause != aTarget.Pause)
                                {
                                    foreach (var item in uiControl.ComboBox_Pause.ItemsSource)
                                    {
                                        if ((EPause)(item as CommonControlItem).Value == aTarget.Pause)
                                        {
                                            uiControl.ComboBox_Pause.SelectedItem = item as CommonControlItem;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle1 != aTarget.ClickTitle1)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle1.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle1)
                                        {
                                            uiControl.ComboBox_ClickTitle1.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle2 != aTarget.ClickTitle2)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle2.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle2)
                                        {
                                            uiControl.ComboBox_ClickTitle2.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle3 != aTarget.ClickTitle3)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle3.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle3)
                                        {
                                            uiControl.ComboBox_ClickTitle3.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle4 != aTarget.ClickTitle4)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle4.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle4)
                                        {
                                            uiControl.ComboBox_ClickTitle4.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle5 != aTarget.ClickTitle5)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle5.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle5)
                                        {
                                            uiControl.ComboBox_ClickTitle5.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }

                                if (aSource == null || aSource.ClickTitle6 != aTarget.ClickTitle6)
                                {
                                    foreach (var item in uiControl.ComboBox_ClickTitle6.ItemsSource)
                                    {
                                        if ((string)(item as CommonControlItem).Value == aTarget.ClickTitle6)
                                        {
                                            uiControl.ComboBox_ClickTitle6.SelectedItem = item;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception ee)
                            {
                                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
                            }
                        }
                    ), DispatcherPriority.Normal);
            }
            catch (Exception ee)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ee);
            }
        }

        /// <summary>
        /// 恢复焦点
        /// (注意必须再嵌套)
        /// </summary>
        private void RecoveryFocus(FrameworkElement fe)
        {
            if (uiControl != null)
            {
                InvokeHelper.Invoke(uiControl,
                  new Action(
                      delegate
                      {
                          FrameworkElement parent = (FrameworkElement)fe.Parent;
                          while (parent != null && !parent.Focusable)
                          {
                              parent = (FrameworkElement)parent.Parent;
                          }
                          FocusManager.SetFocusedElement(FocusManager.GetFocusScope(fe), parent);
                      }
                  ), DispatcherPriority.Normal);
            }
        }

    }
}
