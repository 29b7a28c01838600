/*
 * Shows a daily impression chart with PC and mobile columns and a total line, built with
 * LiveCharts. The constructor creates the brushes, then LoadView builds the three series with
 * placeholder zeros and labels for the last seven days. LoadChartData is the entry point for real
 * data. It makes one bucket per day, queries account report rows for the range and sums
 * impressions per device. It then sorts the days, sets the X label step and passes the list to
 * RefreshDataGrid, which refills the shared series and labels and applies device visibility.
 * ClearChartData empties the same series and shows a no-data tooltip.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Report.Model;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.Report;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Report.Bll.BLLManager;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using Report.Model.Common;
using Report.Bll.ReportDB;
using Report.Model.Config;

namespace Report.MainReport.ReportChart
{
    public partial class AccountView : UserControl
    {
        #region 变量
        /// <summary>
        /// Replaced with configured instances in LoadView. Every later method casts their Values to
        /// ChartValues&lt;long&gt;, so the series must keep that value type.
        /// </summary>
        private ColumnSeries pcSeries = new ColumnSeries();
        private ColumnSeries mobileSeries = new ColumnSeries();
        private LineSeries totalSeries = new LineSeries();

        /// <summary>
        /// Created in the constructor before LoadView runs, because LoadView reads them when it
        /// builds the series.
        /// </summary>
        private SolidColorBrush PCColor;
        private SolidColorBrush MobileColor;
        private SolidColorBrush TotalColor;
        #endregion

        public AccountView()
        {
            InitializeComponent();

            //在构造函数当中需要初始化画笔的颜色

            #region 初始化图表颜色画笔

            PCColor = new SolidColorBrush(Color.FromRgb(0x84, 0xe2, 0xb5));
            MobileColor = new SolidColorBrush(Color.FromRgb(0x84, 0xe2, 0xb5));
            TotalColor = new SolidColorBrush(Color.FromRgb(0x8e, 0xcf, 0xf5));
            #endregion

            // Must come after the brushes are created; otherwise the series would be built with
            // null brushes.
            LoadView();
        }

        /// <summary>
        /// Builds one "M/d" label for each day from seven days ago through yesterday, both ends
        /// included. Run on 3/10, it yields 3/3 through 3/9: seven labels, matching the seven
        /// placeholder values in LoadView.
        /// </summary>
        private List<string> GetChartDateList()
        {
            List<string> lables = new List<string>();
            DateTime start = DateTime.Now.AddDays(-7).Date;
            DateTime stop = DateTime.Now.AddDays(-1).Date;

            for (var date = start; date <= stop; date = date.AddDays(1))
            {
                lables.Add(date.ToString("M/d"));
            }
            return lables;
        }

        /// <summary>
        /// 加载视图
        /// </summary>
        private void LoadView()
        {
            try
            {
                #region 02.图表加载，图标颜色显示

                // Each series starts with seven zero values, so the first chart lines up with the
                // seven labels from GetChartDateList before any data is loaded.
                pcSeries = new ColumnSeries()
                {
                    Fill = MobileColor,
                    Title = "PC",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                mobileSeries = new ColumnSeries()
                {
                    Fill = TotalColor,
                    Title = "移动端",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                totalSeries = new LineSeries()
                {
                    Stroke = PCColor,
                    Title = "总计",
                    Values = new ChartValues<long> { 0, 0, 0, 0, 0, 0, 0 }
                };

                axisXTitle.Labels = GetChartDateList();

                // The "N" format adds group separators and two decimals by default, so 1234
                // appears as 1,234.00 under an en-US culture.
                axisYTitle.LabelFormatter = value => value.ToString("N");

                axisXTitle.Title = "";
                axisYTitle.Title = "";

                AccountViewChart.Series.Add(pcSeries);
                AccountViewChart.Series.Add(mobileSeries);
                AccountViewChart.Series.Add(totalSeries);

                AccountViewChart.LegendLocation = LegendLocation.Bottom;

                //坐标轴动画持续时间
                AccountViewChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);
                AccountViewChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                AccountViewChart.DisableAnimations = ReportConfig.DisableAnimations;
                #endregion
            }
            catch (Exception exc)
            {
                // Failures are logged and swallowed, leaving the chart with whatever series were
                // already added.
                MyLog.Log.Print.Error("图表初始化错误:", exc);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // Only the values are removed and the series stay attached to the chart, so a
                // later RefreshDataGrid can refill them. The tooltip is set to a no-data message.
                InvokeHelper.InvokeOnCheck(AccountViewChart, () =>
                {
                    (pcSeries.Values as ChartValues<long>).Clear();
                    (mobileSeries.Values as ChartValues<long>).Clear();
                    (totalSeries.Values as ChartValues<long>).Clear();

                   AccountViewChart.ToolTip = "暂无数据";
                   

                }, DispatcherPriority.Normal);
            }
            catch (Exception exc)
            {
                MyLog.Log.Print.Error(exc);
            }
        }

        /// <summary>
        /// 坐标轴显示日期的间隔
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void SetXTitleInterval(DateTime start, DateTime end)
        {
              try
            {
                // The step is the inclusive day count divided by Chart_X_PrettyNum, rounded up, so
                // about that many labels are shown. For example, 30 days with a setting of 7 gives
                // 30 / 7 = 4, remainder 2, so step 5.
                int dayDifference = (end.Date - start.Date).Days + 1;
                int step = dayDifference / ReportConfig.Chart_X_PrettyNum;
                if((dayDifference % ReportConfig.Chart_X_PrettyNum) != 0)
                {
                    step++;
                }


                InvokeHelper.Invoke(axisXTitle, () =>
                {
                    axisXTitle.Separator.Step = step;
                }, DispatcherPriority.Normal);
            }
            catch(Exception)
            {
                // Any failure, such as a zero Chart_X_PrettyNum causing a division by zero, falls
                // back to the configured default step.
                InvokeHelper.Invoke(axisXTitle, () =>
                {
                    axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                }, DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// 从数据库获取统计视图报表的数据 
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Pre-filling one zeroed bucket per calendar day makes days without rows still
                // appear as zero points. If startDate is after endDate, no bucket is made and the
                // chart ends up empty.
                Dictionary<DateTime, ChartImpressionModel> dic = new Dictionary<DateTime, ChartImpressionModel>();
                for (var date = startDate.Date; date <= endDate.Date; date = date.AddDays(1))
                {
                    ChartImpressionModel model = new ChartImpressionModel();
                    model.RDate = date;
                    dic[date] = model;
                }
                List<SqlWhere> where = new List<SqlWhere>();
                // The query shape depends on where today sits in the range. If the range starts
                // today, only rows dated today are queried. If it ends today, the query takes rows
                // dated today OR rows between start and yesterday. Otherwise it is a plain between
                // start and end. Days are matched through their short-date text, so the time of
                // day is ignored.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere tempWhere = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate,
                                                                                                                        DateTime.Now.ToString("yyyy-MM-dd"));
                    where.Add(tempWhere);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere tempWhere = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate,
                                                                                                                        DateTime.Now.ToString("yyyy-MM-dd"));
                    where.Add(tempWhere);

                    SqlWhere tempWhreBetween = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.c_rDate,
                                                                                                  startDate, DateTime.Now.AddDays(-1));
                    where.Add(tempWhreBetween);
                }
                else
                {
                    SqlWhere tempWhre = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate,
                                                                                                  startDate, endDate);
                    where.Add(tempWhre);
                }

                List<MAccountRpt> result = BAccountRpt.GetList(akey, where, null, null, new SqlColumn[0]);
                if (result != null && result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        // A row whose date renders as "0001/1/1" is given today's date with the
                        // time dropped, so it can fall into today's bucket.
                        if(item.RDate.ToShortDateString().Equals("0001/1/1"))
                        {
                            item.RDate = Pro.Common.MyConvert.ToDateTime(DateTime.Now.ToShortDateString(), "");
                        }
                        // Rows outside the requested days are skipped, and only Mobile and PC
                        // types are summed. Several rows for the same day and device add together.
                        if (dic.ContainsKey(item.RDate))
                        {
                            switch (item.RType)
                            {
                                case DeviceType.Mobile:
                                    dic[item.RDate].Mobile_RImpression += item.RImpression;
                                    break;
                                case DeviceType.PC:
                                    dic[item.RDate].PC_RImpression += item.RImpression;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }


                // Dictionary order is not guaranteed, so the buckets are sorted by date to give
                // chronological points from left to right.
                List<ChartImpressionModel> mdata = new List<ChartImpressionModel>();
                if (dic.Count > 0)
                {
                    mdata = dic.Values.ToList();
                    mdata.Sort((x, y) => DateTime.Compare(x.RDate, y.RDate));
                }

                SetXTitleInterval(startDate, endDate);

                RefreshDataGrid(mdata, type);
            }
            catch (Exception)
            {
                // Errors from the query or aggregation reach the caller unchanged; since they
                // occur before any chart update, the chart keeps its previous data.
                throw;
            }
        }

        /// <summary>
        /// 刷新DataGrid
        /// </summary>
        /// <param name="aData">所有可显示的数据</param>
        /// <param name="type">设备类型</param>
        private void RefreshDataGrid(List<ChartImpressionModel> aData, DeviceType type)
        {
            try
            {
                // A null list clears the chart and shows the no-data tooltip. An empty list
                // instead leaves the series empty, with no tooltip and no labels.
                if (aData == null)
                {
                    ClearChartData();
                    return;
                }

                InvokeHelper.Invoke(AccountViewChart, () =>
                {
                    //图表设备拆分
                    List<string> labels = new List<string>();
                    (pcSeries.Values as ChartValues<long>).Clear();
                    (mobileSeries.Values as ChartValues<long>).Clear();
                    (totalSeries.Values as ChartValues<long>).Clear();

                    //暂时借助数组中间量实现数据添加
                    List<object> PC = new List<object>();
                    List<object> Mobile = new List<object>();
                    List<object> Total = new List<object>();

                    List<string> datestr = new List<string>();
                    foreach (var item in aData)
                    {
                        // Values go into object lists because Values.AddRange takes objects. Each
                        // item adds one point to all three series and one label, keeping them
                        // aligned index by index.
                        PC.Add(item.PC_RImpression);
                        Mobile.Add(item.Mobile_RImpression);
                        Total.Add(item.Total_RImpression);

                        if (item.RDate.ToShortDateString().Equals("0001/1/1"))
                        {
                            item.RDate = Pro.Common.MyConvert.ToDateTime(DateTime.Now.ToShortDateString(), "");
                        }
                        datestr.Add(item.RDate.ToString("M/d"));
                    }
                    pcSeries.Values.AddRange(PC);
                    mobileSeries.Values.AddRange(Mobile);
                    totalSeries.Values.AddRange(Total);
                    labels.AddRange(datestr);

                    // Clearing the tooltip removes the no-data message that ClearChartData may
                    // have set.
                    AccountViewChart.ToolTip = null;
                    axisXTitle.Labels = labels;

                    // Visibility is applied inside the same delegate, so the series change
                    // together with their values.
                    SetVisible(type);
                }, DispatcherPriority.Normal);

            }
            catch (Exception exc)
            {
                MyLog.Log.Print.Error(exc);
            }
        }

        /// <summary>
        /// 设置主机可见性
        /// </summary>
        /// <param name="type"></param>
        private void SetVisible(DeviceType type)
        {
            // All shows both columns and the total line. A single device shows only its own column
            // and hides the total. Any other value leaves visibility as it was.
            switch (type)
            {
                case DeviceType.All:
                    pcSeries.Visibility = Visibility.Visible;
                    mobileSeries.Visibility = Visibility.Visible;
                    totalSeries.Visibility = Visibility.Visible;
                    break;
                case DeviceType.Mobile:
                    pcSeries.Visibility = Visibility.Collapsed;
                    mobileSeries.Visibility = Visibility.Visible;
                    totalSeries.Visibility = Visibility.Collapsed;
                    break;
                case DeviceType.PC:
                    pcSeries.Visibility = Visibility.Visible;
                    mobileSeries.Visibility = Visibility.Collapsed;
                    totalSeries.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }
    }
}
