/*
 * Looks up an area code in the platform region list and copies its code and name into a
 * RegionItem.
 */
using Pro.QH360API.Common;
using Report.Bll.RegionReport;

namespace Report.Bll.BReportFactory
{
    /// <summary>平台地域列表中的地域名称。</summary>
    public static class RegionFactory
    {
        /// <summary>该地区代码对应的地域，没有则为 null。</summary>
        public static RegionItem GetRegionByAreaCode(long aAreaCode)
        {
            // The numeric code is matched in its decimal string form. A null lookup result gives
            // null rather than an empty item.
            MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(aAreaCode.ToString());
            return item == null ? null : new RegionItem { areacode = item.areacode, areaname = item.areaname };
        }
    }
}

namespace Report.Bll.RegionReport
{
    /// <summary>平台地域列表中的一个地域（省或市）。</summary>
    public class RegionItem
    {
        public string areacode { get; set; }
        public string areaname { get; set; }
    }
}
