/*
 * Checks VPlan.CopyDate, which copies a newly loaded row into the row the grid is showing. The
 * values, including the derived click rate, move to the shown row and the source row stays
 * unchanged. A change notification with an empty property name is raised so that every binding
 * refreshes.
 */
using System.Collections.Generic;
using Report.Model;
using Report.Model.ReportDB;
using Xunit;

namespace Client.Tests.ReportModel
{
    public class ReportRowTests
    {
        [Fact]
        public void CopyDate_CopiesTheNewRowIntoTheShownRow_AndTellsTheGrid()
        {
            // CustomDataGrid：滚动时 GridCopyItem(显示的行, 新行) → shown.CopyDate(新行)
            var shown = new VPlan { PlanName = "old", RCost = 1, VDataRange = "d1" };
            var loaded = new VPlan { PlanName = "new", RCost = 8, RClick = 4, RImpression = 40, RType = DeviceType.Mobile, VDataRange = "d2" };
            var changed = new List<string>();
            shown.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            shown.CopyDate(loaded);

            // VReportCtr is derived from 4 clicks over 40 impressions and shows as 10, that is 4 /
            // 40 as a percentage.
            Assert.Equal(("new", 8.0, "d2", DeviceType.Mobile, "10"), (shown.PlanName, shown.RCost, shown.VDataRange, shown.RType, shown.VReportCtr));
            Assert.Equal("new", loaded.PlanName);
            Assert.Contains(string.Empty, changed); // 该行的所有绑定都刷新
        }
    }
}
