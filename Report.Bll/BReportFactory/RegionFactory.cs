using Pro.QH360API.Common;
using Report.Bll.RegionReport;

namespace Report.Bll.BReportFactory
{
    /// <summary>Region names of the platform's region list.</summary>
    public static class RegionFactory
    {
        /// <summary>The region of this area code, or null.</summary>
        public static RegionItem GetRegionByAreaCode(long aAreaCode)
        {
            MRegionCodeItem item = RegionBiddingManager.GetRegionItemByCode(aAreaCode.ToString());
            return item == null ? null : new RegionItem { areacode = item.areacode, areaname = item.areaname };
        }
    }
}

namespace Report.Bll.RegionReport
{
    /// <summary>A region (province or city) of the platform's region list.</summary>
    public class RegionItem
    {
        public string areacode { get; set; }
        public string areaname { get; set; }
    }
}
