using System.Collections.Generic;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>How a plan/group dialog's answer applies: Edit replaces the rows' value; Merge_Less adds and deletes the common items.</summary>
    public enum PlanEditType
    {
        Edit,
        Merge_Less
    }

    /// <summary>Answer of the negative word dialogs (PlanNegativeWord, GroupNegativeWord).</summary>
    public class NegativeWordModel
    {
        public PlanEditType EditType { get; set; }
        public List<string> ReplaceNegative { get; set; } = new List<string>();
        public List<string> ReplaceExactNegative { get; set; } = new List<string>();
        public List<string> CommonNegativeAdd { get; set; } = new List<string>();
        public List<string> CommonNegativeDelete { get; set; } = new List<string>();
        public List<string> CommonExactNegativeAdd { get; set; } = new List<string>();
        public List<string> CommonExactNegativeDelete { get; set; } = new List<string>();
    }

    /// <summary>Answer of PlanSchedule: hours as [day 1-7, hour 0-23] pairs (the plan's Schedule JSON).</summary>
    public class PlanScheduleModel
    {
        public PlanEditType EditType { get; set; }
        public List<int[]> ReplaceSchedule { get; set; } = new List<int[]>();
        public List<int[]> CommonScheduleAdd { get; set; } = new List<int[]>();
        public List<int[]> CommonScheduleDelete { get; set; } = new List<int[]>();
    }

    /// <summary>Answer of PlanRegions: region codes (the plan's Regions JSON list).</summary>
    public class PlanRegionsModel
    {
        public PlanEditType EditType { get; set; }
        public string ReplaceRegion { get; set; }
        public List<long> CommonRegionAdd { get; set; } = new List<long>();
        public List<long> CommonRegionDelete { get; set; } = new List<long>();
    }
}
