// Stand-in for LiveCharts (the core of the LiveCharts 0.9 chart library, not served here):
// chart values, points, legend place and the series collection, as the report charts use them.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Wpf;

namespace LiveCharts
{
    /// <summary>Where a chart puts its legend.</summary>
    public enum LegendLocation { None, Top, Bottom, Left, Right }

    /// <summary>The values of one series, whatever their type.</summary>
    public interface IChartValues : IList
    {
        /// <summary>Adds each item (cast to the element type).</summary>
        void AddRange(IEnumerable<object> items);
    }

    /// <summary>Values of one series (numbers or model rows that a mapper reads).</summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues() { }
        public ChartValues(IEnumerable<T> items) : base(items) { }

        public void AddRange(IEnumerable<object> items)
        {
            foreach (var item in items) Add((T)item);
        }
    }

    /// <summary>One point of a series, as handed to a label formatter.</summary>
    public class ChartPoint
    {
        public double Y { get; set; }
    }

    /// <summary>The series a chart shows.</summary>
    public class SeriesCollection : ObservableCollection<Series> { }
}
