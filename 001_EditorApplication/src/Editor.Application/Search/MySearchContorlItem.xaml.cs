/*
 * A WPF user control for one row of a search-condition builder. The user picks a column for the
 * row's data type, picks a comparison sign, and enters values in editors that are generated for
 * that column: checkboxes, a text box or a date picker. The constructor stores the type,
 * setControl chooses the column list, and loadEvent fills the column combo and selects its first
 * entry, which runs ComboBox_columns_SelectionChanged to build the sign list and the editors.
 * MySearchModel reads the editors back into an MSearchItem through GetSearchValue, and
 * SetSearchContorlItem does the reverse for a saved item. RefreshControl switches between the
 * editing panel and a read-only summary, and the add, delete and click actions go to the host
 * through the delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Editor.Application.ExControls.Controls.Filter;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.CommEnum;
using Editor.Domain.SQL.Enum;
using Pro.Common;
using Pro.ExControls.Controls;

namespace Editor.Application.Search
{
    /// <summary>
    /// MySearchContorlItem 搜索条目模板
    /// </summary>
    public partial class MySearchContorlItem : UserControl
    {
        /// <summary>
        /// Callback type for the Add button; it carries no arguments, so the host decides where a
        /// new row goes.
        /// </summary>
        public delegate void AddItems();

        /// <summary>
        /// Callback type raised when the row's panel is pressed; it passes this row so the host can
        /// tell which row to put into edit mode.
        /// </summary>
        public delegate void EditorItem(MySearchContorlItem item);

        /// <summary>
        /// Callback type for the Delete button; it passes this row so the host can remove this
        /// exact instance.
        /// </summary>
        public delegate void RemoveItems(MySearchContorlItem item);

        /// <summary>
        /// Columns offered in ComboBox_columns. setControl replaces this with a CommonDataSource
        /// collection chosen by SelectedTab. When no branch there matches, it keeps the empty
        /// collection from the constructor, and the combo then has no entries. SetSearchContorlItem
        /// also searches it to find the column of a saved condition.
        /// </summary>
        private ObservableCollection<EAdSearchAll> ListColumns;

        /// <summary>
        /// 当前项列
        /// </summary>
        private EAdSearchAll _myColumn;

        /// <summary>
        /// 是显示编辑控件
        /// </summary>
        private bool _isEditor;

        /// <summary>
        /// 当前显示的内容类型
        /// </summary>
        private EDataType _myLiveType;

        /// <summary>
        /// Backing value for MyIndex. Because it is a public field, writing it directly does not
        /// update Label_Index or DisplayIndex; only the MyIndex setter does.
        /// </summary>
        public int SerialNumber;

        /// <summary>
        /// Must be assigned before the Add button is used, because Button_Add_Click invokes it
        /// directly.
        /// </summary>
        public AddItems AddItemClick;
        /// <summary>
        /// Must be assigned before the user presses the row's panel, because MyPanel_MouseDown
        /// invokes it directly.
        /// </summary>
        public EditorItem EditorItemClick = null;

        /// <summary>
        /// Must be assigned before the Delete button is used, because Button_Delete_Click invokes
        /// it with this row.
        /// </summary>
        public RemoveItems RemoveItemClick;

        /// <summary>
        /// Column currently chosen in ComboBox_columns, written by the selection handler. Its
        /// AttachSearchColumnData value type decides which editors GetSearchValue and
        /// GetColumnValueText read.
        /// </summary>
        public EAdSearchAll MyColumn
        {
            get { return _myColumn; }
            set { _myColumn = value; }
        }

        /// <summary>
        /// Data type of the row, fixed by the constructor. setControl uses it to choose the column
        /// list, and SetSearchContorlItem rejects saved items whose table belongs to another type.
        /// Changing it later does not reload ListColumns or the combo.
        /// </summary>
        public EDataType SelectedTab
        {
            get { return _myLiveType; }
            set { _myLiveType = value; }
        }

        /// <summary>
        /// Construction order matters. SelectedTab is set before setControl reads it,
        /// InitializeComponent creates the named controls that loadEvent touches, and setControl
        /// must fill ListColumns before loadEvent builds the column combo from it.
        /// </summary>
        public MySearchContorlItem(EDataType type)
        {
            // Fallback list used when setControl finds no list for the given type.
            ListColumns = new ObservableCollection<EAdSearchAll>();
            SelectedTab = type;
            InitializeComponent();
            // Picks the column list for SelectedTab; this must run before loadEvent.
            setControl();
            loadEvent();
        }

        /// <summary>
        /// Wires the button, panel and combo handlers, then fills ComboBox_columns from ListColumns
        /// and selects its first column.
        /// </summary>
        private void loadEvent()
        {
            #region 【绑定事件】

            Button_Add.Click += Button_Add_Click;
            Button_Delete.Click += Button_Delete_Click;
            this.MyPanel.MouseDown += MyPanel_MouseDown;
            // The handler is attached before SelectedIndex is set below, so selecting the first
            // column already builds the sign list and the value editors.
            ComboBox_columns.SelectionChanged += ComboBox_columns_SelectionChanged;

            #endregion

            #region 【初始化下拉列表--字段】

            try
            {
                // Each column is wrapped in a SearchColumnItem so that the combo shows the column
                // description produced by its ToString.
                ObservableCollection<SearchColumnItem> oro = new ObservableCollection<SearchColumnItem>();
                foreach (var l in ListColumns)
                {
                    oro.Add(new SearchColumnItem(l));
                }

                // The combo's items, and so its SelectedItem, are SearchColumnItem instances; the
                // selection handler and SetSearchContorlItem cast them back to that type.
                ListCollectionView listColumnsView = new ListCollectionView(oro);

                this.ComboBox_columns.ItemsSource = listColumnsView;

                // Moving from no selection to index 0 raises SelectionChanged, which fills
                // ComboBox_where and StackPanelContent for the first column.
                this.ComboBox_columns.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                // A failure is only logged, so the row stays with whatever was built up to that
                // point.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            #endregion
        }

        /// <summary>
        /// 为集合类型的列生成可选项
        /// </summary>
        private void setCollectionValues()
        {
            // Builds the checkboxes for the Collection value type and does nothing for other
            // types. It is called from the selection handler after StackPanelContent has been
            // cleared. Each checkbox's Tag holds the option value. GetSearchValue returns that Tag
            // as a string, and SetControlValues matches saved strings against it.
            if (MyColumn.AttachSearchColumnData().ValueType != SearchColumnValueType.Collection)
            {
                return;
            }

            switch (MyColumn)
            {
                // Every pause column, under both naming styles, gets the same two EPause options,
                // 0 and 1.
                case EAdSearchAll.CampaignPause:
                case EAdSearchAll.AdgroupPause:
                case EAdSearchAll.KeywordPause:
                case EAdSearchAll.IdeaPause:
                case EAdSearchAll.SublinkPause:
                case EAdSearchAll.MobileSublinkPause:
                case EAdSearchAll.ImagePause:
                case EAdSearchAll.WindowsPause:
                case EAdSearchAll.GuidePause:
                case EAdSearchAll.LinkPause:
                case EAdSearchAll.ListPause:
                case EAdSearchAll.ShortSublinkPause:
                case EAdSearchAll.ShortGuidePause:
                case EAdSearchAll.PanlPause:
                case EAdSearchAll.GroupPause:
                case EAdSearchAll.Keyword_Pause:
                case EAdSearchAll.Sublinks_Pause:
                case EAdSearchAll.Phone_Pause:
                case EAdSearchAll.Image_Pause:
                case EAdSearchAll.Windows_Pause:
                case EAdSearchAll.Guides_Pause:
                case EAdSearchAll.Platform_Pause:
                case EAdSearchAll.ListPages_Pause:
                case EAdSearchAll.YiDongZi_Pause:
                case EAdSearchAll.ShortGuides_Pause:
                case EAdSearchAll.MobileShortSublinks_Pause:
                    addEnumCheckBoxes(typeof(EPause), 0, 1);
                    break;

                // 各类的 OnlineStatus 列：可选的状态同 MySearchTemporarylItem.InitCheckBoxes
                case EAdSearchAll.Panl_OnlineStatus:
                    // The numbers are passed to addEnumCheckBoxes as they stand. The checkboxes
                    // appear in the order listed, so reordering these arguments reorders the UI.
                    addEnumCheckBoxes(typeof(EOnlineStatus), 1, 20, 21, 22, 23, 24);
                    break;

                case EAdSearchAll.Group_OnlineStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 25, 26, 27);
                    break;

                case EAdSearchAll.Keywords_OnlineStatus:
                    // This list is not in ascending order (15 comes between 12 and 13), and the
                    // checkboxes follow that order rather than a numeric one.
                    addEnumCheckBoxes(typeof(EOnlineStatus), 10, 11, 12, 15, 13, 14);
                    break;

                case EAdSearchAll.Idea_OnlineStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 30, 31, 32, 33, 34);
                    break;

                case EAdSearchAll.Sublinks_OnlineStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 40, 41, 42, 43, 44);
                    break;

                case EAdSearchAll.Phone_OnlineStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 16, 50, 51, 52);
                    break;

                case EAdSearchAll.Image_OnlineStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 60, 61, 62, 63);
                    break;

                case EAdSearchAll.Windows_OnlineStatus:
                case EAdSearchAll.Guides_OnlineStatus:
                case EAdSearchAll.Platform_OnlineStatus:
                case EAdSearchAll.ListPages_OnlineStatus:
                case EAdSearchAll.YiDongZi_OnlineStatus:
                case EAdSearchAll.ShortGuides_OnlineStatus:
                case EAdSearchAll.MobileShortSublinks_OnlineStatus:
                    // Seven OnlineStatus columns share one option set; adding a column to this
                    // group gives it exactly these five values.
                    addEnumCheckBoxes(typeof(EOnlineStatus), 70, 71, 72, 73, 74);
                    break;

                case EAdSearchAll.CampaignStatus:
                    // Options follow the order given here (200, 202, 204, 205, 203, 201), not
                    // numeric order.
                    addEnumCheckBoxes(typeof(EOnlineStatus), 200, 202, 204, 205, 203, 201);
                    break;

                case EAdSearchAll.AdgroupStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 300, 301, 302);
                    break;

                case EAdSearchAll.KeywordStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 400, 401, 403, 402, 404, 405);
                    break;

                case EAdSearchAll.IdeaStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 500, 501, 503, 502, 504);
                    break;

                case EAdSearchAll.SublinkStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 600, 601, 604, 602, 603);
                    break;

                case EAdSearchAll.MobileSublinkStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 703, 700, 701, 702);
                    break;

                case EAdSearchAll.ImageStatus:
                    addEnumCheckBoxes(typeof(EOnlineStatus), 900, 901, 902, 903);
                    break;

                case EAdSearchAll.WindowsStatus:
                case EAdSearchAll.GuideStatus:
                case EAdSearchAll.LinkStatus:
                case EAdSearchAll.ListStatus:
                case EAdSearchAll.ShortSublinkStatus:
                case EAdSearchAll.ShortGuideStatus:
                    // Six status columns share this one option set.
                    addEnumCheckBoxes(typeof(EOnlineStatus), 800, 801, 802, 803, 804);
                    break;

                case EAdSearchAll.KeywordMobileStatus:
                case EAdSearchAll.Keyword_MobileOnlineStatus:
                    // These options come from a CommonDataSource list instead of an enum. The Tag
                    // is item.Value as given, and GetSearchValue later stores it through ToString.
                    foreach (CommonControlItem item in CommonDataSource.KeywordMobileOnlineStatus)
                    {
                        CheckBox box = new CheckBox();
                        box.Content = item.Text;
                        box.Tag = item.Value;
                        StackPanelContent.Children.Add(box);
                    }
                    break;

                case EAdSearchAll.IdeaMobileStatus:
                case EAdSearchAll.Idea_MobileOnlineStatus:
                    // Same pattern as the keyword mobile status, but using the idea list from
                    // CommonDataSource.
                    foreach (CommonControlItem item in CommonDataSource.IdeaMobileOnlineStatus)
                    {
                        CheckBox box = new CheckBox();
                        box.Content = item.Text;
                        box.Tag = item.Value;
                        StackPanelContent.Children.Add(box);
                    }
                    break;

                case EAdSearchAll.SublinkDevice:
                case EAdSearchAll.ImageDevice:
                case EAdSearchAll.Sublinks_DeviceType:
                case EAdSearchAll.Image_DeviceType:
                    // All four device columns get the EDeviceType options 0 and 1.
                    addEnumCheckBoxes(typeof(EDeviceType), 0, 1);
                    break;

                case EAdSearchAll.MatchType:
                case EAdSearchAll.Keyword_MatchType:
                    // Enum.GetValues returns the members sorted by value. Each one is unboxed to
                    // int, so this relies on EMatchType having int as its underlying type. The
                    // member equal to 0 is skipped, and every other member gets one checkbox.
                    foreach (int value in Enum.GetValues(typeof(EMatchType)))
                    {
                        if (value != 0)
                        {
                            addEnumCheckBoxes(typeof(EMatchType), value);
                        }
                    }
                    break;

                // A Collection column not listed here gets no checkboxes. GetSearchValue then
                // returns an empty list, and MySearchModel returns null for the row.
                default:
                    break;
            }
        }

        /// <summary>
        /// For each number, Enum.ToObject produces the matching member of enumType, and
        /// GetAttachBinderData supplies its label. The raw int goes into Tag. For example, value 20
        /// gives Tag 20, which GetSearchValue stores as "20" and SetControlValues matches against
        /// "20".
        /// </summary>
        private void addEnumCheckBoxes(Type enumType, params int[] values)
        {
            foreach (int value in values)
            {
                CheckBox box = new CheckBox();
                box.Content = ((Enum)Enum.ToObject(enumType, value)).GetAttachBinderData();
                box.Tag = value;
                StackPanelContent.Children.Add(box);
            }
        }

        /// <summary>
        /// Maps SelectedTab to the CommonDataSource column list for that type. A type with no
        /// branch here, or an exception, leaves ListColumns as the empty collection made in the
        /// constructor.
        /// </summary>
        private void setControl()
        {
            try
            {
                // EDataType.Plan reads the list named SearchItemsPanl.
                if (SelectedTab == EDataType.Plan)
                {
                    ListColumns = CommonDataSource.SearchItemsPanl;
                }
                else if (SelectedTab == EDataType.Group)
                {
                    ListColumns = CommonDataSource.SearchItemsGroup;
                }
                else if (SelectedTab == EDataType.Keyword)
                {
                    ListColumns = CommonDataSource.SearchItemsKeyWord;
                }
                else if (SelectedTab == EDataType.Idea)
                {
                    ListColumns = CommonDataSource.SearchItemsIdea;
                }
                else if (SelectedTab == EDataType.Image)
                {
                    ListColumns = CommonDataSource.SearchItemsImage;
                }
                else if (SelectedTab == EDataType.Sublink)
                {
                    ListColumns = CommonDataSource.SearchItemsSublink;
                }
                else if (SelectedTab == EDataType.Phone)
                {
                    ListColumns = CommonDataSource.SearchItemsPhone;
                }
                else if (SelectedTab == EDataType.PCShortSublinks)
                {
                    ListColumns = CommonDataSource.SearchItemsPCShortSublinks;
                }
                else if (SelectedTab == EDataType.Windows)
                {
                    ListColumns = CommonDataSource.SearchItemsWindows;
                }
                else if (SelectedTab == EDataType.Guides)
                {
                    ListColumns = CommonDataSource.SearchItemsGuides;
                }
                else if (SelectedTab == EDataType.Links)
                {
                    ListColumns = CommonDataSource.SearchItemsLinks;
                }
                else if (SelectedTab == EDataType.Lists)
                {
                    ListColumns = CommonDataSource.SearchItemsLists;
                }
                else if (SelectedTab == EDataType.ShortGuides)
                {
                    ListColumns = CommonDataSource.SearchItemsShortGuides;
                }
                else if (SelectedTab == EDataType.MobileShortSublinks)
                {
                    ListColumns = CommonDataSource.SearchItemsMobileShortSublinks;
                }
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// The getter returns SerialNumber. The setter writes both the edit label and the display
        /// label as the number followed by "、", so 3 becomes "3、".
        /// </summary>
        public int MyIndex
        {
            get { return SerialNumber; }
            set
            {
                this.SerialNumber = value;
                this.Label_Index.Content = MyIndex + "、";
                this.DisplayIndex.Content = MyIndex + "、";
            }
        }


        /// <summary>
        /// Builds a new MSearchItem on each read: column name, table and value type come from
        /// MyColumn's metadata, the sign from ComboBox_where, and the values from GetSearchValue.
        /// It returns null when the value list is empty (no checkbox ticked, no date picked, or a
        /// Collection column with no options) and when any step throws. An untouched String box
        /// still yields [""], so that row is not null.
        /// </summary>
        public MSearchItem MySearchModel
        {
            get
            {
                try
                {
                    MSearchItem model = new MSearchItem();
                    model.ColumnName = MyColumn.AttachSearchColumnData().Name;
                    model.TableName = MyColumn.AttachSearchColumnData().DType;
                    model.ValueType = MyColumn.AttachSearchColumnData().ValueType;
                    // If ComboBox_where has no selected item, MySearchSign throws; the catch below
                    // logs it and the property returns null.
                    model.Sign = MySearchSign;
                    model.ValueList = GetSearchValue();
                    if (model.ValueList.Count == 0)
                    {
                        return null;
                    }
                    return model;
                }
                catch (Exception e)
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error("MySearchModel", e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the sign held by the SearchSignItem selected in ComboBox_where. A missing
        /// selection makes v null, so v.Sign throws.
        /// </summary>
        public ESqlSearchSign MySearchSign
        {
            get
            {
                var v = ComboBox_where.SelectedItem as SearchSignItem;
                return v.Sign;
            }
        }

        /// <summary>
        /// 根据Json文件，设置搜索项的信息
        /// </summary>
        /// <param name="modelValue"></param>
        public void SetSearchContorlItem(MSearchItem modelValue)
        {
            #region 【关系映射--大】

            // Restores a saved condition in three steps: resolve the column, select it (which
            // rebuilds the editors), then select the sign and fill the values. Any exception is
            // logged, and the row keeps its state at the point of failure.
            try
            {
                // Starting value used when neither the table switch below nor the ListColumns
                // lookup finds a column.
                EAdSearchAll setType = EAdSearchAll.关键词;
                // Each table case returns at once when the table does not belong to SelectedTab,
                // so a saved condition for another tab leaves this row unchanged. An unknown table
                // name falls to the default case and goes on with the lookup.
                switch (modelValue.TableName)
                {
                    case "JW_Plan":
                        if (SelectedTab != EDataType.Plan)
                        {
                            return;
                        }
                        // Column names not listed keep the starting value of setType; the
                        // ListColumns lookup after the switch can still replace it.
                        switch (modelValue.ColumnName)
                        {
                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;
                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;
                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            // The saved name "VideoID" maps to the member VideoId; the case label
                            // must match the stored string exactly, since string switch comparison
                            // is ordinal.
                            case "VideoID":
                                setType = EAdSearchAll.VideoId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;

                            case "DataStatus":
                                setType = EAdSearchAll.DataStatus;
                                break;

                            default:
                                break;
                        }
                        break;

                    case "JW_Group":
                        if (SelectedTab != EDataType.Group)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "BaseType":
                                setType = EAdSearchAll.BaseType;
                                break;

                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "AdgroupId":
                                setType = EAdSearchAll.AdgroupId;
                                break;

                            case "FacilityCategory":
                                setType = EAdSearchAll.FacilityCategory;
                                break;

                            case "ModifyTime":
                                setType = EAdSearchAll.ModifyTime;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;

                            case "DataStatus":
                                setType = EAdSearchAll.DataStatus;
                                break;

                            default:
                                break;
                        }
                        break;

                    case "JW_Keyword":
                        if (SelectedTab != EDataType.Keyword)
                        {
                            return;
                        }
                        switch (modelValue.ColumnName)
                        {
                            case "AdgroupId":
                                setType = EAdSearchAll.AdgroupId;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "BaseType":
                                setType = EAdSearchAll.BaseType;
                                break;

                            case "BaseWord":
                                setType = EAdSearchAll.BaseWord;
                                break;
                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;
                            case "Keyword":
                                setType = EAdSearchAll.Keyword;
                                break;
                            case "MatchType":
                                setType = EAdSearchAll.MatchType;
                                break;

                            case "Price":
                                setType = EAdSearchAll.Price;
                                break;

                            case "DisPrice":
                                setType = EAdSearchAll.DisPrice;
                                break;

                            case "MobilePrice":
                                setType = EAdSearchAll.MobilePrice;
                                break;

                            case "MobileDisPrice":
                                setType = EAdSearchAll.MobileDisPrice;
                                break;

                            case "OfflinePrice":
                                setType = EAdSearchAll.OfflinePrice;
                                break;
                            case "KeywordId":
                                setType = EAdSearchAll.KeywordId;
                                break;
                            case "Quality":
                                setType = EAdSearchAll.Quality;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;

                            default:
                                break;
                        }
                        break;

                    case "JW_Idea":
                        if (SelectedTab != EDataType.Idea)
                        {
                            return;
                        }
                        switch (modelValue.ColumnName)
                        {
                            case "Title":
                                setType = EAdSearchAll.Title;
                                break;

                            case "SubTitle":
                                setType = EAdSearchAll.SubTitle;
                                break;

                            case "Url":
                                setType = EAdSearchAll.Url;
                                break;

                            case "MobileUrl":
                                setType = EAdSearchAll.MobileUrl;
                                break;

                            case "IdeaTag":
                                setType = EAdSearchAll.IdeaTag;
                                break;

                            case "IdeaId":
                                setType = EAdSearchAll.IdeaId;
                                break;

                            case "Description1":
                                setType = EAdSearchAll.Description1;
                                break;

                            case "Description2":
                                setType = EAdSearchAll.Description2;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "AdgroupId":
                                setType = EAdSearchAll.AdgroupId;
                                break;

                            case "IdeaStatus":
                                setType = EAdSearchAll.IdeaStatus;
                                break;

                            case "UserName":
                                setType = EAdSearchAll.UserName;
                                break;

                            default:
                                break;
                        }
                        break;

                    case "JW_Sublink":
                        if (SelectedTab != EDataType.Sublink)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "SublinkId":
                                setType = EAdSearchAll.SublinkId;
                                break;

                            case "ExtraUrl":
                                setType = EAdSearchAll.ExtraUrl;
                                break;

                            case "SublinkName":
                                setType = EAdSearchAll.SublinkName;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_Phone":
                        if (SelectedTab != EDataType.Phone)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            // The phone table stores MobileSublinkId and MobileSublinkName, and
                            // these map to the shared SublinkId and SublinkName members.
                            case "MobileSublinkId":
                                setType = EAdSearchAll.SublinkId;
                                break;

                            case "ExtraUrl":
                                setType = EAdSearchAll.ExtraUrl;
                                break;

                            case "MobileSublinkName":
                                setType = EAdSearchAll.SublinkName;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "AdgroupId":
                                setType = EAdSearchAll.AdgroupId;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_PCShortSublinks":
                        if (SelectedTab != EDataType.PCShortSublinks)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "SublinkId":
                                setType = EAdSearchAll.SublinkId;
                                break;
                            case "ExtraUrl":
                                setType = EAdSearchAll.ExtraUrl;
                                break;

                            case "SublinkName":
                                setType = EAdSearchAll.SublinkName;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;

                            case "ShortUrl":
                                setType = EAdSearchAll.ShortUrl;
                                break;

                            case "ShortName":
                                setType = EAdSearchAll.ShortName;
                                break;


                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_Windows":
                        if (SelectedTab != EDataType.Windows)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "WindowsId":
                                setType = EAdSearchAll.WindowsId;
                                break;

                            case "WindowsName":
                                setType = EAdSearchAll.WindowsName;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "AdgroupId":
                                setType = EAdSearchAll.AdgroupId;
                                break;

                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_Guides":
                        if (SelectedTab != EDataType.Guides)
                        {
                            return;
                        }
                        switch (modelValue.ColumnName)
                        {
                            case "GuideId":
                                setType = EAdSearchAll.GuideId;
                                break;
                            case "GuideName":
                                setType = EAdSearchAll.GuideName;
                                break;
                            case "GuideUrl":
                                setType = EAdSearchAll.GuideUrl;
                                break;
                            case "EquipType":
                                setType = EAdSearchAll.EquipType;
                                break;
                            case "HighlightWord":
                                setType = EAdSearchAll.HighlightWord;
                                break;
                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;
                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_Image":
                        if (SelectedTab != EDataType.Image)
                        {
                            return;
                        }
                        switch (modelValue.ColumnName)
                        {
                            case "ImageId":
                                setType = EAdSearchAll.ImageId;
                                break;

                            case "ImageUrl":
                                setType = EAdSearchAll.ImageUrl;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            default:
                                break;
                        }
                        break;

                    case "JW_Links":
                        if (SelectedTab != EDataType.Links)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "ExtraUrl":
                                setType = EAdSearchAll.ExtraUrl;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_Lists":
                        if (SelectedTab != EDataType.Lists)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "ListId":
                                setType = EAdSearchAll.ListId;
                                break;

                            case "ListName":
                                setType = EAdSearchAll.ListName;
                                break;

                            case "ListTitle":
                                setType = EAdSearchAll.ListTitle;
                                break;

                            case "ProvideStyle":
                                setType = EAdSearchAll.ProvideStyle;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "CampaignId":
                                setType = EAdSearchAll.CampaignId;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    case "JW_ShortGuides":
                        if (SelectedTab != EDataType.ShortGuides)
                        {
                            return;
                        }

                        switch (modelValue.ColumnName)
                        {
                            case "ExtraUrl":
                                setType = EAdSearchAll.ExtraUrl;
                                break;

                            case "GuideId":
                                setType = EAdSearchAll.GuideId;
                                break;

                            case "GuideName":
                                setType = EAdSearchAll.GuideName;
                                break;

                            case "ShortUrl":
                                setType = EAdSearchAll.ShortUrl;
                                break;

                            case "AccountID":
                                setType = EAdSearchAll.AccountID;
                                break;

                            case "UserId":
                                setType = EAdSearchAll.UserId;
                                break;

                            case "Status":
                                setType = EAdSearchAll.Status;
                                break;
                            default:
                                break;
                        }
                        break;

                    default:
                        break;
                }

                #endregion

                // 各列已指向 JW_* 表的真实列名：保存的条件按表、列名、值类型找回本页的列
                setType = ListColumns.Where(c => c.AttachSearchColumnData().DType == modelValue.TableName && c.AttachSearchColumnData().Name == modelValue.ColumnName
                    && c.AttachSearchColumnData().ValueType == modelValue.ValueType).Cast<EAdSearchAll?>().FirstOrDefault() ?? setType;

                // At this point setType holds the ListColumns match or, failing that, the switch
                // result. The Cast to a nullable type lets FirstOrDefault return null instead of
                // the enum's zero member, so the ?? fallback works.
                List<SearchSignItem> comboBoxList = new List<SearchSignItem>();
                // The combo items are compared by member name through ToString. The item is
                // assigned back from this enumeration because SearchColumnItem uses reference
                // equality, so only the exact instance is accepted as SelectedItem. When no item
                // matches, the column and sign combos keep their current state.
                foreach (var comboBoxItem in ComboBox_columns.ItemsSource)
                {
                    SearchColumnItem cbt = comboBoxItem as SearchColumnItem;
                    if (cbt.Column.ToString().Equals(setType.ToString()))
                    {
                        // Changing the selection runs ComboBox_columns_SelectionChanged. That
                        // rebuilds StackPanelContent for the new column and adds signs to
                        // ComboBox_where.Items, which are then replaced by comboBoxList below.
                        ComboBox_columns.SelectedItem = comboBoxItem;
                        this.ComboBox_where.Items.Clear();
                        foreach (var item in DicAdWheres.Value[cbt.Column])
                        {
                            comboBoxList.Add(new SearchSignItem(item));
                        }
                        this.ComboBox_where.ItemsSource = comboBoxList;
                        // Index 0 is a default that stays selected when the loop below finds no
                        // sign equal to the saved one.
                        this.ComboBox_where.SelectedIndex = 0;
                        break;
                    }
                }
                // The saved sign is compared against each SearchSignItem's Sign rather than the
                // item itself, because the items only have reference equality.
                foreach (var comboBoxItem in ComboBox_where.ItemsSource)
                {
                    SearchSignItem cbt = comboBoxItem as SearchSignItem;
                    if (cbt.Sign.Equals(modelValue.Sign))
                    {
                        ComboBox_where.SelectedItem = comboBoxItem;
                        break;
                    }
                }
                // Runs last because the editors it fills exist only after the column selection
                // above has rebuilt StackPanelContent.
                SetControlValues(modelValue);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// Puts saved values into the editors, choosing the branch by the saved ValueType rather
        /// than MyColumn's. If the two differ, no editor of that kind exists and nothing is filled.
        /// Exceptions, such as an empty ValueList in the Digital or DateTime branch, are logged.
        /// </summary>
        private void SetControlValues(MSearchItem modelValue)
        {
            #region 依据类型拆分类型

            try
            {
                SearchColumnValueType tv = modelValue.ValueType;
                switch (tv)
                {
                    case SearchColumnValueType.Collection:
                        foreach (var t in StackPanelContent.Children)
                        {
                            // The check is for the exact CheckBox type, so derived checkbox types
                            // would be skipped.
                            if (t.GetType() == typeof(CheckBox))
                            {
                                var r = t as CheckBox;
                                // A box is ticked when its Tag string equals any saved value;
                                // boxes are never unticked here, so earlier ticks are kept.
                                foreach (string value in modelValue.ValueList)
                                {
                                    if (r.Tag.ToString().Equals(value))
                                    {
                                        r.IsChecked = true;
                                    }
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.Digital:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox))
                            {
                                var r = t as MyTextBox;
                                //判断，拆分
                                string txt = modelValue.ValueList[0];
                                if (txt == "")
                                {
                                    r.Text = "";
                                }
                                else
                                {
                                    r.Text = txt;
                                }
                            }
                        }

                        break;

                    case SearchColumnValueType.String:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox))
                            {
                                var r = t as MyTextBox;
                                //判断，拆分
                                var value = "";
                                // Rebuilds the multi-line text by joining values with "\r\n",
                                // which reverses the split in GetSearchValue; for example ["a",
                                // "b"] becomes "a\r\nb".
                                bool isFirst = true;
                                foreach (string iObj in modelValue.ValueList)
                                {
                                    if (!isFirst)
                                    {
                                        value += "\r\n";
                                    }
                                    else
                                    {
                                        isFirst = false;
                                    }
                                    value += iObj;
                                }
                                r.Text = value;
                            }
                        }
                        break;

                    case SearchColumnValueType.DateTime:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(DatePicker))
                            {
                                var r = t as DatePicker;
                                // Convert.ToDateTime parses the first saved value using the
                                // current culture. The break means only the first DatePicker is
                                // set.
                                r.SelectedDate = Convert.ToDateTime(modelValue.ValueList[0]);
                                break;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            #endregion
        }

        /// <summary>
        /// Reads the current editors according to MyColumn's value type and returns their values as
        /// strings, which MySearchModel uses as its ValueList. If an exception occurs, it is logged
        /// and the values collected so far are returned.
        /// </summary>
        private List<string> GetSearchValue()
        {
            List<string> objReturn = new List<string>();
            #region 【判断选择的类型--字段】

            try
            {
                var columnType = MyColumn.AttachSearchColumnData().ValueType;
                switch (columnType)
                {
                    case SearchColumnValueType.Collection:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(CheckBox))
                            {
                                var r = t as CheckBox;
                                // Only ticked boxes contribute, each as its Tag string, so ticking
                                // nothing gives an empty list.
                                if ((bool)r.IsChecked)
                                {
                                    objReturn.Add(r.Tag.ToString());
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.Digital:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox))
                            {
                                var r = t as MyTextBox;

                                if (r.Text == r.DefaultText)
                                {
                                    objReturn.Add("0");
                                }
                                else if (r.DefaultText == "至" && r.Text == "")
                                {
                                    objReturn.Add("MaxValue");
                                }
                                else
                                {
                                    double sheight = MyConvert.ToDouble(r.Text);
                                    objReturn.Add(sheight.ToString());
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.String:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox))
                            {
                                var r = t as MyTextBox;
                                //判断，拆分
                                if (r.Text != r.DefaultText)
                                {
                                    // For Title and 导航名称, the text is split without dropping empty
                                    // lines and blank lines become "", so line positions are kept:
                                    // "a\r\n\r\nb" gives ["a", "", "b"]. Other columns drop blank
                                    // lines and give ["a", "b"]. Every kept entry is trimmed.
                                    if (MyColumn == EAdSearchAll.Title || MyColumn == EAdSearchAll.导航名称)
                                    {
                                        var _v = r.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                                        for (int iIndex = 0; iIndex < _v.Count(); iIndex++)
                                        {
                                            string iObj = _v[iIndex];
                                            if (string.IsNullOrEmpty(iObj.Trim()))
                                            {
                                                objReturn.Add("");
                                            }
                                            else
                                            {
                                                objReturn.Add(iObj.Trim());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var _v = r.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                        for (int iIndex = 0; iIndex < _v.Count(); iIndex++)
                                        {
                                            string iObj = _v[iIndex];
                                            if (!string.IsNullOrEmpty(iObj.Trim()))
                                            {
                                                objReturn.Add(iObj.Trim());
                                            }
                                        }
                                    }
                                    // Keeps only the first 1000 entries; for example, 1203 lines
                                    // lose the last 203.
                                    if (objReturn.Count > 1000)
                                    {
                                        objReturn.RemoveRange(1000, objReturn.Count - 1000);
                                    }
                                }
                                else
                                {
                                    // An untouched box yields a single empty string, so
                                    // MySearchModel still returns an item for this row instead of
                                    // null.
                                    objReturn.Add("");
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.DateTime:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(DatePicker))
                            {
                                var r = t as DatePicker;
                                if (r.SelectedDate != null)
                                {
                                    // A picked date is stored in the custom format yyyy-MM-dd, for
                                    // example 2-digit month and day. With no date picked nothing
                                    // is added, and MySearchModel returns null.
                                    objReturn.Add(((DateTime)r.SelectedDate).ToString("yyyy-MM-dd"));
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            #endregion
            return objReturn;
        }

        /// <summary>
        /// Fills the read-only summary shown when the row is not being edited: the index label, the
        /// column description, the sign text and the value summary. The value text is also used as
        /// the tooltip, so long lists can be read in full.
        /// </summary>
        private void RefreshDisplayPanel()
        {
            this.DisplayIndex.Content = this.MyIndex + "、";
            this.DisplayName.Content = MyColumn.AttachSearchColumnData().Description;
            this.DisplayWhere.Content = GetSelectedSignText();
            this.DisplayValue.Text = GetColumnValueText();
            this.DisplayValue.ToolTip = GetColumnValueText();
        }

        /// <summary>
        /// ComboBox_where.Text is the selected SearchSignItem's ToString, that is, the sign's
        /// GetAttachBinderData text. The exact texts "AND" and "OR" are replaced by the strings
        /// shown, and any other sign text passes through unchanged. The OR replacement keeps its
        /// leading space.
        /// </summary>
        private string GetSelectedSignText()
        {
            string strWhere = ComboBox_where.Text;
            if (strWhere == "AND")
            {
                return strWhere = "并且";
            }
            if (strWhere == "OR")
            {
                return strWhere = " 或者";
            }
            return strWhere;
        }

        /// <summary>
        /// true shows the edit panel with an arrow cursor and a light gray (245, 245, 245)
        /// background. false shows the summary with a hand cursor and no background, and recomputes
        /// the summary from the current editors.
        /// </summary>
        public void RefreshControl(bool show)
        {
            _isEditor = show;

            if (show)
            {
                ///编辑控件
                OptionPanel.Visibility = System.Windows.Visibility.Visible;
                DisplayPanel.Visibility = System.Windows.Visibility.Collapsed;
                MyPanel.Cursor = Cursors.Arrow;
                MyPanel.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            }
            else
            {
                ///显示控件
                OptionPanel.Visibility = System.Windows.Visibility.Collapsed;
                DisplayPanel.Visibility = System.Windows.Visibility.Visible;
                MyPanel.Cursor = Cursors.Hand;
                MyPanel.Background = null;
                RefreshDisplayPanel();
            }
        }

        /// <summary>
        /// Builds the summary text for the display panel from the current editors; it returns an
        /// empty string for an unknown type or after a logged exception.
        /// </summary>
        private string GetColumnValueText()
        {
            string strReturn = "";

            try
            {
                var columnType = MyColumn.AttachSearchColumnData().ValueType;
                switch (columnType)
                {
                    case SearchColumnValueType.Collection:
                        // Labels of the ticked boxes are joined by "、"; ticking A and C gives
                        // "A、C", and ticking nothing gives "".
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(CheckBox))
                            {
                                var r = t as CheckBox;
                                if ((bool)r.IsChecked)
                                {
                                    if (!string.IsNullOrEmpty(strReturn))
                                    {
                                        strReturn += "、";
                                    }
                                    strReturn += r.Content;
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.Digital:
                        // Each matching box overwrites the result, so the last box wins. Empty
                        // text is shown as "无".
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox) || t.GetType() == typeof(TextBox))
                            {
                                strReturn = ((TextBox)t).Text;
                                if (((TextBox)t).Text == "")
                                {
                                    strReturn = "无";
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.String:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(MyTextBox))
                            {
                                var stxtBox = t as MyTextBox;
                                if (stxtBox.Text != stxtBox.DefaultText)
                                {
                                    // This split uses '\r' and '\n' as separate characters and
                                    // drops empty parts, so "a\r\n\r\nb" shows as "a、b". Unlike
                                    // GetSearchValue, no trimming is done here.
                                    var _v = stxtBox.Text.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
                                    strReturn = string.Join("、", _v);
                                }
                                else
                                {
                                    strReturn = "";
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.DateTime:
                        foreach (var t in StackPanelContent.Children)
                        {
                            if (t.GetType() == typeof(DatePicker))
                            {
                                var r = t as DatePicker;
                                // Uses the DatePicker's own text, so the summary follows the Long
                                // format set when the picker was created.
                                strReturn = r.Text;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            return strReturn;
        }

        #region【Control评论事件】

        /// <summary>
        /// Runs whenever the column changes, including the selections made by loadEvent and
        /// SetSearchContorlItem. It records MyColumn, refills the sign combo for that column and
        /// replaces the value editors with ones suited to the column's value type.
        /// </summary>
        private void ComboBox_columns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var nowSelectItem = ComboBox_columns.SelectedItem as SearchColumnItem;
                // A null selection leaves the previous column, signs and editors in place.
                if (nowSelectItem == null) return;
                #region 【依据选择的值，设置显示的值】

                MyColumn = nowSelectItem.Column;

                // ItemsSource must be cleared before Items can be cleared or added to, because WPF
                // throws an InvalidOperationException when Items is changed while an ItemsSource
                // is set.
                ComboBox_where.ItemsSource = null;

                ComboBox_where.Items.Clear();
                foreach (var item in DicAdWheres.Value[nowSelectItem.Column])
                {
                    ComboBox_where.Items.Add(new SearchSignItem(item));
                }
                // Selects the first allowed sign as the default.
                ComboBox_where.SelectedIndex = 0;

                // Clearing drops the old editors along with anything typed in them, so switching
                // columns discards the values entered for the previous column.
                StackPanelContent.Children.Clear();
                {
                    var columnType = MyColumn.AttachSearchColumnData().ValueType;
                    switch (columnType)
                    {
                        case SearchColumnValueType.String:
                            MyTextBox t1 = new MyTextBox();
                            t1.IsDigitalText = false;
                            t1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                            t1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                            // AcceptsReturn lets Enter add new lines, and GetSearchValue splits on
                            // those "\r\n" breaks to get one value per line.
                            t1.AcceptsReturn = true;
                            t1.Height = 80;//共计5行
                            StackPanelContent.Children.Add(t1);
                            break;

                        case SearchColumnValueType.Collection:
                            setCollectionValues();
                            break;

                        case SearchColumnValueType.Digital:
                            MyTextBox t2 = new MyTextBox();
                            t2.IsDigitalText = true;

                            // Only the keyword table's Price column gets this DefaultText. Text
                            // left equal to it is read by GetSearchValue as "0".
                            if (MyColumn.AttachSearchColumnData().Name == "Price" &&
                                MyColumn.AttachSearchColumnData().DType == "JW_Keyword")
                            {
                                t2.DefaultText = "无门槛";
                            }

                            t2.Height = 25;
                            StackPanelContent.Children.Add(t2);
                            break;

                        case SearchColumnValueType.DateTime:
                            DatePicker t3 = new DatePicker();
                            // The Long format decides how r.Text appears in the summary built by
                            // GetColumnValueText.
                            t3.SelectedDateFormat = DatePickerFormat.Long;
                            t3.Height = 25;
                            StackPanelContent.Children.Add(t3);
                            break;

                        default:
                            break;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("选项更改出错", ex);
            }
        }

        private void ComboBox_signs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        #endregion
        #region 【控件事件】

        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Passes this instance so the host can remove exactly this row.
            RemoveItemClick(this);
        }

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            AddItemClick();
        }

        private void MyPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Fires on any mouse-down inside MyPanel, including while the row is already in edit
            // mode.
            EditorItemClick(this);
        }
        #endregion

        #region 【下拉框-模板】
        /// <summary>
        /// Combo item for a comparison sign. ToString supplies the displayed text, which
        /// GetSelectedSignText reads back through ComboBox_where.Text. Equals and GetHashCode keep
        /// reference identity, so two items with the same sign are not equal; code that needs to
        /// match compares Sign instead.
        /// </summary>
        private class SearchSignItem
        {
            private ESqlSearchSign sign;

            public SearchSignItem(ESqlSearchSign i)
            {
                this.Sign = i;
            }

            public ESqlSearchSign Sign
            {
                get { return this.sign; }
                set { this.sign = value; }
            }

            public override string ToString()
            {
                return this.Sign.GetAttachBinderData();
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

        }

        /// <summary>
        /// Combo item for a column, displayed through its Description. Because equality is by
        /// reference, ComboBox_columns.SelectedItem only accepts the exact instance stored in the
        /// ListCollectionView, which is why SetSearchContorlItem assigns items taken from
        /// ItemsSource.
        /// </summary>
        private class SearchColumnItem
        {
            private EAdSearchAll column;

            public SearchColumnItem(EAdSearchAll i)
            {
                this.Column = i;
            }

            public EAdSearchAll Column
            {
                get { return this.column; }
                set { this.column = value; }
            }

            public override string ToString()
            {
                return this.Column.AttachSearchColumnData().Description;
            }


            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }
        }
        #endregion
    }
}
