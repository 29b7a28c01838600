/*
 * Holds nine fixed lookup tables, one per report kind (account, plan, group, invalid click,
 * keyword, creative, promotion URL, search term and the fengwu keyword report), that map a data
 * field name to the column header used when that report is exported. Each entry's key repeats its
 * ExportColumnItem.Column value, and Title carries the Chinese header text. The tables are static
 * and filled once when the type is first touched, so every caller reads the same shared instances.
 * Spellings differ between tables: VDataRange against VDateRange, VReportCtr/VReportCpc against
 * VRCtr/VRCpc, Cpm against HourCpm, and lowercase keys such as keyword in FengwuColumn.
 */
using System.Collections.Generic;

namespace Report.MainReport.Model.Export
{
    /// <summary>
    /// The fields are readonly only as references, so the dictionaries and the ExportColumnItem
    /// objects in them can still be changed, and any change is seen by every later export in the
    /// process. Keys use the default Dictionary comparer, which is ordinal and case-sensitive. A
    /// lookup for "Keyword" therefore misses FengwuColumn's "keyword", and "VDataRange" misses
    /// tables keyed "VDateRange". A repeated key in any initializer throws ArgumentException during
    /// static initialization, which surfaces as TypeInitializationException and makes every table
    /// unusable. When adding a column, keep the key equal to Column and check the spelling that
    /// table already uses.
    /// </summary>
    public class ExportColumnSource
    {
        /// <summary>
        /// 账户 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> AccountColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"VDataRange", new ExportColumnItem(){Column="VDataRange",Title="日期"} },
            {"HourHours", new ExportColumnItem(){Column="HourHours",Title="时段"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"VReportCtr", new ExportColumnItem(){Column="VReportCtr",Title="点击率"} },
            {"HourCpm", new ExportColumnItem(){Column="HourCpm",Title="千次展现价格"} },
            {"VReportCpc", new ExportColumnItem(){Column="VReportCpc",Title="平均点击价格"} },
            {"HourTransform", new ExportColumnItem(){Column="HourTransform",Title="转化"} },
            {"HourTransformRate", new ExportColumnItem(){Column="HourTransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
        };
        /// <summary>
        /// 计划 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> PlanColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="所属计划"} },
            {"BudgetPrice", new ExportColumnItem(){Column="BudgetPrice",Title="日预算"} },
            {"BudgetPriceCost", new ExportColumnItem(){Column="BudgetPriceCost",Title="消耗日预算（%）"} },
            {"Status", new ExportColumnItem(){Column="Status",Title="状态"} },
            {"VDataRange", new ExportColumnItem(){Column="VDataRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VReportCtr", new ExportColumnItem(){Column="VReportCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VReportCpc", new ExportColumnItem(){Column="VReportCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
        };
        /// <summary>
        /// 分组 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> GroupColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"Status", new ExportColumnItem(){Column="Status",Title="状态"} },
            {"VDataRange", new ExportColumnItem(){Column="VDataRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VReportCtr", new ExportColumnItem(){Column="VReportCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VReportCpc", new ExportColumnItem(){Column="VReportCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"ProvinceName", new ExportColumnItem(){Column="ProvinceName",Title="省份"} },
            {"CityName", new ExportColumnItem(){Column="CityName",Title="城市"} },
        };
        /// <summary>
        /// 无效点击 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> InvalidateColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"CreativeId", new ExportColumnItem(){Column="CreativeId",Title="创意Id"} },
            {"FilterCause", new ExportColumnItem(){Column="FilterCause",Title="过滤原因"} },
            {"VDateRange", new ExportColumnItem(){Column="VDateRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"Clicks", new ExportColumnItem(){Column="Clicks",Title="点击"} },
            {"InvalidClicks", new ExportColumnItem(){Column="InvalidClicks",Title="无效点击"} },
            {"VInvalidCtr", new ExportColumnItem(){Column="VInvalidCtr",Title="无效点击率"} },
            {"InvalidCost", new ExportColumnItem(){Column="InvalidCost",Title="无效消费"} },
        };
        /// <summary>
        /// 关键词 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> KeywordColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"KeywordName", new ExportColumnItem(){Column="KeywordName",Title="关键词"} },
            {"VDateRange", new ExportColumnItem(){Column="VDateRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VReportCtr", new ExportColumnItem(){Column="VReportCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VReportCpc", new ExportColumnItem(){Column="VReportCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"VAvgPosition", new ExportColumnItem(){Column="VAvgPosition",Title="平均排名"} },
            {"VMAvgPosition", new ExportColumnItem(){Column="VMAvgPosition",Title="移动平均排名"} },
        };
        /// <summary>
        /// 创意 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> CreativeColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"IdeaTitle", new ExportColumnItem(){Column="IdeaTitle",Title="创意名称"} },
            {"VDateRange", new ExportColumnItem(){Column="VDateRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VRCtr", new ExportColumnItem(){Column="VRCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VRCpc", new ExportColumnItem(){Column="VRCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
        };
        /// <summary>
        /// 推广URL 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> SublinkColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"Sublink", new ExportColumnItem(){Column="Sublink",Title="推广URL"} },
            {"VDateRange", new ExportColumnItem(){Column="VDateRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VRCtr", new ExportColumnItem(){Column="VRCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VRCpc", new ExportColumnItem(){Column="VRCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"VRType", new ExportColumnItem(){Column="VRType",Title="设备"} },
        };
        /// <summary>
        /// 搜索词 列头字段
        /// </summary>
        public static readonly Dictionary<string, ExportColumnItem> QuerywordColumn = new Dictionary<string, ExportColumnItem>()
        {
            {"Queryword", new ExportColumnItem(){Column="Queryword",Title="搜索词"} },
            {"VDateRange", new ExportColumnItem(){Column="VDateRange",Title="日期"} },
            {"Month", new ExportColumnItem(){Column="Month",Title="月份"} },
            {"Day", new ExportColumnItem(){Column="Day",Title="时间"} },
            {"Hour", new ExportColumnItem(){Column="Hour",Title="时段"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VRCtr", new ExportColumnItem(){Column="VRCtr",Title="点击率"} },
            {"Cpm", new ExportColumnItem(){Column="Cpm",Title="千次展现价格"} },
            {"VRCpc", new ExportColumnItem(){Column="VRCpc",Title="平均点击价格"} },
            {"TransformCount", new ExportColumnItem(){Column="TransformCount",Title="转化"} },
            {"TransformRate", new ExportColumnItem(){Column="TransformRate",Title="转化率"} },

            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"IdeaName", new ExportColumnItem(){Column="IdeaName",Title="创意"} },
            {"TriggerType", new ExportColumnItem(){Column="TriggerType",Title="触发模式"} },
            {"Keyword", new ExportColumnItem(){Column="Keyword",Title="关键词"} },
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
            {"VDataRange", new ExportColumnItem(){Column="VDataRange",Title="日期"} },
            {"VAccountName", new ExportColumnItem(){Column="VAccountName",Title="账户"} },
            {"PlanName", new ExportColumnItem(){Column="PlanName",Title="计划名称"} },
            {"GroupName", new ExportColumnItem(){Column="GroupName",Title="单元名称"} },
            {"VFengwuType", new ExportColumnItem(){Column="VFengwuType",Title="创意类型"} },
            {"RImpression", new ExportColumnItem(){Column="RImpression",Title="展现"} },
            {"RClick", new ExportColumnItem(){Column="RClick",Title="点击"} },
            {"VReportCtr", new ExportColumnItem(){Column="VReportCtr",Title="点击率"} },
            {"RCost", new ExportColumnItem(){Column="RCost",Title="消费"} },
            {"VReportCpc", new ExportColumnItem(){Column="VReportCpc",Title="平均点击价格"} },
        };
    }
}
