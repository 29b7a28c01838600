/*
 * Adds up an account's downloaded report rows for a date range and device into cost, impressions,
 * clicks, click-through rate and cost per click. The seven-day method uses the range method's
 * totals for the seven days before today. It then adds the platform account's balance and budget,
 * the average daily cost, and how many days the balance will last at that rate.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.Common;

namespace Report.Bll.ReportDB
{
    /// <summary>已下载账户行的概况合计。</summary>
    public partial class BAccountRpt
    {
        /// <summary>账户在日期段和设备（DeviceType.All 为全部设备）内各行的消费、展现、点击、点击率（%）和平均点击价格。</summary>
        public static AccountSevenCost GetAccountReportFromDateRange(DBKey aKey, DeviceType aDevice, DateTime aStart, DateTime aEnd)
        {
            var rows = GetList(aKey, BLLFactory.AccountRpt.FilterWheres(aStart, aEnd, aDevice, null));
            var r = new AccountSevenCost
            {
                RCost = Math.Round(rows.Sum(x => x.RCost), 2),
                RImpression = rows.Sum(x => x.RImpression),
                RClick = rows.Sum(x => x.RClick),
            };
            // Both ratios return 0 when their divisor is zero. For example, 3 clicks on 200
            // impressions gives 1.5 (%), and a cost of 10.00 over 3 clicks gives 3.33.
            r.RCtr = r.RImpression == 0 ? 0 : Math.Round(r.RClick * 100.0 / r.RImpression, 2);
            r.RCpc = r.RClick == 0 ? 0 : Math.Round(r.RCost / r.RClick, 2);
            return r;
        }

        /// <summary>
        /// 今天之前的最近七天（合计同上），以及平台账户的余额和预算、这七天的
        /// 日均消费，和按此消费余额可用的天数。
        /// </summary>
        public static AccountSevenCost GetSevenDaysReport(DBKey aKey)
        {
            var r = GetAccountReportFromDateRange(aKey, DeviceType.All, DateTime.Today.AddDays(-7), DateTime.Today.AddDays(-1));
            JObject account = AuthHeaderFactory.GetAuthHeaderByID(MyConvert.ToLong(aKey.Key));
            // When the account lookup returns null, or the field is absent, the value is 0.
            r.Blance = account == null ? 0 : (double?)account["balance"] ?? 0;
            r.Budget = account == null ? 0 : (double?)account["budget"] ?? 0;
            r.SevenCostAvg = Math.Round(r.RCost / 7, 2);
            // A seven-day cost of 70 gives an average of 10, so a balance of 95 gives "9天". With
            // no cost the text is "--".
            r.LeftDaysString = r.SevenCostAvg > 0 ? Math.Floor(r.Blance / r.SevenCostAvg) + "天" : "--";
            return r;
        }
    }
}
