using System.Collections.Generic;

namespace Report.MainReport.Model.Export
{
    public class ExportColumnConfig
    {
        public static readonly List<string> AccountRpt =
       new List<string>()
            {
                "QIHU_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_RANK"
            };

        public static readonly List<string> PlanRpt =

            new List<string>()
            {
                "PPC_DATES",
                "PPC_COST",
                "QIHU_BUDGET",
                "PPC_ROI",
                "QIHU_ONLINE",
                "MOBILE_EXPOSURE_DISCOUNT",
                "PPC_CVR",
                "QIHU_RANK"
            };

        public static readonly List<string> GroupRpt =
        new List<string>()
            {
                "PPC_DATES",
                "PPC_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_NEGATIVE_SITE",
                "QIHU_COST_PRPV"
            };

        public static readonly List<string> InvalidateRpt =
         new List<string>()
            {
                "PPC_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG"
            };

        public static readonly List<string> KeywordRpt =
           new List<string>()
            {
                "PPC_PC_AVG_PRICE",
                "QIHU_COST",
                "PPC_ROI",
                "QIHU_MULTI_ZHANSHI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_COST_PRPV",
                "QIHU_COST_PRCLK"
            };

        public static readonly List<string> CreativeRpt =
          new List<string>()
            {
                "PPC_DATES",
                "PPC_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_NEGATIVE_SITE"
            }; 
        public static readonly List<string> SublinkRpt =
             new List<string>()
            {
                "PPC_DATES",
                "PPC_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_COST_PRPV"
            };
        public static readonly List<string> QuerywordRpt =
            new List<string>()
            {
                "PPC_PC_AVG_PRICE",
                "QIHU_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_DSPLY",
                "QIHU_COST_PRPV",
                "QIHU_COST_PRCLK",
                "QIHU_RANK"
            };

         public static readonly List<string> FengwuRpt =
            new List<string>()
            {
                "PPC_DATES",
                "PPC_COST",
                "PPC_ROI",
                "PPC_CVR",
                "PPC_PV_CLK_RATE",
                "PPC_CVR_AVG",
                "PPC_ROI_AVG",
                "PPC_CPA_AVG",
                "PPC_CPC_AVG",
                "QIHU_NEGATIVE_SITE"
            }; 

    }
}
