/*
 * Routes editor calls to the centre area's account screen and its per-type list screens, which sit
 * in the tabs of MainTab. The constructor maps each EDataType to its list helper, and maps each
 * screen control back to its type, so the selected tab's content identifies the list on show.
 * Reloads are lazy: only the visible list reloads at once, and a tab switch reloads the newly
 * shown list for the last displayed account key. Work on the controls is passed through
 * InvokeHelper, and the static Current points at the most recently built instance.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SQL.Model;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 驱动编辑器窗口的中部区域：每个界面一个选项卡，包括账户界面（CenterAccount）和各列表界面
    /// （Center&lt;X&gt;Helper）；当前选项卡的界面加载树中所选节点的行。
    /// </summary>
    public class CenterGridHelper
    {
        private readonly CenterGrid _Control;
        private readonly CenterAccountHelper _Account;
        private readonly Dictionary<EDataType, CenterListHelper> _Lists;
        /// <summary>
        /// Keyed by the screen control itself and matched against TabItem.Content, so a screen is
        /// recognised only when it is the direct content of its tab.
        /// </summary>
        private readonly Dictionary<object, EDataType> _Screens;
        /// <summary>
        /// The account last passed to ToDisplayCenter or ToDisplayKeywordCenter; ToClearCenter sets
        /// it to null, and the reload methods do nothing while it is null.
        /// </summary>
        private DBKey _Key;

        /// <summary>窗口的中部区域（快捷操作栏的 高级搜索 通过它获取当前界面）。</summary>
        public static CenterGridHelper Current { get; private set; }

        public CenterGridHelper(CenterGrid aControl)
        {
            _Control = aControl;
            // Each new instance replaces Current, so code using Current reaches the last helper
            // built.
            Current = this;
            _Account = new CenterAccountHelper(aControl.MyCenterAccount);
            _Lists = new Dictionary<EDataType, CenterListHelper>
            {
                { EDataType.Plan, new CenterPlanHelper(aControl.MyCenterPlan) }, { EDataType.Group, new CenterGroupHelper(aControl.MyCenterGroup) },
                { EDataType.Keyword, new CenterKeywordHelper(aControl.MyCenterKeyword) }, { EDataType.Idea, new CenterIdeaHelper(aControl.MyCenterIdea) },
                { EDataType.Sublink, new CenterSublinkHelper(aControl.MyCenterSublink) }, { EDataType.Phone, new CenterPhoneHelper(aControl.MyCenterPhone) },
                { EDataType.MobileShortSublinks, new CenterMobileShortSublinksHelper(aControl.MyCenterMobileShortSublinks) },
                { EDataType.PCShortSublinks, new CenterPCShortSublinksHelper(aControl.MyCenterPCShortSublinks) },
                { EDataType.ShortGuides, new CenterShortGuidesHelper(aControl.MyCenterShortGuides) }, { EDataType.Guides, new CenterGuidesHelper(aControl.MyCenterGuides) },
                { EDataType.Links, new CenterLinksHelper(aControl.MyCenterLinks) }, { EDataType.Lists, new CenterListsHelper(aControl.MyCenterLists) },
                { EDataType.Windows, new CenterWindowsHelper(aControl.MyCenterWindows) },
            };
            _Screens = new Dictionary<object, EDataType>
            {
                { aControl.MyCenterPlan, EDataType.Plan }, { aControl.MyCenterGroup, EDataType.Group }, { aControl.MyCenterKeyword, EDataType.Keyword },
                { aControl.MyCenterIdea, EDataType.Idea }, { aControl.MyCenterSublink, EDataType.Sublink }, { aControl.MyCenterPhone, EDataType.Phone },
                { aControl.MyCenterMobileShortSublinks, EDataType.MobileShortSublinks }, { aControl.MyCenterPCShortSublinks, EDataType.PCShortSublinks },
                { aControl.MyCenterShortGuides, EDataType.ShortGuides }, { aControl.MyCenterGuides, EDataType.Guides }, { aControl.MyCenterLinks, EDataType.Links },
                { aControl.MyCenterLists, EDataType.Lists }, { aControl.MyCenterWindows, EDataType.Windows },
            };
            // SelectionChanged also bubbles up from selectors nested inside the tabs; the
            // OriginalSource check lets only real tab switches trigger a reload.
            aControl.MainTab.SelectionChanged += (s, e) => { if (e.OriginalSource == aControl.MainTab) SetNeedReloadAll(); };
        }

        /// <summary>当前列表界面的类型（Account：账户选项卡）。</summary>
        public EDataType ShownType()
        {
            EDataType type = EDataType.Account;
            // The lookup runs through InvokeHelper because it reads SelectedItem. The result is
            // read after Invoke returns, so the lambda's assignment counts only when Invoke runs
            // it before returning.
            InvokeHelper.Invoke(_Control, () =>
            {
                var tab = _Control.MainTab.SelectedItem as TabItem;
                // A failed TryGetValue sets type to the enum's default, so the explicit reset
                // keeps Account as the fallback for the account tab or any unmapped content.
                if (tab == null || !_Screens.TryGetValue(tab.Content, out type)) type = EDataType.Account;
            });
            return type;
        }

        /// <summary>当前列表界面（null：账户选项卡）。</summary>
        private CenterListHelper Shown()
        {
            var type = ShownType();
            // Account maps to null because the account screen has no CenterListHelper.
            return type == EDataType.Account ? null : _Lists[type];
        }

        public void ToDisplayCenter(DBKey aKey)
        {
            _Key = aKey;
            // The account panel is refreshed directly, while among the lists only the visible one
            // reloads.
            _Account.ToDisplayCenter(aKey);
            SetNeedReloadAll();
        }

        public void ToClearCenter()
        {
            _Key = null;
            _Account.ToClearCenter();
            // Every list is cleared, not just the visible one, so no tab still shows the old
            // account's rows when it is next selected.
            InvokeHelper.Invoke(_Control, () => { foreach (var l in _Lists.Values) l.ToClearCenter(); });
        }

        // 账户面板的加载和状态在界面线程上执行：AccountEditHelper 持锁同步 Invoke，而 LIFOTaskTimer 的回调在界面线程上取同一把锁，
        // 后台线程（AccountInfoManager）持锁等界面线程时会互相等死
        public void ToAccountLoadEditData(DBKey aKey)
        {
            InvokeHelper.Invoke(_Control, () => _Account.ToLoadEditData(aKey));
        }

        public void ToAccountLoadReportData(DBKey aKey, bool aIsJump)
        {
            _Account.ToLoadReportData(true);
        }

        public void ToAccountSetStatus(DBKey aKey, EOnlineStatus aStatus)
        {
            InvokeHelper.Invoke(_Control, () => _Account.ToSetStatus(aKey, aStatus));
        }

        public void SetCenterDisplay(bool aIsDisplay)
        {
            InvokeHelper.Invoke(_Control, () => _Control.Visibility = aIsDisplay ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>当前列表界面为 aType 类型时重新加载（其它界面在其选项卡显示时加载）。</summary>
        public void SetNeedReload(EDataType aType)
        {
            CenterListHelper l;
            // The shown-list comparison drops a reload request for a hidden type; that list
            // reloads later through SetNeedReloadAll when its tab is selected.
            if (_Lists.TryGetValue(aType, out l) && l == Shown() && _Key != null) l.ToDisplayCenter(_Key);
        }

        public void SetNeedReloadAll()
        {
            var l = Shown();
            if (l != null && _Key != null) l.ToDisplayCenter(_Key);
        }

        public void ToDisplayKeywordCenter(DBKey aKey, List<SqlWhere> aWhere)
        {
            _Key = aKey;
            // _Key is set first because a tab change raises SelectionChanged, whose
            // SetNeedReloadAll reloads the keyword list for this key; the next line then loads it
            // again with aWhere.
            InvokeHelper.Invoke(_Control, () => _Control.MainTab.SelectedItem = _Control.MyCenterKeyword.Parent);
            _Lists[EDataType.Keyword].ToDisplayCenter(aKey, aWhere);
        }

        public void SetCenterAdDisplay(bool aIsDisplay)
        {
        }

        public void ToUpdateItems(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            CenterListHelper l;
            // Types with no list helper, such as Account, are ignored.
            if (_Lists.TryGetValue(aType, out l)) l.ToUpdateItems(aKey, aUuids);
        }

        public void ToRemoveItems(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            CenterListHelper l;
            // Types with no list helper, such as Account, are ignored.
            if (_Lists.TryGetValue(aType, out l)) l.ToRemoveItems(aKey, aUuids);
        }

        // 搜索标题：在界面的 Filter_LabelControl 上各占一部分（列头 / 模板 / 高级 / 文字搜索）；
        // 显示或隐藏某一部分时，按筛选条件重新加载界面。
        public void SetHeaderSearchDesc(EDataType aType, string aIndexFlag, string aDesc)
        {
            // The index flag keeps each column header's caption part separate; for example flag
            // "2" gives part "Header2".
            Caption(aType, "Header" + aIndexFlag, aDesc ?? "", null);
        }

        public void SetHeaderSearchVisibility(EDataType aType, string aIndexFlag, Visibility aVisibility)
        {
            Caption(aType, "Header" + aIndexFlag, null, aVisibility == Visibility.Visible);
        }

        public void SetTemplateSearchDesc(EDataType aType, MTemplateSearch aSearch)
        {
            Caption(aType, "Template", aSearch == null ? "" : "模板搜索：" + FilterManager.Describe(aSearch.SearchItems), null);
        }

        public void SetTemplateSearchVisibility(EDataType aType, Visibility aVisibility)
        {
            Caption(aType, "Template", null, aVisibility == Visibility.Visible);
        }

        public void SetSeniorTemplateSearchDesc(EDataType aType, string aSearch)
        {
            Caption(aType, "Senior", string.IsNullOrEmpty(aSearch) ? "" : "高级搜索：" + aSearch, null);
        }

        public void SetSeniorTemplateSearchVisibility(EDataType aType, Visibility aVisibility)
        {
            Caption(aType, "Senior", null, aVisibility == Visibility.Visible);
        }

        public void SetTextSearchDesc(EDataType aType, MTextSearch aSearch)
        {
            Caption(aType, "Text", aSearch == null ? "" : "搜索：" + aSearch.Text, null);
        }

        public void SetTextSearchVisibility(EDataType aType, Visibility aVisibility)
        {
            Caption(aType, "Text", null, aVisibility == Visibility.Visible);
        }

        /// <summary>
        /// Desc setters pass a null aShow and visibility setters pass a null aDesc, so each call
        /// changes one side of a caption part; only a visibility change leads to a reload.
        /// </summary>
        private void Caption(EDataType aType, string aPart, string aDesc, bool? aShow)
        {
            CenterListHelper l;
            if (!_Lists.TryGetValue(aType, out l)) return;
            InvokeHelper.Invoke(_Control, () => l.SetCaption(aPart, aDesc, aShow));
            // The reload goes through SetNeedReload, so a list whose tab is hidden is not reloaded
            // until that tab is shown.
            if (aShow != null) SetNeedReload(aType);
        }
    }
}
