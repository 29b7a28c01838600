/*
 * Defines one fixed list of column keys for each report kind, held as static readonly List<string>
 * fields shared by every caller in the process. The readonly modifier only stops a field being
 * reassigned, while the lists themselves stay mutable, so an Add or Remove made anywhere changes
 * the list for all later users. Every list opens with a range key and VAccountName, and most then
 * add name keys such as PlanName and GroupName before their metric keys.
 */
using System.Collections.Generic;

namespace Report.MainReport.Model.Export
{
    public class ExportColumnConfig
    {
        /// <summary>
        /// Base list of seven keys; PlanRpt and GroupRpt repeat it, inserting PlanName and then
        /// GroupName after VAccountName.
        /// </summary>
        public static readonly List<string> AccountRpt =
       new List<string>()
            {
                "VDataRange",
                "VAccountName",
                "RImpression",
                "RClick",
                "VReportCtr",
                "RCost",
                "VReportCpc"
            };

        public static readonly List<string> PlanRpt =

            new List<string>()
            {
                "VDataRange",
                "VAccountName",
                "PlanName",
                "RImpression",
                "RClick",
                "VReportCtr",
                "RCost",
                "VReportCpc"
            };

        public static readonly List<string> GroupRpt =
        new List<string>()
            {
                "VDataRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "RImpression",
                "RClick",
                "VReportCtr",
                "RCost",
                "VReportCpc"
            };

        /// <summary>
        /// Has no RImpression, RCost or VReportCpc keys; its metrics are Clicks, InvalidClicks,
        /// VInvalidCtr and InvalidCost, so it shares only its leading keys with the other lists.
        /// </summary>
        public static readonly List<string> InvalidateRpt =
         new List<string>()
            {
                "VDateRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "Clicks",
                "InvalidClicks",
                "VInvalidCtr",
                "InvalidCost"
            };

        /// <summary>
        /// Matches GroupRpt from PlanName onward, but inserts KeywordName before the metrics and
        /// appends two position keys, giving twelve entries.
        /// </summary>
        public static readonly List<string> KeywordRpt =
           new List<string>()
            {
                "VDateRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "KeywordName",
                "RImpression",
                "RClick",
                "VReportCtr",
                "RCost",
                "VReportCpc",
                "VAvgPosition",
                "VMAvgPosition"
            };

        /// <summary>
        /// This list, SublinkRpt and QuerywordRpt use VRCtr and VRCpc in the positions where the
        /// other lists hold VReportCtr and VReportCpc.
        /// </summary>
        public static readonly List<string> CreativeRpt =
          new List<string>()
            {
                "VDateRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "IdeaTitle",
                "RImpression",
                "RClick",
                "VRCtr",
                "RCost",
                "VRCpc"
            }; 
        public static readonly List<string> SublinkRpt =
             new List<string>()
            {
                "VDateRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "VRType",
                "RImpression",
                "RClick",
                "VRCtr",
                "RCost",
                "VRCpc"
            };
        public static readonly List<string> QuerywordRpt =
            new List<string>()
            {
                "VDateRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "IdeaName",
                "TriggerType",
                "Keyword",
                "Queryword",
                "RImpression",
                "RClick",
                "VRCtr",
                "RCost",
                "VRCpc"
            };

         /// <summary>
         /// Holds the same nine keys in the same order as GroupRpt, but as a separate List
         /// instance, so changing one leaves the other unchanged.
         /// </summary>
         public static readonly List<string> FengwuRpt =
            new List<string>()
            {
                "VDataRange",
                "VAccountName",
                "PlanName",
                "GroupName",
                "RImpression",
                "RClick",
                "VReportCtr",
                "RCost",
                "VReportCpc"
            };
        /// <summary>
        /// Adds ProvinceName and CityName to the GroupRpt layout before the metrics; RegionRpt
        /// below differs only by leaving out CityName.
        /// </summary>
        public static readonly List<string> CityRpt = new List<string>() { "VDataRange", "VAccountName", "PlanName", "GroupName", "ProvinceName", "CityName", "RImpression", "RClick", "VReportCtr", "RCost", "VReportCpc" };
        public static readonly List<string> RegionRpt = new List<string>() { "VDataRange", "VAccountName", "PlanName", "GroupName", "ProvinceName", "RImpression", "RClick", "VReportCtr", "RCost", "VReportCpc" };

    }
}
