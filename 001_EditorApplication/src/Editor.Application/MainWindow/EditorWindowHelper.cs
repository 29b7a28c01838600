/*
 * Drives account loading for the main editor window and passes display requests on to helpers for
 * its title bar, navigation tree, center grid, quick actions and background task bar. A load
 * enters through ToLoadAccountData and is queued on loadTaskTimer. It then runs in OnLoadTask,
 * which clears the controls and calls LoadAccountData. That method upgrades the account database,
 * sets up account data and cache, fills the account list and title, and starts the tree load,
 * whose callback OnTreeLoaded shows the center grid and starts the report and info fetches. Init,
 * run from the constructor, builds every helper field and hooks the window events, so it must run
 * before any other member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using Editor.Application.BackTaskBar;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.NavigateTree;
using Editor.Application.Selector;
using Editor.BLL.Factory;
using Editor.BLL.EditorDB;
using Editor.BLL.UpdateDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.Filter;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.SQL.Model;
using Jwsem.MainSDK.Models;
using Jwsem.AdSDK;
using Jwsem.AdSDK.Model.Response;
using Jwsem.AdSDK.MyEnum;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// Each instance is bound to one EditorWindow. All helper fields are built from that window's
    /// controls in Init and are not reassigned anywhere else in the class.
    /// </summary>
    public class EditorWindowHelper
    {
        /// <summary>
        /// The window whose named controls each helper wraps; it is also the dispatcher target for
        /// the UI updates in this class.
        /// </summary>
        private EditorWindow editorWindow;
        private AccountTitleHelper accountTitleHelper;
        private BackTaskBarHelper backTaskBarHelper;

        private CenterGridHelper centerGridHelper;
        private NavigateTreeHelper navigateTreeHelper;
        private QuickActionHelper quickActionHelper;
        /// <summary>
        /// Holds queued load requests; Init creates it with OnLoadTask as its handler.
        /// </summary>
        private LIFOTaskTimer loadTaskTimer;

        /// <summary>
        /// Packs the user and the selected tree indexes into one object array, which OnLoadTask
        /// unpacks by position: element 0 is the user and element 1 the index list. A null user
        /// still queues a task, with a null parameter; when that task runs, OnLoadTask clears the
        /// controls and loads nothing, which leaves the window empty. NoInlining, used on most
        /// members here, keeps each method as its own frame in the exception traces that the catch
        /// blocks log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToLoadAccountData(ResGetAccList aUser, List<long> aSelectIndex)
        {
            try
            {
                if (aUser != null)
                {
                    LIFOTaskState _TaskState = new LIFOTaskState(new object[] { aUser, aSelectIndex });
                    loadTaskTimer.AddTask(_TaskState);
                }
                else
                {
                    LIFOTaskState _TaskState = new LIFOTaskState(null);
                    loadTaskTimer.AddTask(_TaskState);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// The steps run in a fixed order. The user database is upgraded first, then account data
        /// and session cache are set up for the account's DBKey, clipboard state from the previous
        /// account is dropped, and the account list and title are refreshed; only then does the
        /// tree load start. A null user does nothing, and an exception in any step is logged and
        /// skips the rest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadAccountData(ResGetAccList aUser, List<long> aIndexs)
        {
            try
            {
                if (aUser != null)
                {
                    // On a failed upgrade, a modal message is shown through the main window's
                    // dispatcher, a tracking click is recorded, and the process exits with code 1.
                    // The exit call sits inside the dispatched delegate.
                    if (!UpdateDBHelper.ToUpdateDB(aUser))
                    {
                        // 更新失败
                        InvokeHelper.Invoke(Editor.Application.Manager.MainManager.Main, () =>
                        {
                            Report.ExControls.Windows.MessageDialog.Show(
                                "升级数据库失败，为了保证数据安全，手下网软件即将退出，请联系客服解决该问题");

                            // 埋点 退出客户端
                            TrackingManager.ClickV2(EModuleCodeV2.Common,
                                3002000L,
                                "数据库更新失败",
                                "",
                                EDepth.Current);

                            System.Environment.Exit(1);
                        }, System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    // The user database is keyed by the account ID as text: AccID 12345 gives type
                    // UserDB with Key "12345". The same key goes to the cache, tree, and command
                    // lookups below.
                    DBKey _DBKey = new DBKey();
                    _DBKey.DBType = EDBType.UserDB;
                    _DBKey.Key = aUser.AccID.ToString();

                    BAccount.InitAccountData(_DBKey, aUser.AccID, aUser.AccName);

                    /// 加载会话缓存
                    CacheManager.PreloadCache(_DBKey);

                    CopyCutPasteHelper.Clear();

                    // 加载账户列表
                    LoadAllAccountSource();

                    // InvokeOnCheck is given the window so that the title is set through that
                    // window's dispatcher.
                    InvokeHelper.InvokeOnCheck(editorWindow, () =>
                    {
                        this.accountTitleHelper.ToSetTile(aUser.AccName);
                    }, System.Windows.Threading.DispatcherPriority.Normal);

                    // 加载树形结构
                    this.navigateTreeHelper.ToLoadAnsy(_DBKey, aIndexs, OnTreeLoaded);

                    // The window's IsVisible is read through its dispatcher and copied into this
                    // local. The account's pending command is handed to ReturenBackTask only if
                    // the flag is already true when it is checked below. While the window is
                    // hidden it is left for OnWindowVisibleChanged to return once the window is
                    // shown.
                    Boolean IsVisible = false;
                    // 事件回退
                    InvokeHelper.Invoke(editorWindow, () =>
                    {
                        if (editorWindow.IsVisible)
                        {
                            IsVisible = true;
                        }
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                    if (IsVisible)
                    {
                        var _Comm = CommandManager.GetCommand(_DBKey);
                        if (_Comm != null)
                        {
                            MainManager.ReturenBackTask(_Comm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Callback passed to the tree load; it receives the DBKey that was loaded. It shows the
        /// center grid first, then starts the background report download and the account info fetch
        /// for that key. A failure in any step is logged and skips the steps after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTreeLoaded(DBKey a)
        {
            try
            {               
                this.centerGridHelper.ToDisplayCenter(a);

                // 加载账户数据
                AccountReportManager.ToBackgroundDownload(a);

                // 加载账户信息
                AccountInfoManager.ToGetInfo(a);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("加载账户数据异常", ex);
            }
        }

        /// <summary>
        /// Handler for loadTaskTimer. Null and cancelled states return without touching the
        /// controls. Any other state first clears the title, tree and center, so a state with a
        /// null parameter, queued for a null user, leaves the window empty. The parameter is
        /// unpacked by position, as built in ToLoadAccountData. An element of the wrong type
        /// becomes null through the as-cast, and LoadAccountData then does nothing for a null user.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoadTask(Editor.Domain.Common.TaskQueue.LIFOTaskState aState)
        {
            try
            {
                if (aState == null)
                {
                    return;
                }
                if (aState.TaskCancel)
                {
                    // 是否已经取消
                    return;
                }

                // 清空之前的数
                this.ToClearControl();

                if (aState.TaskParam != null)
                {
                    ResGetAccList _User = ((object[])aState.TaskParam)[0] as ResGetAccList;
                    List<long> _Indexs = ((object[])aState.TaskParam)[1] as List<long>;
                    LoadAccountData(_User, _Indexs);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// The window is stored before Init because Init reads its controls. If Init throws, the
        /// exception is logged and the object is still returned, with any helper not yet built left
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditorWindowHelper(EditorWindow aControl)
        {
            try
            {
                this.editorWindow = aControl;
                this.Init();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// Each helper wraps one named control of the window. The helpers and the load timer are
        /// all created before any window handler is attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Init()
        {
            try
            {
                this.accountTitleHelper = new AccountTitleHelper(this.editorWindow.MyAccountTitle.Title);
                this.navigateTreeHelper = new NavigateTreeHelper(this.editorWindow.MyNavigationTree);
                this.centerGridHelper = new CenterGridHelper(this.editorWindow.MyCenterGrid);
                this.quickActionHelper = new QuickActionHelper(this.editorWindow.MyQuickAction);
                this.backTaskBarHelper = new BackTaskBarHelper(editorWindow.MyBackTaskBar);
                loadTaskTimer = new LIFOTaskTimer(OnLoadTask);

                editorWindow.IsVisibleChanged += OnWindowVisibleChanged;

                editorWindow.AdControl_TreeAD.AdClickCallback = OnAdClick;

                editorWindow.AllAccount.Click += OnAllAccountClick;

                editorWindow.MyAccountTitle.SelectionChanged += OnAccountSelectionChanged;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 点击活动数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EActionResult OnAdClick(Res_Ad_Conf aConfig, Res_Ad_Get aData)
        {
            try
            {
                int _action = aData.action;
                switch (_action)
                {
                    case 2:// 二维码
                        {
                            // 判断是否可以显示二维码界面
                            if (CheckManager.CheckPayment())
                            {
                                // 显示二维码
                                var _IsShow = CheckManager.ShowPaymentWindow("tree_ad");
                                if (_IsShow)
                                {
                                    // 点击统计
                                    AdOperate.Stats(aConfig, aData, EStatsType.Click);

                                    // 事件已处理
                                    return EActionResult.Handled;
                                }
                            }
                            else
                            {
                                // Web打开二维码
                                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://pay.example/qrcode") { UseShellExecute = true });
                            }
                            break;
                        }
                    default:
                        break;
                }

                return EActionResult.Default;
            }
            catch (Exception _ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("广告点击处理异常", _ex);
            }

            return EActionResult.Default;
        }

        /// <summary>
        /// 窗口可见性
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindowVisibleChanged(Object a, DependencyPropertyChangedEventArgs b)
        {
            try
            {
                if (MainManager.CurrentDBKey != null && editorWindow.IsVisible)
                {
                    var _Comm = CommandManager.GetCommand(MainManager.CurrentDBKey);
                    if (_Comm != null)
                    {
                        MainManager.ReturenBackTask(_Comm);
                    }
                }
            }
            catch (Exception _ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("窗口可见性变化处理异常", _ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAllAccountClick(Object a, RoutedEventArgs b)
        {
            try
            {
                long _SelAccId = 0;
                // 显示账户选择窗口
                MainManager.ToShowAccountWindow(out _SelAccId);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("显示账户选择窗口异常", ex);
            }
        }

        /// <summary>
        /// 账户切换
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAccountSelectionChanged(Int64 a)
        {
            try
            {
                InvokeHelper.InvokeOnCheck(editorWindow, () =>
                {
                    if (editorWindow.MyAccountTitle.SelectedItem != null)
                    {
                        var _SelAccount = editorWindow.MyAccountTitle.SelectedItem;
                        // 记录上次选中的账户
                        MainManager.ToSaveChosedAccount(MainManager.CurrentUser.AccID, _SelAccount.AccountID);
                        MainManager.ToSelectAccount(_SelAccount.AccountID);
                    }
                }, System.Windows.Threading.DispatcherPriority.Normal);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("账户切换异常", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadAllAccountSource()
        {
            try
            {
                var _List = AccountManager.GetAccountList();
                if (_List != null && _List.Count > 0)
                {
                    List<MAccountSelect> _Accounts = new List<MAccountSelect>();
                    foreach (var _Item in _List)
                    {
                        MAccountSelect _AccountSelect = new MAccountSelect();
                        _AccountSelect.AccountID = _Item.AccID;
                        _AccountSelect.AccountName = _Item.AccName;
                        _Accounts.Add(_AccountSelect);
                    }
                    InvokeHelper.InvokeOnCheck(editorWindow, () =>
                    {
                        this.editorWindow.MyAccountTitle.LoadData(_Accounts);
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("加载账户列表异常", ex);
            }
        }

        /// <summary>
        /// This and SetNeedReloadAll only forward to the center grid helper and have no try block,
        /// so exceptions reach the caller, as in the other forwarding methods below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNeedReload(EDataType aType)
        {
            this.centerGridHelper.SetNeedReload(aType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNeedReloadAll()
        {
            this.centerGridHelper.SetNeedReloadAll();
        }

        /// <summary>
        /// Only the title clear goes through the window's dispatcher here; the tree and center
        /// clears are called on the caller's thread. An exception in the title or tree clear is
        /// logged and skips the clears after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToClearControl()
        {
            try
            {
                InvokeHelper.Invoke(this.editorWindow, () =>
                {
                    this.accountTitleHelper.ToClear();
                }, System.Windows.Threading.DispatcherPriority.Normal);

                this.navigateTreeHelper.ToClearTree();

                this.centerGridHelper.ToClearCenter();
            }
            catch (System.Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 在窗口线程上提示一条消息
        /// </summary>
        public void ShowMessage(string aText)
        {
            InvokeHelper.Invoke(editorWindow, () => MessageDialog.Show(aText));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToDisplayCenter(DBKey aKey)
        {
            this.centerGridHelper.ToDisplayCenter(aKey);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToDisplayKeywordCenter(DBKey aKey, List<SqlWhere> aWhere)
        {
            this.centerGridHelper.ToDisplayKeywordCenter(aKey, aWhere);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToAccountLoadEditData(DBKey aDBKey)
        {
            this.centerGridHelper.ToAccountLoadEditData(aDBKey);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToAccountLoadReportData(DBKey aDBKey, bool aIsJump = false)
        {
            this.centerGridHelper.ToAccountLoadReportData(aDBKey, aIsJump);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToAccountSetStatus(DBKey aDBKey, EOnlineStatus aStatus)
        {
            this.centerGridHelper.ToAccountSetStatus(aDBKey, aStatus);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToUpdateTreeDisplay()
        {
            this.navigateTreeHelper.ToUpdateDisplay();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetCenterDisplay(bool aIsDisplay)
        {
            this.centerGridHelper.SetCenterDisplay(aIsDisplay);
        }

        /// <summary>
        /// Hiding uses Collapsed rather than Hidden, so the ad takes no layout space while it is
        /// off.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetTreeAdDisplay(bool aIsDisplay)
        {
            if (aIsDisplay)
            {
                editorWindow.TreeAD.Visibility = Visibility.Visible;
            }
            else
            {
                editorWindow.TreeAD.Visibility = Visibility.Collapsed;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetCenterAdDisplay(bool aIsDisplay)
        {
            this.centerGridHelper.SetCenterAdDisplay(aIsDisplay);
        }

        /// <summary>
        /// 获取单元节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<TreeViewNode> GetGroupNodes(Int64 planIndex)
        {
            return this.navigateTreeHelper.GetGroupNodes(planIndex);
        }

        /// <summary>
        /// 获取计划节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<TreeViewNode> GetPlanNodes()
        {
            return this.navigateTreeHelper.GetPlanNodes();
        }

        /// <summary>
        /// 获取树结构选中的单元
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Int64> GetTreeSelectGroupIndex()
        {
            return this.navigateTreeHelper.GetSelectGroupIndex();
        }
        /// <summary>
        /// 获取树结构选中的计划
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Int64> GetTreeSelectPlanIndex()
        {
            return this.navigateTreeHelper.GetSelectPlanIndex();
        }

        /// <summary>
        /// Both out lists are assigned by the tree helper's call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFilterIndex(out List<Int64> oPlanList, out List<Int64> oGroupList)
        {
            this.navigateTreeHelper.GetFilterIndex(out oPlanList, out oGroupList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TreeViewNode GetTreeNodeByIndex(Int64 aIndex)
        {
            return this.navigateTreeHelper.GetTreeNodeByIndex(aIndex);
        }

        /// <summary>
        /// Forwards to the tree helper's ToBringIntotem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToBringIntoView(Int64 aIndex)
        {
            this.navigateTreeHelper.ToBringIntotem(aIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToSelectTreeItem(Int64 aIndex)
        {
            this.navigateTreeHelper.ToSelectTreeItem(aIndex);
        }

        /// <summary>
        /// Uses the list overload of the tree helper's ToSelectTreeItem, so several indexes are
        /// selected in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToSelectTreeItems(List<Int64> aIndexs)
        {
            this.navigateTreeHelper.ToSelectTreeItem(aIndexs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToUpdateName(TreeUpdateNameModel aModel)
        {
            this.navigateTreeHelper.ToUpdateName(aModel.Index, aModel.Name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToUpdatePause(TreeUpdatePauseModel aModel)
        {
            this.navigateTreeHelper.ToUpdatePause(aModel.Index, aModel.Pause);
        }

        /// <summary>
        /// Unpacks the model into positional arguments for the tree helper, casting Pause to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToAddNode(TreeFactoryAddModel aModel)
        {
            this.navigateTreeHelper.ToAddNode(aModel.ParentIndex, aModel.ItemType, aModel.UUID, aModel.Name, (int)aModel.Pause, aModel.ID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToRemoveNode(Int64 aUuid)
        {
            this.navigateTreeHelper.ToRemoveNode(aUuid);
        }

        /// <summary>
        /// Updates and removals are scoped to one DBKey and data type, with rows picked by their
        /// UUIDs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToUpdateItems(DBKey aDBKey, EDataType aDataType, List<Int64> aUuids)
        {
            this.centerGridHelper.ToUpdateItems(aDBKey, aDataType, aUuids);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ToRemoveItems(DBKey aDBKey, EDataType aDataType, List<Int64> aUuids)
        {
            this.centerGridHelper.ToRemoveItems(aDBKey, aDataType, aUuids);
        }

        /// <summary>
        /// This and the search setters below each pass one data type's search description or
        /// visibility to the center grid; the header setters also pick a target by the index flag
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetHeaderSearchDesc(EDataType aDataType, string aIndexFlag, string aDesc)
        {
            this.centerGridHelper.SetHeaderSearchDesc(aDataType, aIndexFlag, aDesc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetHeaderSearchVisibility(EDataType aDataType, string aIndexFlag, Visibility aVisibility)
        {
            this.centerGridHelper.SetHeaderSearchVisibility(aDataType, aIndexFlag, aVisibility);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTemplateSearchDesc(EDataType aDataType, MTemplateSearch aTemplateSearch)
        {
            this.centerGridHelper.SetTemplateSearchDesc(aDataType, aTemplateSearch);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTemplateSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            this.centerGridHelper.SetTemplateSearchVisibility(aDataType, aVisibility);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSeniorTemplateSearchDesc(EDataType aDataType, String aTemplateSearch)
        {
            this.centerGridHelper.SetSeniorTemplateSearchDesc(aDataType, aTemplateSearch);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSeniorTemplateSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            this.centerGridHelper.SetSeniorTemplateSearchVisibility(aDataType, aVisibility);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTextSearchDesc(EDataType aDataType, MTextSearch aTextSearch)
        {
            this.centerGridHelper.SetTextSearchDesc(aDataType, aTextSearch);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTextSearchVisibility(EDataType aDataType, Visibility aVisibility)
        {
            this.centerGridHelper.SetTextSearchVisibility(aDataType, aVisibility);
        }

        /// <summary>
        /// AddBackTask, RemoveBackTask and ReturenBackTask pass the command unchanged to the helper
        /// built from MyBackTaskBar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddBackTask(TaskCommand aComm)
        {
            this.backTaskBarHelper.AddBackTask(aComm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveBackTask(TaskCommand aComm)
        {
            this.backTaskBarHelper.RemoveBackTask(aComm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReturenBackTask(TaskCommand aComm)
        {
            this.backTaskBarHelper.ReturenBackTask(aComm);
        }
    }
}
