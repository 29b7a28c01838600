using System.Collections.Generic;

namespace Report.MainReport.Model.Export
{
    public class ExportColumnSource
    {
        /// <summary>
        /// 账户 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> AccountColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"HourDate", new ExportColumnItem(){Column="HourDate",Title="日期"} },
            {"HourHours", new ExportColumnItem(){Column="HourHours",Title="时段"} },
            {"HourPv", new ExportColumnItem(){Column="HourPv",Title="展现"} },
            {"HourClick", new ExportColumnItem(){Column="HourClick",Title="点击"} },
            {"HourCost", new ExportColumnItem(){Column="HourCost",Title="消费"} },
            {"HourCtr", new ExportColumnItem(){Column="HourCtr",Title="点击率"} },
            {"HourCpm", new ExportColumnItem(){Column="HourCpm",Title="千次展现价格"} },
            {"HourPrice", new ExportColumnItem(){Column="HourPrice",Title="平均点击价格"} },
            {"HourTransform", new ExportColumnItem(){Column="HourTransform",Title="转化"} },
            {"HourTransformRate", new ExportColumnItem(){Column="HourTransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 计划 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> PlanColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"AdplanplatformName", new ExportColumnItem(){Column="AdplanplatformName",Title="所属计划"} },
            {"BudgetPrice", new ExportColumnItem(){Column="BudgetPrice",Title="日预算"} },
            {"BudgetPriceCost", new ExportColumnItem(){Column="BudgetPriceCost",Title="消耗日预算（%）"} },
            {"Status", new ExportColumnItem(){Column="Status",Title="状态"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 分组 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> GroupColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"AdplanplatformName", new ExportColumnItem(){Column="AdplanplatformName",Title="计划名称"} },
            {"AdgroupplatformName", new ExportColumnItem(){Column="AdgroupplatformName",Title="单元名称"} },
            {"Status", new ExportColumnItem(){Column="Status",Title="状态"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 无效点击 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> InvalidateColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"CreativeId", new ExportColumnItem(){Column="CreativeId",Title="创意Id"} },
            {"FilterCause", new ExportColumnItem(){Column="FilterCause",Title="过滤原因"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },

        };
        /// <summary>
        /// 关键词 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> KeywordColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"AdwordPlatformName", new ExportColumnItem(){Column="AdwordPlatformName",Title="关键词"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 创意 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> CreativeColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"CreativeTitle", new ExportColumnItem(){Column="CreativeTitle",Title="创意名称"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 推广URL 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> SublinkColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"Sublink", new ExportColumnItem(){Column="Sublink",Title="推广URL"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 搜索词 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> QuerywordColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"QueryWord", new ExportColumnItem(){Column="QueryWord",Title="搜索词"} },
            {"Year", new ExportColumnItem(){Column="Year",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"Cost", new ExportColumnItem(){Column="Cost",Title="消费"} },
            {"PresentationCount", new ExportColumnItem(){Column="PresentationCount",Title="展现"} },
            {"ClickCount", new ExportColumnItem(){Column="ClickCount",Title="点击"} },
            {"Ctr", new ExportColumnItem(){Column="Ctr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"Price", new ExportColumnItem(){Column="Price",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

        };
        /// <summary>
        /// 关键词疯物 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> FengwuColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"keyword", new ExportColumnItem(){Column="keyword",Title="关键词"} },
            {"sVtcp", new ExportColumnItem(){Column="sVtcp",Title="删除关键词均点击价格"} },
            {"sVcp", new ExportColumnItem(){Column="sVcp",Title="删除关键词后点击率"} },
            {"aimBenifit", new ExportColumnItem(){Column="aimBenifit",Title="ROI目标当日收益值"} },
            {"cvalue", new ExportColumnItem(){Column="cvalue",Title="转化价值阈值"} },
        };
    }
}
