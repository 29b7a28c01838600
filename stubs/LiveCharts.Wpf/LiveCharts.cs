// 替身：代替 LiveCharts（LiveCharts 0.9 图表库的核心，此处包源不提供）：
// 图表值、数据点、图例位置和序列集合，按报告图表的用法提供。
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Wpf;

namespace LiveCharts
{
    /// <summary>图表放置图例的位置。</summary>
    public enum LegendLocation { Bottom }

    /// <summary>一个序列的值，不论其类型。</summary>
    public interface IChartValues : IList
    {
        /// <summary>逐项添加（转换为元素类型）。</summary>
        void AddRange(IEnumerable<object> items);
    }

    /// <summary>一个序列的值（数字，或由映射器读取的模型行）。</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> items)
            : base(items)
        {
        }

        public void AddRange(IEnumerable<object> items)
        {
            foreach (var item in items) Add((T)item);
        }
    }

    /// <summary>序列中的一个点，交给标签格式化方法。</summary>
    public class ChartPoint
    {
        /// <summary>
        /// Holds only Y; LiveCharts' ChartPoint also carries X and its series.
        /// </summary>
        public double Y { get; set; }
    }

    /// <summary>图表显示的序列。</summary>
    public class SeriesCollection : ObservableCollection<Series> { }
}
