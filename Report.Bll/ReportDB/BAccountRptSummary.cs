using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.Common;

namespace Report.Bll.ReportDB
{
    /// <summary>The overview totals of the downloaded account rows.</summary>
    public partial class BAccountRpt
    {
        /// <summary>Cost, views, clicks, CTR (%) and CPC of the account's rows of the date range and device (all for DeviceType.All).</summary>
        public static AccountSevenCost GetAccountReportFromDateRange(DBKey aKey, DeviceType aDevice, DateTime aStart, DateTime aEnd)
        {
            var rows = GetList(aKey, BLLFactory.AccountRpt.FilterWheres(aStart, aEnd, aDevice, null));
            var r = new AccountSevenCost
            {
                RCost = Math.Round(rows.Sum(x => x.RCost), 2),
                RImpression = rows.Sum(x => x.RImpression),
                RClick = rows.Sum(x => x.RClick),
            };
            r.RCtr = r.RImpression == 0 ? 0 : Math.Round(r.RClick * 100.0 / r.RImpression, 2);
            r.RCpc = r.RClick == 0 ? 0 : Math.Round(r.RCost / r.RClick, 2);
            return r;
        }

        /// <summary>
        /// The last seven days before today (totals as above), with the platform account's balance and budget, the average
        /// daily cost of those days and how many days the balance lasts at that cost.
        /// </summary>
        public static AccountSevenCost GetSevenDaysReport(DBKey aKey)
        {
            var r = GetAccountReportFromDateRange(aKey, DeviceType.All, DateTime.Today.AddDays(-7), DateTime.Today.AddDays(-1));
            JObject account = AuthHeaderFactory.GetAuthHeaderByID(MyConvert.ToLong(aKey.Key));
            r.Blance = account == null ? 0 : (double?)account["balance"] ?? 0;
            r.Budget = account == null ? 0 : (double?)account["budget"] ?? 0;
            r.SevenCostAvg = Math.Round(r.RCost / 7, 2);
            r.LeftDaysString = r.SevenCostAvg > 0 ? Math.Floor(r.Blance / r.SevenCostAvg) + "天" : "--";
            return r;
        }
    }
}
