/*
 * Pie chart of impressions for PC and mobile, loaded from BAccountRpt in the same way as
 * AccountCtrPie. It also holds the GetWheres and SetVisible helpers that the CTR pie calls.
 * LoadChartData adds each row's RImpression to its device's total, then swaps the values of both
 * series and hides the device that is not selected.
 */
using LiveCharts;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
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
    /// <summary>展现量饼图（PC / 手机），同 AccountCostPie。</summary>
    public partial class AccountViewPie : UserControl
    {
        private PieSeries pcSeries = new PieSeries { Title = "PC", Values = new ChartValues<long>(), Fill = new SolidColorBrush(Color.FromRgb(61, 171, 255)) };
        private PieSeries mobileSeries = new PieSeries { Title = "手机", Values = new ChartValues<long>(), Fill = new SolidColorBrush(Color.FromRgb(143, 224, 255)) };

        public AccountViewPie()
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
                var data = new ChartImpressionModel();
                foreach (var p in BAccountRpt.GetList(akey, GetWheres(startDate, endDate)) ?? new List<MAccountRpt>())
                {
                    // A row whose RType is neither PC nor Mobile adds to neither total. A null
                    // list gives two zero slices.
                    if (p.RType == DeviceType.PC) data.PC_RImpression += p.RImpression;
                    else if (p.RType == DeviceType.Mobile) data.Mobile_RImpression += p.RImpression;
                }
                InvokeHelper.Invoke(pieChart, () =>
                {
                    pcSeries.Values.Clear();
                    mobileSeries.Values.Clear();
                    pcSeries.Values.Add(data.PC_RImpression);
                    mobileSeries.Values.Add(data.Mobile_RImpression);
                    pieChart.ToolTip = null;
                    SetVisible(pcSeries, mobileSeries, type);
                });
            }
            catch (Exception ex)
            {
                // Errors are logged and the chart keeps its previous values.
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>同 AccountCostPie 的日期条件：开始为今天只取今天；结束为今天取今天或开始至昨天；否则取开始至结束。</summary>
        internal static List<SqlWhere> GetWheres(DateTime aStartDate, DateTime aEndDate)
        {
            // Both dates are compared with today through their short date strings, so only the
            // calendar day matters, not the time.
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            // When the start is today, only rows dated today are taken, whatever the end date.
            if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                return new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, today) };
            // For example, a start three days ago and an end of today give today's rows, joined by
            // OR with rows from the start through yesterday.
            if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                return new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, today),
                    BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.c_rDate, aStartDate, DateTime.Now.AddDays(-1)) };
            // Otherwise one range from start to end is used, exactly as given.
            return new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate, aStartDate, aEndDate) };
        }

        /// <summary>同 AccountCostPie：按所选设备只显示 PC 或手机，全部时都显示。</summary>
        internal static void SetVisible(PieSeries aPc, PieSeries aMobile, DeviceType aType)
        {
            // PC is hidden only for Mobile, and mobile only for PC. Any other DeviceType value
            // shows both series.
            aPc.Visibility = aType == DeviceType.Mobile ? Visibility.Collapsed : Visibility.Visible;
            aMobile.Visibility = aType == DeviceType.PC ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
