// Stand-in for the 360 ad platform API (Pro.QH360API): the platform's region list (provinces, cities, area codes),
// read from the data file of QH360Client.
using System.Collections.Generic;
using System.Linq;

namespace Pro.QH360API.Common
{
    /// <summary>One region: area code, name, level ("全国", "省" or "市") and the parent's area code.</summary>
    public class MRegionCodeItem
    {
        public string areacode { get; set; }
        public string areaname { get; set; }
        public string arealevel { get; set; }
        public string parentareacode { get; set; }
    }

    /// <summary>A province with its cities.</summary>
    public class MRegionProvinceItem
    {
        public MRegionCodeItem ProvinceItem { get; set; }
        public List<MRegionCodeItem> CityItems { get; set; }
    }

    /// <summary>Look-ups over the platform's region list.</summary>
    public static class RegionBiddingManager
    {
        /// <summary>All regions: first "全国" (code 0), then every province and city.</summary>
        public static List<MRegionCodeItem> AllRegionList { get { return QH360Client.Default.Regions; } }

        /// <summary>The whole-country item (area code "0"), the first of AllRegionList.</summary>
        public static MRegionCodeItem AllRegionItem { get { return AllRegionList[0]; } }

        public static MRegionCodeItem GetRegionItemByCode(string code)
        {
            return AllRegionList.FirstOrDefault(r => r.areacode == code);
        }

        public static MRegionCodeItem GetRegionItemByText(string name)
        {
            return AllRegionList.FirstOrDefault(r => r.areaname == name);
        }

        /// <summary>Area code of the region with this name, or empty when there is none.</summary>
        public static string GetRegionCode(string name)
        {
            MRegionCodeItem item = GetRegionItemByText(name);
            return item == null ? string.Empty : item.areacode;
        }

        /// <summary>The cities of a province (a new list, empty when it has none).</summary>
        public static List<MRegionCodeItem> GetCityRegions(string provinceCode)
        {
            return AllRegionList.Where(r => r.parentareacode == provinceCode && r.arealevel == "市").ToList();
        }
    }
}
