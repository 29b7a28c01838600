// 替身：代替 360 推广平台接口（Pro.QH360API）：平台的地区列表（省份、城市、地区代码），
// 读自 QH360Client 的数据文件。
using System.Collections.Generic;
using System.Linq;

namespace Pro.QH360API.Common
{
    /// <summary>一个地区：地区代码、名称、级别（"全国"、"省" 或 "市"）和上级的地区代码。</summary>
    public class MRegionCodeItem
    {
        public string areacode { get; set; }
        public string areaname { get; set; }
        public string arealevel { get; set; }
        public string parentareacode { get; set; }
    }

    /// <summary>一个省份及其城市。</summary>
    public class MRegionProvinceItem
    {
        public MRegionCodeItem ProvinceItem { get; set; }
        public List<MRegionCodeItem> CityItems { get; set; }
    }

    /// <summary>在平台地区列表中查找。</summary>
    public static class RegionBiddingManager
    {
        /// <summary>全部地区：先是 "全国"（代码 0），然后是各省份和城市。</summary>
        public static List<MRegionCodeItem> AllRegionList { get { return QH360Client.Default.Regions; } }

        /// <summary>全国项（地区代码 "0"），即 AllRegionList 的第一项。</summary>
        public static MRegionCodeItem AllRegionItem { get { return AllRegionList[0]; } }

        public static MRegionCodeItem GetRegionItemByCode(string code)
        {
            return AllRegionList.FirstOrDefault(r => r.areacode == code);
        }

        public static MRegionCodeItem GetRegionItemByText(string name)
        {
            return AllRegionList.FirstOrDefault(r => r.areaname == name);
        }

        /// <summary>名称为此值的地区的代码，没有时为空串。</summary>
        public static string GetRegionCode(string name)
        {
            MRegionCodeItem item = GetRegionItemByText(name);
            return item == null ? string.Empty : item.areacode;
        }

        /// <summary>某省份的城市（新建的列表，没有城市时为空）。</summary>
        public static List<MRegionCodeItem> GetCityRegions(string provinceCode)
        {
            return AllRegionList.Where(r => r.parentareacode == provinceCode && r.arealevel == "市").ToList();
        }
    }
}
