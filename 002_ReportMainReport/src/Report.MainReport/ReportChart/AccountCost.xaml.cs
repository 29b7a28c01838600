/*
 * A WPF user control that charts cost per day in three series: PC columns, mobile columns and a
 * total line. The constructor builds the brushes and calls InitChart, which sets up the series
 * with seven zeros under labels for the past seven days. LoadChartData makes one empty entry per
 * day in the requested range, queries BAccountRpt.GetList, adds each row's cost into its day,
 * sorts the days, sets the X-axis step and hands the list to SetChartData. SetChartData replaces
 * the values and labels and then calls SetVisible. InitChart and LoadChartData do nothing unless
 * ReportConfig.CurrentVersion equals ReportVersion.EncryptionEX.
 */
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.Report;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Pro.Common;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Report.Bll.BLLManager;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountCost.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCost : UserControl
    {
        /// <summary>
        /// InitChart replaces these series, and those new instances are the ones added to the
        /// chart. Every later method clears and refills these same objects rather than creating new
        /// series.
        /// </summary>
        private ColumnSeries columnSeries_Mobile = new ColumnSeries();
        private ColumnSeries columnSeries_PC = new ColumnSeries();
        private LineSeries lineSeriesTotal = new LineSeries();

        /// <summary>
        /// The line brush is the total series' stroke, and the two column brushes fill the PC and
        /// mobile columns.
        /// </summary>
        System.Windows.Media.SolidColorBrush lineBrush;
        System.Windows.Media.SolidColorBrush columnBrush_Blue;
        System.Windows.Media.SolidColorBrush columnBrush_LightBlue;

        /// <summary>
        /// 构造
        /// </summary>
        public AccountCost()
        {
            InitializeComponent();

            lineBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 162, 159));
            columnBrush_Blue = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(132, 226, 181));
            columnBrush_LightBlue = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(142,207,245));
            InitChart();
        }

        /// <summary>
        /// Builds seven "MM-dd" labels from seven days ago through yesterday. For example, if today
        /// is the 10th, the labels run from the 3rd to the 9th, one for each of the seven zero
        /// placeholders in InitChart.
        /// </summary>
        private List<string> InitXTitle()
        {
            List<string> ds = new List<string>();
            DateTime startDate = DateTime.Now.AddDays(-7).Date;
            DateTime endDate = DateTime.Now.AddDays(-1).Date;
            for (DateTime i = startDate; i <= endDate; i = i.AddDays(1))
            {
                ds.Add(i.ToString("MM-dd"));
            }
            return ds;
        }

        /// <summary>
        /// 初始化图表设置
        /// </summary>
        private void InitChart()
        {
            if (ReportConfig.CurrentVersion != ReportVersion.EncryptionEX)
                return;

            try
            {
                // PC
                columnSeries_PC = new ColumnSeries
                {
                    Fill = columnBrush_Blue,
                    Title = "PC",
                    Values = new ChartValues<double>() { 0, 0, 0, 0, 0, 0, 0 }
                };

                // 移动
                columnSeries_Mobile = new ColumnSeries
                {
                    Fill = columnBrush_LightBlue,
                    Title = "移动",
                    Values = new ChartValues<double>() { 0, 0, 0, 0, 0, 0, 0 }
                };

                // 总计
                lineSeriesTotal = new LineSeries
                {
                    Stroke = lineBrush,
                    Title = "总计",
                    Values = new ChartValues<double>() { 0, 0, 0, 0, 0, 0, 0 }
                };

                axisXTitle.Labels = InitXTitle();
                // Y-axis values show two decimals, so 12.5 displays as "12.50".
                axisYTitle.LabelFormatter = value => value.ToString("F2");

                axisXTitle.Title = "";
                axisYTitle.Title = "";

                AccountCostChart.Series.Add(columnSeries_PC);
                AccountCostChart.Series.Add(columnSeries_Mobile);
                AccountCostChart.Series.Add(lineSeriesTotal);

                AccountCostChart.LegendLocation = LegendLocation.Bottom;

                // ReportAnimationsSpeed is read as milliseconds, because it fills the last
                // argument of TimeSpan(days, hours, minutes, seconds, milliseconds).
                AccountCostChart.AnimationsSpeed =
                    new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);
                AccountCostChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                AccountCostChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                // A failure during setup is only logged, so the control can remain with part of
                // its setup done.
                MyLog.Log.Print.Error("初始化 左下图表设置出错 ", ex);
            }
        }

        /// <summary>
        ///  清空图表数据
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(AccountCostChart, () =>
                {
                    // The series objects are kept and only emptied, so SetChartData can refill
                    // them later.
                    columnSeries_Mobile.Values.Clear();
                    columnSeries_PC.Values.Clear();
                    lineSeriesTotal.Values.Clear();

                    // This placeholder tooltip stays until SetChartData sets the tooltip back to
                    // null.
                    AccountCostChart.ToolTip = "数据统计中...";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置 X 轴 区间
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        private void SetAxisXInterval(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Counts both ends of the range, so the 1st through the 30th gives 30 days.
                int totalDay = (endDate.Date - startDate.Date).Days + 1;

                // This is a ceiling division, so that about Chart_X_PrettyNum labels are shown.
                // For example, 30 days with a value of 7 gives 30/7 = 4 with remainder 2, so the
                // step becomes 5.
                int step = totalDay / ReportConfig.Chart_X_PrettyNum;

                if ((totalDay % ReportConfig.Chart_X_PrettyNum) != 0)
                {
                    step = step + 1;
                }

                InvokeHelper.Invoke(axisXTitle, () =>
                {
                    axisXTitle.Separator.Step = step;
                });
                
            }
            catch (Exception)
            {
                // Any exception, such as a DivideByZeroException when Chart_X_PrettyNum is 0,
                // falls back to Chart_X_DefaultNum.
                InvokeHelper.Invoke(axisXTitle, () =>
                {
                    axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                });
            }
        }

        /// <summary>
        /// 加载 统计图信息 数据
        /// </summary>
        /// <param name="akey">统计KEY</param>
        /// <param name="type">设备类型</param>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            if (ReportConfig.CurrentVersion != ReportVersion.EncryptionEX)
                return;

            try
            {
                // 补全数据
                var fullMap = new Dictionary<DateTime, ChartCostModel>();
                // Seeds one zero-cost entry for each midnight date from start to end, so days with
                // no rows still draw as zero. If startDate is after endDate, the map stays empty.
                for (var date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
                {
                    var item = new ChartCostModel { RDate = date };
                    fullMap[date] = item;
                }
                var whereList = new List<SqlWhere>();

                // The query depends on where the range sits against today. If it starts today,
                // only rows with RDate equal to today are read. If it ends today, today's rows are
                // read, joined with Or to rows from startDate up to one day before now. Otherwise
                // a single between startDate and endDate is used.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //全是实时数据
                    var where = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.None, "RDate", DateTime.Today);
                    whereList.Add(where);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //部分实时，部分统计数据
                    var where = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.None, "RDate", DateTime.Today);
                    whereList.Add(where);
                    var where2 = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, "RDate", startDate, DateTime.Now.AddDays(-1));
                    whereList.Add(where2);
                }
                else//全是统计数据
                {
                    var where = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.None, "RDate", startDate, endDate);
                    whereList.Add(where);

                }

                var list = BAccountRpt.GetList(akey, whereList);

                if (list != null && list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        // Rows carrying DateTime.MinValue as their date are counted under today.
                        if (item.RDate.Date == DateTime.MinValue)// 实时数据单独处理
                        {
                            item.RDate = DateTime.Today;
                        }

                        // Only rows whose RDate exactly matches a seeded midnight key are counted.
                        // A date with a time of day, or one outside the range, is skipped.
                        if (fullMap.ContainsKey(item.RDate))
                        {
                            // Several rows for the same day and device add together. An RType
                            // other than PC or Mobile is ignored.
                            switch (item.RType)
                            {
                                case DeviceType.PC:
                                    fullMap[item.RDate].PC_Cost += item.RCost;
                                    break;
                                case DeviceType.Mobile:
                                    fullMap[item.RDate].Mobile_Cost += item.RCost;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                var ds = new List<ChartCostModel>();
                if (fullMap.Count > 0)
                {
                    ds = fullMap.Values.ToList();
                    // The order of a Dictionary's values is not guaranteed, so the list is sorted
                    // by date to put the columns in chronological order.
                    ds.Sort((x, y) => DateTime.Compare(x.RDate, y.RDate));
                }

                // The step is set before the data, and both calls go through InvokeHelper with a
                // chart element as target.
                SetAxisXInterval(startDate, endDate);

                SetChartData(ds, type);
            }
            catch (Exception)
            {
                // Exceptions from the query or the merge are passed on to the caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// 设置 统计图 表格数据
        /// </summary>
        /// <param name="aData">数据模型</param>
        /// <param name="type">类型</param>
        private void SetChartData(List<ChartCostModel> aData, DeviceType type)
        {
            try
            {
                // A null list clears the chart and shows the "statistics in progress" tooltip. An
                // empty list instead leaves empty series and no labels.
                if (aData == null)
                {
                    ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(AccountCostChart, () =>
                    {
                        List<string> ds = new List<string>();

                        columnSeries_PC.Values.Clear();
                        columnSeries_Mobile.Values.Clear();
                        lineSeriesTotal.Values.Clear();

                        // The three lists stay index-aligned with the labels in ds2, one entry per
                        // day in the sorted input.
                        List<object> value = new List<object>();
                        List<object> value2 = new List<object>();
                        List<object> value3 = new List<object>();
                        List<string> ds2 = new List<string>();
                        foreach (var item in aData)
                        {
                            value.Add(item.PC_Cost);
                            value2.Add(item.Mobile_Cost);
                            value3.Add(item.Total_Cost);

                            // Dates of 1900-01-01 are relabelled as today. This happens after the
                            // values are added, so it changes only the label and the item's RDate.
                            if (item.RDate.Date == new DateTime(1900, 1, 1))// 实时数据单独处理
                            {
                                item.RDate = DateTime.Today;
                            }

                            ds2.Add(item.RDate.ToString("MM-dd"));
                        }

                        columnSeries_PC.Values.AddRange(value);
                        columnSeries_Mobile.Values.AddRange(value2);
                        lineSeriesTotal.Values.AddRange(value3);

                        ds.AddRange(ds2);

                        AccountCostChart.ToolTip = null;

                        // The placeholder labels from InitXTitle are replaced by one label per day
                        // of the loaded range.
                        axisXTitle.Labels = ds;

                        SetVisible(type);
                    });
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 设置图表可见性
        /// </summary>
        /// <param name="type">设备类型</param>
        private void SetVisible(DeviceType type)
        {
            // All shows both column series and the total line. PC or Mobile shows only its own
            // column series and hides the total line. Any other value leaves the current
            // visibility as it is.
            switch (type)
            {
                case DeviceType.All:
                    columnSeries_PC.Visibility = System.Windows.Visibility.Visible;
                    columnSeries_Mobile.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesTotal.Visibility = System.Windows.Visibility.Visible;
                    break;
                case DeviceType.PC:
                    columnSeries_PC.Visibility = System.Windows.Visibility.Visible;
                    columnSeries_Mobile.Visibility = System.Windows.Visibility.Collapsed;
                    lineSeriesTotal.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    columnSeries_PC.Visibility = System.Windows.Visibility.Collapsed;
                    columnSeries_Mobile.Visibility = System.Windows.Visibility.Visible;
                    lineSeriesTotal.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
    }
}
