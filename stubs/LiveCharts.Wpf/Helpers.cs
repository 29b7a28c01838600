// Stand-in for LiveCharts.Helpers (LiveCharts 0.9, not served here): AsChartValues().
using System.Collections.Generic;

namespace LiveCharts.Helpers
{
    public static class Extentions
    {
        /// <summary>Copies a sequence into chart values.</summary>
        public static ChartValues<T> AsChartValues<T>(this IEnumerable<T> values)
        {
            return new ChartValues<T>(values);
        }
    }
}
