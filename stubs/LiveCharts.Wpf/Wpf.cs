// Stand-in for LiveCharts.Wpf (the LiveCharts 0.9 WPF controls, not served here): charts, axes and
// series as plain WPF elements that hold their series, values, titles and labels so the report
// charts' code runs and their data can be read back. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>A chart: its series, legend place and animation settings.</summary>
    public abstract class Chart : Control
    {
        private SeriesCollection _series = new SeriesCollection();

        public SeriesCollection Series { get { return _series; } set { _series = value; } }
        public LegendLocation LegendLocation { get; set; }
        public TimeSpan AnimationsSpeed { get; set; }
        public double ZoomingSpeed { get; set; }
        public bool DisableAnimations { get; set; }
    }

    /// <summary>A chart with X and Y axes (column and line series).</summary>
    public class CartesianChart : Chart
    {
        private AxesCollection _axisX = new AxesCollection();
        private AxesCollection _axisY = new AxesCollection();

        public AxesCollection AxisX { get { return _axisX; } set { _axisX = value; } }
        public AxesCollection AxisY { get { return _axisY; } set { _axisY = value; } }
    }

    /// <summary>A pie chart (one pie series per slice).</summary>
    public class PieChart : Chart { }

    /// <summary>The axes of one direction.</summary>
    public class AxesCollection : ObservableCollection<Axis> { }

    /// <summary>An axis: title, labels, how values are written, label step.</summary>
    public class Axis : FrameworkElement
    {
        private Separator _separator = new Separator();

        public string Title { get; set; }
        public IList<string> Labels { get; set; }
        public Func<double, string> LabelFormatter { get; set; }
        public double LabelsRotation { get; set; }
        public Separator Separator { get { return _separator; } set { _separator = value; } }
    }

    /// <summary>The axis separator: every how many labels one is shown.</summary>
    public class Separator : FrameworkElement
    {
        public double Step { get; set; }
    }

    /// <summary>A series: its values, title, colours, label text and mapper.</summary>
    public abstract class Series : Control
    {
        public IChartValues Values { get; set; }
        public string Title { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
        /// <summary>The mapper (e.g. <c>Mappers.Xy&lt;T&gt;()</c>) that reads model rows.</summary>
        public object Configuration { get; set; }
    }

    public class LineSeries : Series { }

    public class ColumnSeries : Series { }

    public class PieSeries : Series { }
}
