/*
 * Pie chart of click-through rate for PC and mobile. LoadChartData queries BAccountRpt with
 * AccountViewPie's date conditions, sums impressions and clicks per device, and replaces the
 * single value in each series. ClearChartData empties both series and shows a no-data tooltip.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.ReportDB;
using Report.Model.Report;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.MainReport.ReportChart
{
    /// <summary>点击率饼图（PC / 手机），同 AccountCostPie。</summary>
    public partial class AccountCtrPie : UserControl
    {
        /// <summary>
        /// Each series holds at most one value, the rate in percent. The fills are fixed blue
        /// shades shared with the impression pie.
        /// </summary>
        private PieSeries pcSeries = new PieSeries { Title = "PC", Values = new ChartValues<double>(), Fill = new SolidColorBrush(Color.FromRgb(61, 171, 255)) };
        private PieSeries mobileSeries = new PieSeries { Title = "手机", Values = new ChartValues<double>(), Fill = new SolidColorBrush(Color.FromRgb(143, 224, 255)) };

        public AccountCtrPie()
        {
            InitializeComponent();
            pieChart.Series.Add(pcSeries);
            pieChart.Series.Add(mobileSeries);
            pieChart.LegendLocation = LegendLocation.Bottom;
        }

        public void ClearChartData()
        {
            InvokeHelper.InvokeOnCheck(pieChart, () =>
            {
                pcSeries.Values.Clear();
                mobileSeries.Values.Clear();
                pieChart.ToolTip = "暂无有效数据";
            });
        }

        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                var data = new ChartCtrModel();
                long pcView = 0, pcClick = 0, mView = 0, mClick = 0;
                foreach (var p in BAccountRpt.GetList(akey, AccountViewPie.GetWheres(startDate, endDate)) ?? new List<MAccountRpt>())
                {
                    if (p.RType == DeviceType.PC)
                    {
                        pcView += p.RImpression;
                        pcClick += p.RClick;
                    }
                    else if (p.RType == DeviceType.Mobile)
                    {
                        mView += p.RImpression;
                        mClick += p.RClick;
                    }
                }
                // The rate is in percent, rounded to two decimals. 37 clicks over 1200 views gives
                // 3.0833, shown as 3.08. Zero views gives 0 rather than dividing by zero.
                data.PC_Ctr = pcView == 0 ? 0 : Math.Round(pcClick * 100.0 / pcView, 2);
                data.Mobile_Ctr = mView == 0 ? 0 : Math.Round(mClick * 100.0 / mView, 2);
                InvokeHelper.Invoke(pieChart, () =>
                {
                    // Both series are cleared before adding, so repeated loads never accumulate
                    // values. Visibility then follows the selected device.
                    pcSeries.Values.Clear();
                    mobileSeries.Values.Clear();
                    pcSeries.Values.Add(data.PC_Ctr);
                    mobileSeries.Values.Add(data.Mobile_Ctr);
                    pieChart.ToolTip = null;
                    AccountViewPie.SetVisible(pcSeries, mobileSeries, type);
                });
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the chart keeps its previous contents.
                MyLog.Log.Print.Error(ex);
            }
        }
    }
}
