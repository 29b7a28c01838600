/*
 * Shows a column chart of the most-clicked query words, with clicks summed per word over a date
 * range from a summary table. LoadChartData saves the key, device type, dates and limit, builds
 * and runs an aggregate query, and passes the rows to SetChartData. SetChartData rebuilds the
 * series values and the X-axis labels together, through InvokeHelper. Once a load has run, typing
 * in the Query box calls SearchWord, which reruns the same query with the saved parameters and a
 * word filter. ClearData empties the chart and shows a no-data tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using System.Data.Common;
using System.Windows.Threading;
using Report.Bll.BLLManager;
using Report.Model.Common;
using Report.Model;
using LiveCharts;
using LiveCharts.Helpers;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using Report.Model.Config;
using Report.Model.Report;
using Report.MainReport.Log;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// QuerywordTop.xaml 的交互逻辑
    /// </summary>

    public partial class QuerywordTop : UserControl
    {

        /// <summary>
        /// Created once and added to the chart in InitData; later loads only replace its Values, so
        /// the mapper, fill and title set there stay in place.
        /// </summary>
        private ColumnSeries seriesColumn = new ColumnSeries();
        //显示
        private SolidColorBrush brushNumber;


        //加载数据时需要用的参数
        //统计所需要的key
        private DBKey loadKey;
        //统计所需要的type
        private DeviceType loadType;
        //数据加载时的StartDate
        private DateTime loadStartDate;
        //数据加载时的EndDate
        private DateTime loadEndDate;
        //数据加载时的TopNum
        private int loadLimitNum;

        /// <summary>
        /// Set by LoadChartData, including when the start date is today. Until it is set,
        /// Query_TextChanged ignores typing, because the saved load parameters are still unset.
        /// </summary>
        private bool isLoaded = false;

        //上次查询的词
        private string lastSearchWord = "";
        
        public QuerywordTop()
        {
            InitializeComponent();

            brushNumber = new SolidColorBrush(Color.FromRgb(255, 182, 6));

            // Runs after InitializeComponent because it uses the chart and axes defined in XAML.
            InitData();
        }

        /// <summary>
        /// Starts with an empty list, so this only sets up the chart: the mapper, label formatter,
        /// empty label list, fill, title, empty values and animation settings. Errors are logged,
        /// not rethrown.
        /// </summary>
        public void InitData()
        {
            try
            {
                List<ChartQuerywordModel> models = new List<ChartQuerywordModel>();

                // X is the item's index, not a value from the model, so column i sits under
                // Axis_X.Labels[i]. Values and labels must always be added in the same order.
                var mapperPV = Mappers.Xy<ChartQuerywordModel>()
                     .X((model, index) => index)
                     .Y(model => model.Click);
                seriesColumn.Configuration = mapperPV;

                ChartQuerywordModel[] models2 = models.OrderByDescending(x => x.Click).Take(20).ToArray();
                // The Y axis shows whole numbers through FormatLabel.
                AxisY_Y.LabelFormatter = FormatLabel;
                Axis_X.Labels = new List<string>();
                foreach (ChartQuerywordModel item in models2)
                {
                    Axis_X.Labels.Add(item.Word);
                }
                seriesColumn.Fill = brushNumber;
                seriesColumn.Title = "搜索次数";
                seriesColumn.Values = models2.AsChartValues();

                QuerywordTopChart.Series.Add(seriesColumn);

                


                //设置动画
                QuerywordTopChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);
                QuerywordTopChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                QuerywordTopChart.DisableAnimations = ReportConfig.DisableAnimations;
            }
            catch (Exception ex)
            {
                global::Report.Model.Log.MyLog.Log.Print.Error("Init ChartPageNumTop 报错：", ex);
            }
        }

        /// <summary>
        /// A null list clears the chart and shows the no-data tooltip. An empty list also empties
        /// the chart but removes the tooltip. Exceptions here are swallowed without logging.
        /// </summary>
        public void SetChartData(List<ChartQuerywordModel> models)
        {
            try
            {
                if (models == null)
                {
                    ClearData();
                    return;
                }
                InvokeHelper.InvokeOnCheck(QuerywordTopChart, () =>
                {
                    // Values and labels are cleared and refilled in the same pass so the indexes
                    // from the mapper keep matching the labels.
                    seriesColumn.Values.Clear();
                    Axis_X.Labels.Clear();
                    ChartValues<ChartQuerywordModel> datas = new ChartValues<ChartQuerywordModel>();
                    foreach (var item in models)
                    {
                        datas.Add(item);
                        Axis_X.Labels.Add(item.Word);
                    }

                    seriesColumn.Values.AddRange(datas);

                    // Removes the "没有数据" tooltip that ClearData may have set.
                    QuerywordTopChart.ToolTip = null;

                    Axis_X.LabelsRotation = 20;
                }, DispatcherPriority.Normal);
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Returns at most topNum words in descending click order. Errors are logged, and the chart
        /// keeps whatever it showed before.
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate, int topNum = 20)
        {
            try
            {
                // The parameters are saved before the early return below, so SearchWord always has
                // the latest range to work with.
                this.loadKey = akey;
                this.loadType = type;
                this.loadStartDate = startDate;
                this.loadEndDate = endDate;
                this.loadLimitNum = topNum;
                List<ChartQuerywordModel> models = new List<ChartQuerywordModel>();

                // ToShortDateString ignores the time of day, so any start time on today's date
                // matches. The chart is then cleared but still counts as loaded.
                if (startDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    models = null;

                    this.SetChartData(models);
                    isLoaded = true;

                    return;
                }

                // Only the local endDate moves back a day. The saved loadEndDate still holds
                // today, and SearchWord adjusts it itself.
                if (endDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    endDate = endDate.AddDays(-1);
                }

                string strSql = "";
                // DeviceType.All leaves out the type filter. Any other type is cast to short and
                // compared with the type column.
                if (type == DeviceType.All)
                {
                    // Dates go into the SQL unquoted, as eight-digit yyyyMMdd numbers. "limit 0,N"
                    // takes the first N rows after sorting by the summed click.
                    strSql = @"select word as word,sum(click) as click
from summary
where StatisticalDate >= " + GetStartDateString(startDate) + @"
and StatisticalDate <= " + GetEndDateString(endDate) + @"
group by word
order by click desc
limit 0," + topNum;
                }
                else
                {
                    strSql = @"select word as word,sum(click) as click
from summary
where type=" + (short)type + @"
and StatisticalDate >= " + GetStartDateString(startDate) + @"
and StatisticalDate <= " + GetEndDateString(endDate) + @"
group by word
order by click desc
limit 0," + topNum;
                }

                var conn = BLLFactory.DBManager.DbCon.GetConn(akey);

                DbCommand cmd = BLLFactory.SingleQueryword.GetCustomCommand(conn, strSql, null);

                using (DbDataReader reader = BLLFactory.SingleQueryword.ExecuteReader(cmd))
                {
                    // A null reader leaves models empty, so the chart is emptied rather than
                    // cleared with a tooltip.
                    if (reader != null)
                    {
                        // A read error is swallowed here, and the rows read before it are still
                        // charted.
                        try
                        {
                            while (reader.Read())
                            {
                                ChartQuerywordModel model = new ChartQuerywordModel();
                                model.Click = Pro.Common.MyConvert.ToLong(reader["click"]);
                                model.Word = reader["word"].ToString();

                                models.Add(model);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                this.SetChartData(models);
                isLoaded = true;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("【QuerywordTop】LoadChartData，报错：" + ex);
            }
        }

       

        public void ClearData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(QuerywordTopChart, () =>
                {
                    seriesColumn.Values.Clear();
                    Axis_X.Labels.Clear();

                    QuerywordTopChart.ToolTip = "没有数据";
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("清空查词图标报错" + ex);
            }
        }

        /// <summary>
        /// 监听文本框输入改变事件
        /// </summary>
        private void Query_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string word = (Query.Text ?? string.Empty).ToUpper();

                // The text check above runs first, but nothing is searched before a load.
                if (!isLoaded)
                {
                    return;
                }

                // Both sides are trimmed only for this check. For example, typing "ab " after
                // searching "AB" gives "AB ", which matches and is skipped. Clearing the box after
                // a search gives "", which differs and searches "%%", bringing back the unfiltered
                // top list.
                if (lastSearchWord.Trim() == word.Trim())
                {
                    return;
                }

                SearchWord(word);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("查词Enter报错" + ex);
            }
        }

        /// <summary>
        /// Reuses the saved load parameters with an added LIKE filter. lastSearchWord is updated
        /// only after a search succeeds, so a failed search of the same text is tried again on the
        /// next change.
        /// </summary>
        private void SearchWord(string word)
        {
            try
            {
                string strSql = "";

                List<ChartQuerywordModel> models = new List<ChartQuerywordModel>();

                // A range that starts today has no summary rows. The chart stays as LoadChartData
                // cleared it.
                if (loadStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    return;
                }

                // This changes the field itself, so later searches no longer see today until
                // LoadChartData runs again.
                if (loadEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    loadEndDate = loadEndDate.AddDays(-1);
                }

                if (loadType == DeviceType.All)
                {
                    // This branch formats the dates directly. GetStartDateString and
                    // GetEndDateString give the same result except when the date is today, which
                    // the checks above have already handled.
                    strSql = @"select word as word,sum(click) as click
from summary
where StatisticalDate >= " + loadStartDate.ToString("yyyyMMdd") + @"
and StatisticalDate <= " + loadEndDate.ToString("yyyyMMdd") + @"
and word like @word
group by word
order by click desc
limit 0," + loadLimitNum;
                }
                else
                {
                    strSql = @"select word as word,sum(click) as click
from summary
where type=" + (short)loadType + @"
and StatisticalDate >= " + GetStartDateString(loadStartDate) + @"
and StatisticalDate <= " + GetEndDateString(loadEndDate) + @"
and word like @word
group by word
order by click desc
limit 0," + loadLimitNum;
                }

                var conn = BLLFactory.DBManager.DbCon.GetConn(loadKey);

                DbCommand cmd = BLLFactory.SingleQueryword.GetCustomCommand(conn, strSql, null);
                DbParameter wordParam = cmd.CreateParameter();
                wordParam.ParameterName = "@word";
                // The word is wrapped as "%word%", so any word containing the typed text matches.
                // It is passed as a parameter rather than joined into the SQL.
                wordParam.Value = "%" + word + "%";
                cmd.Parameters.Add(wordParam);

                using (DbDataReader reader = BLLFactory.SingleQueryword.ExecuteReader(cmd))
                {
                    if (reader != null)
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                ChartQuerywordModel model = new ChartQuerywordModel();
                                model.Click = Pro.Common.MyConvert.ToLong(reader["click"]);
                                model.Word = reader["word"].ToString();

                                models.Add(model);
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLog.Report.Print.Error("【QuerywordTop】SearchWord,读取报错：" + ex);
                        }
                    }
                }

                this.SetChartData(models);

                lastSearchWord = word;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("查词报错" + ex);
            }
        }

        /// <summary>
        /// F0 rounds to a whole number, for example 1234.6 becomes "1235".
        /// </summary>
        private string FormatLabel(double x)
        {
            return x.ToString("F0");
        }

        /// <summary>
        /// Gives today the lower bound "19700101" so the range is not cut off from below. Any other
        /// date becomes yyyyMMdd.
        /// </summary>
        private string GetStartDateString(DateTime time)
        {

            if (time.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                return "19700101";
            }

            return time.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Gives today the upper bound "20991231". Any other date becomes yyyyMMdd.
        /// </summary>
        private string GetEndDateString(DateTime time)
        {

            if (time.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                return "20991231";
            }

            return time.ToString("yyyyMMdd");
        }
        
    }
}
