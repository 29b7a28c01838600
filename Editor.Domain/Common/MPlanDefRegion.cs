using System.Collections.Generic;

namespace Editor.Domain.Common
{
    /// <summary>A plan's default region for the rank check.</summary>
    public class MPlanDefRegion
    {
        public long PlanUUID { get; set; }
        public string PlanName { get; set; }
        public string AreaCode { get; set; }
        public string AreaName { get; set; }
        /// <summary>Region codes the plan is shown in ({0}: all regions).</summary>
        public List<int> AllareaCodes { get; set; }
        /// <summary>Whether AreaCode lies in the plan's regions.</summary>
        public bool IsCorrectRegion { get; set; }
    }
}
