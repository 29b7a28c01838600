/*
 * Checks SplitCollectionsByPer on seven ids: chunks of three give sizes 3, 3 and 1 in the original
 * order, a size of zero gives no chunks, and a size of seven gives one chunk.
 */
using Report.MainReport.Common;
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

    }
}
