/*
 * Draws daily account clicks by device as a LiveCharts WPF chart. Construction adds a PC column
 * series, a mobile column series and a total line series, each seeded with seven zeros under
 * labels for the last seven days. The public LoadChartData queries account report rows for a date
 * range and sums clicks per day and device into one zero-filled bucket per day. It then sets the
 * X-axis step through Pager and pushes the sorted buckets into the three series. ClearChartData
 * empties those same series, and SetVisible picks which of them show for the chosen device type.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Pro.Common;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// 账户点击数统计
    /// </summary>
    public partial class AccountClick : UserControl
    {
        #region 静态变量
        /// <summary>
        /// _PC and _Total hold the same color, and the constructor assigns all three brushes again
        /// with the same values.
        /// </summary>
        private readonly SolidColorBrush _PC = new SolidColorBrush(Color.FromRgb(142, 207, 245));
        private readonly SolidColorBrush _Mobile = new SolidColorBrush(Color.FromRgb(132, 226, 181));
        private readonly SolidColorBrush _Total = new SolidColorBrush(Color.FromRgb(142, 207, 245));
        #endregion

        #region 变量

        /// <summary>
        /// SetChartData replaces these three series, and the replacements are the instances added
        /// to the chart. ClearChartData and LoadChartData only change their Values, so these fields
        /// must keep referring to the instances the chart holds.
        /// </summary>
        private ColumnSeries pcData;
        private ColumnSeries mobileData;
        private LineSeries allData;

        #endregion

        #region 构造函数
        /// <summary>
        /// 账户点击数统计
        /// </summary>
        public AccountClick()
        {
            InitializeComponent();
            this.pcData = new ColumnSeries();
            this.mobileData = new ColumnSeries();
            this.allData = new LineSeries();
            _PC = new SolidColorBrush(Color.FromRgb(142, 207, 245));
            _Mobile = new SolidColorBrush(Color.FromRgb(132, 226, 181));
            _Total = new SolidColorBrush(Color.FromRgb(142, 207, 245));
            // Runs after InitializeComponent because it uses the chart and axes declared in the
            // XAML.
            SetChartData();

        }
        #endregion

        #region SetDateList 设定时间列表
        /// <summary>
        /// SetDateList 设定时间列表
        /// 默认一周
        /// </summary>
        /// <returns></returns>
        private List<string> SetDateList()
        {
            var dt = new List<string>();
            // Covers today minus seven days through yesterday, inclusive, which gives seven
            // labels, one for each zero seeded in SetChartData. Today itself is not included.
            var startTime = DateTime.Now.AddDays(-7).Date;
            var endTime = DateTime.Now.AddDays(-1).Date;

            for (DateTime i = startTime; i <= endTime; i = i.AddDays(1))
            {
                dt.Add(i.ToString("yyyy-MM-dd"));
            }

            return dt;
        }
        #endregion

        #region SetChartData 设定图表控制项
        /// <summary>
        /// SetChartData 设定图表控制项
        /// </summary>
        private void SetChartData()
        {
            try
            {
                var self = this;

                // Each series starts with seven zeros so the points line up with the seven labels
                // from SetDateList until real data is loaded.
                self.pcData = new ColumnSeries
                {
                    Fill = _Mobile,
                    Title = "PC端",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                self.mobileData = new ColumnSeries
                {
                    Fill = _Total,
                    Title = "移动端",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                self.allData = new LineSeries
                {
                    Title = "全部",
                    Stroke = _PC,
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                this.axisXTitle.Labels = SetDateList();

                // N0 shows whole numbers with group separators, for example 12345 as 12,345 under
                // an en-US style culture.
                axisYTitle.LabelFormatter = value => value.ToString("N0");

                this.axisXTitle.Title = "";
                this.axisYTitle.Title = "";

                this.AccountClickChart.Series.Add(pcData);
                this.AccountClickChart.Series.Add(mobileData);
                this.AccountClickChart.Series.Add(allData);
                this.AccountClickChart.LegendLocation = LegendLocation.Bottom;//指定位置
                // The configured animation speed is used as a number of milliseconds.
                this.AccountClickChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);//动画效果
                this.AccountClickChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;//缩放效果速度
                this.AccountClickChart.DisableAnimations = ReportConfig.DisableAnimations;//禁用动画效果
            }
            catch (Exception ex)
            {
                // The error is logged with this type's name and not rethrown, so the control is
                // still created with whatever was set before the failure.
                MyLog.Log.Print.Error(this.GetType().FullName, ex);
            }
        }
        #endregion

        #region ClearChartData 清理图表中的数据
        /// <summary>
        /// ClearChartData 清理图表中的数据
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // Clears the series through InvokeOnCheck against the chart. The tooltip is reset
                // to an empty string here, while a load sets it to null.
                InvokeHelper.InvokeOnCheck(this.AccountClickChart, () =>
                {
                    this.pcData.Values.Clear();
                    this.mobileData.Values.Clear();
                    this.allData.Values.Clear();

                    this.AccountClickChart.ToolTip = "";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 加载图表数据
        /// <summary>
        /// 加载图表数据
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Holds one bucket per calendar day in the range, keyed by midnight of that day.
                // If startDate is after endDate, the dictionary stays empty and the chart ends up
                // with no points.
                var cDict = new Dictionary<DateTime, Report.Model.Report.ChartClickModel>();

                DateTime sdate = startDate.Date;
                DateTime edate = endDate.Date;
                #region 将需要取得的日期预先赋值清零
                for (DateTime i = sdate; i <= edate; i = i.AddDays(1))
                {
                    var vs = new Report.Model.Report.ChartClickModel();
                    vs.RDate = i;
                    cDict[i] = vs;
                }
                #endregion

                #region 查询指定日期范围内的推出点击
                var wlist = new List<SqlWhere>();
                // The branches compare dates by their short-date text against today. A range that
                // starts today queries only today's rows. A range that ends today combines rows
                // dated today OR rows between startDate and this time yesterday. Any other range
                // uses a single between clause.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //开始时间包含今天
                    var ws = Bll.BLLManager.BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And,
                        "RDate",
                        DateTime.Today);
                    wlist.Add(ws);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    //结束时间包含今天
                    var ws = Bll.BLLManager.BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And,
                        "RDate",
                        DateTime.Today);
                    wlist.Add(ws);

                    var yd = Bll.BLLManager.BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or,
                        "RDate",
                        startDate,
                        DateTime.Now.AddDays(-1));
                    wlist.Add(yd);
                }
                else
                {
                    var wsl = Bll.BLLManager.BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And,
                        "RDate",
                        startDate,
                        endDate);
                    wlist.Add(wsl);
                }

                // A null or empty result leaves every bucket at zero, so the chart still shows one
                // zero point per day.
                var list = BAccountRpt.GetList(akey, wlist);
                #endregion
                if (list != null && list.Count > 0)
                {
                    foreach (var s in list)
                    {
                        #region 数据整理
                        // Rows dated 1 Jan 1900 are counted under today.
                        if (s.RDate.Date == new DateTime(1900, 1, 1))
                        {
                            s.RDate = DateTime.Today;
                        }
                        // Keys are midnight values, so a row whose RDate has a time of day, or
                        // falls outside the range, matches no bucket and is skipped. Rows with an
                        // RType other than Mobile or PC are skipped too.
                        if (cDict.ContainsKey(s.RDate))
                        {
                            switch (s.RType)
                            {
                                case Report.Model.DeviceType.Mobile:
                                    cDict[s.RDate].Mobile_Click += s.RClick;
                                    break;
                                case Report.Model.DeviceType.PC:
                                    cDict[s.RDate].PC_Click += s.RClick;
                                    break;
                            }
                        }
                        #endregion
                    }
                }

                var chartData = new List<Report.Model.Report.ChartClickModel>();
                // Dictionary enumeration order is not guaranteed, so the buckets are sorted by
                // date to keep the points in calendar order.
                if (cDict.Count > 0)
                {
                    chartData = cDict.Values.ToList();
                    chartData.Sort((x, y) => DateTime.Compare(x.RDate, y.RDate));
                }
                // Pager uses the same inclusive day count as the bucket loop, so the label step
                // fits the number of points.
                Pager(startDate, endDate);
                LoadChartData(chartData, type);
            }
            catch (Exception)
            {
                // Errors reach the caller unchanged.
                throw;
            }
        }
        #endregion

        #region LoadChartData 加载图表数据
        /// <summary>
        /// LoadChartData 加载图表数据
        /// </summary>
        /// <param name="aData">点击数据展示主体</param>
        /// <param name="type">显示的设备类型</param>
        private void LoadChartData(List<Report.Model.Report.ChartClickModel> aData, DeviceType type)
        {
            try
            {
                // A null list clears the chart. An empty list instead leaves the series empty and
                // replaces the axis labels with an empty list.
                if (aData == null)
                {
                    this.ClearChartData();
                    return;
                }
                // All series, label and visibility updates happen inside one Invoke call against
                // the chart.
                InvokeHelper.Invoke(AccountClickChart, () =>
                {
                    List<string> xTitle = new List<string>();

                    this.pcData.Values.Clear();
                    this.mobileData.Values.Clear();
                    this.allData.Values.Clear();

                    List<object> pcClick = new List<object>();
                    List<object> mobileClick = new List<object>();
                    List<object> totalClick = new List<object>();
                    List<string> rDate = new List<string>();

                    foreach (var item in aData)
                    {
                        pcClick.Add(item.PC_Click);
                        mobileClick.Add(item.Mobile_Click);
                        // Total_Click is read from the model as it is; this method does not add
                        // the PC and mobile counts itself.
                        totalClick.Add(item.Total_Click);
                        if (item.RDate.Date == new DateTime(1900, 1, 1))
                        {
                            // The date is written back to the item as today before it becomes a
                            // label, so the caller's list is changed as well.
                            item.RDate = DateTime.Today;
                        }
                        rDate.Add(item.RDate.ToString("yyyy-MM-dd"));
                    }
                    this.pcData.Values.AddRange(pcClick);
                    this.mobileData.Values.AddRange(mobileClick);
                    this.allData.Values.AddRange(totalClick);
                    xTitle.AddRange(rDate);
                    this.AccountClickChart.ToolTip = null;
                    // These labels replace the seven-day list from SetDateList, with one label per
                    // point.
                    this.axisXTitle.Labels = xTitle;

                    //type 1 移动 2 PC 0 全部
                    this.SetVisible(type);

                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region SetVisible 显示移动端/pc/全部的统计数据
        /// <summary>
        /// SetVisible 显示移动端/pc/全部的统计数据
        /// </summary>
        /// <param name="type"></param>
        private void SetVisible(DeviceType type)
        {
            // Only the All, PC and Mobile cases change visibility; any other value leaves each
            // series as the last call set it. In PC or Mobile mode the total line is hidden too.
            switch (type)
            {
                case DeviceType.All:
                    this.pcData.Visibility = System.Windows.Visibility.Visible;
                    this.mobileData.Visibility = System.Windows.Visibility.Visible;
                    this.allData.Visibility = System.Windows.Visibility.Visible;
                    break;
                case DeviceType.PC:
                    this.pcData.Visibility = System.Windows.Visibility.Visible;
                    this.mobileData.Visibility = System.Windows.Visibility.Collapsed;
                    this.allData.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    this.pcData.Visibility = System.Windows.Visibility.Collapsed;
                    this.mobileData.Visibility = System.Windows.Visibility.Visible;
                    this.allData.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Pager 计算分页
        /// <summary>
        /// Pager 计算分页
        /// </summary>
        /// <param name="aSdate"></param>
        /// <param name="aEdate"></param>
        private void Pager(DateTime aSdate, DateTime aEdate)
        {
            try
            {
                // The day count is inclusive, so the same date for start and end gives 1.
                var interval = (aEdate.Date - aSdate.Date).Days + 1;
                // The step is interval divided by Chart_X_PrettyNum, rounded up. For example, 30
                // days with a value of 7 gives 30 / 7 = 4 with remainder 2, so the step becomes 5
                // and about every fifth date is labelled.
                var step = interval / ReportConfig.Chart_X_PrettyNum;

                if (interval % ReportConfig.Chart_X_PrettyNum != 0)
                {
                    step += 1;
                }

                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    this.axisXTitle.Separator.Step = step;
                });
            }
            catch (Exception)
            {
                // A Chart_X_PrettyNum of zero makes the division throw, and the step then falls
                // back to Chart_X_DefaultNum.
                InvokeHelper.Invoke(this.axisXTitle, () =>
                {
                    this.axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                });
            }
        }
        #endregion
    }
}
