/*
 * A WPF user control that draws a two-slice LiveCharts pie of account cost, PC against mobile. The
 * constructor builds both series; LoadChartData queries report rows for a date range, sums RCost
 * per device type and passes the totals to LoadData. LoadData replaces each series' single value
 * on the chart's dispatcher and shows or hides slices for the requested device type, while
 * ClearChartData empties both series and shows a no-data tooltip. The two series and brushes are
 * fields shared by all of these methods.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.Report;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountCostPie.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCostPie : UserControl
    {

        double fontSize = 14;

        private PieSeries pcSeries = new PieSeries();
        private PieSeries mobileSeries = new PieSeries();

        public AccountCostPie()
        {
            this.InitializeComponent();
            this.InitChart();
        }

        private void InitChart()
        {
            {
                try
                {

                    
                    // Placeholder slice values shown until the first LoadData or ClearSeries call
                    // clears them.
                    this.pcSeries.Values = new ChartValues<double> { 3 };
                    
                    this.pcSeries.FontSize = this.fontSize;
                    this.pcSeries.Foreground = new SolidColorBrush(Colors.Black);
                    this.pcSeries.Title =  "PC";
                    this.pcSeries.Fill = this.pcBrush;

                    // The label is the raw Y value with no unit or percentage, so a cost of 12.5
                    // shows as "12.5".
                    this.pcSeries.LabelPoint = this.FormatLabel;


                    this.mobileSeries.Values = new ChartValues<double> { 4 };

                    this.mobileSeries.FontSize = this.fontSize;
                    this.mobileSeries.Foreground = new SolidColorBrush(Colors.Black);
                    this.mobileSeries.Title =  "手机";
                    this.mobileSeries.Fill = this.mobileBrush;

                    this.mobileSeries.LabelPoint = this.FormatLabel;

                    // Removes any series already on the chart so that only these two slices exist,
                    // PC first and mobile second.
                    this.pieChart.Series.Clear();
                    this.pieChart.Series.Add(this.pcSeries);
                    this.pieChart.Series.Add(this.mobileSeries);

                    this.pieChart.LegendLocation = LiveCharts.LegendLocation.Bottom;

                    // The configured speed goes into the milliseconds slot of this TimeSpan
                    // constructor.
                    this.pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);

                    this.pieChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                    this.pieChart.DisableAnimations = ReportConfig.DisableAnimations;
                }
                catch (Exception ex)
                {
                    // The error is logged and not rethrown, so the control is still constructed
                    // with a partly configured chart.
                    MyLog.Log.Print.Error( "加载曲线报表控件出错",ex);
                }
            }
        }



        /// <summary>
        /// 清空曲线数据
        /// </summary>
        public void ClearChartData()
        {
            
            {

                try
                {
                    // ClearSeries is handed to InvokeHelper with pieChart, so the series are
                    // changed through the chart's dispatcher.
                    InvokeHelper.InvokeOnCheck(this.pieChart, new Action(this.ClearSeries), System.Windows.Threading.DispatcherPriority.Normal);
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }
        }

        /// <summary>
        /// 筛选数据
        /// </summary>
        /// <param name="akey"></param>
        /// <param name="type"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {


            try
            {
                var data = new ChartCostModel();

                var wheres = new List<SqlWhere>();



                // Days are compared as short date strings. If the start is today, only today's
                // rows match and endDate is ignored. If the end is today, the filter is rDate =
                // today OR rDate between start and yesterday: with start on day 1 and today on day
                // 5, that is day 5 plus days 1 to 4. Otherwise a plain BETWEEN start and end is
                // used.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    var sqlDate = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, DateTime.Now.ToString("yyyy-MM-dd"));
                    wheres.Add(sqlDate);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    var sqlDate = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, DateTime.Now.ToString("yyyy-MM-dd"));
                    wheres.Add(sqlDate);

                    var sqlDate2 = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.c_rDate, startDate, DateTime.Now.AddDays(-1));
                    wheres.Add(sqlDate2);
                }
                else
                {
                    var sqlDate = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate, startDate, endDate);
                    wheres.Add(sqlDate);
                }

                // The type argument is not part of the query; every device type in range is
                // fetched.
                var lsts = BAccountRpt.GetList(akey, wheres, null, null);
                if (lsts != null && lsts.Count > 0)
                {

                    foreach (var p in lsts)
                    {
                        // Rows whose RType is neither Mobile nor PC are left out of both totals.
                        switch (p.RType )
                        {
                            case DeviceType.Mobile:
                                data.Mobile_Cost += p.RCost;
                                break;

                            case DeviceType.PC:
                                data.PC_Cost += p.RCost ;
                                break;
                        }
                    }
                }

                // A model is always passed here, even when no rows came back, so this path never
                // reaches the null branch that clears the chart.
                this.LoadData(data, type);
            }
            catch (Exception)
            {
                // Unlike the other methods, failures here go back to the caller instead of being
                // logged.
                throw;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="aData"></param>
        private void LoadData(ChartCostModel aData,DeviceType d)
        {
            {
                try
                {
                    if (aData == null)
                    {
                        this.ClearChartData();
                    }
                    else
                    {
                        // Clearing before adding keeps exactly one value in each series, so
                        // repeated loads replace the slices rather than adding more.
                        InvokeHelper.Invoke(this.pieChart, new Action(delegate()
                        {
                            this.pcSeries.Values.Clear();
                            this.mobileSeries.Values.Clear();

                            this.pcSeries.Values.Add( aData.PC_Cost);
                            this.mobileSeries.Values.Add( aData.Mobile_Cost);

                            // Removes the no-data tooltip that ClearSeries may have set earlier.
                            this.pieChart.ToolTip = null;


                            this.SetVisible(d);


                        }), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                }
            }
        }


        /// <summary>
        /// Hides the slice that is not selected; a DeviceType other than All, PC or Mobile leaves
        /// visibility as it was.
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.All:
                    this.pcSeries.Visibility = Visibility.Visible;
                    this.mobileSeries.Visibility = Visibility.Visible;
                    break;
                case DeviceType.PC:
                    this.pcSeries.Visibility = Visibility.Visible;
                    this.mobileSeries.Visibility = Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    this.pcSeries.Visibility = Visibility.Collapsed;
                    this.mobileSeries.Visibility = Visibility.Visible;
                    break;
            }
        }

        private string FormatLabel(ChartPoint point)
        {
            return string.Format(  "{0}", point.Y);
        }
        /// <summary>
        /// Field initializers run before the constructor body, so these brushes already exist when
        /// InitChart assigns them as slice fills.
        /// </summary>
        private SolidColorBrush pcBrush = new SolidColorBrush(Color.FromRgb(61, 171, 255));
        private SolidColorBrush mobileBrush = new SolidColorBrush(Color.FromRgb(143, 224, 255));
        /// <summary>
        /// Runs only through ClearChartData's dispatch; it leaves both series empty and sets a
        /// tooltip that LoadData later removes.
        /// </summary>
        private void ClearSeries()
        {
            {
                this.pcSeries.Values.Clear();
                this.mobileSeries.Values.Clear();

                this.pieChart.ToolTip = "暂无有效数据"  ;
            }
        }
    }
}
