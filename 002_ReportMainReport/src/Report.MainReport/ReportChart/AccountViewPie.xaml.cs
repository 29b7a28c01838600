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
            InvokeHelper.InvokeOnCheck(pieChart, () => { pcSeries.Values.Clear(); mobileSeries.Values.Clear(); pieChart.ToolTip = "暂无有效数据"; });
        }

        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                var data = new ChartImpressionModel();
                var wheres = new List<SqlWhere> { BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate, startDate, endDate) };
                foreach (var p in BAccountRpt.GetList(akey, wheres) ?? new List<MAccountRpt>())
                {
                    if (p.RType == DeviceType.PC) data.PC_RImpression += p.RImpression;
                    else if (p.RType == DeviceType.Mobile) data.Mobile_RImpression += p.RImpression;
                }
                InvokeHelper.Invoke(pieChart, () =>
                {
                    pcSeries.Values.Clear(); mobileSeries.Values.Clear();
                    pcSeries.Values.Add(data.PC_RImpression); mobileSeries.Values.Add(data.Mobile_RImpression);
                    pieChart.ToolTip = null;
                });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
    }
}
