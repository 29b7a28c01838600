/*
 * A WPF window that adds a phone record under nodes chosen in a tree of accounts, plans and
 * groups. The constructor stores the database key and the initial parent ids, then wires the
 * controls. The Loaded event starts an asynchronous tree load with those parents, and the radio
 * buttons and search box rebuild the tree's filter. Save takes the tree's current selection as the
 * parents, builds an MPhone from the number and pause inputs, validates it, and passes it to
 * AddCommand. Each handler logs and swallows its own exceptions.
 */
using Editor.Application.Command;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// PhoneAdd.xaml 的交互逻辑
    /// </summary>
    public partial class PhoneAdd
    {
        private DBKey Key;
        /// <summary>
        /// Holds the constructor's parent ids until the tree loads; Save_Click replaces it with the
        /// tree's selection.
        /// </summary>
        private List<long> Parents;
        private EditorSelectTreeHelper ManageTree;
        /// <param name="aKey"></param>
        /// <param name="aParents">父节点</param>
        public PhoneAdd(DBKey aKey, List<long> aParents)
        {
            InitializeComponent();
            Key = aKey;
            Parents = aParents;
            // Runs after InitializeComponent because it uses the named controls that
            // InitializeComponent creates.
            ToInit();
        }

        private void ToInit()
        {
            try
            {
                //初始化数节点数
                ManageTree = new EditorSelectTreeHelper(MySelectTree, new EDataType[] {
                    EDataType.Account, EDataType.Plan, EDataType.Group
                });
                // Passes a delegate instead of the key value, so the number box reads Key whenever
                // it calls GetKey.
                TextBox_Num.GetDBKey = GetKey;

                #region window 事件初始化

                // Set before the Checked handlers are attached, so this default does not start a
                // search during setup.
                radioButton_All.IsChecked = true;
                radioButton_All.Checked += (a, b) => ToSearch();
                radioButton_Empty.Checked += (a, b) => ToSearch();
                radioButton_Effective.Checked += (a, b) => ToSearch();
                radioButton_Pause.Checked += (a, b) => ToSearch();
                Button_Save.Click += (a, b) => Save_Click(a, b);
                Button_Cancel.Click += (a, b) => Cancel_Click(a, b);
                // The tree load is deferred to Loaded instead of running inside the constructor.
                Loaded += (a, b) => PhoneAdd_Loaded(a, b);
                #endregion
                //搜索条件初始化
                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                // Selects the first entry of PauseSource, so GetModel normally finds an item here.
                ComboBox_Pause.SelectedIndex = 0;


                //搜索事件初始化
                TextBox_Search.SearchEvent = (a) => ToSearch();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void ToSearch()
        {
            try
            {
                //组装搜索条件
                TreeViewSearchTask task = new TreeViewSearchTask();
                task.Key = Key;

                String value = TextBox_Search.GetSearchTextTrim();
                task.Search[TreeViewSearchType.Text] = value;

                // "All" adds no filter, leaving only the trimmed search text.
                if (radioButton_All.IsChecked == true)
                {

                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    // "Empty" filters with a Phone-type existence condition whose ExistStatus is
                    // 0.
                    task.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist() { Type = EDataType.Phone, ExistStatus = 0 };
                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    task.Search[TreeViewSearchType.OnlineStatus] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    task.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }

                // A new task is built on every search, so earlier filters never carry over.
                ManageTree.ToSearch(task);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private DBKey GetKey()
        {
            return Key;
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="aModel"></param>
        /// <returns></returns>
        public bool ToValidation(MPhone aModel)
        {
            try
            {
                // Only the first failure message is shown, even when several results come back.
                List<ValidResult> validResults = BPhone.ToValid(Key, aModel, null, false);
                if (validResults != null && validResults.Count > 0)
                {
                    global::Report.ExControls.Windows.MessageDialog.Show(validResults[0].Message);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            // Reached only after an exception, so a model that fails to validate is treated as
            // invalid and Save stops.
            return false;
        }

        private MPhone GetModel(DBKey aKey)
        {
            // Set to defaults first, then overwritten by the user's inputs; if an exception
            // occurs, the partly filled model is still returned.
            MPhone result = new MPhone();
            try
            {
                //初始化默认值
                BPhone.SetAddDefault(aKey, result);

                result.Num = TextBox_Num.GetTextTrim();
                //归属状态
                CommonControlItem item = null;
                // Stays EPause.未知 when the combo has no selection or the item is not a
                // CommonControlItem.
                EPause accEPause = EPause.未知;
                item = ComboBox_Pause.SelectedItem as CommonControlItem;
                if (item != null)
                {
                    accEPause = (EPause)item.Value;
                }
                result.Pause = accEPause;

                // Called only after Num and Pause are set, so both calls see the user's values.
                BPhone.UpdateRepeat(result);
                BPhone.UpdateBak(result);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return result;
        }

        #region 添加

        //保存
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree's checked groups override the constructor's parents; an empty or null
                // selection shows a prompt and stops the save.
                Parents = ManageTree.GetSelectGroupIndex();
                if (Parents == null || Parents.Count == 0)
                {
                    MessageDialog.Show("请选择需要保存到的节点", "提示", MessageBoxButton.OK);
                    return;
                }
                MPhone aModel = GetModel(Key);
                if (ToValidation(aModel))
                {
                    // add_Success is the completion callback that finally closes the window.
                    AddCommand.CommandAddEditorData(Key, Parents, aModel, add_Success);
                    // The window is hidden right after the add is issued, and add_Success closes
                    // it later.
                    Hide();
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void add_Success(List<long> obj)
        {
            try
            {
                // The returned ids are ignored; Close goes through InvokeHelper at Normal
                // dispatcher priority instead of being called directly.
                InvokeHelper.InvokeOnCheck(this, Close, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// 窗体加载完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PhoneAdd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes the constructor's parent ids, because Save_Click has not yet replaced
                // them when the window loads.
                ManageTree.ToLoadAsyn(Key, Parents);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        //取消 
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes without saving anything.
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

    }
}
