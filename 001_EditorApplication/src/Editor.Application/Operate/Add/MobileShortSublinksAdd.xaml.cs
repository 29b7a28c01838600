/*
 * Popup window for adding mobile short sublinks under account, plan or group nodes picked in a
 * filtered tree. FengWuControl holds the sublink entries and receives this window and the key as
 * owner. Loaded fills the tree asynchronously from the caller's key and parents. The status radio
 * buttons and the search box rerun one shared search routine. Save takes the tree selection,
 * validates and converts the control's data into an MMobileShortSublinks model, and passes it to
 * AddCommand; the window closes only from AddCommand's callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Editor.Application.Command;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// MobileShortSublinksAdd.xaml 的交互逻辑
    /// </summary>
    public partial class MobileShortSublinksAdd : PopupWindow
    {
        /// <summary>
        /// Key used for the control, the tree load and search, validation and SetAddDefault.
        /// </summary>
        private DBKey _Key = null;
        /// <summary>
        /// Starts as the caller's parent list for the initial tree load; Button_Save_Click replaces
        /// it with whatever groups are selected at save time.
        /// </summary>
        private List<long> _Parents = null;
        /// <summary>
        /// Helper over MySelectTree showing only Account, Plan and Group nodes; used for search,
        /// loading and reading the selection.
        /// </summary>
        private EditorSelectTreeHelper _SelectHelper = null;

        public MobileShortSublinksAdd(DBKey aKey, List<long> aParents)
        {
            InitializeComponent();

            _Key = aKey;
            _Parents = aParents;

            Init();
        }

        private void Init()
        {
            try
            {
                FengWuControl.mKey = _Key;
                FengWuControl.mOwner = this;

                _SelectHelper = new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan, EDataType.Group);

                // Checking All before attaching the handlers keeps this assignment from firing a
                // search during construction.
                radioButton_All.IsChecked = true;

                radioButton_All.Checked += radioButton_All_Checked;
                radioButton_Empty.Checked += radioButton_Empty_Checked;
                radioButton_Effective.Checked += radioButton_Effective_Checked;
                radioButton_Pause.Checked += radioButton_Pause_Checked;

                Button_Save.Click += Button_Save_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                Loaded += ListsAdd_Loaded;

                FengWuControl.mOwner = this;
                FengWuControl.mKey = _Key;

                // The argument from the search box is discarded; ToSearch reads the trimmed text
                // from the box again.
                TextBox_Search.SearchEvent = new Action<string>(str => ToSearch());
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
                // Each call starts a fresh task holding the key and text; only a non-All radio
                // adds one more filter, checked in the order Empty, Effective, Pause.
                TreeViewSearchTask SearchTask = new TreeViewSearchTask();
                SearchTask.Key = _Key;

                string search = TextBox_Search.GetSearchTextTrim();
                SearchTask.Search[TreeViewSearchType.Text] = search;

                if (radioButton_All.IsChecked != true)
                {
                    if (radioButton_Empty.IsChecked == true)
                    {
                        // Empty asks for nodes where MobileShortSublinks data does not exist,
                        // using ExistType.NoExist.
                        SearchTask.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist { ExistStatus = (int)TreeViewSearchExist.ExistType.NoExist, Type = EDataType.MobileShortSublinks };
                    }
                    else if (radioButton_Effective.IsChecked == true)
                    {
                        // Effective filters by EOnlineStatus.Effective, and Pause by EPause.Pause
                        // below.
                        SearchTask.Search[TreeViewSearchType.OnlineStatus] = EOnlineStatus.Effective;
                    }
                    else if (radioButton_Pause.IsChecked == true)
                    {
                        SearchTask.Search[TreeViewSearchType.Pause] = EPause.Pause;
                    }
                }

                _SelectHelper.ToSearch(SearchTask);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void radioButton_All_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        private void radioButton_Effective_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        private void radioButton_Empty_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        private void radioButton_Pause_Checked(object sender, RoutedEventArgs e)
        {
            ToSearch();
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selection at save time sets where the sublinks are added; with nothing
                // selected an error dialog is shown and nothing is sent.
                _Parents = _SelectHelper.GetSelectGroupIndex();

                if (_Parents == null || _Parents.Count == 0)
                {
                    MessageDialog.Show("请选择推广计划或者推广组",
                        "错误",
                        MessageBoxButton.OK);
                    return;
                }

                List<Pro.QH360API.Model.Request.FengWuRequest.SublinksType> data = FengWuControl.GetDataModel();

                // Unlike the Lists window, only the key and data are validated. A null result
                // passes; an error shows the validator's message, or an empty string.
                var validRet = MobileShortSublinksValidate.Validate(_Key, data);
                if (validRet != null && validRet.IsError)
                {
                    string message = "";

                    if (!string.IsNullOrEmpty(validRet.Message))
                    {
                        message = validRet.Message;
                    }
                    MessageDialog.Show(message);
                    return;
                }

                MMobileShortSublinks model = GetAddData(_Key, data);

                // AddCommand receives the key, selected parents and prepared model; the callback's
                // argument is unused and only closes the window via InvokeHelper.InvokeOnCheck.
                AddCommand.CommandAddEditorData(_Key, _Parents, model, l =>
                {
                    try
                    {
                        InvokeHelper.InvokeOnCheck(this, Close);
                    }
                    catch (Exception ex)
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void ListsAdd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loads the tree from the constructor's key and parents once the window is loaded;
                // errors are logged, not shown.
                _SelectHelper.ToLoadAsyn(_Key, _Parents);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// ConvertToDBModel is outside the try, so a conversion failure aborts the save in the
        /// caller's catch. The following three steps run in order, defaults from the key, then
        /// repeat, then bak, and a failure in any of them is logged while the model is still
        /// returned.
        /// </summary>
        private MMobileShortSublinks GetAddData(DBKey key, List<Pro.QH360API.Model.Request.FengWuRequest.SublinksType> aFengWu)
        {
            MMobileShortSublinks model = BMobileShortSublinks.ConvertToDBModel(aFengWu);
            try
            {
                BMobileShortSublinks.SetAddDefault(key, model);
                BMobileShortSublinks.UpdateRepeat(model);
                BMobileShortSublinks.UpdateBak(model);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            return model;
        }
    }
}
