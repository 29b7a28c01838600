using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.QH360API.Common;

namespace Editor.Application.CheckRankWin
{
    /// <summary>
    /// 查排名的地域（不涉及界面，EditorShowRank 与 DefaultRegion 调用）：选“全国”时未设默认地域的计划所用地域，
    /// 计划默认地域的自动匹配，以及默认地域是否在计划投放地域内
    /// </summary>
    public static class RankRegionHelper
    {
        /// <summary>
        /// 计划投放地域中第一个省的名称（直辖市取其第一个城市）；计划没有地域（本地新建的计划 RegionsBak 为空）时为 null，沿用所选地域
        /// </summary>
        public static string PlanRegion(List<int> aRegions)
        {
            foreach (int regcode in aRegions ?? new List<int>())
            {
                MRegionCodeItem mItem = RegionBiddingManager.GetRegionItemByCode(regcode.ToString());
                if (mItem.arealevel == "省")
                {
                    return mItem.areaname;
                }
                if (mItem.arealevel=="直辖市")
                {
                    List<MRegionCodeItem> mlist = RegionBiddingManager.GetCityRegions(regcode.ToString());
                    if (mlist.Count<1)
                    {
                        return mItem.areaname;
                    }
                    else
                    {
                        return mlist[0].areaname;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 自动匹配一个计划的默认地域：计划的第一个投放地域（全部地域时取代码 1）；省级地域取其第一个城市
        /// </summary>
        public static MPlanDefRegion AutoPick(MPlan plan)
        {
            MPlanDefRegion def = new MPlanDefRegion();
            def.PlanUUID = plan.UUID;
            def.PlanName = plan.Name;
            List<int> regions = MyJson.Deserialize<List<int>>(plan.RegionsBak);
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
                List<MRegionCodeItem> rList = RegionBiddingManager.GetCityRegions(item.areacode);
                if (rList != null && rList.Count > 0)
                {
                    def.AreaName = rList[0].areaname;
                    def.AreaCode = rList[0].areacode;
                    return def;
                }
            }
            if (item != null)
            {
                def.AreaCode = item.areacode;
                def.AreaName = item.areaname;
            }
            return def;
        }

        /// <summary>
        /// 默认地域是否在计划的投放地域内（计划投放全部地域时总是）
        /// </summary>
        public static bool IsCorrect(MPlanDefRegion pr)
        {
            if (pr.AllareaCodes.Count == 1 && pr.AllareaCodes[0] == 0)
            {
                return true;
            }
            MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(pr.AreaCode);
            //匹配省市 已经包含省
            return pr.AllareaCodes.Contains(pr.AreaCode.ToInt()) ||
                    (item != null && pr.AllareaCodes.Contains(item.parentareacode.ToInt()));
        }
    }
}
