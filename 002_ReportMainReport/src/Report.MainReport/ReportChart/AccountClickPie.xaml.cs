/*
 * A WPF user control that draws a two-slice pie chart comparing PC clicks with mobile clicks. The
 * constructor creates the colour brushes and then builds both series with initial values of 3 and
 * 4, which show until data is loaded. LoadChartData builds date conditions and fetches MAccountRpt
 * rows. It sums RClick per device into a ChartClickModel and hands that to LoadClickData.
 * LoadClickData replaces each series' single value through InvokeHelper, and SetVisible then hides
 * slices according to the requested DeviceType.
 */
using Report.Bll.BLLManager;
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
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// AccountClickPie.xaml 的互動邏輯
    /// </summary>
    public partial class AccountClickPie : UserControl
    {
        /// <summary>
        /// 標籤字體大小
        /// </summary>
        private double fontSize = 14;

        /// <summary>
        /// PC皮餅圖
        /// </summary>
        private LiveCharts.Wpf.PieSeries pointPC = new LiveCharts.Wpf.PieSeries();

        /// <summary>
        /// 手機皮餅圖
        /// </summary>
        private LiveCharts.Wpf.PieSeries pointMobile = new LiveCharts.Wpf.PieSeries();

        /// <summary>
        /// 點選 - PC 顏色
        /// </summary>
        private SolidColorBrush colorPoint_PC;

        /// <summary>
        /// 點選 - 手機 顏色
        /// </summary>
        private SolidColorBrush colorPoint_Mobile;

        /// <summary>
        /// 建立圓餅圖控制項
        /// </summary>
        public AccountClickPie()
        {
            // This must run first because pieChart, which InitializePie fills, comes from the
            // XAML.
            InitializeComponent();

            // 點選 : 顏色 - PC
            this.colorPoint_PC = new SolidColorBrush(Color.FromRgb(61, 171, 255));

            // 點選 : 顏色 - 手機
            this.colorPoint_Mobile = new SolidColorBrush(Color.FromRgb(143, 224, 255));

            // This call comes after both brushes are assigned because InitializePie copies them
            // into each series' Fill. Calling it earlier would give the slices a null fill.
            this.InitializePie();
        }

        /// <summary>
        /// 初始化圓餅圖
        /// </summary>
        private void InitializePie()
        {
            // Any exception in these steps is logged and swallowed, so the control is still
            // created with whatever was configured before the failure.
            try
            {
                // 初始化圓餅圖 - PC
                this.pointPC.Values = new LiveCharts.ChartValues<long> {
                    3,
                };
                this.pointPC.FontSize = this.fontSize;
                this.pointPC.Foreground = new SolidColorBrush(Colors.Black);
                this.pointPC.Title = "PC點選";
                this.pointPC.Fill = this.colorPoint_PC;
                // Both series share this formatter, so each slice label shows its own raw count.
                this.pointPC.LabelPoint = this.WebsiteChartOnlyShowPercent;

                // 初始化圓餅圖 - 手機
                this.pointMobile.Values = new LiveCharts.ChartValues<long> {
                    4,
                };
                this.pointMobile.FontSize = this.fontSize;
                this.pointMobile.Foreground = new SolidColorBrush(Colors.Black);
                this.pointMobile.Title = "手機點選";
                this.pointMobile.Fill = this.colorPoint_Mobile;
                this.pointMobile.LabelPoint = this.WebsiteChartOnlyShowPercent;

                // 清除之前的圖形類別
                this.pieChart.Series.Clear();

                // 添加新的圖形類別
                this.pieChart.Series.Add(this.pointPC);
                this.pieChart.Series.Add(this.pointMobile);

                // Series位置
                this.pieChart.LegendLocation = (LiveCharts.LegendLocation)6;

                // animation
                this.pieChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);

                // zooming
                this.pieChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                this.pieChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("Report.MainReport.AccountClickPie.InitializePie", ex);
            }
        }

        /// <summary>
        /// 清除圖表資料
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                // The clearing runs through InvokeHelper on pieChart so the series are changed via
                // the chart's control.
                InvokeHelper.InvokeOnCheck(pieChart, new Action(() =>
                {
                    // 先清除圓形圖的數值
                    this.pointPC.Values.Clear();
                    // With both value lists empty, no slice is drawn until LoadClickData adds
                    // values again.
                    this.pointMobile.Values.Clear();

                    // 清除標題
                    this.pieChart.ToolTip = "";
                }));
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// LoadData
        /// </summary>
        /// <param name="akey">DBKey</param>
        /// <param name="type">類別</param>
        /// <param name="startDate">查詢開始日期</param>
        /// <param name="endDate">查詢結束日期</param>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Click counts from the rows are added onto whatever values a new ChartClickModel
                // starts with.
                ChartClickModel aData = new ChartClickModel();

                List<SqlWhere> where = new List<SqlWhere>();

                // 是當天
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    // Dates are compared as short date strings. If the start is today, the only
                    // condition is rDate equal to today in yyyy-MM-dd form, and endDate is not
                    // used.
                    SqlWhere _where1 = BLLFactory.AccountRpt
                        .GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate
                        , DateTime.Now.ToString("yyyy-MM-dd"));

                    where.Add(_where1);
                }
                else if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                // 是今天(組合兩個Where)
                {
                    // If the end is today but the start is not, two conditions are built: equality
                    // with today joined by And, and a range from startDate to now minus one day
                    // joined by Or. For example, a start three days ago gives today's date or the
                    // range from three days ago up to yesterday.
                    SqlWhere _where1 = BLLFactory.AccountRpt
                        .GetWhereEqual(ESqlConnectionSign.And, MAccountRpt.c_rDate, DateTime.Now.ToString("yyyy-MM-dd")); // 今天

                    where.Add(_where1);

                    SqlWhere _where2 = BLLFactory.AccountRpt
                        .GetWhereBetweenAnd(ESqlConnectionSign.Or, MAccountRpt.c_rDate
                        , startDate, DateTime.Now.AddDays(-1)); // 大於幾天前

                    where.Add(_where2);
                }
                else
                // 都不是
                {
                    // For any other range, one condition is built: rDate between startDate and
                    // endDate, joined by And.
                    SqlWhere _where1 = BLLFactory.AccountRpt
                        .GetWhereBetweenAnd(ESqlConnectionSign.And, MAccountRpt.c_rDate
                        , startDate, endDate);
                    where.Add(_where1);
                }

                // akey selects the database, and the condition list is passed on exactly as built.
                List<MAccountRpt> list = Bll.ReportDB.BAccountRpt.GetList(akey, where);

                // A null or empty result skips the summing, but LoadClickData still runs, so the
                // chart shows the model's starting values.
                if (list != null && list.Count > 0)
                {
                    foreach (MAccountRpt model in list)
                    {
                        // Rows of the same device are summed, so PC rows with 5 and 7 clicks give
                        // PC_Click 12. Rows whose RType is neither PC nor Mobile add nothing.
                        switch (model.RType)
                        {
                            case DeviceType.PC:
                                {
                                    aData.PC_Click += model.RClick;
                                }
                                break;

                            case DeviceType.Mobile:
                                {
                                    aData.Mobile_Click += model.RClick;
                                }
                                break;
                        }
                    }
                }

                // The type argument does not filter the query; it only decides which slices are
                // visible.
                LoadClickData(aData, type);
            }
            catch (Exception)
            {
                // Unlike the other methods here, this one passes exceptions on to the caller
                // instead of logging them.
                throw;
            }
        }

        /// <summary>
        /// 加载PiChart数据源
        /// </summary>
        private void LoadClickData(ChartClickModel aData, DeviceType type)
        {
            try
            {
                // A null model takes the same path as an explicit clear.
                if (aData == null)
                {
                    // 清除資料
                    ClearChartData();
                }
                else
                {
                    InvokeHelper.Invoke(pieChart, new Action(() =>
                    {
                        List<string> list = new List<string>();

                        // 先清除圓形圖的數值
                        this.pointPC.Values.Clear();
                        this.pointMobile.Values.Clear();

                        // 塞入數值
                        this.pointPC.Values.Add(aData.PC_Click);
                        // Clearing before adding leaves each series with exactly one value, so
                        // each device stays a single slice across repeated loads.
                        this.pointMobile.Values.Add(aData.Mobile_Click);

                        // 清除標題
                        this.pieChart.ToolTip = null;

                        // 顯示指標
                        this.SetVisible(type);
                    }));
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// 設定要顯示的Point列
        /// </summary>
        private void SetVisible(DeviceType type)
        {
            // Hidden slices keep their values. Any DeviceType other than these three leaves both
            // visibilities unchanged from the previous call.
            switch (type)
            {
                case DeviceType.All:
                    {
                        this.pointPC.Visibility = Visibility.Visible;
                        this.pointMobile.Visibility = Visibility.Visible;
                    }
                    break;

                case DeviceType.PC:
                    {
                        this.pointPC.Visibility = Visibility.Visible;
                        this.pointMobile.Visibility = Visibility.Hidden;
                    }
                    break;

                case DeviceType.Mobile:
                    {
                        this.pointPC.Visibility = Visibility.Hidden;
                        this.pointMobile.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }

        /// <summary>
        /// 點選圓周圖，只顯示筆數
        /// </summary>
        /// <param name="chartPoint">圖表指標點</param>
        /// <returns>標籤文字</returns>
        private string WebsiteChartOnlyShowPercent(LiveCharts.ChartPoint chartPoint)
        {
            // chartPoint.Y is the slice's value, so a PC total of 12 produces the label "12(筆)".
            return string.Format("{0}(筆)", chartPoint.Y);
        }
    }
}
