/*
 * Opens a popup where the user picks destination nodes in an account, plan and group tree and
 * enters guide items, then saves them as one new guides record. The constructor stores the key and
 * the preselected rows, Load wires the controls, and the Loaded event fills the tree from those
 * rows. The search text and the four status radio buttons each rebuild a tree filter on every
 * change. Save replaces the preselection with the current tree choice, validates the entered
 * items, builds the record through BGuides and hands it to AddCommand, whose callback closes the
 * window.
 */
using Editor.Application.MainWindow;
using Editor.BLL;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Pro.QH360API.Model.Request.FengWuRequest;
using Editor.Application.Command;
using System.Windows.Threading;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// GuidesAdd.xaml 的交互逻辑
    /// </summary>
    public partial class GuidesAdd : PopupWindow
    {
        /// <summary>
        /// 节点key
        /// </summary>
        private DBKey mKey;

        /// <summary>
        /// 需要选择到的行数
        /// </summary>
        private List<long> mFindIndexs;

        /// <summary>
        /// 附件树帮助类
        /// </summary>
        private EditorSelectTreeHelper mSelectTreeHelper;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aParents"></param>
        public GuidesAdd(DBKey aKey, List<long> aParents)
        {
            // InitializeComponent must run first, because it creates the named XAML controls, such
            // as MySelectTree and the radio buttons, that Load dereferences.
            InitializeComponent();

            mKey = aKey;
            // These rows serve only as the initial selection for the tree load in OnApp_Loaded;
            // Button_Save_Click overwrites them with whatever is selected at save time.
            mFindIndexs = aParents;
            this.Load();
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void Load()
        {
            // An exception here is logged and swallowed, so any handler after the failing
            // statement stays unattached while the window still opens.
            try
            {
                #region 加载相关内容

                // The helper drives MySelectTree with the Account, Plan and Group node types.
                mSelectTreeHelper = new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan, EDataType.Group);
                // The default filter is set before any Checked handler is attached, so this
                // assignment does not start a search.
                this.radioButton_All.IsChecked = true;
                // WPF raises Checked only on the button that becomes checked, so switching between
                // the four filters runs one search per change.
                this.radioButton_All.Checked += (w, k) => { this.OnSelectTree_Search(); };
                this.radioButton_Empty.Checked += (w, k) => { this.OnSelectTree_Search(); };
                this.radioButton_Effective.Checked += (w, k) => { this.OnSelectTree_Search(); };
                this.radioButton_Pause.Checked += (w, k) => { this.OnSelectTree_Search(); };
                this.Button_Save.Click += Button_Save_Click;
                this.Button_Cancel.Click += Button_Cancel_Click;
                this.Loaded += OnApp_Loaded;
                // The entry control gets this window as owner and the same key the tree uses.
                this.FengWuControl.mOwner = this;
                this.FengWuControl.mKey = mKey;
                // SearchEvent takes a string, so it is bound to the one-argument overload.
                this.TextBox_Search.SearchEvent = this.OnSelectTree_Search;

                #endregion
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 搜索高亮列表
        /// </summary>
        /// <param name="a"></param>
        private void OnSelectTree_Search(string a)
        {
            // The argument is dropped; the parameterless overload reads the trimmed text from
            // TextBox_Search again.
            this.OnSelectTree_Search();
        }

        /// <summary>
        /// 搜索高亮列表
        /// </summary>
        private void OnSelectTree_Search()
        {
            try
            {
                // A fresh task is built on each call, so a filter from an earlier radio choice
                // never carries over.
                var mSearch = new TreeViewSearchTask();
                mSearch.Key = mKey;
                var aH = this.TextBox_Search.GetSearchTextTrim();
                // The text filter is set on every search, even when the text is empty, and
                // combines with at most one status filter.
                mSearch.Search[TreeViewSearchType.Text] = aH;
                // The branches are tested in order and only the first checked button adds a
                // filter; All adds none beyond the text.
                if (this.radioButton_All.IsChecked == true)
                {
                }
                else if (this.radioButton_Empty.IsChecked == true)
                {
                    // Empty sets an Exist filter with ExistStatus 0 for EDataType.Guides, the type
                    // this window creates.
                    mSearch.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
                    {
                        ExistStatus = 0,
                        Type = EDataType.Guides
                    };
                }
                else if (this.radioButton_Effective.IsChecked == true)
                {
                    mSearch.Search[TreeViewSearchType.OnlineStatus] = EOnlineStatus.Effective;
                }
                else if (this.radioButton_Pause.IsChecked == true)
                {
                    mSearch.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }
                mSelectTreeHelper.ToSearch(mSearch);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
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

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The current tree selection replaces the constructor's rows; a null or empty list
                // stops the save with a prompt before any entry data is read.
                mFindIndexs = mSelectTreeHelper.GetSelectGroupIndex();
                if (mFindIndexs == null || mFindIndexs.Count == 0)
                {
                    MessageDialog.Show("请选择文件，存放指导服务。", "提示", MessageBoxButton.OK);
                    return;
                }
                var aFengWu = this.FengWuControl.GetDataModel();
                // Both the key and the entered list are validated; a null result counts as a pass.
                ValidResult result = GuidesValidate.Validate(mKey, aFengWu);
                if (result != null && result.IsError == true)
                {
                    // An error result without a message still shows a dialog, with empty text.
                    string sMessage = "";
                    if (!string.IsNullOrEmpty(result.Message))
                    {
                        sMessage = result.Message;
                    }
                    MessageDialog.Show(sMessage);
                    return;
                }
                // The window is not closed here; ShowResult is passed to AddCommand as the
                // callback, together with the key and the target rows.
                var amGui = this.NewGuid(mKey, aFengWu);
                AddCommand.CommandAddEditorData(mKey, mFindIndexs, amGui, this.ShowResult);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        private void ShowResult(List<long> obj)
        {
            try
            {
                // Close goes through InvokeHelper with DispatcherPriority.Normal rather than being
                // called directly, because this runs as AddCommand's callback and not from a UI
                // event.
                InvokeHelper.InvokeOnCheck(this, this.Close, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApp_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tree is filled only after the window has loaded, using the rows passed to
                // the constructor, which the field describes as the rows to select.
                mSelectTreeHelper.ToLoadAsyn(this.mKey, this.mFindIndexs);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="a"></param>
        /// <param name="aFengWu"></param>
        /// <returns></returns>
        private MGuides NewGuid(DBKey a, List<GuidesType> aFengWu)
        {
            // Conversion is outside the try, so a failure here reaches Button_Save_Click's handler
            // and nothing is saved; a failure in the three steps below is only logged, and the
            // model is returned with whichever steps finished.
            MGuides amGui = BGuides.ConvertToDBModel(aFengWu);
            try
            {
                //1.->【附属关系层】添加默认属性
                BGuides.SetAddDefault(a, amGui);
                //2.处理重复项
                BGuides.UpdateRepeat(amGui);
                //3.->【附件关系层】同步Bak
                BGuides.UpdateBak(amGui);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            return amGui;
        }
    }
}
