/*
 * Result models returned by the plan and group dialogs, each paired with a PlanEditType. The
 * Replace fields hold the full new value for Edit. The CommonAdd and CommonDelete fields hold the
 * changes for Merge_Less. Every list starts empty instead of null, so a dialog can leave a side
 * untouched.
 */
using System.Collections.Generic;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>计划 / 单元对话框结果的应用方式：Edit 替换各行的值；Merge_Less 添加和删除共同项。</summary>
    public enum PlanEditType
    {
        Edit,
        Merge_Less
    }

    /// <summary>否定关键词对话框（PlanNegativeWord、GroupNegativeWord）的结果。</summary>
    public class NegativeWordModel
    {
        public PlanEditType EditType { get; set; }
        /// <summary>
        /// Plain and exact negative words are kept in separate lists for both replace and merge.
        /// </summary>
        public List<string> ReplaceNegative { get; set; } = new List<string>();
        public List<string> ReplaceExactNegative { get; set; } = new List<string>();
        public List<string> CommonNegativeAdd { get; set; } = new List<string>();
        public List<string> CommonNegativeDelete { get; set; } = new List<string>();
        public List<string> CommonExactNegativeAdd { get; set; } = new List<string>();
        public List<string> CommonExactNegativeDelete { get; set; } = new List<string>();
    }

    /// <summary>PlanSchedule 的结果：以 [星期 1-7, 小时 0-23] 对表示的时段（计划的 Schedule JSON）。</summary>
    public class PlanScheduleModel
    {
        public PlanEditType EditType { get; set; }
        /// <summary>
        /// Each array is one pair; for example, [1, 9] is day 1 at hour 9.
        /// </summary>
        public List<int[]> ReplaceSchedule { get; set; } = new List<int[]>();
        public List<int[]> CommonScheduleAdd { get; set; } = new List<int[]>();
        public List<int[]> CommonScheduleDelete { get; set; } = new List<int[]>();
    }

    /// <summary>PlanRegions 的结果：地域代码（计划的 Regions JSON 列表）。</summary>
    public class PlanRegionsModel
    {
        public PlanEditType EditType { get; set; }
        /// <summary>
        /// The replacement is one string, while the merge lists hold individual numeric region
        /// codes.
        /// </summary>
        public string ReplaceRegion { get; set; }
        public List<long> CommonRegionAdd { get; set; } = new List<long>();
        public List<long> CommonRegionDelete { get; set; } = new List<long>();
    }
}
