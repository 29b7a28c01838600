/*
 * Shows a daily click-through-rate chart for one account as a LiveCharts WPF control. PC and
 * mobile rates are drawn as columns and the total rate as a line. The constructor builds the
 * brushes and then calls InitChart, which creates the three series and adds them to the chart.
 * LoadChartData queries report rows for a date range and sums clicks and impressions per day and
 * device. It turns those sums into percentages, sets the X-axis label step, and passes the sorted
 * days to SetChartData. SetChartData refills the three series fields shared with ClearChartData
 * and SetVisible, so InitChart must run before any of them.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.Report;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Pro.Common;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountCtr.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCtr : UserControl
    {

        /// <summary>
        /// Placeholder instance; InitChart replaces it with the series actually added to the chart,
        /// and later code reads and clears that replacement.
        /// </summary>
        LineSeries lineSeries = new LineSeries();


        /// <summary>
        /// Like lineSeries, both column fields are replaced in InitChart before the chart sees
        /// them.
        /// </summary>
        ColumnSeries column_pc = new ColumnSeries();
        ColumnSeries column_mobile = new ColumnSeries();

        /// <summary>
        /// Brushes are assigned in the constructor before InitChart runs, because InitChart copies
        /// them into the series Fill and Stroke.
        /// </summary>
        SolidColorBrush PointbrushLine;
        SolidColorBrush ColumnbrushPC;
        SolidColorBrush ColumnbrushMobile;


        public AccountCtr()
        {
            InitializeComponent();
            // These must be set before InitChart below; otherwise the series would be created with
            // null brushes.
            PointbrushLine = new SolidColorBrush(Color.FromRgb(255, 199, 112));
            ColumnbrushPC = new SolidColorBrush(Color.FromRgb(132, 226, 181));
            ColumnbrushMobile = new SolidColorBrush(Color.FromRgb(142, 207, 245));
            InitChart();
        }

        /// <summary>
        /// Builds seven "MM-dd" labels, from seven days ago through yesterday, so the axis matches
        /// the seven zero placeholders created in InitChart.
        /// </summary>
        private List<string> GetDateList()
        {
            List<string> _listDay = new List<string>();

            // Date strips the time, so the loop steps whole days; run on the 10th, it gives the
            // 3rd through the 9th.
            DateTime _dtBegin = DateTime.Now.AddDays(-7).Date;
            DateTime _dtEnd = DateTime.Now.AddDays(-1).Date;
            for (DateTime d = _dtBegin; d <= _dtEnd; d = d.AddDays(1.0))
            {
                _listDay.Add(d.ToString("MM-dd"));
            }
            return _listDay;
        }

        /// <summary>
        /// 初始化chart
        /// </summary>
        private void InitChart()
        {
            try
            {
                this.column_pc = new ColumnSeries
                {
                    Fill = ColumnbrushPC,
                    Title = "电脑端",
                    Values = new ChartValues<double> { 0, 0, 0, 0, 0, 0, 0 }
                };

                this.column_mobile = new ColumnSeries
                {
                    Fill = ColumnbrushMobile,
                    Title = "手机端",
                    Values = new ChartValues<double> { 0, 0, 0, 0, 0, 0, 0 }
                };
                this.lineSeries = new LineSeries
                {
                    Stroke = PointbrushLine,
                    Title = "综合",
                    Values = new ChartValues<double> { 0, 0, 0, 0, 0, 0, 0 }
                };
                // The initial labels show the default last-week view until LoadChartData replaces
                // them with the loaded dates.
                this.axisXTitle.Labels = GetDateList();
                this.axisYTitle.LabelFormatter = delegate (double value)
                {
                    // The Y axis shows rates with up to two decimals, e.g. 12.5 as "12.5" and 3 as
                    // "3".
                    return value.ToString("#.##");
                };
                this.axisXTitle.Title = "";
                this.axisYTitle.Title = "";

                this.AccountCtrChart.Series.Add(column_pc);
                this.AccountCtrChart.Series.Add(column_mobile);
                this.AccountCtrChart.Series.Add(lineSeries);
                this.AccountCtrChart.LegendLocation = LegendLocation.Bottom;
                // The TimeSpan is built from the configured value as milliseconds.
                this.AccountCtrChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);
                this.AccountCtrChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                this.AccountCtrChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the control can appear with a partly
                // configured chart.
                MyLog.Log.Print.Error("account ctr init chart error", ex);
            }
        }

        /// <summary>
        /// 清空chart
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // Series values are cleared inside the chart's invoke helper, as SetChartData also
                // does. The tooltip then tells the user that today's rate is real-time.
                this.AccountCtrChart.InvokeOnCheck(delegate
                {
                    this.column_pc.Values.Clear();
                    this.column_mobile.Values.Clear();
                    this.lineSeries.Values.Clear();
                    this.AccountCtrChart.ToolTip = "今日点击率为实时";
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 初始化Charts X轴网格
        /// </summary>
        private void InitCharts_XGrid(DateTime startDate, DateTime endDate)
        {
            try
            {
                // The day count is inclusive of both ends, e.g. the 1st to the 30th gives 30.
                int _days = (endDate.Date - startDate.Date).Days + 1;
                // This is ceiling division, so at most Chart_X_PrettyNum labels are spaced along
                // the axis. With 30 days and a value of 7: 30/7 = 4, remainder 2, so the step
                // becomes 5.
                int _step = _days / ReportConfig.Chart_X_PrettyNum;
                if (_days % ReportConfig.Chart_X_PrettyNum != 0)
                {
                    _step = _step + 1;
                }
                this.axisXTitle.Invoke(delegate
                {
                    this.axisXTitle.Separator.Step = _step;
                });
            }
            catch (Exception)
            {
                // Any exception, including division by zero when Chart_X_PrettyNum is 0, falls
                // back to the configured default step.
                this.axisXTitle.Invoke(delegate
                {
                    this.axisXTitle.Separator.Step = ReportConfig.Chart_X_DefaultNum;
                });
            }
        }

        /// <summary>
        /// 加载charts数据
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // One entry per calendar day is pre-created in all three dictionaries. Days
                // without data still get a point with zero rates, and rows outside the range are
                // dropped by the key checks below.
                Dictionary<DateTime, ChartCtrModel> _Data = new Dictionary<DateTime, ChartCtrModel>();
                Dictionary<DateTime, ChartClickModel> dicClickModels = new Dictionary<DateTime, ChartClickModel>();
                Dictionary<DateTime, ChartImpressionModel> dicImpressionModels = new Dictionary<DateTime, ChartImpressionModel>();
                for (DateTime k = startDate.Date; k <= endDate.Date; k = k.AddDays(1.0))
                {
                    ChartCtrModel _cm = new ChartCtrModel();
                    _cm.RDate = k;
                    _Data[k] = _cm;

                    ChartClickModel _click = new ChartClickModel();
                    _click.RDate = k;
                    dicClickModels[k] = _click;

                    ChartImpressionModel _imp = new ChartImpressionModel();
                    _imp.RDate = k;
                    dicImpressionModels[k] = _imp;
                }

                List<SqlWhere> _where = new List<SqlWhere>();
                // The dates are compared as short date strings, so only the date part matters. A
                // range starting today queries only today's rows, ignoring endDate.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere _w = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, DateTime.Today);
                    _where.Add(_w);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    SqlWhere _w = BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, DateTime.Today);
                    _where.Add(_w);
                    // When the range ends today, the query matches rows dated today OR between
                    // startDate and now minus one day, joined with Or.
                    SqlWhere _c = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.c_rDate, startDate, DateTime.Now.AddDays(-1));
                    _where.Add(_c);
                }
                else
                {
                    SqlWhere _c = BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate, startDate, endDate);
                    _where.Add(_c);
                }
                // Unlike the other public methods, exceptions from the query propagate to the
                // caller instead of being logged.
                List<MAccountRpt> _list = BAccountRpt.GetList( akey, _where);
                if (_list != null && _list.Count > 0)
                {
                    foreach (var item in _list)
                    {
                        // Rows whose date is the minimum value are counted as today, so they land
                        // in today's bucket.
                        if (item.RDate.Date == DateTime.MinValue)
                        {
                            item.RDate = DateTime.Today;
                        }
                        // The lookup uses the full RDate value, so a row whose date carries a time
                        // of day other than midnight matches no key and is skipped.
                        if (dicClickModels.ContainsKey(item.RDate))
                        {
                            // Only Mobile and PC rows are summed; any other RType adds nothing to
                            // either dictionary.
                            switch (item.RType)
                            {
                                case DeviceType.Mobile:
                                    dicClickModels[item.RDate].Mobile_Click = dicClickModels[item.RDate].Mobile_Click + item.RClick;
                                    break;
                                case DeviceType.PC:
                                    dicClickModels[item.RDate].PC_Click = dicClickModels[item.RDate].PC_Click + item.RClick;
                                    break;
                            }

                        }

                        if (dicImpressionModels.ContainsKey(item.RDate))
                        {
                            switch (item.RType)
                            {
                                case DeviceType.Mobile:
                                    dicImpressionModels[item.RDate].Mobile_RImpression = dicImpressionModels[item.RDate].Mobile_RImpression + item.RImpression;
                                    break;
                                case DeviceType.PC:
                                    dicImpressionModels[item.RDate].PC_RImpression = dicImpressionModels[item.RDate].PC_RImpression + item.RImpression;
                                    break;
                            }

                        }
                    }
                }
                List<ChartCtrModel> _rdata = new List<ChartCtrModel>();
                if (_Data.Count > 0)
                {
                    foreach (var item in _Data)
                    {
                        if (dicClickModels.ContainsKey(item.Key) && dicImpressionModels.ContainsKey(item.Key))
                        {
                            long _pcc = dicClickModels[item.Key].PC_Click;
                            long _ppc = dicImpressionModels[item.Key].PC_RImpression;
                            // The rate is a percentage rounded to two places. Zero impressions
                            // give 0 instead of dividing by zero, and 3 clicks over 200
                            // impressions give 3*100.0/200 = 1.5.
                            item.Value.PC_Ctr = Math.Round(_ppc == 0 ? 0 : (_pcc * 100.0) / _ppc, 2);

                            long _mc = dicClickModels[item.Key].Mobile_Click;
                            long _mp = dicImpressionModels[item.Key].Mobile_RImpression;
                            item.Value.Mobile_Ctr = Math.Round(_mp == 0 ? 0 : (_mc * 100.0) / _mp, 2);

                            // The total rate uses the models' Total_Click and Total_RImpression
                            // properties rather than the PC and mobile values computed above.
                            long _tc = dicClickModels[item.Key].Total_Click;
                            long _tp = dicImpressionModels[item.Key].Total_RImpression;
                            item.Value.Total_Ctr = Math.Round(_tp == 0 ? 0 : (_tc * 100.0) / _tp, 2);
                        }
                    }
                    _rdata = _Data.Values.ToList();
                    // Rows are sorted by date so the series values and the axis labels built later
                    // line up with time order.
                    _rdata.Sort(delegate (ChartCtrModel x, ChartCtrModel y)
                    {
                        return DateTime.Compare(x.RDate, y.RDate);
                    });
                }
                // The label step is computed from the requested range, not from the number of rows
                // returned.
                InitCharts_XGrid(startDate, endDate);
                SetChartData(_rdata, type);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void SetChartData(List<ChartCtrModel> aData, DeviceType type)
        {
            try
            {
                // A null list clears the chart and shows the real-time tooltip; an empty list
                // clears the series and leaves the X axis with no labels.
                if (aData == null)
                {
                    ClearChartData();
                }
                else
                {
                    this.AccountCtrChart.Invoke(delegate
                    {
                        List<string> _listDate = new List<string>();
                        this.column_pc.Values.Clear();
                        this.column_mobile.Values.Clear();
                        this.lineSeries.Values.Clear();

                        List<object> pclist = new List<object>();
                        List<object> mlist = new List<object>();
                        List<object> plist = new List<object>();
                        List<string> dlist = new List<string>();

                        // Values and labels are gathered in one pass, so index i of each series
                        // matches label i on the X axis.
                        foreach (var item in aData)
                        {
                            pclist.Add(item.PC_Ctr);
                            mlist.Add(item.Mobile_Ctr);
                            plist.Add(item.Total_Ctr);
                            if (item.RDate.Date == DateTime.MinValue)
                            {
                                item.RDate = DateTime.Today;
                            }
                            dlist.Add(item.RDate.ToString("MM-dd"));
                        }
                        // The values are added as one batch per series rather than point by point.
                        this.column_pc.Values.AddRange(pclist);
                        this.column_mobile.Values.AddRange(mlist);
                        this.lineSeries.Values.AddRange(plist);
                        _listDate.AddRange(dlist);
                        // Removing the tooltip drops the real-time notice that ClearChartData
                        // sets.
                        this.AccountCtrChart.ToolTip = null;
                        this.axisXTitle.Labels = _listDate;
                        this.SetVisible(type);
                    });
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// DeviceType.All shows all three series, while PC or Mobile shows only its own column. The
        /// total line is therefore visible only for All, and any other value leaves visibility
        /// unchanged.
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.All:
                    this.column_pc.Visibility = Visibility.Visible;
                    this.column_mobile.Visibility = Visibility.Visible;
                    this.lineSeries.Visibility = Visibility.Visible;
                    break;
                case DeviceType.PC:
                    this.column_pc.Visibility = Visibility.Visible;
                    this.column_mobile.Visibility = Visibility.Collapsed;
                    this.lineSeries.Visibility = Visibility.Collapsed;
                    break;
                case DeviceType.Mobile:
                    this.column_pc.Visibility = Visibility.Collapsed;
                    this.column_mobile.Visibility = Visibility.Visible;
                    this.lineSeries.Visibility = Visibility.Collapsed;
                    break;
            }
        }

    }
}
