using System.Collections.Generic;

namespace Editor.Domain.Common
{
    /// <summary>计划用于排名查询的默认地域。</summary>
    public class MPlanDefRegion
    {
        /// <summary>
        /// PlanUUID is the plan row's local UUID, which exists before the plan has a platform ID.
        /// </summary>
        public long PlanUUID { get; set; }
        public string PlanName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        /// <summary>计划投放的地域代码（{0}：全部地域）。</summary>
        public List<int> AllareaCodes { get; set; }
        /// <summary>AreaCode 是否在计划的投放地域内。</summary>
        public bool IsCorrectRegion { get; set; }
    }
}
