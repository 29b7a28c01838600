/*
 * Static hub connecting the editor window to the rest of the application: it holds the window, the
 * selected account and that account's database key, and passes calls through to an
 * EditorWindowHelper. The expected order is ToLoadConfig (settings and the user subfolder), then
 * ToInitControl (window and helper), then ToLoadControlData (account list and last choice). Nearly
 * every UI method checks the helper first, so calls made before the window exists do nothing.
 * Methods given a DBKey compare it with CurrentDBKey and change the tree or account panel only
 * when it matches the account on screen.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Editor.Application.Center;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Application.MainWindow;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Common.Filter;
using System.Windows;
using Jwsem.MainSDK.Models;

namespace Editor.Application.Manager
{
    /// <summary>编辑器的中枢：窗口、当前账户，以及对窗口中树、表格和任务栏的调用。</summary>
    public static class MainManager
    {
        /// <summary>
        /// Null until ToInitControl runs. Every method below except ToLoadControlData checks it
        /// before use.
        /// </summary>
        private static EditorWindowHelper _Helper;

        /// <summary>编辑器窗口（各管理器做界面操作时使用其 Dispatcher）。</summary>
        public static EditorWindow Main { get; private set; }
        /// <summary>
        /// Set only by ToSelectAccount, and only to an account that AccountManager found.
        /// </summary>
        public static ResGetAccList CurrentUser { get; private set; }
        /// <summary>
        /// A UserDB key whose Key is the account ID as text. Other methods compare incoming keys
        /// with it to decide whether the screen shows that account.
        /// </summary>
        public static DBKey CurrentDBKey { get; private set; }

        /// <summary>读取编辑器的设置（上传批量大小及 EditorSetting 保存的编辑器设置）；aUserIndex：宿主用户的子文件夹（没有时为空）。</summary>
        public static void ToLoadConfig(string aUserIndex)
        {
            // Null becomes an empty string. The value is stored before either settings load below
            // runs.
            DBKey.UserIndex = aUserIndex ?? string.Empty;
            var upload = EditorSettingManager.LoadUploadSetting();
            // A null result keeps whatever OnlineConfig.Upload already held.
            if (upload != null) OnlineConfig.Upload = upload;
            var editor = EditorSettingManager.LoadEditorConfigSetting();
            // With no saved editor settings, the EditorConfig flags keep their current values.
            if (editor == null) return;
            // One saved flag sets both the repeat-check switch and the validation switch.
            EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = editor.IgnoreValidate;
            // A saved count of zero or less leaves the current ChosedAccountCount unchanged.
            if (editor.ChosedAccount > 0) EditorConfig.ChosedAccountCount = editor.ChosedAccount;
        }

        public static void ToInitControl(EditorWindow aWindow)
        {
            // This must run before ToLoadControlData, which uses _Helper without a null check.
            Main = aWindow;
            _Helper = new EditorWindowHelper(aWindow);
        }

        /// <summary>窗口加载完成：填充账户列表并打开最近选择的账户。</summary>
        public static void ToLoadControlData()
        {
            _Helper.LoadAllAccountSource();
            // Choose receives the ID of every known account and returns the one to open. A result
            // of zero or less opens nothing.
            long id = ChosedAccountSetting.Choose(AccountManager.GetAccountList().Select(a => a.AccID).ToList());
            if (id > 0) ToSelectAccount(id);
        }

        public static void ToSelectAccount(long aAccountID)
        {
            // An unknown ID returns early, leaving the previous account and key in place.
            var user = AccountManager.GetAccountByID(aAccountID);
            if (user == null) return;
            CurrentUser = user;
            CurrentDBKey = new DBKey { DBType = EDBType.UserDB, Key = user.AccID.ToString() };
            // The account state is updated even when there is no window; only the panel reload is
            // skipped.
            if (_Helper != null) _Helper.ToLoadAccountData(user, null);
        }

        /// <summary>打开宿主的账户管理；aSelectIndex：之后显示的账户。</summary>
        public static void ToShowAccountWindow(out long aSelectIndex)
        {
            // The host may not supply the account-management callback; the account list is
            // reloaded either way.
            if (AccountManager.GotoAccountManage != null) AccountManager.GotoAccountManage();
            if (_Helper != null) _Helper.LoadAllAccountSource();
            // Reports 0 when no account has been selected yet.
            aSelectIndex = CurrentUser == null ? 0 : CurrentUser.AccID;
        }

        public static void ToSaveChosedAccount(long aCurrentAccountID, long aChosedAccountID)
        {
            ChosedAccountSetting.Save(aCurrentAccountID, aChosedAccountID);
        }

        public static void ToAccountLoadEditData(DBKey aKey)
        {
            if (_Helper != null) _Helper.ToAccountLoadEditData(aKey);
        }

        public static void ToAccountSetStatus(DBKey aKey, EOnlineStatus aStatus)
        {
            if (_Helper != null) _Helper.ToAccountSetStatus(aKey, aStatus);
        }

        /// <summary>aKey 为当前显示的账户时，在界面线程上重新加载账户面板的 7 天数据（其它账户不动界面）。</summary>
        public static void ToAccountLoadReportData(DBKey aKey)
        {
            if (_Helper == null) return;
            InvokeHelper.Invoke(Main, () =>
            {
                // The key is compared inside the delegate, so it is checked against CurrentDBKey
                // as it stands when the UI thread runs the delegate.
                if (aKey.Equals(CurrentDBKey)) _Helper.ToAccountLoadReportData(aKey);
            });
        }

        public static void ToDisplayCenter(DBKey aKey)
        {
            if (_Helper != null) _Helper.ToDisplayCenter(aKey);
        }

        /// <summary>编辑之后：列表只刷新这些行（选中不变）；计划、分组的名称和暂停就地改到树节点上（重载树会重选节点、进而重载列表）。</summary>
        public static void ToUpdateItems(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            // The list rows are refreshed for any account; the tree is touched only for the
            // current one.
            if (_Helper == null || aKey == null) return;
            _Helper.ToUpdateItems(aKey, aType, aUuids);
            // Only plans and groups have tree nodes, so other data types stop after the list
            // refresh.
            if ((aType != EDataType.Plan && aType != EDataType.Group) || !aKey.Equals(CurrentDBKey)) return;
            foreach (var row in CenterRowsQuery.GetByUuids(aKey, aType, aUuids))
            {
                // aType is Plan or Group here, so a row that is not a JW_Plan is read as a
                // JW_Group. Example: three group UUIDs give three rename calls and three pause
                // updates.
                _Helper.ToUpdateName(new TreeUpdateNameModel { Index = row.UUID, Name = row is JW_Plan ? ((JW_Plan)row).Name : ((JW_Group)row).Name });
                _Helper.ToUpdatePause(new TreeUpdatePauseModel { Index = row.UUID, Pause = row.Pause });
            }
        }

        public static List<long> GetTreeSelectPlanIndex()
        {
            // Returns an empty list rather than null when there is no window, so callers can
            // iterate safely.
            return _Helper != null ? _Helper.GetTreeSelectPlanIndex() : new List<long>();
        }

        public static List<long> GetTreeSelectGroupIndex()
        {
            return _Helper != null ? _Helper.GetTreeSelectGroupIndex() : new List<long>();
        }

        /// <summary>列表界面上筛选的模板 / 高级（senior）/ 文字搜索标题（null 或空：隐藏）。</summary>
        public static void SetTemplateSearch(EDataType aType, MTemplateSearch aSearch)
        {
            if (_Helper == null) return;
            _Helper.SetTemplateSearchDesc(aType, aSearch);
            // The description is set before the visibility, and a null search hides the caption.
            _Helper.SetTemplateSearchVisibility(aType, aSearch == null ? Visibility.Collapsed : Visibility.Visible);
        }

        public static void SetSeniorTemplateSearch(EDataType aType, string aDesc)
        {
            if (_Helper == null) return;
            _Helper.SetSeniorTemplateSearchDesc(aType, aDesc);
            // Both null and an empty description hide the advanced-search caption.
            _Helper.SetSeniorTemplateSearchVisibility(aType, string.IsNullOrEmpty(aDesc) ? Visibility.Collapsed : Visibility.Visible);
        }

        public static void SetTextSearch(EDataType aType, MTextSearch aSearch)
        {
            if (_Helper == null) return;
            _Helper.SetTextSearchDesc(aType, aSearch);
            _Helper.SetTextSearchVisibility(aType, aSearch == null ? Visibility.Collapsed : Visibility.Visible);
        }

        public static void ToDisplayTree(DBKey aKey)
        {
            // A null key or a key for another account leaves the tree as it is.
            if (_Helper != null && aKey != null && aKey.Equals(CurrentDBKey)) _Helper.ToUpdateTreeDisplay();
        }

        /// <summary>在编辑器窗口上提示一条消息（窗口未建时不提示）。</summary>
        public static void ShowMessage(string aText)
        {
            if (_Helper != null) _Helper.ShowMessage(aText);
        }

        public static void AddBackTask(TaskCommand aComm)
        {
            // Back-task calls pass straight to the window's task bar and do nothing while there is
            // no window.
            if (_Helper != null) _Helper.AddBackTask(aComm);
        }

        public static void RemoveBackTask(TaskCommand aComm)
        {
            if (_Helper != null) _Helper.RemoveBackTask(aComm);
        }

        public static void ReturenBackTask(TaskCommand aComm)
        {
            if (_Helper != null) _Helper.ReturenBackTask(aComm);
        }
    }
}
