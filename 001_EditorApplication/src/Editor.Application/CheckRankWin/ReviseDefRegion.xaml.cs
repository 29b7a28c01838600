/*
 * Lets the user pick one region for a plan in two steps: a province combo box, then a city combo
 * box filled from the chosen province. The constructor stores the plan, groups regions into a
 * dictionary keyed by province area code, binds the provinces and selects the first entries. If
 * the plan has no area codes, or only the code 0, every province known to RegionBiddingManager is
 * offered with its cities; otherwise only the plan's own codes are grouped under their provinces.
 * Finish writes the chosen item's code and name back to the plan and closes the window with a true
 * dialog result.
 */
using Editor.Domain.Common;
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
    /// ReviseDefRegion.xaml 的交互逻辑
    /// </summary>
    public partial class ReviseDefRegion : Pro.ExControls.Windows.PopupWindow
    {
        public ReviseDefRegion(MPlanDefRegion mPlanDef)
        {
            // The plan must be stored before Init runs, because BindAllrRegion reads its
            // AllareaCodes and Finish writes into it.
            _mPlanDef = mPlanDef;

            InitializeComponent();

            Init();
        }

        private MPlanDefRegion _mPlanDef;

        private Dictionary<string, MRegionProvinceItem> _allRegionCodes = new Dictionary<string, MRegionProvinceItem>();

        void Init()
        {
            try
            {
                // Both boxes show an item's areaname and use its areacode as the selected value.
                ComboBox_Region.SelectedValuePath = "areacode";
                ComboBox_Region.DisplayMemberPath = "areaname";
                ComboBox_RegionCity.SelectedValuePath = "areacode";
                ComboBox_RegionCity.DisplayMemberPath = "areaname";

                Button_Finish.Click += Button_Finish_Click;
                // The handler is attached before the boxes are filled, so setting the province
                // index to 0 below raises SelectionChanged and loads that province's cities.
                ComboBox_Region.SelectionChanged += ComboBox_Region_SelectionChanged;

                BindAllrRegion();

                BinRegionCodesToForm();

                ComboBox_Region.SelectedIndex = 0;
                ComboBox_RegionCity.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the window can still open with empty or partly
                // filled boxes.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("地域选择窗口初始化失败", ex);
            }
        }
        private void BindAllrRegion()
        {
            try
            {
                //添加默认地域数据
                if (_mPlanDef.AllareaCodes.Count == 0 ||
                    (_mPlanDef.AllareaCodes.Count == 1 && _mPlanDef.AllareaCodes[0] == 0))
                {
                    // The catch-all entry RegionBiddingManager.AllRegionItem is skipped, and only
                    // province-level items become keys.
                    foreach (MRegionCodeItem objItem in RegionBiddingManager.AllRegionList)
                    {
                        if (objItem == RegionBiddingManager.AllRegionItem) continue;

                        if (objItem.arealevel == "省")
                        {
                            MRegionProvinceItem objProvinceItem = new MRegionProvinceItem();
                            objProvinceItem.ProvinceItem = objItem;
                            objProvinceItem.CityItems = new List<MRegionCodeItem>();
                            objProvinceItem.CityItems = RegionBiddingManager.GetCityRegions(objItem.areacode);

                            // A province with no cities is listed as its own single city, so the
                            // city box always has an entry to return from Finish.
                            if (objProvinceItem.CityItems.Count == 0)
                            {
                                objProvinceItem.CityItems.Add(objItem);
                            }

                            _allRegionCodes[objItem.areacode] = objProvinceItem;
                        }
                    }
                }
                else
                {
                    //添加头条已经选择的地域数据
                    foreach (int areaCode in _mPlanDef.AllareaCodes)
                    {
                        MRegionCodeItem item = new MRegionCodeItem();
                        item = RegionBiddingManager.GetRegionItemByCode(areaCode.ToString());

                        //市
                        if (item.arealevel == "市")
                        {
                            // A city is grouped under its parent code: the first city of a
                            // province creates the entry and looks up the province item, and later
                            // cities are appended to it.
                            if (!_allRegionCodes.ContainsKey(item.parentareacode))
                            {
                                MRegionProvinceItem objProvinceItem = new MRegionProvinceItem();

                                objProvinceItem.ProvinceItem = RegionBiddingManager.GetRegionItemByCode(item.parentareacode);
                                objProvinceItem.CityItems = new List<MRegionCodeItem>();
                                objProvinceItem.CityItems.Add(item);

                                _allRegionCodes[item.parentareacode] = objProvinceItem;
                            }
                            else
                            {
                                _allRegionCodes[item.parentareacode].CityItems.Add(item);
                            }
                        }

                        // A province-level code replaces any entry for that key, so cities
                        // collected for it earlier are dropped in favour of the full city list.
                        // Codes of any other level are not added.
                        if (item.arealevel == "省")
                        {
                            MRegionProvinceItem objProvinceItem = new MRegionProvinceItem();
                            objProvinceItem.ProvinceItem = item;
                            objProvinceItem.CityItems = RegionBiddingManager.GetCityRegions(objProvinceItem.ProvinceItem.areacode);

                            if (objProvinceItem.CityItems.Count == 0)
                            {
                                objProvinceItem.CityItems.Add(item);
                            }

                            _allRegionCodes[item.areacode] = objProvinceItem;
                        }
                    }
                }

                // The dictionary is rebuilt from the sorted pairs so that its Values, read when
                // binding, come out in ascending key order.
                var orderBy = _allRegionCodes.OrderBy(objDic => objDic.Key);
                _allRegionCodes = new Dictionary<string, MRegionProvinceItem>();
                foreach (var objDic in orderBy)
                {
                    _allRegionCodes[objDic.Key] = objDic.Value;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        private void BinRegionCodesToForm()
        {
            try
            {
                // The province box gets one item per dictionary entry, in the dictionary's order.
                List<MRegionCodeItem> province = new List<MRegionCodeItem>();
                foreach (MRegionProvinceItem itemProvice in _allRegionCodes.Values)
                {
                    province.Add(itemProvice.ProvinceItem);
                }
                ComboBox_Region.ItemsSource = province;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("绑定地域数据失败", ex);
            }
        }

        private void ComboBox_Region_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                MRegionCodeItem item = ComboBox_Region.SelectedItem as MRegionCodeItem;

                if (item == null)
                {
                    return;
                }

                // Every province shown came from _allRegionCodes, so its areacode is a key here.
                ComboBox_RegionCity.ItemsSource = _allRegionCodes[item.areacode].CityItems;
                ComboBox_RegionCity.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("城市加载失败！", ex);
            }
        }

        //定投地域结果
        public MRegionCodeItem ResultRegion;

        private void Button_Finish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The result is the selected city, or the province itself when it was listed as
                // its own city.
                ResultRegion = ComboBox_RegionCity.SelectedItem as MRegionCodeItem;

                _mPlanDef.AreaCode = ResultRegion.areacode;
                _mPlanDef.AreaName = ResultRegion.areaname;

                // DialogResult is set only after the plan is updated; if anything above throws,
                // the error is logged and the window stays open.
                DialogResult = true;

                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("保存失败", ex);
            }
        }
    }
}
