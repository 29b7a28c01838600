/*
 * Builds the first-screen navigation editor as a panel of FengWuShortGuidesItem groups, collected
 * into or filled from a list of ShortGuidesType. The host sets mKey and mOwner before loading.
 * Unit_Loaded hands them to GuidesItemA and GuidesItemB, and AddControlItem hands them to each
 * group it creates. Extra groups are added as a pair, only for some market types, and deleting
 * either group removes both.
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
    /// FengWuShortGuides.xaml 的交互逻辑
    /// 首屏导航 子控件
    /// </summary>
    public partial class FengWuShortGuides : UserControl
    {
        /// <summary>
        /// mKey and mOwner are copied into the child groups only when Unit_Loaded runs or a group
        /// is added, so assign them before the control loads.
        /// </summary>
        public DBKey mKey = new DBKey();
        public Window mOwner;

        public FengWuShortGuides()
        {
            InitializeComponent();

            this.Button_Add.Click += new RoutedEventHandler(ButtonAdd_Click);
            this.Loaded += new RoutedEventHandler(Unit_Loaded);
        }

        void Unit_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GuidesItemA.mKey = mKey;
                GuidesItemA.mOwner = mOwner;
                GuidesItemB.mKey = mKey;
                GuidesItemB.mOwner = mOwner;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuides.Unit_Loaded()", ex);
            }
        }

        void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            AddControlItem();
        }

        void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Index 3 is removed before index 2 so that the second removal still reaches the first
            // added group. This assumes the pair from AddControlItem sits at positions 2 and 3,
            // after two earlier children.
            this.Panel_Source.Children.RemoveAt(3);
            this.Panel_Source.Children.RemoveAt(2);
            this.Button_Add.Visibility = System.Windows.Visibility.Visible;
        }

        #region 生成控件

        public void AddControlItem()
        {
            // Continues only when VersionInfo.MarketType is LieBian, JingDong, PP, Baidu,
            // Website360 or Website360_2. For any other market type nothing is added and Add stays
            // visible.
            if (MarketType.LieBian != VersionInfo.MarketType)
            {
                if (MarketType.JingDong != VersionInfo.MarketType)
                {
                    if (MarketType.PP != VersionInfo.MarketType)
                    {
                        if (MarketType.Baidu != VersionInfo.MarketType)
                        {
                            if (MarketType.Website360 != VersionInfo.MarketType)
                            {
                                if (MarketType.Website360_2 != VersionInfo.MarketType)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            try
            {
                FengWuShortGuidesItem mSource = new FengWuShortGuidesItem();
                mSource.mKey = mKey;
                mSource.mOwner = mOwner;
                mSource.CanDelete = true;
                mSource.Title = "一级标题一";
                // Either group's delete button raises this handler, which removes the whole pair
                // and not just the one group.
                mSource.DeleteEvent += new RoutedEventHandler(Button_Delete_Click);
                this.Panel_Source.Children.Add(mSource);

                mSource = new FengWuShortGuidesItem();
                mSource.mKey = mKey;
                mSource.mOwner = mOwner;
                mSource.CanDelete = true;
                mSource.Title = "一级标题二";
                mSource.DeleteEvent += new RoutedEventHandler(Button_Delete_Click);
                this.Panel_Source.Children.Add(mSource);

                // Hidden keeps the button's layout space, and only one extra pair can exist until
                // it is deleted.
                this.Button_Add.Visibility = System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuides.AddControlItem()", ex);
            }
        }

        #endregion

        #region 获取数据

        public List<ShortGuidesType> GetDataModel()
        {
            try
            {
                List<ShortGuidesType> mList = new List<ShortGuidesType>();
                // Each child is cast to FengWuShortGuidesItem, and any other child makes the call
                // throw. In that case the method logs and returns null rather than a partial list.
                foreach (Object s in this.Panel_Source.Children)
                {
                    ShortGuidesType m = (s as FengWuShortGuidesItem).GetDataModel();
                    mList.Add(m);
                }
                return mList;
            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuides.GetDataModel()", ex);
                return null;
            }
        }

        public void SetControlValue(List<ShortGuidesType> aData)
        {
            try
            {
                if (aData == null) return;

                // A single AddControlItem call adds two groups, so 2 children and 4 entries become
                // 4 children. If the market type blocks adding, only the first 2 entries are
                // applied.
                if (aData.Count > this.Panel_Source.Children.Count)
                {
                    AddControlItem();
                }

                // Entries beyond the child count are skipped, and children beyond the entry count
                // keep their current values.
                for (int i = 0; i < aData.Count; i++)
                {
                    FengWuShortGuidesItem mSource = null;
                    if (this.Panel_Source.Children.Count > i)
                    {
                        mSource = this.Panel_Source.Children[i] as FengWuShortGuidesItem;
                    }
                    if (mSource != null)
                    {
                        mSource.SetControlValue(aData[i]);
                    }
                }

            }
            catch (Exception ex)
            {
                Pro.Common.Log.MyLogParent log = Pro.Common.LogCenter.LogHelper.Instance.Print;
                log.Error("FengWuShortGuides.SetControlValue()", ex);
            }
        }

        #endregion
    }
}
