// 替身：代替 LiveCharts.Wpf（LiveCharts 0.9 的 WPF 控件，此处包源不提供）：图表、坐标轴和
// 序列都是普通 WPF 元素，保存各自的序列、值、标题和标签，使报告图表的代码能运行、
// 其数据能读回。不绘制任何东西。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>图表：序列、图例位置和动画设置。</summary>
    public abstract class Chart : Control
    {
        /// <summary>
        /// Every property here is a plain CLR property, not a dependency property as in LiveCharts,
        /// so XAML bindings and styles cannot set them, and nothing is ever drawn.
        /// </summary>
        private SeriesCollection _series = new SeriesCollection();

        public SeriesCollection Series
        {
            get { return _series; }
            set { _series = value; }
        }

        public LegendLocation LegendLocation { get; set; }
        public TimeSpan AnimationsSpeed { get; set; }
        public double ZoomingSpeed { get; set; }
        public bool DisableAnimations { get; set; }
    }

    /// <summary>带 X、Y 坐标轴的图表（柱状和折线序列）。</summary>
    public class CartesianChart : Chart
    {
        private AxesCollection _axisX = new AxesCollection();
        private AxesCollection _axisY = new AxesCollection();

        public AxesCollection AxisX
        {
            get { return _axisX; }
            set { _axisX = value; }
        }

        public AxesCollection AxisY
        {
            get { return _axisY; }
            set { _axisY = value; }
        }
    }

    /// <summary>饼图（每个扇区一个饼图序列）。</summary>
    public class PieChart : Chart { }

    /// <summary>一个方向的坐标轴。</summary>
    public class AxesCollection : ObservableCollection<Axis> { }

    /// <summary>坐标轴：标题、标签、值的显示格式、标签间隔。</summary>
    public class Axis : FrameworkElement
    {
        private Separator _separator = new Separator();

        public string Title { get; set; }
        public IList<string> Labels { get; set; }
        /// <summary>
        /// Stored but never called here; LiveCharts calls it for each axis value.
        /// </summary>
        public Func<double, string> LabelFormatter { get; set; }
        public double LabelsRotation { get; set; }

        public Separator Separator
        {
            get { return _separator; }
            set { _separator = value; }
        }
    }

    /// <summary>坐标轴分隔：每隔几个标签显示一个。</summary>
    public class Separator : FrameworkElement
    {
        public double Step { get; set; }
    }

    /// <summary>序列：值、标题、颜色、标签文字和映射器。</summary>
    public abstract class Series : Control
    {
        public IChartValues Values { get; set; }
        public string Title { get; set; }
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public Func<ChartPoint, string> LabelPoint { get; set; }
        /// <summary>读取模型行的映射器（例如 <c>Mappers.Xy&lt;T&gt;()</c>）。</summary>
        public object Configuration { get; set; }
    }

    public class LineSeries : Series { }

    public class ColumnSeries : Series { }

    public class PieSeries : Series { }
}
