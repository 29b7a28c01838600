/*
 * Edits one navigation group, made of a name text box and a panel of at most four FengWuLinkItem
 * rows. Rows are added by the Add button or by SetControlValue, removed through each row's
 * DeleteEvent, and renumbered after every add or removal. GetDataModel reads the name and rows
 * into a ShortGuidesType, prefixing URLs that lack a scheme, and SetControlValue writes one back.
 * The group's own delete button only raises DeleteEvent and leaves removal to the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Pro.Common;
using Editor.Domain.Common;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.Application.Operate.Add.FengWu.ControlItem
{
    /// <summary>
    /// FengWuShortGuidesItem.xaml 的交互逻辑
    /// 首屏导航 子控件
    /// </summary>
    public partial class FengWuShortGuidesItem : UserControl
    {
        /// <summary>
        /// mKey and mOwner are given to each row as it is added, and to the two XAML rows on
        /// Loaded, so set them before loading.
        /// </summary>
        public DBKey mKey = new DBKey();
        public Window mOwner;

        public FengWuShortGuidesItem()
        {
            InitializeComponent();
            // XAML 里现成的两个链接行也接上删除
            Item1_Guides1.DeleteEvent += new RoutedEventHandler(ControlItemDelete_Click);
            Item1_Guides2.DeleteEvent += new RoutedEventHandler(ControlItemDelete_Click);

            this.Button_Add.Click += new RoutedEventHandler(ButtonAdd_Click);
            this.Button_Delete.Click += new RoutedEventHandler(ButtonDelete_Click);
            this.Loaded += new RoutedEventHandler(Unit_Loaded);
        }

        void Unit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Item1_Guides1.mKey = mKey;
                Item1_Guides1.mOwner = mOwner;
                Item1_Guides2.mKey = mKey;
                Item1_Guides2.mOwner = mOwner;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.Unit_Loaded()", ex);
            }
        }

        #region 设置对象属性

        public string Title
        {
            get { return this.Label_Title.Content.ToString(); }
            set { this.Label_Title.Content = value; }
        }

        //排序
        void ControlItemSort() 
        {
            // Numbering starts at 1 and follows panel order, so four rows get the prefix plus 1
            // through 4. Every child is assumed to be a FengWuLinkItem.
            int flag = 1;
            foreach (Object s in this.Panel_Source.Children)
            {
                (s as FengWuLinkItem).Title = "二级标题" + flag;
                flag++;
            }
        }

        #endregion

        #region 设置事件

        public event RoutedEventHandler DeleteEvent;

        public bool CanDelete
        {
            get
            {
                // Only Visible counts as deletable, so Hidden and Collapsed both report false.
                if (Button_Delete.Visibility == System.Windows.Visibility.Visible) {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    Button_Delete.Visibility = System.Windows.Visibility.Visible;
                }
                else {
                    // Hidden keeps the button's space in the layout.
                    Button_Delete.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DeleteEvent != null)
                {
                    // The delete button is forwarded as sender, not this control, so handlers
                    // cannot use sender to find the group.
                    this.DeleteEvent(sender, e);

                }
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.ButtonDelete_Click()", ex);
            }
        }

        void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddControlItem();
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.ButtonAdd_Click()", ex);
            }
        }

        void ControlItemDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FengWuLinkItem mSource = sender as FengWuLinkItem;
                // Only a row that is in this panel is removed, and the rest are renumbered. For
                // example, deleting the second of three rows leaves rows numbered 1 and 2.
                if (this.Panel_Source.Children.Contains(mSource))
                {
                    this.Panel_Source.Children.Remove(mSource);
                    ControlItemSort();
                }
                // Below the cap of four, Add is shown again; this check runs even when the sender
                // was not found.
                if (this.Panel_Source.Children.Count < 4)
                {
                    this.Button_Add.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.ControlItemDelete_Click()", ex);
            }
        }

        #endregion
        
        #region 获取数据

        public ShortGuidesType GetDataModel()
        {
            try
            {
                ShortGuidesType aData = new ShortGuidesType();

                // The name and all row values are trimmed before they go into the model.
                aData.title = this.TextBox_LabelName.Text.Trim();
                aData.links = new List<LinksType>();

                foreach (Object s in this.Panel_Source.Children)
                {
                    FengWuLinkItem mSource = s as FengWuLinkItem;
                    LinksType mLink = new LinksType();
                    mLink.text = mSource.TextBox_Text.Text.Trim();
                    string url = mSource.TextBox_Url.Text.Trim();
                    // The scheme fix applies only to the model, and the text box keeps what the
                    // user typed.
                    RepairUrl(ref url);
                    mLink.url = url;
                    aData.links.Add(mLink);

                }

                return aData;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.GetDataModel()", ex);
                return null;
            }
        }

        public void SetControlValue(ShortGuidesType aData)
        {
            try
            {
                if (aData == null) return;
                this.TextBox_LabelName.Text = aData.title;

                // With no links, the existing rows are left unchanged.
                if ((aData.links == null) || (aData.links.Count == 0)) return;
                // Link i goes into row i, and rows beyond the link count keep their current text.
                for (int i = 0; i < aData.links.Count; i++)
                {
                    FengWuLinkItem mSource = null;
                    if (this.Panel_Source.Children.Count > i)
                    {
                        mSource = this.Panel_Source.Children[i] as FengWuLinkItem;
                    }
                    else 
                    {
                        // When four rows already exist, AddControlItem returns a row that is not
                        // in the panel. A fifth or later link is written there, so it is neither
                        // displayed nor read back by GetDataModel.
                        mSource = this.AddControlItem();
                    }
                    if (mSource != null)
                    {
                        mSource.TextBox_Text.Text = aData.links[i].text;
                        mSource.TextBox_Url.Text = aData.links[i].url;
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.SetControlValue()", ex);
            }
        }

        #endregion

        #region 生成控件

        public FengWuLinkItem AddControlItem()
        {
            try
            {
                FengWuLinkItem mSource = new FengWuLinkItem();

                // A row is attached only while fewer than four exist. Past the cap, the new row is
                // still returned but gets no key, owner or delete handler.
                if (this.Panel_Source.Children.Count < 4)
                {
                    mSource.mKey = mKey;
                    mSource.mOwner = mOwner;
                    mSource.DeleteEvent += new RoutedEventHandler(ControlItemDelete_Click);
                    this.Panel_Source.Children.Add(mSource);
                    // Renumbering gives the new row the next title, so a third row gets the prefix
                    // plus 3.
                    ControlItemSort();
                }
                // This is a separate check, so Add is hidden both when this call reaches four and
                // when the panel was already full.
                if (this.Panel_Source.Children.Count >= 4) {
                    this.Button_Add.Visibility = System.Windows.Visibility.Hidden;
                }

                return mSource;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.AddControlItem()", ex);
                return null;
            }
        }

        #endregion

        #region 设置方法

        void RepairUrl(ref string aValue)
        {
            try
            {
                if (!string.IsNullOrEmpty(aValue))
                {
                    if (!aValue.StartsWith(@"http://"))
                    {
                        if (!aValue.StartsWith(@"https://"))
                        {
                            aValue = @"http://" + aValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuidesItem.RepairUrl(string aValue)", ex);
            }
        }

        #endregion
    }
}
