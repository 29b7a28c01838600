using Report.MainReport.Common;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Client.Tests.ReportPart
{
    public class TaskSplitHelperTests
    {
        [Fact]
        public void SplitByPer_KeepsOrderAndLastPartialChunk()
        {
            var ids = Enumerable.Range(1, 7).ToList();
            var parts = TaskSplitHelper<int>.SplitCollectionsByPer(ids, 3);
            Assert.Equal(new[] { 3, 3, 1 }, parts.Select(p => p.Count));
            Assert.Equal(ids, parts.SelectMany(p => p));
            Assert.Empty(TaskSplitHelper<int>.SplitCollectionsByPer(ids, 0));
            Assert.Single(TaskSplitHelper<int>.SplitCollectionsByPer(ids, 7));
        }

        [Fact]
        public void SplitByGroup_DealsRoundRobinAndNeverMakesEmptyGroups()
        {
            var parts = TaskSplitHelper<int>.SplitCollectionsByGroup(new List<int> { 1, 2, 3, 4, 5 }, 2);
            Assert.Equal(new[] { 1, 3, 5 }, parts[0]);
            Assert.Equal(new[] { 2, 4 }, parts[1]);
            Assert.Equal(2, TaskSplitHelper<int>.SplitCollectionsByGroup(new List<int> { 1, 2 }, 5).Count);
        }
    }
}
