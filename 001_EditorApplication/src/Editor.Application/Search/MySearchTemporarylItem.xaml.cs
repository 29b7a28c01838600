/*
 * Presents one search condition row of the filter UI and converts it to and from an MSearchItem.
 * The constructor picks the column list for its tab and fills the column combo box. Each column
 * selection runs Changed, which refills the operator list from DicAdWheres and rebuilds the value
 * editor to suit the column's value type: a text box, a digital box, check boxes or a date picker.
 * MySearchModel reads the column metadata, the chosen operator and the editor values into a new
 * MSearchItem, and SetSearchContorlItem does the reverse from saved table and column names.
 * RefreshControl switches between the editors and a read-only summary, and the owner receives add,
 * remove and edit requests through three delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Editor.Application.ExControls.Controls.Filter;
using Editor.Domain.CommEnum;
using Editor.Domain.SQL.Enum;
using System.Collections.ObjectModel;
using Pro.Common;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SYSConfig.Entries;


namespace Editor.Application.Search
{
    /// <summary>
    /// MySearchTemporarylItem.xaml 的交互逻辑
    /// </summary>
    public partial class MySearchTemporarylItem : UserControl
    {
        #region 变量
        /// <summary>
        /// Column list for the current tab, which RegisterEvents wraps into ComboBox_columns. It
        /// starts as an empty collection, and InitialSearchItem replaces it with the
        /// CommonDataSource list that matches SelectedTab. For a tab with no case there it stays
        /// empty, so the column combo box gets no entries and no editor is ever built.
        /// </summary>
        private ObservableCollection<EAdSearchAll> FisrtItemCollection = new ObservableCollection<EAdSearchAll>();//类即为Item1的数据源
        /// <summary>
        /// Backing store of MyColumn, the column chosen in ComboBox_columns. It decides which
        /// editor Changed builds, and it is the metadata source for SetSearchItemData,
        /// GetValueList, GetValueString and DisplayData. Until the first selection it holds the
        /// enum's default value.
        /// </summary>
        private EAdSearchAll columnItem;
        /// <summary>
        /// Signature of the add request raised by Button_Add; unlike the other two delegates it
        /// carries no row argument.
        /// </summary>
        public delegate void AddItems();

        /// <summary>
        /// Signature of the remove request; the row passes itself, so the owner knows which
        /// instance to drop.
        /// </summary>
        public delegate void RemoveItems(MySearchTemporarylItem item);

        /// <summary>
        /// Signature of the edit request raised by a mouse press on MyPanel; the row passes itself
        /// as the argument.
        /// </summary>
        public delegate void EditorItem(MySearchTemporarylItem item);

        /// <summary>
        /// Last value given to RefreshControl: true while the editors are shown, false while the
        /// read-only summary is shown.
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// Backing store of SelectedTab, the data type whose column list and table names this row
        /// works with.
        /// </summary>
        private EDataType selectedTab;
        #endregion
        /// <summary>
        /// The event lambdas in RegisterEvents invoke these three callback fields without a null
        /// check. The owner must assign each of them before the user can click Add, Delete or the
        /// row panel; an unassigned one raises NullReferenceException inside the click handler.
        /// </summary>
        public AddItems AddItemClick;
        public EditorItem EditorItemClick;
        public RemoveItems RemoveItemClick;

        /// <summary>
        /// Current search column. Only Changed sets it from the combo box selection; the other
        /// members only read it. Setting it from outside does not move the combo box or rebuild the
        /// editors, so GetValueList and SetSearchItemData would then pair this column's metadata
        /// with editors built for another column.
        /// </summary>
        public EAdSearchAll MyColumn
        {
            get { return columnItem; }
            set { columnItem = value; }
        }
        /// <summary>
        /// Tab this row was created for. The constructor sets it before InitialSearchItem reads it.
        /// SetSearchContorlItem compares it with a saved item's table so that it can reject
        /// conditions that belong to another tab.
        /// </summary>
        public EDataType SelectedTab
        {
            get { return selectedTab; }
            set { selectedTab = value; }
        }
        /// <summary>
        /// Row number behind MyIndex. Writing this field directly changes the number without
        /// refreshing Label_Index or DisplayIndex; only the MyIndex setter updates both labels.
        /// </summary>
        public int SerialNumber;
        /// <summary>
        /// The call order matters. SelectedTab must be set before InitialSearchItem picks the
        /// column list, and InitializeComponent must run before any named control is touched.
        /// InitialSearchItem must also run before RegisterEvents, which turns FisrtItemCollection
        /// into the column combo box and selects the first column, so the new row starts with a
        /// complete operator list and value editor.
        /// </summary>
        public MySearchTemporarylItem(EDataType type)
        {
            SelectedTab = type;
            InitializeComponent();
            InitialSearchItem();
            RegisterEvents();
        }

        /// <summary>
        /// Connects the buttons and the row panel to the owner's delegates, then loads the column
        /// list. The SelectionChanged handler is attached before the combo box is filled and
        /// SelectedIndex is set to 0, so selecting the first column already runs Changed and builds
        /// that column's operators and editor.
        /// </summary>
        private void RegisterEvents()
        {
            // Each lambda reads its delegate field only when the click happens, so a delegate
            // assigned after construction is the one that gets called.
            this.Button_Add.Click += new RoutedEventHandler((o, e) => { AddItemClick(); });
            this.Button_Delete.Click += new RoutedEventHandler((o, e) => { RemoveItemClick(this); });
            // Any mouse button pressed on MyPanel raises the edit request with this row, whether
            // or not the row is already selected.
            this.MyPanel.MouseDown += new MouseButtonEventHandler((o, e) => {
                EditorItemClick(this);
            
            });
            // Changed runs on every selection change, including those made in code here and in
            // SetSearchContorlItem.
            ComboBox_columns.SelectionChanged += new SelectionChangedEventHandler(this.Changed);

            try
            {
                // Each column enum is wrapped in a SearchColumnItem, so the combo box shows the
                // column's Description through ToString while the enum itself stays available as
                // Column.
                var collection = new ObservableCollection<SearchColumnItem>();
                foreach (var searchColumn in FisrtItemCollection)
                {
                    collection.Add(new SearchColumnItem(searchColumn));

                }
                // The wrappers are bound through a ListCollectionView. SetSearchContorlItem later
                // iterates ComboBox_columns.ItemsSource and expects every entry to be a
                // SearchColumnItem.
                ListCollectionView listColumns = new ListCollectionView(collection);

                this.ComboBox_columns.ItemsSource = listColumns;
                // Selecting index 0 fires Changed, which sets MyColumn and builds the operator
                // list and editor for the first column in the tab's list.
                this.ComboBox_columns.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                // Any exception here is only logged. Construction continues, and the row keeps
                // whatever the combo box held when the failure happened.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
            
        }


        /// <summary>
        /// 视图数据源选择下，第三个控件选择数据源
        /// </summary>
        void Changed(object o, SelectionChangedEventArgs e)
        {
            // Handler for column changes. It sets MyColumn, refills ComboBox_where with the
            // operators allowed for that column, and replaces the value editor in
            // StackPanelContent with one that suits the column's ValueType. An exception is logged
            // and leaves the row partly rebuilt.
            try
            {
                // SelectedItem is null when the selection is cleared; the handler then returns and
                // keeps the previous MyColumn and editors.
                var selectedColumn = ComboBox_columns.SelectedItem as SearchColumnItem;
                if(selectedColumn == null)
                {
                    return;
                }
                // MyColumn has to be updated before the switch below, because both the ValueType
                // lookup and InitCheckBoxes read it.
                MyColumn = selectedColumn.Column;


                // ItemsSource is set to null first because SetSearchContorlItem may have bound the
                // operator list to a List. WPF does not allow Items to be changed directly while
                // an ItemsSource is in use.
                this.ComboBox_where.ItemsSource = null;
                this.ComboBox_where.Items.Clear();

                // The operators come from DicAdWheres.Value, keyed by the column. Each one is
                // wrapped in a SearchSignItem, whose ToString gives the text shown in the list and
                // later read back by GetWherePraseseString.
                foreach (ESqlSearchSign key in DicAdWheres.Value[selectedColumn.Column])
                {
                    this.ComboBox_where.Items.Add(new SearchSignItem(key));
                }
                // The first allowed operator becomes the default, so MySearchSign has a selection
                // whenever the column has at least one operator.
                this.ComboBox_where.SelectedIndex = 0;

                // Old editors are removed before new ones are added. GetValueList, GetValueString
                // and SetSearchItemDataUi scan all children by exact type, so an editor left over
                // from the previous column would be read as well.
                this.StackPanelContent.Children.Clear();

                // The editor type follows the ValueType in the column's attached metadata. A
                // ValueType with no case here leaves StackPanelContent empty, GetValueList then
                // returns no values, and MySearchModel returns null.
                switch (Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).ValueType)
                {
                    case SearchColumnValueType.String:
                        // String columns get a multi-line text box: it accepts Return, is 80 high
                        // and shows scroll bars when needed. Several values can be entered, and
                        // GetValueList later splits them on the column's separator.
                        MyTextBox textBox = new MyTextBox();
                        textBox.IsDigitalText = false;
                        textBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                        textBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                        textBox.AcceptsReturn = true;
                        textBox.Height = 80;
                        this.StackPanelContent.Children.Add(textBox);
                        break;
                    case SearchColumnValueType.Collection:

                        // Collection columns get one check box per allowed value; InitCheckBoxes
                        // chooses them from MyColumn, which was set above.
                        InitCheckBoxes();

                        break;
                    case SearchColumnValueType.Digital:
                        // Digital columns get a single-line MyTextBox in numeric mode, 25 high.
                        MyTextBox digitalTextBox = new MyTextBox();
                        digitalTextBox.IsDigitalText = true;

                        // Only the column whose metadata Name is "Delivery" and whose DType is the
                        // keyword table name gets Common.KeywordImportScoreRequired as
                        // DefaultText. GetValueList checks for that DefaultText and turns an empty
                        // box into a separate marker value instead of a number.
                        if(Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).Name == "Delivery" && Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).DType == Editor.Domain.EditorDB.JW_Keyword.TableName)
                        {
                            digitalTextBox.DefaultText = Common.KeywordImportScoreRequired;
                        }

                        digitalTextBox.Height = 25;
                        this.StackPanelContent.Children.Add(digitalTextBox);

                        break;

                    case SearchColumnValueType.DateTime:

                        // Date columns get a DatePicker in long format. GetValueList stores the
                        // chosen date as yyyy-MM-dd, and SetSearchItemDataUi parses the saved text
                        // back with Convert.ToDateTime.
                        DatePicker date = new DatePicker();
                        date.SelectedDateFormat = DatePickerFormat.Long;
                        date.Height = 25;
                        this.StackPanelContent.Children.Add(date);

                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors while rebuilding are only logged, so the code that changed the selection
                // never sees an exception.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Adds the check boxes for a Collection column to StackPanelContent. Each box shows the
        /// value's display text as Content and keeps the value itself in Tag. GetValueList stores
        /// Tag.ToString() for every ticked box, and SetSearchItemDataUi ticks the boxes whose Tag
        /// text equals a saved value, so the Tag values must stay stable for saved conditions to
        /// round-trip.
        /// </summary>
        private void InitCheckBoxes()
        {
            // Guard that makes the method do nothing for non-Collection columns, even if it is
            // called from somewhere other than Changed.
            if (Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).ValueType != SearchColumnValueType.Collection) return;
            switch (this.MyColumn)
            {
                // Plan status choices: six EOnlineStatus members, added in this fixed order, which
                // is also the order on screen.
                case EAdSearchAll.Panl_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_NotOnline = new CheckBox();
                        cb_EOnlineStatus_NotOnline.Content = EOnlineStatus.NotOnline.GetAttachBinderData();
                        // Tag holds the enum member cast to int. If this member's value were 2,
                        // for example, GetValueList would add "2" when the box is ticked, and a
                        // saved "2" would tick it again.
                        cb_EOnlineStatus_NotOnline.Tag = (int)EOnlineStatus.NotOnline;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_NotOnline);

                        CheckBox cb_EOnlineStatus_Resource_Delivery = new CheckBox();
                        cb_EOnlineStatus_Resource_Delivery.Content = EOnlineStatus.Resource_Delivery.GetAttachBinderData();
                        cb_EOnlineStatus_Resource_Delivery.Tag = (int)EOnlineStatus.Resource_Delivery;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Resource_Delivery);

                        CheckBox cb_EOnlineStatus_Resource_Spread = new CheckBox();
                        cb_EOnlineStatus_Resource_Spread.Content = EOnlineStatus.Resource_Spread.GetAttachBinderData();
                        cb_EOnlineStatus_Resource_Spread.Tag = (int)EOnlineStatus.Resource_Spread;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Resource_Spread);

                        CheckBox cb_EOnlineStatus_Resource_Idea = new CheckBox();
                        cb_EOnlineStatus_Resource_Idea.Content = EOnlineStatus.Resource_Idea.GetAttachBinderData();
                        cb_EOnlineStatus_Resource_Idea.Tag = (int)EOnlineStatus.Resource_Idea;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Resource_Idea);

                        CheckBox cb_EOnlineStatus_Resource_IdeaDelivery = new CheckBox();
                        cb_EOnlineStatus_Resource_IdeaDelivery.Content = EOnlineStatus.Resource_IdeaDelivery.GetAttachBinderData();
                        cb_EOnlineStatus_Resource_IdeaDelivery.Tag = (int)EOnlineStatus.Resource_IdeaDelivery;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Resource_IdeaDelivery);

                        CheckBox cb_EOnlineStatus_Resource_IdeaSpread = new CheckBox();
                        cb_EOnlineStatus_Resource_IdeaSpread.Content = EOnlineStatus.Resource_IdeaSpread.GetAttachBinderData();
                        cb_EOnlineStatus_Resource_IdeaSpread.Tag = (int)EOnlineStatus.Resource_IdeaSpread;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Resource_IdeaSpread);

                        break;
                    }

                // Groups offer a different subset of the shared EOnlineStatus enum. Each case adds
                // only its own members, so a status from another entity type cannot be chosen for
                // this column.
                case EAdSearchAll.Group_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Idea_Spread = new CheckBox();
                        cb_EOnlineStatus_Idea_Spread.Content = EOnlineStatus.Idea_Spread.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Spread.Tag = (int)EOnlineStatus.Idea_Spread;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Spread);

                        CheckBox cb_EOnlineStatus_Same_Item_Idea_Spread = new CheckBox();
                        cb_EOnlineStatus_Same_Item_Idea_Spread.Content = EOnlineStatus.Same_Item_Idea_Spread.GetAttachBinderData();
                        cb_EOnlineStatus_Same_Item_Idea_Spread.Tag = (int)EOnlineStatus.Same_Item_Idea_Spread;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Same_Item_Idea_Spread);

                        CheckBox cb_EOnlineStatus_Serve_Cookie = new CheckBox();
                        cb_EOnlineStatus_Serve_Cookie.Content = EOnlineStatus.Serve_Cookie.GetAttachBinderData();
                        cb_EOnlineStatus_Serve_Cookie.Tag = (int)EOnlineStatus.Serve_Cookie;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Serve_Cookie);

                        break;
                    }
                // Keyword status offers six members. The box named NotOnline here takes its tag
                // from Keyword_NotOnline, not from the NotOnline member used for plans.
                case EAdSearchAll.Keywords_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Running = new CheckBox();
                        cb_EOnlineStatus_Running.Content = EOnlineStatus.Running.GetAttachBinderData();
                        cb_EOnlineStatus_Running.Tag = (int)EOnlineStatus.Running;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Running);

                        CheckBox cb_EOnlineStatus_Pause_ExceedMaxPrice = new CheckBox();
                        cb_EOnlineStatus_Pause_ExceedMaxPrice.Content = EOnlineStatus.Pause_ExceedMaxPrice.GetAttachBinderData();
                        cb_EOnlineStatus_Pause_ExceedMaxPrice.Tag = (int)EOnlineStatus.Pause_ExceedMaxPrice;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Pause_ExceedMaxPrice);

                        CheckBox cb_EOnlineStatus_Temporary_Issue = new CheckBox();
                        cb_EOnlineStatus_Temporary_Issue.Content = EOnlineStatus.Temporary_Issue.GetAttachBinderData();
                        cb_EOnlineStatus_Temporary_Issue.Tag = (int)EOnlineStatus.Temporary_Issue;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Temporary_Issue);

                        CheckBox cb_EOnlineStatus_NotOnline = new CheckBox();
                        cb_EOnlineStatus_NotOnline.Content = EOnlineStatus.Keyword_NotOnline.GetAttachBinderData();
                        cb_EOnlineStatus_NotOnline.Tag = (int)EOnlineStatus.Keyword_NotOnline;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_NotOnline);

                        CheckBox cb_EOnlineStatus_Local_Opt = new CheckBox();
                        cb_EOnlineStatus_Local_Opt.Content = EOnlineStatus.Local_Opt.GetAttachBinderData();
                        cb_EOnlineStatus_Local_Opt.Tag = (int)EOnlineStatus.Local_Opt;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Local_Opt);

                        CheckBox cb_EOnlineStatus_Temporary_Idea = new CheckBox();
                        cb_EOnlineStatus_Temporary_Idea.Content = EOnlineStatus.Temporary_Idea.GetAttachBinderData();
                        cb_EOnlineStatus_Temporary_Idea.Tag = (int)EOnlineStatus.Temporary_Idea;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Temporary_Idea);

                        break;
                    }
                // Idea status offers the five Idea_ members: valid, paused, rejected, reviewing
                // and invalid.
                case EAdSearchAll.Idea_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Idea_Valid = new CheckBox();
                        cb_EOnlineStatus_Idea_Valid.Content = EOnlineStatus.Idea_Valid.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Valid.Tag = (int)EOnlineStatus.Idea_Valid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Valid);

                        CheckBox cb_EOnlineStatus_Idea_Paused = new CheckBox();
                        cb_EOnlineStatus_Idea_Paused.Content = EOnlineStatus.Idea_Paused.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Paused.Tag = (int)EOnlineStatus.Idea_Paused;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Paused);

                        CheckBox cb_EOnlineStatus_Idea_Rejected = new CheckBox();
                        cb_EOnlineStatus_Idea_Rejected.Content = EOnlineStatus.Idea_Rejected.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Rejected.Tag = (int)EOnlineStatus.Idea_Rejected;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Rejected);

                        CheckBox cb_EOnlineStatus_Idea_Reviewing = new CheckBox();
                        cb_EOnlineStatus_Idea_Reviewing.Content = EOnlineStatus.Idea_Reviewing.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Reviewing.Tag = (int)EOnlineStatus.Idea_Reviewing;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Reviewing);

                        CheckBox cb_EOnlineStatus_Idea_Invalid = new CheckBox();
                        cb_EOnlineStatus_Idea_Invalid.Content = EOnlineStatus.Idea_Invalid.GetAttachBinderData();
                        cb_EOnlineStatus_Idea_Invalid.Tag = (int)EOnlineStatus.Idea_Invalid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Idea_Invalid);

                        break;
                    }
                // Sublink status follows the same five-state pattern with the Sublink_ members.
                case EAdSearchAll.Sublinks_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Sublink_Valid = new CheckBox();
                        cb_EOnlineStatus_Sublink_Valid.Content = EOnlineStatus.Sublink_Valid.GetAttachBinderData();
                        cb_EOnlineStatus_Sublink_Valid.Tag = (int)EOnlineStatus.Sublink_Valid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Sublink_Valid);

                        CheckBox cb_EOnlineStatus_Sublink_Paused = new CheckBox();
                        cb_EOnlineStatus_Sublink_Paused.Content = EOnlineStatus.Sublink_Paused.GetAttachBinderData();
                        cb_EOnlineStatus_Sublink_Paused.Tag = (int)EOnlineStatus.Sublink_Paused;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Sublink_Paused);

                        CheckBox cb_EOnlineStatus_Sublink_Rejected = new CheckBox();
                        cb_EOnlineStatus_Sublink_Rejected.Content = EOnlineStatus.Sublink_Rejected.GetAttachBinderData();
                        cb_EOnlineStatus_Sublink_Rejected.Tag = (int)EOnlineStatus.Sublink_Rejected;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Sublink_Rejected);

                        CheckBox cb_EOnlineStatus_Sublink_Reviewing = new CheckBox();
                        cb_EOnlineStatus_Sublink_Reviewing.Content = EOnlineStatus.Sublink_Reviewing.GetAttachBinderData();
                        cb_EOnlineStatus_Sublink_Reviewing.Tag = (int)EOnlineStatus.Sublink_Reviewing;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Sublink_Reviewing);

                        CheckBox cb_EOnlineStatus_Sublink_Invalid = new CheckBox();
                        cb_EOnlineStatus_Sublink_Invalid.Content = EOnlineStatus.Sublink_Invalid.GetAttachBinderData();
                        cb_EOnlineStatus_Sublink_Invalid.Tag = (int)EOnlineStatus.Sublink_Invalid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Sublink_Invalid);

                        break;
                    }
                // Phone status uses Phone_NotOnline plus three further members. The variable names
                // repeat those of other cases, which the language allows because each case block
                // has its own braces.
                case EAdSearchAll.Phone_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_NotOnline = new CheckBox();
                        cb_EOnlineStatus_NotOnline.Content = EOnlineStatus.Phone_NotOnline.GetAttachBinderData();
                        cb_EOnlineStatus_NotOnline.Tag = (int)EOnlineStatus.Phone_NotOnline;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_NotOnline);

                        CheckBox cb_EOnlineStatus_Impala = new CheckBox();
                        cb_EOnlineStatus_Impala.Content = EOnlineStatus.Impala.GetAttachBinderData();
                        cb_EOnlineStatus_Impala.Tag = (int)EOnlineStatus.Impala;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Impala);

                        CheckBox cb_EOnlineStatus_KitePlane = new CheckBox();
                        cb_EOnlineStatus_KitePlane.Content = EOnlineStatus.KitePlane.GetAttachBinderData();
                        cb_EOnlineStatus_KitePlane.Tag = (int)EOnlineStatus.KitePlane;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_KitePlane);

                        CheckBox cb_EOnlineStatus_VariCell = new CheckBox();
                        cb_EOnlineStatus_VariCell.Content = EOnlineStatus.VariCell.GetAttachBinderData();
                        cb_EOnlineStatus_VariCell.Tag = (int)EOnlineStatus.VariCell;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_VariCell);

                        break;
                    }
                // Image status offers four Picture_ members and, unlike ideas and sublinks, no
                // paused state.
                case EAdSearchAll.Image_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Picture_Valid = new CheckBox();
                        cb_EOnlineStatus_Picture_Valid.Content = EOnlineStatus.Picture_Valid.GetAttachBinderData();
                        cb_EOnlineStatus_Picture_Valid.Tag = (int)EOnlineStatus.Picture_Valid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Picture_Valid);

                        CheckBox cb_EOnlineStatus_Picture_Reviewing = new CheckBox();
                        cb_EOnlineStatus_Picture_Reviewing.Content = EOnlineStatus.Picture_Reviewing.GetAttachBinderData();
                        cb_EOnlineStatus_Picture_Reviewing.Tag = (int)EOnlineStatus.Picture_Reviewing;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Picture_Reviewing);

                        CheckBox cb_EOnlineStatus_Picture_Rejected = new CheckBox();
                        cb_EOnlineStatus_Picture_Rejected.Content = EOnlineStatus.Picture_Rejected.GetAttachBinderData();
                        cb_EOnlineStatus_Picture_Rejected.Tag = (int)EOnlineStatus.Picture_Rejected;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Picture_Rejected);

                        CheckBox cb_EOnlineStatus_Picture_Invalid = new CheckBox();
                        cb_EOnlineStatus_Picture_Invalid.Content = EOnlineStatus.Picture_Invalid.GetAttachBinderData();
                        cb_EOnlineStatus_Picture_Invalid.Tag = (int)EOnlineStatus.Picture_Invalid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Picture_Invalid);

                        break;
                    }
                // Six columns share one list of five Extension_ statuses, so a further column of
                // this kind only needs its enum case added to this group.
                case EAdSearchAll.Windows_OnlineStatus:
                case EAdSearchAll.Guides_OnlineStatus:
                case EAdSearchAll.Platform_OnlineStatus:
                case EAdSearchAll.ListPages_OnlineStatus:
                case EAdSearchAll.YiDongZi_OnlineStatus:
                case EAdSearchAll.ShortGuides_OnlineStatus:
                    {
                        CheckBox cb_EOnlineStatus_Extension_Valid = new CheckBox();
                        cb_EOnlineStatus_Extension_Valid.Content = EOnlineStatus.Extension_Valid.GetAttachBinderData();
                        cb_EOnlineStatus_Extension_Valid.Tag = (int)EOnlineStatus.Extension_Valid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Extension_Valid);

                        CheckBox cb_EOnlineStatus_Extension_Reviewing = new CheckBox();
                        cb_EOnlineStatus_Extension_Reviewing.Content = EOnlineStatus.Extension_Reviewing.GetAttachBinderData();
                        cb_EOnlineStatus_Extension_Reviewing.Tag = (int)EOnlineStatus.Extension_Reviewing;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Extension_Reviewing);

                        CheckBox cb_EOnlineStatus_Extension_Rejected = new CheckBox();
                        cb_EOnlineStatus_Extension_Rejected.Content = EOnlineStatus.Extension_Rejected.GetAttachBinderData();
                        cb_EOnlineStatus_Extension_Rejected.Tag = (int)EOnlineStatus.Extension_Rejected;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Extension_Rejected);

                        CheckBox cb_EOnlineStatus_Extension_Paused = new CheckBox();
                        cb_EOnlineStatus_Extension_Paused.Content = EOnlineStatus.Extension_Paused.GetAttachBinderData();
                        cb_EOnlineStatus_Extension_Paused.Tag = (int)EOnlineStatus.Extension_Paused;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Extension_Paused);

                        CheckBox cb_EOnlineStatus_Extension_Invalid = new CheckBox();
                        cb_EOnlineStatus_Extension_Invalid.Content = EOnlineStatus.Extension_Invalid.GetAttachBinderData();
                        cb_EOnlineStatus_Extension_Invalid.Tag = (int)EOnlineStatus.Extension_Invalid;
                        this.StackPanelContent.Children.Add(cb_EOnlineStatus_Extension_Invalid);

                        break;
                    }
                // Mobile keyword statuses come from CommonDataSource.KeywordMobileOnlineStatus
                // instead of an enum. Content is each entry's Text and Tag its Value, so the
                // stored value is Value.ToString().
                case EAdSearchAll.Keyword_MobileOnlineStatus:
                    {
                        foreach (var item in CommonDataSource.KeywordMobileOnlineStatus)
                        {
                            CheckBox cb_EOnlineStatus_Running = new CheckBox();
                            cb_EOnlineStatus_Running.Content = item.Text;
                            cb_EOnlineStatus_Running.Tag = item.Value;
                            this.StackPanelContent.Children.Add(cb_EOnlineStatus_Running);
                        }

                        break;
                    }
                // Same pattern for ideas, using CommonDataSource.IdeaMobileOnlineStatus.
                case EAdSearchAll.Idea_MobileOnlineStatus:
                    {
                        foreach (var item in CommonDataSource.IdeaMobileOnlineStatus)
                        {
                            CheckBox cb_EOnlineStatus_Running = new CheckBox();
                            cb_EOnlineStatus_Running.Content = item.Text;
                            cb_EOnlineStatus_Running.Tag = item.Value;
                            this.StackPanelContent.Children.Add(cb_EOnlineStatus_Running);
                        }

                        break;
                    }

                // Sublink and image device types both offer the two EDeviceType choices, Mobile
                // and PC.
                case EAdSearchAll.Sublinks_DeviceType:
                case EAdSearchAll.Image_DeviceType:
                    {
                        CheckBox cb_EDeviceType_Mobile = new CheckBox();
                        cb_EDeviceType_Mobile.Content = EDeviceType.Mobile.GetAttachBinderData();
                        cb_EDeviceType_Mobile.Tag = (int)EDeviceType.Mobile;
                        this.StackPanelContent.Children.Add(cb_EDeviceType_Mobile);

                        CheckBox cb_EDeviceType_PC = new CheckBox();
                        cb_EDeviceType_PC.Content = EDeviceType.PC.GetAttachBinderData();
                        cb_EDeviceType_PC.Tag = (int)EDeviceType.PC;
                        this.StackPanelContent.Children.Add(cb_EDeviceType_PC);
                        break;

                    }
                // All thirteen pause columns share the same two EPause choices, with Unpause
                // listed first.
                case EAdSearchAll.PanlPause:
                case EAdSearchAll.GroupPause:
                case EAdSearchAll.Keyword_Pause:
                case EAdSearchAll.IdeaPause:
                case EAdSearchAll.Sublinks_Pause:
                case EAdSearchAll.Phone_Pause:
                case EAdSearchAll.Image_Pause:
                case EAdSearchAll.Windows_Pause:
                case EAdSearchAll.Guides_Pause:
                case EAdSearchAll.Platform_Pause:
                case EAdSearchAll.ListPages_Pause:
                case EAdSearchAll.YiDongZi_Pause:
                case EAdSearchAll.ShortGuides_Pause:
                    {
                        CheckBox cb_EPause_Unpause = new CheckBox();
                        cb_EPause_Unpause.Content = EPause.Unpause.GetAttachBinderData();
                        cb_EPause_Unpause.Tag = (int)EPause.Unpause;
                        this.StackPanelContent.Children.Add(cb_EPause_Unpause);


                        CheckBox cb_EPause_Pause = new CheckBox();
                        cb_EPause_Pause.Content = EPause.Pause.GetAttachBinderData();
                        cb_EPause_Pause.Tag = (int)EPause.Pause;
                        this.StackPanelContent.Children.Add(cb_EPause_Pause);
                        break;
                    }
                // Match type boxes are generated from the EMatchType members in ascending value
                // order, so a member added to the enum gets a box here without further code.
                case EAdSearchAll.Keyword_MatchType:
                    {

                        foreach (var obj in Enum.GetValues(typeof(EMatchType)))
                        {
                            // Members whose numeric value is 0 are skipped, so they are never
                            // offered. The (int) unboxing only works while EMatchType has int as
                            // its underlying type; with any other underlying type the cast throws,
                            // and Changed logs the error.
                            if ((int)obj == 0)
                            {
                                continue;
                            }
                            EMatchType matchType = (EMatchType)obj;
                            CheckBox cb_EIdea_MatchType = new CheckBox();
                            cb_EIdea_MatchType.Content = matchType.GetAttachBinderData();
                            cb_EIdea_MatchType.Tag = (int)matchType;
                            this.StackPanelContent.Children.Add(cb_EIdea_MatchType);
                        }

                        break;
                    }
               
            }
        }
        /// <summary>
        /// 视图数据源选择下
        /// </summary>
        void InitialSearchItem()
        {
            // Chooses the column list for SelectedTab from CommonDataSource. It runs once from the
            // constructor, before RegisterEvents reads FisrtItemCollection. A tab with no case
            // keeps the initial empty collection.
            try
            {
                switch (SelectedTab)
                {
                    case EDataType.Plan:
                        FisrtItemCollection = CommonDataSource.SearchItemsPanl;
                        break;
                    case EDataType.Group:
                        FisrtItemCollection = CommonDataSource.SearchItemsGroup;
                        break;
                    case EDataType.Keyword:
                        FisrtItemCollection = CommonDataSource.SearchItemsKeyWord;
                        break;
                    case EDataType.Idea:
                        FisrtItemCollection = CommonDataSource.SearchItemsIdea;
                        break;
                    case EDataType.Image:
                        FisrtItemCollection = CommonDataSource.SearchItemsImage;
                        break;
                    case EDataType.Sublink:
                        FisrtItemCollection = CommonDataSource.SearchItemsSublink;
                        break;
                    case EDataType.Phone:
                        FisrtItemCollection = CommonDataSource.SearchItemsPhone;
                        break;
                    case EDataType.Windows:
                        FisrtItemCollection = CommonDataSource.SearchItemsWindows;
                        break;
                    case EDataType.Guides:
                        FisrtItemCollection = CommonDataSource.SearchItemsGuides;
                        break;
                    case EDataType.Links:
                        FisrtItemCollection = CommonDataSource.SearchItemsLinks;
                        break;
                    case EDataType.Lists:
                        FisrtItemCollection = CommonDataSource.SearchItemsLists;
                        break;
                    case EDataType.PCShortSublinks:
                        FisrtItemCollection = CommonDataSource.SearchItemsPCShortSublinks;
                        break;
                    case EDataType.ShortGuides:
                        FisrtItemCollection = CommonDataSource.SearchItemsShortGuides;
                        break;
                }


            }
            catch (Exception e)
            {
                // Failures are logged with a label, and the row keeps the list it had before.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("初始化", e);
            }
        }

        /// <summary>
        /// Row number shown to the user. The setter stores it in SerialNumber and writes it with
        /// the "、" suffix to both the edit-mode label and the summary label; for example, MyIndex =
        /// 3 shows "3、".
        /// </summary>
        public int MyIndex
        {
            get
            {
                return SerialNumber;
            }
            set
            {
                SerialNumber = value;

                this.Label_Index.Content = MyIndex + "、";
                this.DisplayIndex.Content = MyIndex + "、";

            }
        }
        /// <summary>
        /// Builds a fresh MSearchItem from the current column, operator and editor contents on
        /// every read. Nothing is cached, so two reads return two separate objects. The getter can
        /// throw when no operator is selected, because MySearchSign passes that exception on.
        /// </summary>
        public Editor.Domain.Common.Filter.MSearchItem MySearchModel
        {
            get
            {
                var searchItem = new Editor.Domain.Common.Filter.MSearchItem();

                SetSearchItemData(searchItem);

                // A null result lets the caller skip rows with no values. The list is empty when
                // no check box is ticked, when no date is picked, or when a text box outside
                // Keyword and Title holds only "|" separators and spaces. A digital box adds one
                // entry unless an exception is logged first.
                if (searchItem.ValueList.Count == 0)
                {
                    return null;
                }

                return searchItem;
            }

        }
        /// <summary>
        /// Operator chosen in ComboBox_where. With no selection the cast yields null and reading
        /// Sign throws NullReferenceException. The catch only rethrows, so the exception reaches
        /// the caller unchanged, through SetSearchItemData and MySearchModel.
        /// </summary>
        public ESqlSearchSign MySearchSign
        {
            get
            {

                try
                {
                    return ((SearchSignItem)this.ComboBox_where.SelectedItem).Sign;
                }
                catch (Exception)
                {
                    throw;
                }

            }

        }
        /******页面装载数书***************************************************************/
        public void SetSearchContorlItem(MSearchItem modelValue)
        {
            // Restores a saved condition into this row. It maps the item's table and column names
            // back to an EAdSearchAll member, selects that column (which rebuilds the editors),
            // rebinds and selects the saved operator, and finally fills the editors through
            // SetSearchItemDataUi. The steps must run in this order, because each column rebuild
            // throws away the operator and values set before it.
            try
            {
                // Fallback column. A known table whose column name has no case below leaves column
                // at Pv, and so does a table name with no case at all; the row then looks for Pv
                // in its column list.
                EAdSearchAll column = EAdSearchAll.Pv;

              
                // Each table case first checks SelectedTab, and an item saved for another tab
                // makes the method return without changing the row. The literal names are the
                // inverse of the Name and DType metadata that SetSearchItemData writes, so a
                // searchable column without a case here is looked up as Pv instead of itself.
                switch (modelValue.TableName)
                {
                    case "JW_Plan":
                        if (this.SelectedTab != EDataType.Plan)
                            return;
                        // In the plan table, Pause and OnlineStatus map to the plan-specific
                        // PanlPause and Panl_OnlineStatus, whose check box lists differ from those
                        // of other tables; Ctr and Pv map to the unprefixed members.
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.PanlPause;
                                break;
                            case "Ctr":
                                column = EAdSearchAll.Ctr;
                                break;
                            case "Pv":
                                column = EAdSearchAll.Pv;
                                break;
                            case "PanlName":
                                column = EAdSearchAll.PanlName;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Panl_OnlineStatus;
                                break;
                            case "ECapping":
                                column = EAdSearchAll.ECapping;
                                break;
                            case "Anotation":
                                column = EAdSearchAll.Anotation;
                                break;
                        }
                        break;
                    case "JW_Group":
                        if (this.SelectedTab != EDataType.Group)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.GroupPause;
                                break;
                            case "GroupName":
                                column = EAdSearchAll.GroupName;
                                break;
                            case "Price":
                                column = EAdSearchAll.Group_Price;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Group_OnlineStatus;
                                break;
                            case "Anotation":
                                column = EAdSearchAll.Group_Anotation;
                                break;
                        }
                        break;
                    // In the idea table, Keyword, MaxPrice and Ctr map to Idea_ members, while the
                    // keyword table below maps the same names to Keyword, Keyword_MaxPrice and
                    // Keyword_Ctr. Only the table name keeps them apart.
                    case "JW_Idea":
                        if (this.SelectedTab != EDataType.Idea)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.IdeaPause;
                                break;
                            case "Ctr":
                                column = EAdSearchAll.Idea_Ctr;
                                break;
                            case "DescriptionOne":
                                column = EAdSearchAll.DescriptionOne;
                                break;
                            case "DescriptionTwo":
                                column = EAdSearchAll.DescriptionTwo;
                                break;
                            case "Title":
                                column = EAdSearchAll.Title;
                                break;
                            case "Keyword":
                                column = EAdSearchAll.Idea_Keyword;
                                break;
                            case "MaxPrice":
                                column = EAdSearchAll.Idea_MaxPrice;
                                break;
                            case "Destiination":
                                column = EAdSearchAll.Destiination;
                                break;
                            case "InitialBatch":
                                column = EAdSearchAll.InitialBatch;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Idea_OnlineStatus;
                                break;
                            case "Mobile_OnlineStatus":
                                column = EAdSearchAll.Idea_MobileOnlineStatus;
                                break;
                        }
                        break;
                    case "JW_Keyword":
                        if (this.SelectedTab != EDataType.Keyword)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Keyword_Pause;
                                break;
                            case "Ctr":
                                column = EAdSearchAll.Keyword_Ctr;
                                break;
                            case "Cpc":
                                column = EAdSearchAll.Cpc;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Keywords_OnlineStatus;
                                break;
                            case "Mobile_OnlineStatus":
                                column = EAdSearchAll.Keyword_MobileOnlineStatus;
                                break;
                            case "Cost":
                                column = EAdSearchAll.Cost;
                                break;
                            case "Keyword":
                                column = EAdSearchAll.Keyword;
                                break;
                            case "MaxPrice":
                                column = EAdSearchAll.Keyword_MaxPrice;
                                break;
                            case "MatchType":
                                column = EAdSearchAll.Keyword_MatchType;
                                break;
                        }
                        break;
                    // In the sublink table, SublinkName and Visited map to members spelled with
                    // the Subling_ prefix, and Status maps to the unprefixed Status member.
                    case "JW_Sublink":
                        if (this.SelectedTab != EDataType.Sublink)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Sublinks_Pause;
                                break;
                            case "DeviceType":
                                column = EAdSearchAll.Sublinks_DeviceType;
                                break;
                            case "SublinkName":
                                column = EAdSearchAll.Subling_SublinkName;
                                break;
                            case "Visited":
                                column = EAdSearchAll.Subling_Visited;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Sublinks_OnlineStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.Status;
                                break;
                        }
                        break;
                    case "JW_Image":
                        if (this.SelectedTab != EDataType.Image)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Image_Pause;
                                break;
                            case "DeviceType":
                                column = EAdSearchAll.Image_DeviceType;
                                break;
                            case "Pic_Size":
                                column = EAdSearchAll.Pic_Size;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Image_OnlineStatus;
                                break;
                            case "Picture_Name":
                                column = EAdSearchAll.Picture_Name;
                                break;
                        }
                        break;
                    case "JW_Phone":
                        if (this.SelectedTab != EDataType.Phone)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Phone_Pause;
                                break;
                            case "Name":
                                column = EAdSearchAll.Phone_Name;
                                break;
                            case "Area":
                                column = EAdSearchAll.Phone_Area;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Phone_OnlineStatus;
                                break;
                        }
                        break;
                    // Window columns are four numbered title, content and url triples plus the
                    // pause, operation and status fields; a fifth group or any other name falls
                    // back to Pv.
                    case "JW_Windows":
                        if (this.SelectedTab != EDataType.Windows)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Windows_Pause;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.Windows_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.Windows_Status;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Windows_OnlineStatus;
                                break;
                            case "Title1":
                                column = EAdSearchAll.Windows_Title1;
                                break;
                            case "Content1":
                                column = EAdSearchAll.Windows_Content1;
                                break;
                            case "Url1":
                                column = EAdSearchAll.Windows_Url1;
                                break;
                            case "Title2":
                                column = EAdSearchAll.Windows_Title2;
                                break;
                            case "Content2":
                                column = EAdSearchAll.Windows_Content2;
                                break;
                            case "Url2":
                                column = EAdSearchAll.Windows_Url2;
                                break;
                            case "Title3":
                                column = EAdSearchAll.Windows_Title3;
                                break;
                            case "Content3":
                                column = EAdSearchAll.Windows_Content3;
                                break;
                            case "Url3":
                                column = EAdSearchAll.Windows_Url3;
                                break;
                            case "Title4":
                                column = EAdSearchAll.Windows_Title4;
                                break;
                            case "Content4":
                                column = EAdSearchAll.Windows_Content4;
                                break;
                            case "Url4":
                                column = EAdSearchAll.Windows_Url4;
                                break;
                        }
                        break;
                    // The guide table has three groups. Each has a title, a description, a link
                    // and a mobile link, eight sub-title and sub-link pairs, and an image. Any
                    // name outside these cases falls back to Pv.
                    case "JW_Guides":
                        if (this.SelectedTab != EDataType.Guides)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Guides_Pause;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Guides_OnlineStatus;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.Guides_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.Guides_Status;
                                break;
                            case "Title1":
                                column = EAdSearchAll.Guides_Title1;
                                break;
                            case "Describe1":
                                column = EAdSearchAll.Guides_Describe1;
                                break;
                            case "Link1":
                                column = EAdSearchAll.Guides_Link1;
                                break;
                            case "MobileLink1":
                                column = EAdSearchAll.Guides_MobileLink1;
                                break;
                            case "Sub1Title1":
                                column = EAdSearchAll.Guides_Sub1Title1;
                                break;
                            case "Sub1Link1":
                                column = EAdSearchAll.Guides_Sub1Link1;
                                break;
                            case "Sub2Title1":
                                column = EAdSearchAll.Guides_Sub2Title1;
                                break;
                            case "Sub2Link1":
                                column = EAdSearchAll.Guides_Sub2Link1;
                                break;
                            case "Sub3Title1":
                                column = EAdSearchAll.Guides_Sub3Title1;
                                break;
                            case "Sub3Link1":
                                column = EAdSearchAll.Guides_Sub3Link1;
                                break;
                            case "Sub4Title1":
                                column = EAdSearchAll.Guides_Sub4Title1;
                                break;
                            case "Sub4Link1":
                                column = EAdSearchAll.Guides_Sub4Link1;
                                break;
                            case "Sub5Title1":
                                column = EAdSearchAll.Guides_Sub5Title1;
                                break;
                            case "Sub5Link1":
                                column = EAdSearchAll.Guides_Sub5Link1;
                                break;
                            case "Sub6Title1":
                                column = EAdSearchAll.Guides_Sub6Title1;
                                break;
                            case "Sub6Link1":
                                column = EAdSearchAll.Guides_Sub6Link1;
                                break;
                            case "Sub7Title1":
                                column = EAdSearchAll.Guides_Sub7Title1;
                                break;
                            case "Sub7Link1":
                                column = EAdSearchAll.Guides_Sub7Link1;
                                break;
                            case "Sub8Title1":
                                column = EAdSearchAll.Guides_Sub8Title1;
                                break;
                            case "Sub8Link1":
                                column = EAdSearchAll.Guides_Sub8Link1;
                                break;
                            case "Image1":
                                column = EAdSearchAll.Guides_Image1;
                                break;
                            case "Title2":
                                column = EAdSearchAll.Guides_Title2;
                                break;
                            case "Describe2":
                                column = EAdSearchAll.Guides_Describe2;
                                break;
                            case "Link2":
                                column = EAdSearchAll.Guides_Link2;
                                break;
                            case "MobileLink2":
                                column = EAdSearchAll.Guides_MobileLink2;
                                break;
                            case "Sub1Title2":
                                column = EAdSearchAll.Guides_Sub1Title2;
                                break;
                            case "Sub1Link2":
                                column = EAdSearchAll.Guides_Sub1Link2;
                                break;
                            case "Sub2Title2":
                                column = EAdSearchAll.Guides_Sub2Title2;
                                break;
                            case "Sub2Link2":
                                column = EAdSearchAll.Guides_Sub2Link2;
                                break;
                            case "Sub3Title2":
                                column = EAdSearchAll.Guides_Sub3Title2;
                                break;
                            case "Sub3Link2":
                                column = EAdSearchAll.Guides_Sub3Link2;
                                break;
                            case "Sub4Title2":
                                column = EAdSearchAll.Guides_Sub4Title2;
                                break;
                            case "Sub4Link2":
                                column = EAdSearchAll.Guides_Sub4Link2;
                                break;
                            case "Sub5Title2":
                                column = EAdSearchAll.Guides_Sub5Title2;
                                break;
                            case "Sub5Link2":
                                column = EAdSearchAll.Guides_Sub5Link2;
                                break;
                            case "Sub6Title2":
                                column = EAdSearchAll.Guides_Sub6Title2;
                                break;
                            case "Sub6Link2":
                                column = EAdSearchAll.Guides_Sub6Link2;
                                break;
                            case "Sub7Title2":
                                column = EAdSearchAll.Guides_Sub7Title2;
                                break;
                            case "Sub7Link2":
                                column = EAdSearchAll.Guides_Sub7Link2;
                                break;
                            case "Sub8Title2":
                                column = EAdSearchAll.Guides_Sub8Title2;
                                break;
                            case "Sub8Link2":
                                column = EAdSearchAll.Guides_Sub8Link2;
                                break;
                            case "Image2":
                                column = EAdSearchAll.Guides_Image2;
                                break;
                            case "Title3":
                                column = EAdSearchAll.Guides_Title3;
                                break;
                            case "Describe3":
                                column = EAdSearchAll.Guides_Describe3;
                                break;
                            case "Link3":
                                column = EAdSearchAll.Guides_Link3;
                                break;
                            case "MobileLink3":
                                column = EAdSearchAll.Guides_MobileLink3;
                                break;
                            case "Sub1Title3":
                                column = EAdSearchAll.Guides_Sub1Title3;
                                break;
                            case "Sub1Link3":
                                column = EAdSearchAll.Guides_Sub1Link3;
                                break;
                            case "Sub2Title3":
                                column = EAdSearchAll.Guides_Sub2Title3;
                                break;
                            case "Sub2Link3":
                                column = EAdSearchAll.Guides_Sub2Link3;
                                break;
                            case "Sub3Title3":
                                column = EAdSearchAll.Guides_Sub3Title3;
                                break;
                            case "Sub3Link3":
                                column = EAdSearchAll.Guides_Sub3Link3;
                                break;
                            case "Sub4Title3":
                                column = EAdSearchAll.Guides_Sub4Title3;
                                break;
                            case "Sub4Link3":
                                column = EAdSearchAll.Guides_Sub4Link3;
                                break;
                            case "Sub5Title3":
                                column = EAdSearchAll.Guides_Sub5Title3;
                                break;
                            case "Sub5Link3":
                                column = EAdSearchAll.Guides_Sub5Link3;
                                break;
                            case "Sub6Title3":
                                column = EAdSearchAll.Guides_Sub6Title3;
                                break;
                            case "Sub6Link3":
                                column = EAdSearchAll.Guides_Sub6Link3;
                                break;
                            case "Sub7Title3":
                                column = EAdSearchAll.Guides_Sub7Title3;
                                break;
                            case "Sub7Link3":
                                column = EAdSearchAll.Guides_Sub7Link3;
                                break;
                            case "Sub8Title3":
                                column = EAdSearchAll.Guides_Sub8Title3;
                                break;
                            case "Sub8Link3":
                                column = EAdSearchAll.Guides_Sub8Link3;
                                break;
                            case "Image3":
                                column = EAdSearchAll.Guides_Image3;
                                break;
                        }
                        break;
                    // The JW_Links table maps onto the Platform_ members, nine product, name and
                    // url triples plus logo, describe and remark; its status boxes come from the
                    // shared Extension_ list.
                    case "JW_Links":
                        if (this.SelectedTab != EDataType.Links)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.Platform_Pause;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.Platform_OnlineStatus;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.Platform_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.Platform_Status;
                                break;
                            case "Product1":
                                column = EAdSearchAll.Platform_Product1;
                                break;
                            case "Name1":
                                column = EAdSearchAll.Platform_Name1;
                                break;
                            case "Url1":
                                column = EAdSearchAll.Platform_Url1;
                                break;
                            case "Product2":
                                column = EAdSearchAll.Platform_Product2;
                                break;
                            case "Name2":
                                column = EAdSearchAll.Platform_Name2;
                                break;
                            case "Url2":
                                column = EAdSearchAll.Platform_Url2;
                                break;
                            case "Product3":
                                column = EAdSearchAll.Platform_Product3;
                                break;
                            case "Name3":
                                column = EAdSearchAll.Platform_Name3;
                                break;
                            case "Url3":
                                column = EAdSearchAll.Platform_Url3;
                                break;
                            case "Product4":
                                column = EAdSearchAll.Platform_Product4;
                                break;
                            case "Name4":
                                column = EAdSearchAll.Platform_Name4;
                                break;
                            case "Url4":
                                column = EAdSearchAll.Platform_Url4;
                                break;
                            case "Product5":
                                column = EAdSearchAll.Platform_Product5;
                                break;
                            case "Name5":
                                column = EAdSearchAll.Platform_Name5;
                                break;
                            case "Url5":
                                column = EAdSearchAll.Platform_Url5;
                                break;
                            case "Product6":
                                column = EAdSearchAll.Platform_Product6;
                                break;
                            case "Name6":
                                column = EAdSearchAll.Platform_Name6;
                                break;
                            case "Url6":
                                column = EAdSearchAll.Platform_Url6;
                                break;
                            case "Product7":
                                column = EAdSearchAll.Platform_Product7;
                                break;
                            case "Name7":
                                column = EAdSearchAll.Platform_Name7;
                                break;
                            case "Url7":
                                column = EAdSearchAll.Platform_Url7;
                                break;
                            case "Product8":
                                column = EAdSearchAll.Platform_Product8;
                                break;
                            case "Name8":
                                column = EAdSearchAll.Platform_Name8;
                                break;
                            case "Url8":
                                column = EAdSearchAll.Platform_Url8;
                                break;
                            case "Product9":
                                column = EAdSearchAll.Platform_Product9;
                                break;
                            case "Name9":
                                column = EAdSearchAll.Platform_Name9;
                                break;
                            case "Url9":
                                column = EAdSearchAll.Platform_Url9;
                                break;
                            case "Logo":
                                column = EAdSearchAll.Platform_Logo;
                                break;
                            case "Describe":
                                column = EAdSearchAll.Platform_Describe;
                                break;
                            case "Remark":
                                column = EAdSearchAll.Platform_Remark;
                                break;
                        }
                        break;
                    // JW_Lists maps onto the ListPages_ members: six numbered groups of title,
                    // name, content, label and url.
                    case "JW_Lists":
                        if (this.SelectedTab != EDataType.Lists)
                            return;
                        switch (modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.ListPages_Pause;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.ListPages_OnlineStatus;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.ListPages_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.ListPages_Status;
                                break;
                            case "Title1":
                                column = EAdSearchAll.ListPages_Title1;
                                break;
                            case "Content1":
                                column = EAdSearchAll.ListPages_Content1;
                                break;
                            case "Name1":
                                column = EAdSearchAll.ListPages_Name1;
                                break;
                            case "Label1":
                                column = EAdSearchAll.ListPages_Label1;
                                break;
                            case "Url1":
                                column = EAdSearchAll.ListPages_Url1;
                                break;
                            case "Title2":
                                column = EAdSearchAll.ListPages_Title2;
                                break;
                            case "Content2":
                                column = EAdSearchAll.ListPages_Content2;
                                break;
                            case "Name2":
                                column = EAdSearchAll.ListPages_Name2;
                                break;
                            case "Label2":
                                column = EAdSearchAll.ListPages_Label2;
                                break;
                            case "Url2":
                                column = EAdSearchAll.ListPages_Url2;
                                break;
                            case "Title3":
                                column = EAdSearchAll.ListPages_Title3;
                                break;
                            case "Name3":
                                column = EAdSearchAll.ListPages_Name3;
                                break;
                            case "Content3":
                                column = EAdSearchAll.ListPages_Content3;
                                break;
                            case "Label3":
                                column = EAdSearchAll.ListPages_Label3;
                                break;
                            case "Url3":
                                column = EAdSearchAll.ListPages_Url3;
                                break;
                            case "Title4":
                                column = EAdSearchAll.ListPages_Title4;
                                break;
                            case "Name4":
                                column = EAdSearchAll.ListPages_Name4;
                                break;
                            case "Content4":
                                column = EAdSearchAll.ListPages_Content4;
                                break;
                            case "Label4":
                                column = EAdSearchAll.ListPages_Label4;
                                break;
                            case "Url4":
                                column = EAdSearchAll.ListPages_Url4;
                                break;
                            case "Title5":
                                column = EAdSearchAll.ListPages_Title5;
                                break;
                            case "Name5":
                                column = EAdSearchAll.ListPages_Name5;
                                break;
                            case "Content5":
                                column = EAdSearchAll.ListPages_Content5;
                                break;
                            case "Label5":
                                column = EAdSearchAll.ListPages_Label5;
                                break;
                            case "Url5":
                                column = EAdSearchAll.ListPages_Url5;
                                break;
                            case "Title6":
                                column = EAdSearchAll.ListPages_Title6;
                                break;
                            case "Name6":
                                column = EAdSearchAll.ListPages_Name6;
                                break;
                            case "Content6":
                                column = EAdSearchAll.ListPages_Content6;
                                break;
                            case "Label6":
                                column = EAdSearchAll.ListPages_Label6;
                                break;
                            case "Url6":
                                column = EAdSearchAll.ListPages_Url6;
                                break;
                        }
                        break;

                    // JW_PCShortSublinks maps onto the YiDongZi_ members: nine name and url pairs
                    // plus describe and remark.
                    case "JW_PCShortSublinks":
                        if(this.SelectedTab != EDataType.PCShortSublinks)
                            return;
                        switch(modelValue.ColumnName)
                        {
                            case "Pause":
                                column = EAdSearchAll.YiDongZi_Pause;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.YiDongZi_OnlineStatus;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.YiDongZi_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.YiDongZi_Status;
                                break;
                            case "Name1":
                                column = EAdSearchAll.YiDongZi_Name1;
                                break;
                            case "Url1":
                                column = EAdSearchAll.YiDongZi_Url1;
                                break;
                            case "Name2":
                                column = EAdSearchAll.YiDongZi_Name2;
                                break;
                            case "Url2":
                                column = EAdSearchAll.YiDongZi_Url2;
                                break;
                            case "Name3":
                                column = EAdSearchAll.YiDongZi_Name3;
                                break;
                            case "Url3":
                                column = EAdSearchAll.YiDongZi_Url3;
                                break;
                            case "Name4":
                                column = EAdSearchAll.YiDongZi_Name4;
                                break;
                            case "Url4":
                                column = EAdSearchAll.YiDongZi_Url4;
                                break;
                            case "Name5":
                                column = EAdSearchAll.YiDongZi_Name5;
                                break;
                            case "Url5":
                                column = EAdSearchAll.YiDongZi_Url5;
                                break;
                            case "Name6":
                                column = EAdSearchAll.YiDongZi_Name6;
                                break;
                            case "Url6":
                                column = EAdSearchAll.YiDongZi_Url6;
                                break;
                            case "Name7":
                                column = EAdSearchAll.YiDongZi_Name7;
                                break;
                            case "Url7":
                                column = EAdSearchAll.YiDongZi_Url7;
                                break;
                            case "Name8":
                                column = EAdSearchAll.YiDongZi_Name8;
                                break;
                            case "Url8":
                                column = EAdSearchAll.YiDongZi_Url8;
                                break;
                            case "Name9":
                                column = EAdSearchAll.YiDongZi_Name9;
                                break;
                            case "Url9":
                                column = EAdSearchAll.YiDongZi_Url9;
                                break;
                            case "Describe":
                                column = EAdSearchAll.YiDongZi_Describe;
                                break;
                            case "Remark":
                                column = EAdSearchAll.YiDongZi_Remark;
                                break;
                        }
                        break;

                    // Short guides have four groups with three sub-titles each, of which only the
                    // first two have sub-links. A name such as Sub3Link1 has no case and falls
                    // back to Pv.
                    case "JW_ShortGuides":
                        if(this.SelectedTab != EDataType.ShortGuides)
                            return;
                        switch (modelValue.ColumnName)
                        {                            
                            case "Pause":
                                column = EAdSearchAll.ShortGuides_Pause;
                                break;
                            case "OnlineStatus":
                                column = EAdSearchAll.ShortGuides_OnlineStatus;
                                break;
                            case "OperateStatus":
                                column = EAdSearchAll.ShortGuides_OperateStatus;
                                break;
                            case "Status":
                                column = EAdSearchAll.ShortGuides_Status;
                                break;
                            case "Title1":
                                column = EAdSearchAll.ShortGuides_Title1;
                                break;
                            case "Describe1":
                                column = EAdSearchAll.ShortGuides_Describe1;
                                break;
                            case "Link1":
                                column = EAdSearchAll.ShortGuides_Link1;
                                break;
                            case "MobileLink1":
                                column = EAdSearchAll.ShortGuides_MobileLink1;
                                break;
                            case "Sub1Title1":
                                column = EAdSearchAll.ShortGuides_Sub1Title1;
                                break;
                            case "Sub1Link1":
                                column = EAdSearchAll.ShortGuides_Sub1Link1;
                                break;
                            case "Sub2Title1":
                                column = EAdSearchAll.ShortGuides_Sub2Title1;
                                break;
                            case "Sub2Link1":
                                column = EAdSearchAll.ShortGuides_Sub2Link1;
                                break;
                            case "Sub3Title1":
                                column = EAdSearchAll.ShortGuides_Sub3Title1;
                                break;
                            case "Title2":
                                column = EAdSearchAll.ShortGuides_Title2;
                                break;
                            case "Describe2":
                                column = EAdSearchAll.ShortGuides_Describe2;
                                break;
                            case "Link2":
                                column = EAdSearchAll.ShortGuides_Link2;
                                break;
                            case "MobileLink2":
                                column = EAdSearchAll.ShortGuides_MobileLink2;
                                break;
                            case "Sub1Title2":
                                column = EAdSearchAll.ShortGuides_Sub1Title2;
                                break;
                            case "Sub1Link2":
                                column = EAdSearchAll.ShortGuides_Sub1Link2;
                                break;
                            case "Sub2Title2":
                                column = EAdSearchAll.ShortGuides_Sub2Title2;
                                break;
                            case "Sub2Link2":
                                column = EAdSearchAll.ShortGuides_Sub2Link2;
                                break;
                            case "Sub3Title2":
                                column = EAdSearchAll.ShortGuides_Sub3Title2;
                                break;
                            case "Title3":
                                column = EAdSearchAll.ShortGuides_Title3;
                                break;
                            case "Describe3":
                                column = EAdSearchAll.ShortGuides_Describe3;
                                break;
                            case "Link3":
                                column = EAdSearchAll.ShortGuides_Link3;
                                break;
                            case "MobileLink3":
                                column = EAdSearchAll.ShortGuides_MobileLink3;
                                break;
                            case "Sub1Title3":
                                column = EAdSearchAll.ShortGuides_Sub1Title3;
                                break;
                            case "Sub1Link3":
                                column = EAdSearchAll.ShortGuides_Sub1Link3;
                                break;
                            case "Sub2Title3":
                                column = EAdSearchAll.ShortGuides_Sub2Title3;
                                break;
                            case "Sub2Link3":
                                column = EAdSearchAll.ShortGuides_Sub2Link3;
                                break;
                            case "Sub3Title3":
                                column = EAdSearchAll.ShortGuides_Sub3Title3;
                                break;
                            case "Title4":
                                column = EAdSearchAll.ShortGuides_Title4;
                                break;
                            case "Describe4":
                                column = EAdSearchAll.ShortGuides_Describe4;
                                break;
                            case "Link4":
                                column = EAdSearchAll.ShortGuides_Link4;
                                break;
                            case "MobileLink4":
                                column = EAdSearchAll.ShortGuides_MobileLink4;
                                break;
                            case "Sub1Title4":
                                column = EAdSearchAll.ShortGuides_Sub1Title4;
                                break;
                            case "Sub1Link4":
                                column = EAdSearchAll.ShortGuides_Sub1Link4;
                                break;
                            case "Sub2Title4":
                                column = EAdSearchAll.ShortGuides_Sub2Title4;
                                break;
                            case "Sub2Link4":
                                column = EAdSearchAll.ShortGuides_Sub2Link4;
                                break;
                            case "Sub3Title4":
                                column = EAdSearchAll.ShortGuides_Sub3Title4;
                                break;
                        }
                        break;
                }
              
                // Operator list for the restored column, bound below as ItemsSource. Changed
                // instead adds to Items directly, after resetting ItemsSource to null.
                var dymicColumns = new List<SearchSignItem>();

                // Searches the column list for the mapped member and stops at the first match. If
                // nothing matches, no column is selected here, and the steps below work on
                // whatever operator list and editors the row already shows.
                foreach (var item in this.ComboBox_columns.ItemsSource)
                {

                    // Every entry is expected to be a SearchColumnItem, as RegisterEvents created
                    // them. Any other entry would make searchColumn null, and the next line would
                    // throw into the catch below.
                    var searchColumn = item as SearchColumnItem;
                    var key = searchColumn.Column;

                    // Members are compared by name through ToString, because SearchColumnItem uses
                    // reference equality and comparing wrappers would not match. For example, a
                    // saved JW_Keyword item with column Cpc yields the member Cpc, and the entry
                    // whose Column prints as "Cpc" is selected.
                    if (key.ToString().Equals(column.ToString()))
                    {
                        // Setting SelectedItem fires Changed when it differs from the current
                        // selection. That rebuilds the operator list and the value editors for
                        // this column before the saved values are written.
                        this.ComboBox_columns.SelectedItem = item;
                        // Items must be empty before ItemsSource can be assigned, so the list
                        // Changed has just filled is cleared and replaced by the same operators
                        // bound through dymicColumns.
                        this.ComboBox_where.Items.Clear();

                        foreach (ESqlSearchSign key2 in DicAdWheres.Value[searchColumn.Column])
                        {
                            dymicColumns.Add(new SearchSignItem(key2));
                        }

                        this.ComboBox_where.ItemsSource = dymicColumns;
                        // The first operator stays selected until the loop below finds the saved
                        // one.
                        this.ComboBox_where.SelectedIndex = 0;
                        break;
                    }
                }

                // Selects the saved operator by comparing Sign values. If the column does not
                // offer that sign, the first operator chosen above stays selected.
                foreach (var item in this.ComboBox_where.ItemsSource)
                {
                    if (((SearchSignItem)item).Sign == modelValue.Sign)
                    {
                        this.ComboBox_where.SelectedItem = item;
                        break;
                    }
                }

                // Values are written last, once Changed has created the editors for the restored
                // column.
                SetSearchItemDataUi(modelValue);
            }
            catch (Exception ex)
            {
                // Any failure is logged and ends the restore at that step; the row keeps whatever
                // was set before the failure.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("SetSearchContorlItem", ex);
            }
        }

        /// <summary>
        /// Writes saved values into the current editors. It switches on the item's own ValueType,
        /// not on MyColumn's metadata, so it relies on the editors already built for the matching
        /// column; editors of another type are not found by the exact type checks.
        /// </summary>
        private void SetSearchItemDataUi(MSearchItem modelValue)
        {
            try
            {
                var searchItemColumn = modelValue.ValueType;
                switch (searchItemColumn)
                {
                    case SearchColumnValueType.Collection:



                        // A box is ticked when its Tag text equals one of the saved strings, for
                        // example Tag 3 against "3". Boxes with no matching value are left as they
                        // are, not unticked.
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(CheckBox))
                            {
                                var check = item as CheckBox;

                                foreach (var value in modelValue.ValueList)
                                {
                                    if (check.Tag.ToString().Equals(value))
                                    {
                                        check.IsChecked = true;
                                    }

                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.Digital:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(MyTextBox))
                            {
                                var textBox = item as MyTextBox;
                                // Only the first saved value is used. ValueList must hold at least
                                // one entry, otherwise the index throws and the catch logs it.
                                var text = modelValue.ValueList[0];
                                // "null" is the marker GetValueList writes for a box left at its
                                // DefaultText, and it is shown here as an empty box. For example,
                                // ["15"] shows 15 and ["null"] shows nothing.
                                if (text == "null")
                                {
                                    textBox.Text = "";
                                }
                                else
                                {
                                    textBox.Text = text;
                                }
                            }
                        }

                        break;

                    case SearchColumnValueType.String:
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(MyTextBox))
                            {
                                var textBox = item as MyTextBox;
                                var values = "";

                                var first = true;

                                // Rejoins the saved values with the separator GetValueList splits
                                // on: "#+*+#" for Keyword and Title, "|" for every other text
                                // column. For example, ["a", "b"] becomes "a#+*+#b" for Keyword
                                // and "a|b" for other columns.
                                foreach (string key in modelValue.ValueList)
                                {
                                    if (!first)
                                    {
                                        values += (MyColumn == EAdSearchAll.Keyword || MyColumn == EAdSearchAll.Title) ? "#+*+#" : "|";
                                    }
                                    else
                                    {
                                        first = false;
                                    }

                                    values += key;
                                }

                                // Every MyTextBox in the panel gets the same joined text.
                                textBox.Text = values;
                            }
                        }
                        break;

                    case SearchColumnValueType.DateTime:
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            // Only the first DatePicker receives the first saved value.
                            // Convert.ToDateTime parses it with the current culture settings, and
                            // text it cannot parse throws into the logging catch.
                            if (item.GetType() == typeof(DatePicker))
                            {
                                (item as DatePicker).SelectedDate = Convert.ToDateTime(modelValue.ValueList[0]);
                                break;
                            }
                        }

                        break;
                }

            }
            catch (Exception ex)
            {
                // Failures are logged, and editors filled before the error keep their new values.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("SetSearchItemDataUi", ex);
            }
        }

        /// <summary>
        /// Reads the editors into the strings stored as MSearchItem.ValueList. The format follows
        /// the column's ValueType: tag values for ticked boxes, a converted number or a marker for
        /// digital boxes, separated entries for text, and yyyy-MM-dd for dates. Errors are logged,
        /// and the values gathered so far are still returned.
        /// </summary>
        private List<string> GetValueList()
        {
            var list = new List<string>();

            try
            {
                var type = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).ValueType;

                switch (type)
                {
                    case SearchColumnValueType.Collection:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(CheckBox))
                            {
                                var check = item as CheckBox;
                                // Only ticked boxes count, each adding its Tag text. With no box
                                // ticked the list stays empty, and MySearchModel returns null.
                                if (check.IsChecked.Value)
                                {
                                    list.Add(check.Tag.ToString());
                                }
                            }
                        }
                        break;

                    case SearchColumnValueType.Digital:
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(MyTextBox))
                            {
                                var textBox = item as MyTextBox;

                                if (textBox.Text == textBox.DefaultText)
                                {
                                    list.Add("null");
                                }
                                else if (textBox.DefaultText == Common.KeywordImportScoreRequired &&  textBox.Text == "")
                                {
                                    list.Add("不存在");
                                }
                                else
                                {
                                    // The typed text is converted, and the ToString result of the
                                    // converted value is stored, not the raw text.
                                    var value = MyConvert.ToDouble(textBox.Text);
                                    
                                    list.Add(value.ToString());
                                }
                            }
                        }

                        break;
                    case SearchColumnValueType.String:
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(MyTextBox))
                            {
                                var textBox = item as MyTextBox;

                                // A box still showing its DefaultText adds a single empty string
                                // in the else branch below, so the condition still exists and
                                // MySearchModel is not null, but its value is empty.
                                if (textBox.Text != textBox.DefaultText)
                                {
                                    var column = MyColumn;

                                    if (column == EAdSearchAll.Keyword || column== EAdSearchAll.Title)
                                    {
                                        // Keyword and Title use the multi-character separator
                                        // "#+*+#" and keep empty pieces, so blank entries survive
                                        // as empty strings. For example, "x#+*+# #+*+#y" gives
                                        // ["x", "", "y"].
                                        var tempNames = textBox.Text.Split(new string[] { "#+*+#" }, StringSplitOptions.None);

                                        for (int i = 0; i < tempNames.Count(); i++)
                                        {
                                            var name = tempNames[i];

                                            if(string.IsNullOrEmpty(name.Trim()))
                                            {
                                                list.Add("");
                                            }
                                            else
                                            {
                                                list.Add(name.Trim());
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Other text columns split on "|", drop empty pieces, and
                                        // skip pieces that are blank after trimming. For example,
                                        // "a| b ||  |c" gives ["a", "b", "c"], and text made only
                                        // of separators and spaces gives an empty list.
                                        var tempNames = textBox.Text.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                                        for (int i = 0; i < tempNames.Count(); i++)
                                        {
                                            var name = tempNames[i];

                                            if (!string.IsNullOrEmpty(name.Trim()))
                                            {
                                                list.Add(name.Trim());
                                            }
                                        }
                                    }

                                    // 根据需求，一次只能输入1000个条件
                                    if (list.Count > 1000)
                                    {
                                        // Entries beyond the first 1000 are dropped without
                                        // notice. With 1250 pieces, for example, 250 are removed
                                        // and indexes 0 to 999 remain.
                                        list.RemoveRange(1000, list.Count - 1000);
                                    }
                                }
                                else
                                {
                                    // A box showing its DefaultText is stored as one empty value
                                    // instead of being split.
                                    list.Add("");
                                }

                            }
                        }
                        break;
                    case SearchColumnValueType.DateTime:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(DatePicker))
                            {
                                var datePicker = item as DatePicker;

                                // A picker with no date adds nothing, which makes MySearchModel
                                // return null for this row.
                                if (datePicker.SelectedDate.HasValue)
                                {
                                    list.Add(datePicker.SelectedDate.Value.ToString("yyyy-MM-dd"));
                                }
                            }
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                // Errors are logged, and the list collected up to that point is returned to
                // SetSearchItemData.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }

            return list;


        }
        #region 附加函数
        /// <summary>
        /// Switches the row between edit mode and summary mode. When selected, OptionPanel with the
        /// editors is shown on a light grey background with an arrow cursor. When not selected, the
        /// editors are hidden, the row gets a hand cursor and a transparent background, and
        /// DisplayData refreshes the summary from the editors, which keep their contents while
        /// hidden.
        /// </summary>
        public void RefreshControl(bool isSelected)
        {
            this.isSelected = isSelected;

            if (isSelected)
            {
                this.OptionPanel.Visibility = Visibility.Visible;
                this.DisplayPanel.Visibility = Visibility.Collapsed;
                this.MyPanel.Cursor = Cursors.Arrow;
                // Color.FromRgb(245, 245, 245) is an opaque light grey; a new brush is created on
                // each call.
                this.MyPanel.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            }
            else
            {
                this.OptionPanel.Visibility = Visibility.Collapsed;
                this.DisplayPanel.Visibility = Visibility.Visible;
                this.MyPanel.Cursor = Cursors.Hand;

                this.MyPanel.Background = null;

                // The summary is only rebuilt when the row leaves edit mode, so changes made in
                // the editors appear in the summary the next time the row is deselected.
                DisplayData();

            }
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        private void DisplayData()
        {
            // Copies the number, the column description, the short operator and the value text
            // into the summary labels. The value text is computed twice, once for the text and
            // once for the tooltip.
            this.DisplayIndex.Content = MyIndex + "、";
            this.DisplayName.Content = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).Description;
            this.DisplayWhere.Content = GetWherePraseseString();
            this.DisplayValue.Text = GetValueString();
            this.DisplayValue.ToolTip = GetValueString();
        }

        /// <summary>
        /// 显示连接词
        /// </summary>
        /// <returns></returns>
        private String GetWherePraseseString()
        {
            // Short form of the operator for the summary. ComboBox_where.Text is the selected
            // SearchSignItem's display text; "等于" becomes "=" and "大于" becomes ">", and every
            // other operator is shown as listed.
            var praseseString = ComboBox_where.Text;

            if (praseseString == "等于")
            {
                return praseseString = "=";
            }
            else if (praseseString == "大于")
            {
                return praseseString = ">";
            }

            return praseseString;

        }
        /// <summary>
        /// 显示条件
        /// </summary>
        /// <returns></returns>
        private String GetValueString()
        {
            // Builds the readable value text for the summary, which can differ from the stored
            // values in GetValueList. Ticked boxes give their Content joined by ASCII commas, text
            // boxes are split on line breaks and joined with the full-width comma "，", and digital
            // boxes and date pickers give their displayed text. Errors are logged, and the text
            // built so far is returned.
            string strValueString = "";

            try
            {
                var SearchColumnValueType = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).ValueType;

                switch (SearchColumnValueType)
                {
                    case Pro.Common.SearchColumnValueType.Collection:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(CheckBox))
                            {
                                var check = item as CheckBox;
                                // A comma is added only between entries; for example, ticked boxes
                                // with contents A and B give "A,B", and no ticked box gives an
                                // empty string.
                                if (check.IsChecked.Value)
                                {
                                    if (!string.IsNullOrEmpty(strValueString))
                                    {
                                        strValueString += ",";
                                    }

                                    strValueString += check.Content;
                                }
                            }
                        }
                        break;
                    case Pro.Common.SearchColumnValueType.Digital:
                        foreach (var item in this.StackPanelContent.Children)
                        {
                            // Each matching editor overwrites strValueString, so the last one in
                            // the panel decides the text.
                            if (item.GetType() == typeof(ComboBox) || item.GetType() == typeof(MyTextBox))
                            {
                                strValueString = (item as TextBox).Text;
                            }
                        }

                        break;
                    case Pro.Common.SearchColumnValueType.String:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(MyTextBox))
                            {
                                var textBox = item as MyTextBox;
                                if (textBox.Text != textBox.DefaultText)
                                {
                                    // Splits on line breaks, not on the "|" or "#+*+#" separators
                                    // used for storage. Two lines a and b are shown as "a，b",
                                    // while a single line "a|b" is shown unchanged.
                                    var tempNames = textBox.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                                    strValueString = string.Join("，", tempNames);

                                }
                                else
                                {
                                    strValueString = "";
                                }
                            }
                        }
                        break;
                    case Pro.Common.SearchColumnValueType.DateTime:

                        foreach (var item in this.StackPanelContent.Children)
                        {
                            if (item.GetType() == typeof(DatePicker))
                            {
                                // DatePicker.Text is the date in the picker's display format (long
                                // format here), not the yyyy-MM-dd form that is stored.
                                strValueString = (item as DatePicker).Text;
                            }
                        }
                        break;
                }

            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("GetValueString", e);
            }

            return strValueString;
        }

        /// <summary>
        /// 控件数据赋到模型
        /// </summary>
        /// <param name="searchItem"></param>
        private void SetSearchItemData(Editor.Domain.Common.Filter.MSearchItem searchItem)
        {
            // Fills a model from the current column metadata and editors. Name becomes ColumnName
            // and DType becomes TableName, the same strings SetSearchContorlItem later maps back
            // to a column. MySearchSign is read before GetValueList, so a missing operator throws
            // before any value is gathered.
            searchItem.ColumnName = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).Name;
            searchItem.TableName = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).DType;
            searchItem.ValueType = Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)MyColumn).ValueType;
            searchItem.Sign = MySearchSign;
            searchItem.ValueList = GetValueList();
        }


        #endregion

        /// <summary>
        /// Wrapper shown in ComboBox_where. ToString supplies the operator's display text, which is
        /// also what ComboBox_where.Text returns and what GetWherePraseseString maps. Equals and
        /// GetHashCode defer to object, so two wrappers for the same sign are different items, and
        /// code that looks for a sign compares the Sign property instead.
        /// </summary>
        private class SearchSignItem
        {
            public SearchSignItem(ESqlSearchSign sign)
            {
                Sign = sign;
            }

            public ESqlSearchSign Sign { get; set; }

            public override string ToString()
            {
                return Pro.Common.EnumExtensions.GetAttachBinderData(Sign);
            }

            public override bool Equals(object obj)
            {
                return base.Equals(obj);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Wrapper shown in ComboBox_columns. ToString gives the Description from the column's
        /// metadata. Equality is by reference, which is why SetSearchContorlItem matches entries by
        /// the name of their Column rather than by wrapper.
        /// </summary>
        private class SearchColumnItem
        {
            public SearchColumnItem(EAdSearchAll column)
            {
                Column = column;
            }

            public EAdSearchAll Column { get; set; }

            public override string ToString()
            {
                return Editor.Domain.Common.EnumExtensions.AttachSearchColumnData((Enum)Column).Description;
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
    }
}
