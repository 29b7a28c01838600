// 替身：代替 LiveCharts.Helpers（LiveCharts 0.9，此处包源不提供）：AsChartValues()。
using System.Collections.Generic;

namespace LiveCharts.Helpers
{
    public static class Extentions
    {
        /// <summary>把一组值复制成图表值。</summary>
        public static ChartValues<T> AsChartValues<T>(this IEnumerable<T> values)
        {
            return new ChartValues<T>(values);
        }
    }
}
