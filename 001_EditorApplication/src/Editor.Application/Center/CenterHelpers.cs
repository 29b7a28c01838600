/*
 * Wires each list screen to the shared CenterListHelper base. Each constructor passes the screen,
 * its EDataType and its grid to the base. Where the screen has an edit panel, the constructor
 * creates that panel's helper, hands it the list's GetSelectedUuid so the panel reads the grid's
 * current selection, and gives its ToLoadData to the base as LoadEdit. Screens with an add window
 * set OpenAdd to open that window modally for the given account and parent ids. The keyword screen
 * adds rank and price menu items, the idea screen adds an image action panel, and the phone, lists
 * and windows screens set the field-name prefix their text boxes compare against.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Editor.Application.CheckRankWin;
using Editor.Application.CustomControls.JwTextBox;
using Editor.Application.Manager;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.Add;
using Editor.Application.Operate.EditPanel;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;

namespace Editor.Application.Center
{
    /// <summary>Plan 列表（CenterListHelper）及其编辑面板。</summary>
    public class CenterPlanHelper : CenterListHelper
    {
        /// <summary>
        /// Every subclass follows this pattern; only the data type, the grid and the panel helper
        /// differ.
        /// </summary>
        public CenterPlanHelper(CenterPlan aControl) : base(aControl, EDataType.Plan, aControl.CenterPlanGrid)
        {
            var edit = new PlanEditHelper(aControl.Edit_Plan);
            // The edit panel does not keep its own selection; it asks this list which rows are
            // selected.
            edit.GetSelectedUuid = GetSelectedUuid;
            // The edit helper is not stored in a field; the delegates keep it alive.
            LoadEdit = edit.ToLoadData;
        }
    }

    /// <summary>Group 列表（CenterListHelper）及其编辑面板。</summary>
    public class CenterGroupHelper : CenterListHelper
    {
        public CenterGroupHelper(CenterGroup aControl) : base(aControl, EDataType.Group, aControl.CenterGroupGrid)
        {
            var edit = new GroupEditHelper(aControl.Edit_Group);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
        }
    }

    /// <summary>Keyword 列表（CenterListHelper）及其编辑面板。</summary>
    public class CenterKeywordHelper : CenterListHelper
    {
        public CenterKeywordHelper(CenterKeyword aControl) : base(aControl, EDataType.Keyword, aControl.CenterKeywordGrid)
        {
            var edit = new KeywordEditHelper(aControl.Edit_Keyword);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            // Looking up ranks opens the window directly, with no permission check here.
            aControl.Menu_LookingRank.Click += (s, e) => ShowRank(false);
            // Querying prices first checks the price permission and opens the window only if that
            // check passes.
            aControl.Menu_QueryPrice.Click += (s, e) => { if (CheckManager.Permission_QueryPrice()) ShowRank(true); };
        }

        /// <summary>查排名 / 查询价格：为选中的关键词打开查排名窗口（查询价格时勾选价格）。</summary>
        private void ShowRank(bool aPrice)
        {
            var key = MainManager.CurrentDBKey;
            var uuids = GetSelectedUuid();
            // The window opens only when there is a current account and SelectCheck accepts the
            // selected ids.
            if (key == null || !CheckManager.SelectCheck(uuids)) return;
            // All selected ids go in as one group keyed by the account's Key, and the window is
            // centred over the main window.
            var window = new EditorShowRank(key, new Dictionary<string, List<long>> { { key.Key, uuids } }) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            // Both menu items open the same window; only the preset of the price radio button
            // differs.
            window.RdBtn_QueryPrice.IsChecked = aPrice;
            window.ShowDialog();
        }
    }

    /// <summary>Idea 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterIdeaHelper : CenterListHelper
    {
        public CenterIdeaHelper(CenterIdea aControl) : base(aControl, EDataType.Idea, aControl.CenterIdeaGrid)
        {
            var edit = new IdeaEditHelper(aControl.Edit_Idea);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            // The image panel gets its account, target groups and selected images through
            // callbacks, so every action reads the state at the moment it runs. Image ids come
            // from the idea edit panel's image list, not from the idea grid, and refreshing the
            // images reloads the edit panel for the current account.
            new ImageActionHelper(aControl.ImageAction_Idea)
            {
                GetKey = () => MainManager.CurrentDBKey,
                // 选中创意所在的单元（与创意面板的图片相同），否则取树中选中的单元
                GetGroupIds = () =>
                {
                    var ids = GetSelectedUuid();
                    return ids.Count > 0 ? BIdea.GetGroupIDList(MainManager.CurrentDBKey, ids) : MainManager.GetTreeSelectGroupIndex();
                },
                GetSelectedUuid = () => aControl.Edit_Idea.ImageListView.SelectedItems.OfType<MImage>().Select(i => i.ID).ToList(),
                GetAllUuid = () => aControl.Edit_Idea.ImageListView.Items.OfType<MImage>().Select(i => i.ID).ToList(),
                DisplayImageList = () => edit.ToLoadData(MainManager.CurrentDBKey),
            };
            // The add window is shown modally, so the caller blocks until it closes.
            OpenAdd = (key, parents) => new IdeaAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>电话列表（CenterListHelper）：下方的电话编辑面板，添加打开 PhoneAdd。</summary>
    public class CenterPhoneHelper : CenterListHelper
    {
        public CenterPhoneHelper(CenterPhone aControl) : base(aControl, EDataType.Phone, aControl.CenterPhoneGrid)
        {
            var edit = new PhoneEditHelper(aControl.Edit_Phone);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            // 电话面板按 "TextBox_Num" 比较字段名
            EditorTextBox.SetFieldPrefix(aControl.Edit_Phone, "TextBox_");
            OpenAdd = (key, parents) => new PhoneAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>Sublink 列表（CenterListHelper）及其编辑面板。</summary>
    public class CenterSublinkHelper : CenterListHelper
    {
        public CenterSublinkHelper(CenterSublink aControl) : base(aControl, EDataType.Sublink, aControl.CenterSublinkGrid)
        {
            var edit = new SublinkEditHelper(aControl.Edit_Sublink);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
        }
    }

    /// <summary>MobileShortSublinks 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterMobileShortSublinksHelper : CenterListHelper
    {
        public CenterMobileShortSublinksHelper(CenterMobileShortSublinks aControl) : base(aControl, EDataType.MobileShortSublinks, aControl.CenterMobileShortSublinksGrid)
        {
            // Only the add window is wired here; no edit helper is created and LoadEdit is not
            // assigned.
            OpenAdd = (key, parents) => new MobileShortSublinksAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>PCShortSublinks 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterPCShortSublinksHelper : CenterListHelper
    {
        public CenterPCShortSublinksHelper(CenterPCShortSublinks aControl) : base(aControl, EDataType.PCShortSublinks, aControl.CenterPCShortSublinksGrid)
        {
            // As with the mobile short sublinks, only OpenAdd is set here.
            OpenAdd = (key, parents) => new PCShortSublinksAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>ShortGuides 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterShortGuidesHelper : CenterListHelper
    {
        public CenterShortGuidesHelper(CenterShortGuides aControl) : base(aControl, EDataType.ShortGuides, aControl.CenterShortGuidesGrid)
        {
            var edit = new ShortGuidesEditHelper(aControl.Edit_ShortGuides);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            OpenAdd = (key, parents) => new ShortGuidesAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>Guides 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterGuidesHelper : CenterListHelper
    {
        public CenterGuidesHelper(CenterGuides aControl) : base(aControl, EDataType.Guides, aControl.CenterGuidesGrid)
        {
            var edit = new GuidesEditHelper(aControl.Edit_Guides);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            OpenAdd = (key, parents) => new GuidesAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>Links 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterLinksHelper : CenterListHelper
    {
        public CenterLinksHelper(CenterLinks aControl) : base(aControl, EDataType.Links, aControl.CenterLinksGrid)
        {
            // Only OpenAdd is set here; no edit panel helper is created.
            OpenAdd = (key, parents) => new LinksAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>Lists 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterListsHelper : CenterListHelper
    {
        public CenterListsHelper(CenterLists aControl) : base(aControl, EDataType.Lists, aControl.CenterListsGrid)
        {
            var edit = new ListsEditHelper(aControl.Edit_Lists);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            // 列表面板按 nameof(ListsController.Control_X) 即 "Control_X" 比较字段名
            EditorTextBox.SetFieldPrefix(aControl.Edit_Lists, "Control_");
            OpenAdd = (key, parents) => new ListsAdd(key, parents).ShowDialog();
        }
    }

    /// <summary>Windows 列表（CenterListHelper）及其编辑面板和添加窗口。</summary>
    public class CenterWindowsHelper : CenterListHelper
    {
        public CenterWindowsHelper(CenterWindows aControl) : base(aControl, EDataType.Windows, aControl.CenterWindowsGrid)
        {
            var edit = new WindowsEditHelper(aControl.Edit_Windows);
            edit.GetSelectedUuid = GetSelectedUuid;
            LoadEdit = edit.ToLoadData;
            // 橱窗面板按 "TextBox_Title1" 等完整的控件名比较字段名
            EditorTextBox.SetFieldPrefix(aControl.Edit_Windows, "TextBox_");
            OpenAdd = (key, parents) => new WindowsAdd(key, parents).ShowDialog();
        }
    }
}
