/*
 * Lets the user pick a region and starts a price or rank check for the keyword IDs held in
 * keywordPairs. ShowRank builds one MKeywordRank per keyword and passes the list to
 * JwCheckerManager.StartMyCheck. ComboBox_Region lists only provinces shared by the keywords'
 * plans, computed by GetRegionsByKeywordID and GetRegionsByPlanID. ComboBox_RegionAll lists every
 * province. The fields are shared across methods: ComboBox_Region_SelectionChanged reads regions,
 * filled by ChckRedio_HasDefRegion. ShowRank reads mDefaultReg and planRegBak, filled by
 * CheckPlansRegion, so CheckPlansRegion must run first for the per-plan region replacement to
 * work.
 */
using Editor.Application.Manager;
using Editor.BLL;
using Editor.BLL.CheckRank;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using log4net;
using Pro.Common;
using Pro.Common.FileHelper;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Pro.QH360API.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Editor.Application.CheckRankWin
{
    /// <summary>
    /// EditorShowRank.xaml 的交互逻辑
    /// </summary>
    public partial class EditorShowRank : PopupWindow
    {
        //List显示地域
        List<MRegionCodeItem> Regions;
        /// <summary>
        /// Province-level items for ComboBox_RegionAll, built by BindAllRegions from the full
        /// region list rather than from the plans' regions.
        /// </summary>
        List<MRegionCodeItem> RegionsAll;
        //获取keywordID列表
        Dictionary<string, List<long>> keywordPairs;
        //显示省和市
        Dictionary<string, MRegionProvinceItem> regions;
        //默认省份
        Dictionary<string, string> mDefaultReg;
        //计划默认Region
        Dictionary<long, List<int>> planRegBak = new Dictionary<long, List<int>>();
        /// <summary>
        /// Account key used by every keyword, plan and default-region lookup.
        /// Button_SetdetRegion_Click does nothing while Key is null, and ShowRank converts Key into
        /// each item's AccountId. planRegBak, declared above, maps plan UUID to the deserialized
        /// RegionsBak codes and may hold null values.
        /// </summary>
        DBKey dbKey;
        /// <summary>
        /// 选择地域
        /// </summary>
        private void ComboBox_Region_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Fills ComboBox_RegionCity from the regions map for the chosen province. Every path
            // that sets the city list ends with index 0 selected. The city box is disabled when
            // the chosen item itself is the only entry.
            try
            {
                //初始化判断，如果item 为Null，则返回
                MRegionCodeItem _item = ComboBox_Region.SelectedItem as MRegionCodeItem;
                if (_item == null)
                {
                    // The as cast gives null when the box holds the plain placeholder string added
                    // by CheckData, so nothing is rebound in that state.
                    return;
                }
                //获取地域Code
                string regionCode = _item.areacode;
                //如果是全国
                if (regionCode == MyObdeviaCommUnited.WuQu)
                {
                    // The WuQu entry gets a disabled one-item city list holding itself. Execution
                    // continues, so if regions also has this code, the branches below replace that
                    // list.
                    ComboBox_RegionCity.ItemsSource = new List<MRegionCodeItem> { _item };
                    ComboBox_RegionCity.IsEnabled = false;
                    ComboBox_RegionCity.SelectedIndex = 0;
                }
                // Codes not present in regions leave the city box as set above, or unchanged.
                if (!regions.ContainsKey(regionCode))
                {
                    return;
                }
                //如有选择所在省份，则将城市显示出来
                if (regions[regionCode].CityItems.Count > 0)
                {
                    // A province with city entries offers them, enabled, with the first city
                    // preselected.
                    ComboBox_RegionCity.IsEnabled = true;
                    ComboBox_RegionCity.ItemsSource = regions[regionCode].CityItems;
                    ComboBox_RegionCity.SelectedIndex = 0;
                }
                else
                {
                    // A region without cities offers only itself, so ComboBox_RegionCity.Text
                    // still yields a name for Button_Show_Click.
                    ComboBox_RegionCity.ItemsSource = new List<MRegionCodeItem> { _item };
                    ComboBox_RegionCity.IsEnabled = false;
                    ComboBox_RegionCity.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged; whatever the city box received before the failure stays.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ComboBox_Region_SelectionChanged", ex);
            }
        }
        /// <summary>
        /// 根据选择的省份显示城市
        /// </summary>
        private void ComboBox_RegionAll_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Unlike the handler above, cities come straight from RegionBiddingManager for the
                // chosen province, not from the plans' regions.
                MRegionCodeItem _item = ComboBox_RegionAll.SelectedItem as MRegionCodeItem;
                if (_item == null)
                {
                    return;
                }
                string ProvinceCode = _item.areacode;
                List<MRegionCodeItem> Cty = new List<MRegionCodeItem>();
                // The empty list created on the previous line is replaced by the looked-up cities
                // of the province's areacode.
                Cty = RegionBiddingManager.GetCityRegions(ProvinceCode);
                if (Cty.Count > 0)
                {
                    // UI updates go through InvokeHelper.Invoke on this window. ItemsSource is
                    // cleared first so the new list is rebound, and index 0 is selected.
                    InvokeHelper.Invoke(this, () =>
                    {
                        ComboBox_RegionCityAll.ItemsSource = null;
                        ComboBox_RegionCityAll.IsEnabled = true;
                        ComboBox_RegionCityAll.ItemsSource = Cty;
                        ComboBox_RegionCityAll.SelectedIndex = 0;
                    });
                }
                else
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        // A province without cities is offered alone and disabled, so
                        // ComboBox_RegionCityAll.Text is still a usable name for
                        // Button_ShowAll_Click.
                        ComboBox_RegionCityAll.ItemsSource = new List<MRegionCodeItem> { _item };
                        ComboBox_RegionCityAll.IsEnabled = false;
                        ComboBox_RegionCityAll.SelectedIndex = 0;
                    });
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ComboBox_RegionAll_SelectionChanged", ex);
            }
        }
        /// <summary>
        /// 展示排名本地
        /// </summary>
        private void Button_Show_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //有效性验证
                if (ComboBox_Region.SelectedItem == null || ComboBox_Region.Items.Count <= 0)
                {
                    // With no usable region item, CheckData switches to the placeholder state and
                    // disables Button_Show instead of running a query.
                    CheckData();
                }
                else
                {
                    // This exact text is the placeholder inserted by CheckData, so matching it
                    // means no regions were loaded.
                    if (ComboBox_Region.Text == "编辑服务中未获取到地域可下载")
                    {
                        MessageDialog.Show("编辑服务可能没有启动，请确认", "提示");
                        return;
                    }
                    string City = string.Empty;
                    // The city box's display text, not its item, is passed on; ShowRank writes
                    // this name into each MKeywordRank.Region.
                    City = ComboBox_RegionCity.Text.ToString();
                    if (string.IsNullOrEmpty(City))
                    {
                        InvokeHelper.Invoke(this, () =>
                        {
                            MessageDialog.Show("请选择正确的城市地域", "提示");
                        });
                        return;
                    }
                    // flag true lets ShowRank replace the region per plan when the WuQu entry is
                    // selected in ComboBox_Region.
                    ShowRank(City, true);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_Show_Click", ex);
            }
        }

        /// <summary>
        /// 展示排名全国
        /// </summary>
        private void Button_ShowAll_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Uses the all-provinces city box. An empty text returns silently, unlike
                // Button_Show_Click, which shows a message.
                string City = string.Empty;
                City = ComboBox_RegionCityAll.Text.ToString();
                if (string.IsNullOrEmpty(City))
                {
                    return;
                }
                // flag false means the chosen name is used for every keyword, with no per-plan
                // default lookup.
                ShowRank(City, false);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_ShowAll_Click", ex);
            }
        }
        /// <summary>
        /// 默认省份设置
        /// </summary>
        private void Button_SetdetRegion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The DefaultRegion dialog is built from dbKey, so a null Key skips it entirely.
                if (dbKey.Key == null)
                {
                    return;
                }
                //跳出设置默认值提示框
                DefaultRegion dr = new DefaultRegion(dbKey);
                dr.Owner = System.Windows.Application.Current.MainWindow;
                dr.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog blocks until DefaultRegion closes; its ReturnResult then decides
                // whether Label_Error shows the warning or is cleared.
                dr.ShowDialog();
                //如果没有设置默认地域，给出提示
                if (!dr.ReturnResult)
                {
                    ChckRedio_NoHasDefRegion();
                }
                else
                {
                    //已设置默认地域，清除提示
                    Label_Error.Content = "";
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_SetdetRegion_Click", ex);
            }
        }
        /// <summary>
        /// Builds the request list from keywordPairs and dbKey, starts the check, then sets
        /// DialogResult to close the window. regionName is the default Region for every item. With
        /// flag true and WuQu selected, the region can be replaced per plan from mDefaultReg or
        /// planRegBak.
        /// </summary>
        private void ShowRank(string regionName, bool flag)
        {
            try
            {

                // Returns without a message or closing when CheckManager.Permission_LookRank
                // refuses; the window stays open.
                if (!CheckManager.Permission_LookRank(null, true))
                {
                    return;
                }

                // The price radio button chooses EQueryType.Price, otherwise Rank. The same flag
                // decides whether keyword IDs are collected into keywordList.
                bool RdBtn_QueryPriceIsChecked = (bool)RdBtn_QueryPrice.IsChecked;
                EQueryType qyType;
                if (RdBtn_QueryPriceIsChecked)
                {
                    qyType = EQueryType.Price;
                }
                else
                {
                    qyType = EQueryType.Rank;
                }
                // keywordList stays empty in rank mode, so StartMyCheck receives keyword IDs only
                // for price queries; rank always holds every keyword found.
                List<long> keywordList = new List<long>();
                List<MKeywordRank> rank = new List<MKeywordRank>();
                //准备排名的keywordID一一共享
                foreach (KeyValuePair<string, List<long>> pair in keywordPairs)
                {
                    // Each dictionary value is a list of keyword IDs; the string keys are not read
                    // here.
                    var mkeywords = BKeyword.GetList(dbKey, pair.Value);
                    foreach (JW_Keyword kword in mkeywords)
                    {
                        var tmprank = new MKeywordRank
                        {
                            DeviceType = EDeviceType.PC,
                            PlanUUID = kword.PlanUUID,
                            KeywordId = kword.ID,
                            UUID = kword.UUID,
                            Region = regionName,
                            AccountId = dbKey.Key.ToInt16(),
                            Keyword = kword.Word,
                            GroupId = kword.GroupID,
                            DBkey = dbKey
                        };
                        if (RdBtn_QueryPriceIsChecked)
                        {
                            keywordList.Add(kword.ID);
                        }
                        //如果下拉框选择的为全国，要进行Plans默认地域赋值
                        if (ComboBox_Region.SelectedValue.ToString() == MyObdeviaCommUnited.WuQu && flag)
                        {
                            string dname = string.Empty;
                            // mDefaultReg is keyed by the plan UUID as a string, matching how
                            // GetPlanDefRegion fills it.
                            if (mDefaultReg.TryGetValue(tmprank.PlanUUID.ToString(), out dname))
                            {
                                tmprank.Region = dname;

                            }
                            //如果计划中的地域为全国时
                            if (!mDefaultReg.ContainsKey(tmprank.PlanUUID.ToString()) || mDefaultReg[tmprank.PlanUUID.ToString()] == string.Empty)
                            {
                                // 计划的投放地域；本地新建的计划（RegionsBak 为空）没有投放地域，沿用所选的全国
                                List<int> regs;
                                // regs is null when the plan is missing from planRegBak or its
                                // RegionsBak deserialized to null. The empty-list fallback then
                                // keeps Region as regionName.
                                planRegBak.TryGetValue(tmprank.PlanUUID, out regs);
                                // The first code whose item is a 省 or 直辖市 wins and ends the loop;
                                // codes at any other level are skipped.
                                foreach (int regcode in regs ?? new List<int>())
                                {
                                    MRegionCodeItem mItem = RegionBiddingManager.GetRegionItemByCode(regcode.ToString());
                                    if (mItem.arealevel == "省")
                                    {
                                        tmprank.Region = mItem.areaname;
                                        break;
                                    }
                                    if (mItem.arealevel=="直辖市")
                                    {
                                        // For a 直辖市, the first of its city entries is used when it
                                        // has any, otherwise its own name.
                                        List<MRegionCodeItem> mlist = RegionBiddingManager.GetCityRegions(regcode.ToString());
                                        if (mlist.Count<1)
                                        {
                                            tmprank.Region = mItem.areaname;
                                        }
                                        else
                                        {
                                            tmprank.Region = mlist[0].areaname;
                                        }
                                        break;
                                    }
                                }
                            }                                
                        }
                        // AccountId is assigned again here, so the item ends up with the ToInt64
                        // value instead of the ToInt16 value from the initializer.
                        tmprank.AccountId = dbKey.Key.ToInt64();
                        rank.Add(tmprank);

                    }
                }
                //展示测价测排名
                MyComponent.Js.JwCheckerManager.Instance.StartMyCheck(rank, keywordList, qyType);
                // Reached only if StartMyCheck returns without throwing; setting DialogResult
                // closes this dialog.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // Any failure, including in the per-plan region lookup, shows the PRT_FAIL message
                // and leaves the dialog open.
                MessageDialog.Show(MyObdeviaCommBak.PRT, MyObdeviaCommBak.PRT_FAIL);
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ShowRank", ex);
            }
        }
        /// <summary>
        /// 绑定所有省份地域
        /// </summary>
        private void BindAllRegions()
        {
            // Keeps only items whose arealevel is 省, so city entries never reach
            // ComboBox_RegionAll.
            RegionsAll = new List<MRegionCodeItem>();
            foreach (var region in RegionBiddingManager.AllRegionList)
            {//只添加省级地域
                if (region.arealevel == "省")
                {
                    RegionsAll.Add(region);
                }
            }
            // string.CompareTo orders codes as text, not numbers; for example, "110" sorts before
            // "12".
            RegionsAll.Sort((x, y) => x.areacode.CompareTo(y.areacode));
            ComboBox_RegionAll.ItemsSource = RegionsAll;
            RegionsAll.Remove(RegionBiddingManager.AllRegionItem);
            // Selecting index 0 raises SelectionChanged on ComboBox_RegionAll, so its city box can
            // be filled for the first province.
            ComboBox_RegionAll.SelectedIndex = 0;
        }
        /// <summary>
        /// 当选择keyword所有省份地域显示
        /// </summary>
        private void ChckRedio_HasDefRegion()
        {
            // Rebuilds regions and ComboBox_Region from the plans behind the keywords in
            // keywordPairs. The list is a 全国 entry followed by the common provinces sorted by
            // areacode. A null or empty keywordPairs goes straight to the placeholder state.
            try
            {
                if (keywordPairs == null || keywordPairs.Count <= 0)
                {
                    CheckData();
                    return;
                }

                //获取有关ID列表的省份
                regions = GetRegionsByKeywordID(keywordPairs);



                //该列表只做显示列表
                Regions = new List<MRegionCodeItem>();

                //展示省份列表
                List<MRegionCodeItem> tmpArray = new List<MRegionCodeItem>();
                //不显示全国的地域
                foreach (var item in regions.Keys)
                {
                    // The WuQu key is not listed as a province; a separate 全国 entry with areacode
                    // "0" is inserted at the top instead.
                    if (item != MyObdeviaCommUnited.WuQu)
                    {
                        tmpArray.Add(regions[item].ProvinceItem);
                    }
                }


                //添加排序
                foreach (var item in tmpArray.OrderBy(items => items.areacode))
                {
                    // Provinces are added in areacode order, so the list does not depend on
                    // dictionary order.
                    Regions.Add(item);
                }

                //默认显示全国地域
                MRegionCodeItem allRegion = new MRegionCodeItem();
                allRegion.areaname = "全国";
                allRegion.areacode = "0";
                // 全国 always sits at index 0 of the displayed list.
                Regions.Insert(0, allRegion);

                //绑定
                ComboBox_Region.ItemsSource = Regions;
                //选择第一个
                if (ComboBox_Region.Items.Count <= 0)
                {
                    CheckData();
                }
                else
                {
                    // A count of 2 means exactly one common province besides 全国, which is
                    // preselected; otherwise 全国 is selected. Either selection raises
                    // SelectionChanged, so the city box is filled.
                    if (ComboBox_Region.Items.Count == 2)
                    {
                        ComboBox_Region.SelectedIndex = 1;
                    }
                    else
                    {
                        ComboBox_Region.SelectedIndex = 0;
                    }

                }  
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ChckRedio_HasDefRegion", ex);
            }

        }
        /// <summary>
        /// 在没有选取keyword对应的地域信息时，让下拉列表控件不可用
        /// </summary>
        private void CheckData()
        {
            // ItemsSource must be cleared before Items.Add, because WPF does not allow direct
            // Items edits while ItemsSource is set. DisplayMemberPath is cleared so the plain
            // string displays.
            ComboBox_Region.ItemsSource = null;
            ComboBox_Region.DisplayMemberPath = null;
            // Button_Show_Click compares ComboBox_Region.Text with this exact string to detect the
            // placeholder state.
            ComboBox_Region.Items.Add("编辑服务中未获取到地域可下载");
            ComboBox_Region.SelectedIndex = 0;
            ComboBox_Region.IsEnabled = false;
            ComboBox_RegionCity.IsEnabled = false;
            Label_Error.Content = "计划没有获取到省份信息";
            Button_Show.IsEnabled = false;
        }
        /// <summary>
        /// 当没有获取省份时，给一个提示信息
        /// </summary>
        private void ChckRedio_NoHasDefRegion()
        {

            // Only sets Label_Error; Button_SetdetRegion_Click clears it again after the
            // DefaultRegion dialog returns true.
            Label_Error.Content = "未获取所有计划默认地域";
        }

        /// <summary>
        /// 获取指定keywordID的地域列表
        /// </summary>
        public Dictionary<string, MRegionProvinceItem> GetRegionsByKeywordID(Dictionary<string, List<long>> _mpairs)
        {
            // Maps keyword IDs to their plans, then to a province-to-cities map through
            // GetRegionsByPlanID. Null input or any exception gives an empty dictionary, which
            // ChckRedio_HasDefRegion turns into a list holding only 全国.
            Dictionary<string, MRegionProvinceItem> regionItem = new Dictionary<string, MRegionProvinceItem>();

            try
            {
                if (_mpairs == null)
                {
                    return regionItem;
                }

                //获取keywordID列表
                List<MPlan> planList = new List<MPlan>();
                List<MKeyword> keywords = new List<MKeyword>();
                // sqlcol names JW_Keyword.PlanUUID and is passed to the keyword query; only
                // PlanUUID is read from the results.
                SqlColumn sqlcol = new SqlColumn();
                sqlcol.ColumnName = "PlanUUID";
                sqlcol.TableName = "JW_Keyword";
                //获取每个账号下的keywords
                List<long> planuuid = new List<long>();
                foreach (KeyValuePair<string, List<long>> pair in _mpairs)
                {
                    keywords.AddRange(BKeyword.GetList(dbKey, pair.Value, sqlcol));
                }
                //获取计划UUID
                foreach (MKeyword kword in keywords)
                {
                    // Each result is cast to JW_Keyword, so the list holds one plan UUID per
                    // keyword and can repeat a plan.
                    planuuid.Add(((JW_Keyword)kword).PlanUUID);
                }
                //获取计划
                planList.AddRange(BPlan.GetList(dbKey, planuuid));
                return GetRegionsByPlanID(planList);
            }

            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("GetRegionsByKeywordID", ex);
                return regionItem;
            }
        }
        /// <summary>
        /// 通过计划集合查询省市信息
        /// </summary>
        /// <param name="plans"></param>
        /// <returns></returns>
        private Dictionary<string, MRegionProvinceItem> GetRegionsByPlanID(List<MPlan> plans)
        {
            // Returns the regions common to every counted plan. Each plan's codes, expanded by the
            // cities of codes whose parent is "1000", are counted once per plan in resultCount;
            // only codes whose count equals planCount are kept. Example: plan A lists province P
            // with cities X and Y, and plan B lists X. The counts are P=1, X=2, Y=1, so only X
            // survives and the result is P with the cities [X].
            int planCount = 0;
            Dictionary<string, int> resultCount = new Dictionary<string, int>();
            Dictionary<string, MRegionProvinceItem> regionItem = new Dictionary<string, MRegionProvinceItem>();
            try
            {
                //遍历plans
                foreach (MPlan plan in plans)
                {
                    List<int> newRegionIDS = new List<int>();
                    // A null deserialization result skips the plan entirely, so it does not count
                    // toward planCount.
                    List<int> regionIDs = Pro.Common.MyJson.Deserialize<List<int>>(((JW_Plan)plan).RegionsBak);
                    if (regionIDs != null)
                    {
                        // A list holding only AllRegionItem's code is handled outside the counting
                        // branch. Such a national plan is not counted and does not narrow the
                        // intersection.
                        if (regionIDs.Count == 1 && regionIDs[0] == RegionBiddingManager.AllRegionItem.areacode.ToInt())
                        {
                            newRegionIDS.Add(regionIDs[0]);
                        }
                        else
                        {

                            foreach (int id in regionIDs)
                            {
                                // Duplicates are dropped per plan, so a code adds at most 1 to
                                // resultCount for each plan.
                                if (!newRegionIDS.Contains(id))
                                {
                                    newRegionIDS.Add(id);
                                }
                            //若存在所有城市的ID，则将城市加入到区域中
                            MRegionCodeItem mItem = RegionBiddingManager.GetRegionItemByCode(id.ToString());
                                if (mItem != null)
                                {
                                    if (mItem.parentareacode == "1000")
                                    {
                                        List<MRegionCodeItem> mlist = RegionBiddingManager.GetCityRegions(id.ToString());
                                        if (mlist != null && mlist.Count > 0)
                                        {
                                            foreach (var area in mlist)
                                            {
                                                if (!newRegionIDS.Contains(area.areacode.ToInt()))
                                                {
                                                    newRegionIDS.Add(area.areacode.ToInt());
                                                }
                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // An unknown code is only logged; it stays in newRegionIDS and
                                    // is still counted.
                                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error("areacode为对应城市的地域code="+id);
                                }
                            }
                            planCount += 1;
                            foreach (int areacode in newRegionIDS)
                            {
                                if (!resultCount.ContainsKey(areacode.ToString()))
                                {
                                    resultCount.Add(areacode.ToString(), 1);
                                }
                                else
                                {
                                    resultCount[areacode.ToString()] += 1;
                                }
                            }
                        }
                    }
                }
                //如果planCount==0，表示全国，则将全国的省和城市都加入到regionItem中
                if (planCount == 0)
                {
                    // With no counted plan (none at all, all national, or all with null
                    // RegionsBak), every 省 in AllRegionList is returned with all its cities.
                    foreach (MRegionCodeItem item in RegionBiddingManager.AllRegionList)
                    {
                        if (item.arealevel != "省")
                        {
                            continue;
                        }
                        string cc = item.areacode;
                        if (!regionItem.ContainsKey(cc))
                        {
                            MRegionProvinceItem newItem = new MRegionProvinceItem();
                            newItem.ProvinceItem = RegionBiddingManager.GetRegionItemByCode(cc);
                            newItem.CityItems = new List<MRegionCodeItem>();
                            regionItem[cc] = newItem;
                        }

                        foreach (MRegionCodeItem _item in RegionBiddingManager.GetCityRegions(regionItem[cc].ProvinceItem.areacode))
                        {
                            if (!regionItem[cc].CityItems.Exists(obj => obj.areacode == _item.areacode))
                            {
                                // Cities are deduplicated by areacode and stored as new items
                                // copying only the code, name and parent code.
                                regionItem[cc].CityItems.Add(new MRegionCodeItem { areacode = _item.areacode, areaname = _item.areaname, parentareacode = _item.parentareacode });
                            }

                        }
                    }
                }//省份有些个城市没有推广计划，选择兼容没有推广计划的城市才可显示
                else
                {
                    // 找出每个地域对应出现的次数
                    foreach (var resultKey in resultCount.Keys)
                    {
                        //所有计划都包含该地域
                        if (resultCount[resultKey] == planCount)
                        {
                            //得到省和城市的MRegionCodeItem
                            MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(resultKey.ToString());
                            // Only codes present in every counted plan reach here. A 市 is grouped
                            // under its parent province's code; any other level is keyed by its
                            // own code.
                            string findAreaCode = item.areacode;
                            //若当前地域是城市
                            if (item.arealevel == "市")
                            {
                                //获取该城市得所在父地域的省
                                findAreaCode = item.parentareacode;
                            }
                            //给省地域集合regions添加所选省份地域
                            if (!regionItem.ContainsKey(findAreaCode))
                            {
                                MRegionProvinceItem newItem = new MRegionProvinceItem();
                                //给省地域信息赋值
                                newItem.ProvinceItem = RegionBiddingManager.GetRegionItemByCode(findAreaCode);
                                newItem.CityItems = new List<MRegionCodeItem>();
                                regionItem[findAreaCode] = newItem;
                            }
                            //如果选择的地域是省，则将全部城市地域加入到regions中，形成树形结构
                            //如果省份下面的城市都选择了，那默认用省份
                            if (item.arealevel == "省")
                            {
                                // A common province brings in all of its cities, deduplicated by
                                // areacode.
                                foreach (MRegionCodeItem _item in RegionBiddingManager.GetCityRegions(regionItem[findAreaCode].ProvinceItem.areacode))
                                {
                                    if (!regionItem[findAreaCode].CityItems.Exists(obj => obj.areacode == _item.areacode))
                                    {
                                        regionItem[findAreaCode].CityItems.Add(new MRegionCodeItem { areacode = _item.areacode, areaname = _item.areaname, parentareacode = _item.parentareacode });
                                    }
                                }
                            }
                            else
                            {
                                //如果没有重复，则将resultKey加入到regions省地域集合的CityItems对象属性
                                if (!regionItem[findAreaCode].CityItems.Exists(obj => obj.areacode == resultKey))
                                {
                                    // A common city is added once under its province, matched by
                                    // comparing resultKey with areacode.
                                    regionItem[findAreaCode].CityItems.Add(RegionBiddingManager.GetRegionItemByCode(resultKey.ToString()));
                                }                                
                            }
                        }
                    }
                }
                return regionItem;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("GetRegionsByPlanID", ex);
                return regionItem;
            }
        }
        /// <summary>
        /// 计划默认地域
        /// </summary>
        private Dictionary<string, string> GetPlanDefRegion(List<MPlan> _Plans)
        {
            try
            {
                // Reads each plan's AreaName from the ini section named by its UUID, with an empty
                // string when missing. Sections of plans not in _Plans are then erased. An empty
                // _Plans erases every section. A missing path returns an empty dictionary without
                // touching any file, and an exception returns null.
                Dictionary<string, string> defaultReg = new Dictionary<string, string>();

                //获取配置文件地址、没有该配置文件也可展示排名
                string path = DefaultRegion.GetDefRegionPath(dbKey);
                if (string.IsNullOrEmpty(path))
                {
                    return defaultReg;
                }
                //解析
                IniFileHelper _ini = new IniFileHelper(path);
                List<string> Planuuid = new List<string>();
                //一一对应添加
                if (_Plans.Count > 0)
                {
                    foreach (MPlan plan in _Plans)
                    {
                        Planuuid.Add(((JW_Plan)plan).UUID.ToString());
                        defaultReg[((JW_Plan)plan).UUID.ToString()] = _ini.ReadString(((JW_Plan)plan).UUID.ToString(), "AreaName", string.Empty);
                    }
                }
                //获取ini文件的所有section
                System.Collections.Specialized.StringCollection aa = new System.Collections.Specialized.StringCollection();
                _ini.ReadSections(aa);
                //转为List<string>
                List<string> rlist = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<string>(aa));
                List<string> res = new List<string>();
                //求list的差集
                res = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Except(rlist, Planuuid));
                //删除已经删除的计划的默认省份
                if (res.Count > 0)
                {
                    foreach (string code in res)
                    {
                        _ini.EraseSection(code);
                    }
                }
                return defaultReg;

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("GetPlanDefRegion", ex);
                return null;
            }

        }
        /// <summary>
        /// 检查计划的默认地域是否有效
        /// </summary>
        private void CheckPlansRegion()
        {
            try
            {
                
                    // Loads plans whose OperateStatus is 0 or 2, then fills mDefaultReg and
                    // planRegBak for ShowRank. Each default region is checked against its plan's
                    // RegionsBak, and the first invalid one sets the Label_Error warning and stops
                    // the check.
                    List<SqlWhere> listWhere = new List<SqlWhere>();
                    List<long> planST = new List<long> { 0, 2 };
                    SqlWhere where = Editor.BLL.Factory.DalFactory.EditorDB.Plan.GetWhereContain(Domain.SQL.Enum.ESqlConnectionSign.OR,"OperateStatus", planST);
                    listWhere.Add(where);
                    List<MPlan> _Plans = Editor.BLL.EditorDB.BPlan.GetList(dbKey, listWhere);
                    //默认
                    mDefaultReg = GetPlanDefRegion(_Plans);
                    foreach (MPlan plan in _Plans)
                    {
                        // The stored value can be null when RegionsBak deserializes to null.
                        planRegBak[((JW_Plan)plan).UUID] = Pro.Common.MyJson.Deserialize<List<int>>(((JW_Plan)plan).RegionsBak);
                    }
                    foreach (string uu in mDefaultReg.Keys)
                    {
                        string acode = Pro.QH360API.Common.RegionBiddingManager.GetRegionCode(mDefaultReg[uu]);
                        //根据省名称获取Item对象
                        MRegionCodeItem citem = Pro.QH360API.Common.RegionBiddingManager.GetRegionItemByText(mDefaultReg[uu]);
                        if (planRegBak.ContainsKey(long.Parse(uu)))
                        {
                            // A default name that resolves to an empty code is treated as invalid
                            // and warns immediately.
                            if (acode == string.Empty)
                            {
                                ChckRedio_NoHasDefRegion();
                                return;
                            }
                            // A default is valid when the plan's codes contain its code or its
                            // parent's code. For example, codes [P] with a default city X whose
                            // parent is P pass. Otherwise it is still accepted when the plan's
                            // list is exactly [0].
                            if (!planRegBak[long.Parse(uu)].Contains(int.Parse(acode)) && !planRegBak[long.Parse(uu)].Contains(int.Parse(citem.parentareacode)))
                            {
                                if (!(planRegBak[long.Parse(uu)].Count == 1 && planRegBak[long.Parse(uu)][0] == 0))
                                {
                                    ChckRedio_NoHasDefRegion();
                                    return;
                                }
                            }
                        }
                    }
                
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("CheckPlansRegion", ex);
            }

        }
    }
}
