/*
 * Lets the user choose one default area per non-deleted plan for rank checks, and stores the
 * choices in a per-database ini file whose section names are plan UUIDs. The constructor runs
 * Init, which loads the plans, fills the file automatically through AI when it does not exist yet,
 * and then lets BuildShow bind the grid. BuildShow merges the plans with the file's contents into
 * rows and marks whether each row's area lies inside that plan's own regions. Editing a row
 * recomputes that mark, and Save writes every row back to the file. ReturnResult is set again when
 * the window closes: it is true only when no row is marked outside its plan's regions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Pro.Common;
using Pro.Common.FileHelper;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Pro.QH360API.Common;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;

namespace Editor.Application.CheckRankWin
{
    /// <summary>
    /// 城市设置界面
    /// </summary>
    public partial class DefaultRegion : PopupWindow
    {
        /// <summary>
        /// 是否返回了结果
        /// </summary>
        public bool ReturnResult;
        /// <summary>
        /// 数据库key
        /// </summary>
        private DBKey dbKey;
        /// <summary>
        /// 地域字典
        /// </summary>
        private MPlanDefRegion DefaultRegionData = new MPlanDefRegion();
        /// <summary>
        /// Rows bound to the grid. BuildShow replaces this collection, and the Save and Closed
        /// handlers count its entries that are marked outside their plan's regions.
        /// </summary>
        private ObservableCollection<MPlanDefRegion> planRegions = new ObservableCollection<MPlanDefRegion>();
        /// <summary>
        /// Plans loaded once in Init. BuildIniData and AI both build their rows from this list, so
        /// it must be filled before either runs.
        /// </summary>
        private List<MPlan> planList = new List<MPlan>();
        public DefaultRegion(DBKey dBKey)
        {
            InitializeComponent();
            dbKey = dBKey;
            // dbKey is assigned first because Init uses it for the plan query and for the ini
            // path.
            Init();
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        private void Init()
        {
            try
            {
                Button_Save.Click += Button_Save_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                Closed += new EventHandler(DefaultRegion_Closed);
                // A null result means the query failed. Init then stops before binding, so
                // planRegions stays the empty collection it started as.
                planList = GetPlanData();
                if (planList == null) return;
                // The file exists only after AI or a Save has written it. A missing file therefore
                // triggers the automatic guess before the grid is built.
                string rPath = GetDefRegionPath(dbKey);
                if (rPath != string.Empty)
                {
                    if (!System.IO.File.Exists(rPath))
                    {
                        if (!AI())
                        {
                            MessageDialog.Show("检查设置失败!未能成功匹配，请手动设置!", "失败!");
                        }
                    }
                }
                // This runs after AI, so rows built on first use already show the areas AI just
                // wrote.
                BuildShow();
            }
            catch (Exception ex)
            { Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion Init查排名-->城市界面初始化错误", ex); }
        }
        /// <summary>
        /// 禁止调用 UI操作,UI后台建立绑定关系
        /// </summary>
        private void BuildShow()
        {
            try
            {
                planRegions = BuildIniData();
                DataGrid_Plan.ItemsSource = planRegions;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion BuildShow查排名-->判断城市界面初始化错误", ex);
            }
        }

        /// <summary>
        /// 获取Plan数据
        /// </summary>
        private List<MPlan> GetPlanData()
        {
            try
            {
                //查询所有状态的计划
                List<SqlWhere> lstwhere = new List<SqlWhere>();
                // The filter keeps plans whose OperateStatus is 0 or 2. The trailing comment marks
                // the excluded plans as deleted ones.
                List<long> mStates = new List<long> { 0, 2 };//忽略删除的计划
                SqlWhere swhere = DalFactory.EditorDB.Plan.GetWhereContain(ESqlConnectionSign.AND, "OperateStatus", mStates);
                lstwhere.Add(swhere);
                List<MPlan> listplan = BPlan.GetList(dbKey, lstwhere);//获取所有计划
                List<MPlanDefRegion> listplanreg = new List<MPlanDefRegion>();
                foreach (MPlan plan in listplan)
                {
                    MPlanDefRegion pr = new MPlanDefRegion();
                    pr.PlanName = plan.Name;
                    pr.PlanUUID = plan.UUID;
                }
                return listplan;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion GetPlanData查排名-->获取数据失败", ex);
                return null;
            }
        }

        private void Button_Edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MPlanDefRegion plan = DataGrid_Plan.SelectedItem as MPlanDefRegion;
                if (plan == null) return;
                ReviseDefRegion dc = new ReviseDefRegion(plan);
                dc.Owner = System.Windows.Application.Current.MainWindow;
                dc.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                if (dc.ShowDialog() == true)
                {
                    // 修改后按 BuildIniData 的判断重算是否在计划地域内（全部地域、同一地域或其省份），并刷新列表
                    MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(plan.AreaCode);
                    // The row is updated in place, so the grid's own object now carries the new
                    // mark. Items.Refresh makes the grid re-read the bound rows so the change
                    // shows.
                    plan.IsCorrectRegion = (plan.AllareaCodes.Count == 1 && plan.AllareaCodes[0] == 0) || plan.AllareaCodes.Contains(plan.AreaCode.ToInt()) ||
                            (item != null && plan.AllareaCodes.Contains(item.parentareacode.ToInt()));
                    DataGrid_Plan.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion Button_Edit_Click查排名-->操作失败", ex);
            }
        }

        /// <summary>
        /// 取消界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion Button_Cancel_Click查排名-->保存退出操作失败", ex);
            }
        }

        /// <summary>
        /// 确定界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReturnResult = true;
                // A failed write only shows a message. The window still closes, and ReturnResult
                // is still computed from the rows in memory.
                if (!CreateFile(planRegions))
                {
                    MessageDialog.Show("城市检查设置保存失败!", "出错!");
                }
                // Example: three rows with one marked false give a count of 1, so ReturnResult
                // becomes false.
                int count = planRegions.Count(p => p.IsCorrectRegion == false);
                if (count > 0)
                {
                    ReturnResult = false;
                }
                else
                {
                    ReturnResult = true;
                }
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion Button_Save_Click查排名-->保存退出操作失败", ex);
            }
        }

        /// <summary>
        /// Closing always raises this handler, whether through Save, Cancel or the window frame. It
        /// recomputes the same flag as Save, so Cancel yields the same ReturnResult as Save would
        /// for the current rows.
        /// </summary>
        private void DefaultRegion_Closed(object sender, EventArgs e)
        {
            try
            {
                // 只在“确定”时保存文件，关闭（取消）不保存
                int count = planRegions.Count(p => p.IsCorrectRegion == false);
                if (count > 0)
                {
                    ReturnResult = false;
                }
                else
                {
                    ReturnResult = true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion DefaultRegion_Closed查排名-->保存退出操作失败", ex);
            }
        }

        /// <summary>
        /// 获取区域文件名路径
        /// </summary>
        /// <param name="_dbkey">数据库名</param>
        /// <returns>区域文件名路径</returns>
        public static string GetDefRegionPath(DBKey _dbkey)
        {
            try
            {
                string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"User\");
                path = System.IO.Path.Combine(path, "");
                if (!string.IsNullOrEmpty(DBKey.UserIndex))
                {
                    path = System.IO.Path.Combine(path, DBKey.UserIndex);
                }
                path = System.IO.Path.Combine(path, @"Config\default-region\");
                path = System.IO.Path.Combine(path, _dbkey.Key + @".ini");
                return path;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion GetDefRegionPath查排名-->检查文件错误", ex);
                // A null return signals failure. CreateFile and BuildIniData both treat a null or
                // empty path as a reason to stop.
                return null;
            }
        }

        /// <summary>
        /// 创建检查下次刷新地域关键词对应关系文件
        /// </summary>
        /// <returns>true保存成功，false保存失败</returns>
        private bool CreateFile(ObservableCollection<MPlanDefRegion> defRegions)
        {
            try
            {
                string path = string.Empty;
                path = GetDefRegionPath(dbKey);
                if (string.IsNullOrEmpty(path)) return false;
                IniFileHelper IniHelper = new IniFileHelper(path);
                foreach (MPlanDefRegion defRegion in defRegions)
                {
                    // Each plan gets its own section, keyed by UUID. Writing both keys again on
                    // every save overwrites the earlier values for that plan.
                    IniHelper.WriteString(defRegion.PlanUUID.ToString(), "AreaCode", defRegion.AreaCode);
                    IniHelper.WriteString(defRegion.PlanUUID.ToString(), "AreaName", defRegion.AreaName);
                }
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion CreateFile查排名-->城市文件创建失败", ex);
                return false;
            }
        }

        /// <summary>
        /// 构造界面信息
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<MPlanDefRegion> BuildIniData()
        {
            try
            {
                ObservableCollection<MPlanDefRegion> listModel = new ObservableCollection<MPlanDefRegion>();
                string path = GetDefRegionPath(dbKey);
                // Returning null here makes BuildShow bind the grid to null.
                if (string.IsNullOrEmpty(path)) return null;
                if (planList == null) return null;
                IniFileHelper IniHelper = new IniFileHelper(path);
                List<string> ListUUID = new List<string>();
                if (planList.Count > 0)
                {
                    foreach (MPlan plan in planList)
                    {
                        MPlanDefRegion pr = new MPlanDefRegion();
                        pr.PlanName = plan.Name;
                        pr.PlanUUID = plan.UUID;
                        // A plan with no section in the file reads back an empty AreaCode and
                        // AreaName.
                        pr.AreaCode = IniHelper.ReadString(plan.UUID.ToString(), "AreaCode", string.Empty);
                        pr.AreaName = IniHelper.ReadString(plan.UUID.ToString(), "AreaName", string.Empty);
                        // A plan whose RegionsBak deserializes to null is left out of the rows.
                        // Its UUID is also not added to ListUUID, so its section is erased below.
                        List<int> regions = MyJson.Deserialize<List<int>>(plan.RegionsBak);
                        if (regions != null)
                        {
                            pr.AllareaCodes = regions;
                            // A single region of 0 is read as covering every area. Example: [0] is
                            // marked correct whatever AreaCode holds.
                            if (pr.AllareaCodes.Count == 1 && pr.AllareaCodes[0] == 0)
                            {
                                pr.IsCorrectRegion = true;
                            }
                            else
                            {
                                MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(pr.AreaCode);
                                // The chosen code matches if the plan lists it directly or lists
                                // its parent. Example: area 201 with parent 20 is correct for
                                // regions [20, 30].
                                if (pr.AllareaCodes.Contains(pr.AreaCode.ToInt()) ||
                                        (item != null && pr.AllareaCodes.Contains(item.parentareacode.ToInt())))
                                {
                                    //匹配省市 已经包含省
                                    pr.IsCorrectRegion = true;
                                }
                            }
                            ListUUID.Add(plan.UUID.ToString());
                            listModel.Add(pr);
                        }
                    }
                }
                // Sections left in the file from plans not in the current list are erased.
                // Example: the file has sections A, B and C and the plans are A and B, so C is
                // removed. The cleanup affects the file only, not the rows.
                StringCollection sc = new StringCollection();
                IniHelper.ReadSections(sc);
                List<string> ini2 = sc.Cast<string>().ToList();
                List<string> uuidList = new List<string>();
                uuidList = ini2.Except(ListUUID).ToList();
                if (uuidList.Count > 0)
                {
                    foreach (string uuid in uuidList)
                    {
                        IniHelper.EraseSection(uuid);
                    }
                }
                return listModel;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion BuildIniData查排名-->城市设置文件构建失败", ex);
                return null;
            }
        }

        /// <summary>
        /// 设置检查地域 action
        /// </summary>
        /// <returns></returns>
        private bool AI()
        {
            try
            {
                ObservableCollection<MPlanDefRegion> listModel = new ObservableCollection<MPlanDefRegion>();
                foreach (MPlan plan in planList)
                {
                    MPlanDefRegion def = new MPlanDefRegion();
                    def.PlanUUID = plan.UUID;
                    def.PlanName = plan.Name;
                    List<int> regions = MyJson.Deserialize<List<int>>(plan.RegionsBak);
                    // An empty region list, or [0], falls back to code "1". Otherwise the first
                    // listed region is used. For example, [5, 7] gives "5". If RegionsBak
                    // deserializes to null, reading Count throws and the catch makes AI return
                    // false.
                    if (regions.Count == 0 || (regions.Count == 1 && regions[0] == 0))
                    {
                        def.AreaCode = "1";
                    }
                    else
                    {
                        def.AreaCode = regions[0].ToString();
                    }
                    //添加至内存本计划默认地域 
                    MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(def.AreaCode);
                    // 地域级别按数据的写法：省级地域（有下属城市）取第一个城市
                    if (item != null && item.arealevel == "省")
                    {
                        // A province-level area is narrowed to its first city when it has any
                        // cities. The continue then skips the plain assignment below.
                        List<MRegionCodeItem> rList = RegionBiddingManager.GetCityRegions(item.areacode);
                        if (rList != null && rList.Count > 0)
                        {
                            def.AreaName = rList[0].areaname;
                            def.AreaCode = rList[0].areacode;
                            listModel.Add(def);
                            continue;
                        }
                    }
                    // When the code is unknown to RegionBiddingManager, the row keeps the raw code
                    // and has no AreaName.
                    if (item != null)
                    {
                        def.AreaCode = item.areacode;
                        def.AreaName = item.areaname;
                    }
                    listModel.Add(def);
                }
                // AI reports success once the rows are built, whatever CreateFile returns.
                CreateFile(listModel);
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("DefaultRegion AI查排名-->设置城市检查设置失败", ex);
                return false;
            }
        }
    }
}
