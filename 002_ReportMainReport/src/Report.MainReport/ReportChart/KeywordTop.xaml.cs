/*
 * Shows four top-N keyword rankings (clicks, impressions, cost and a CPC list) in list views
 * inside a tab control. LoadDataSource runs the loaders in turn. Each loader picks one SQL text
 * based on the device type and on whether the start or end day is today, runs it on the connection
 * for the given DBKey, maps each row with GetChartKeywordModelByReader, and passes the list to its
 * SetDataSource_ method. That method binds the list, or calls the matching Clear method when there
 * are no rows. Every public step catches and logs its own exceptions, so a failure in one list
 * does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Pro.Common;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using System.Data.Common;
using Report.Bll.BLLManager;
using Report.Bll;
using Report.Model.Report;

namespace Report.MainReport.ReportChart
{
    /// <summary>
    /// Interaction logic for KeywordTop.xaml
    /// </summary>
    public partial class KeywordTop : UserControl
    {
        /// <summary>
        /// The control starts with every list empty and showing the no-data tooltip, so a tab
        /// opened before any load does not look broken.
        /// </summary>
        public KeywordTop()
        {
            InitializeComponent();
            // InitializeComponent must run first, because the clear methods touch ListViewClick
            // and the other named list views that the XAML creates.
            ClearDataSourceErroNOMsg();
        }

        /// <summary>
        /// Logs any exception from ClearDataSource and does not pass it on, so the constructor
        /// cannot fail because a resource lookup or dispatch failed.
        /// </summary>
        private void ClearDataSourceErroNOMsg()
        {
            try
            {
                this.ClearDataSource();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>

        public void ClearDataSource()
        {
            // Clears the lists in the order click, cost, impression, CPC. Each clear method has
            // its own try/catch, so one failing clear does not skip the rest.
            try
            {
                ClearDataSource_Click();
                ClearDataSource_Cost();
                ClearDataSource_Impression();
                ClearDataSource_Cpc();
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取数据源
        /// </summary>
        /// <param name="aReportKey">产品的Key</param>
        /// <param name="aReportDeviceType">设备投放环境</param>
        /// <param name="aStartDate">开始日期</param>
        /// <param name="aEndDate">结束日期</param>
        public void LoadDataSource(DBKey aReportKey, DeviceType aReportDeviceType, DateTime aStartDate, DateTime aEndDate)
        {
            // The loaders take the device type as their last parameter, not their second, so the
            // arguments are reordered here. The order is cost, impression, click, CPC. A loader
            // whose query throws logs the error and does not call its SetDataSource_ method, so
            // that list keeps what it showed before.
            try
            {
                LoadDataSource_Cost(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Impression(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Click(aReportKey, aStartDate, aEndDate, aReportDeviceType);
                LoadDataSource_Cpc(aReportKey, aStartDate, aEndDate, aReportDeviceType);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        #region 点击量

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Click(List<ChartKeywordModel> aData)
        {
            try
            {
                // A null or empty result clears the list and shows the no-data tooltip instead of
                // binding an empty collection.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Click();
                    return;
                }
                // The update runs through InvokeHelper.InvokeOnCheck with the tab control and
                // DispatcherPriority.Normal, so the list view is changed on the dispatcher side
                // even when loading runs on another thread.
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // The caller's list becomes the ItemsSource itself. Setting the tooltip to
                    // null removes the no-data hint left by an earlier clear.
                    ListViewClick.ItemsSource = aData;
                    ListViewClick.ToolTip = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearDataSource_Click()
        {
            try
            {
                // Uses the same dispatch path as SetDataSource_Click, so a clear and a later bind
                // reach the list view through one route.
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    ListViewClick.ItemsSource = null;
                    // FindResource throws if the noDataToolTip key cannot be found from this
                    // control. That exception is caught below and only logged.
                    ListViewClick.ToolTip = FindResource("noDataToolTip");
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aReportKey">报告库的key</param>
        /// <param name="aStartDate">开始日期</param>
        /// <param name="aEndDate">结束日期</param>
        /// <param name="aReportDeviceType">设备投放环境</param>
        public void LoadDataSource_Click(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                #region aaa

                // Collects the mapped rows. If the query returns nothing, it stays empty and
                // SetDataSource_Click turns that into a clear.
                List<ChartKeywordModel> datalist = new List<ChartKeywordModel>();
                // The connection is looked up by the report key on every load, so each load runs
                // against whichever database that key selects.
                DbConnection reportCon = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string wSql = "";
                // For a start day of today, GetFormatTime returns a subquery for the latest
                // clickLoghour, not a date. Otherwise it returns an 8-digit yyyyMMdd string.
                string sStartDate = GetFormatTime(aStartDate);
                // For an end day of today, GetFormatTime2 returns the current time as a 14-digit
                // yyyyMMddHHmmss stamp. Any other day gives 8 digits, yyyyMMdd.
                string sEndDate = GetFormatTime2(aEndDate);

                // A specific device type adds a devicetype filter, using the enum cast to short.
                // DeviceType.All goes to the else branch, which has no device filter.
                if (aReportDeviceType != DeviceType.All)
                {
                    // The start day is compared with today as a short date string, which ignores
                    // the time of day. A start of today at any hour takes this branch.
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today reads only the index table, at its newest hour.
                        // sStartDate is a subquery here, so it is spliced in without quotes. money
                        // and point are literal 0, so the mapped model's Cost and Views are 0 and
                        // only Click carries a value.
                        wSql = "SELECT planname," +
                            "groupname," +
                            "keyword," +
                             " 0 money,totalcount,0 point, " +
                            "false deltaflag  " +
                            "FROM `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType +
                            " and clickloghour = " + sStartDate +
                            " and packuserid=0 " +
                            "and devicetype=" + (short)aReportDeviceType +
                            " and clickloghour=" + sStartDate +
                            " and packuserid=0   ORDER BY  totalcount desc  limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // For a range ending today, statistics rows cover days up to yesterday,
                        // and index rows cover yesterday's yyyyMMdd value up to the current
                        // timestamp. Example: for a three-day range ending today, the first part
                        // reads the first two days and the second reads the newer index data. The
                        // final ORDER BY and LIMIT apply to the joined result.
                        wSql = " (SELECT planname," +
                            "groupname,keyword," +
                            "0 money,cc totalcount " +
                            ",0 point,  " +
                            "false deltaflag  FROM  `kt_keyword_statistics_table` where deviceType= " + (short)aReportDeviceType +
                            " and clickDate>='" + sStartDate + "' " +
                            "and clickDate<='" + sEndDate + "' " +
                            "and clickDate<='" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                            "and packuserid=0 GROUP BY planname,groupname, keyword ) " +
                            "union ALL ( SELECT planname,groupname,keyword," +
                            "0 money,originalclick totalcount,0 point,  " +
                            "false deltaflag  FROM `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType +
                            " and clickLoghour <= '" + sEndDate + "' " +
                            "and clickLoghour >= '" + sStartDate + "' " +
                            "and clickLoghour >= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                            "and packuserid=0 GROUP BY planname,groupname ,keyword ) " +
                            "order by totalcount desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // For a range wholly in the past, only the daily statistics table is read.
                        // Its cc column is grouped per plan, group and keyword and ranked as
                        // totalcount.
                        wSql = "(SELECT planname,groupname,keyword,0 money,cc totalcount, " +
                            "0 point, false deltaflag  " +
                            "FROM `kt_keyword_statistics_table` where deviceType=" + (short)aReportDeviceType +
                            " and clickDate>='" + sStartDate + "' " +
                            "and clickDate<='" + sEndDate + "' " +
                            "and packuserid=0 and deviceType=" + (short)aReportDeviceType +
                            " and clickDate>='" + sStartDate + "' " +
                            "and clickDate<='" + sEndDate + "' " +
                            "and packuserid=0 GROUP BY planname,groupname ,keyword ) " +
                            "order by totalcount desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                }
                else
                {
                    // Same three date cases as above, but no devicetype condition, so rows for all
                    // devices are read.
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        wSql = "SELECT planname," +
                               "groupname," +
                               "keyword," +
                               "0 money,totalcount,0 point, " +
                               "false deltaflag  " +
                               "FROM `kt_keyword_index_table` where  clickloghour = " +
                               sStartDate + " and packuserid=0 and clickloghour=" + sStartDate +
                               " ORDER BY totalcount desc  limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // Here the statistics part is first cut to its own top N by cc. The outer
                        // ORDER BY totalcount and LIMIT then pick the top N from that part joined
                        // with the index rows.
                        wSql = "(SELECT planname,groupname,keyword,0 money,cc totalcount,0 point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate<='" + sEndDate + "' " +
                               "and clickDate>='" + sStartDate + "' " +
                               "and clickDate<='" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                               "and packuserid=0 ORDER BY cc desc limit 0, " + ReportConfig.Report_KeywordTopNum + ")" +
                               "union all" +
                               "(SELECT planname,groupname,keyword,0 money,originalclick totalcount,0 point,  " +
                               "false deltaflag  FROM `kt_keyword_index_table` where clickLoghour <= '" + sEndDate + "' " +
                               "and clickLoghour >= '" + sStartDate + "' " +
                               "and clickLoghour >= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                               " and packuserid=0) order by totalcount desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // Past-only range for all devices. Rows are ranked by cc without grouping,
                        // so each stored row is its own entry.
                        wSql = "SELECT planname,groupname,keyword,0 money,cc totalcount,0 point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate>='" + sStartDate + "' " +
                               "and clickDate<='" + sEndDate + "' " +
                               "and packuserid=0 and clickDate>='" + sStartDate + "' " +
                               "and clickDate<='" + sEndDate + "' ORDER BY cc desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }

                }

                // GetCustomCommand is given null parameters, because all values are already in the
                // SQL text. The using block disposes the reader.
                using (DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(reportCon, wSql, null).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            // A row that fails to map comes back as null and is skipped, so one
                            // bad row does not drop the rest of the list.
                            ChartKeywordModel model = GetChartKeywordModelByReader(reader);
                            if (model != null)
                            {
                                datalist.Add(model);
                            }
                        }
                    }
                }

                #endregion

                // Binding happens only after the reader loop has finished.
                SetDataSource_Click(datalist);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }

        }

        /// <summary>
        /// 把数据库查询的信息绑定到Model对象
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static ChartKeywordModel GetChartKeywordModelByReader(DbDataReader reader)
        {
            // Rows are matched to model fields by column name, not position, so the same mapper
            // serves the aliased column lists of the four queries and the SELECT * of the CPC
            // query.
            try
            {
                // Scans the columns for an exact, case-sensitive name match and returns the first
                // one. A column the query did not return gives null instead of throwing.
                object F(string n)
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (reader.GetName(i) == n) return reader[i];
                    return null;
                }
                // Aliases map as follows: totalcount to Click, money to Cost, point to Views, and
                // cost to Cpc, rounded to two places (0.4567 becomes 0.46). Names and numbers are
                // read through F. The three name fields call ToString with no null check, so a row
                // missing planname, groupname or keyword throws, is logged and is skipped.
                ChartKeywordModel model = new ChartKeywordModel
                {
                    AllCost = MyConvert.ToDouble(F("sumcoat")),
                    AllViews = MyConvert.ToLong(F("allim")),
                    AllClick = MyConvert.ToLong(F("allpoint")),
                    Click = MyConvert.ToLong(F("totalcount")),
                    Cost = MyConvert.ToDouble(F("money")),
                    Views = MyConvert.ToLong(F("point")),
                    Cpc = Math.Round(MyConvert.ToDouble(F("cost")), 2),
                    PlanName = (F("planname")).ToString(),
                    GroupName = (F("groupname")).ToString(),
                    KeywordName = (F("keyword")).ToString()
                };
                return model;
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                // Null tells every loader loop to skip this row rather than add a half-filled
                // model.
                return null;
            }
        }

        #endregion

        #region 展现量

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Impression(List<ChartKeywordModel> aData)
        {
            try
            {
                // An empty impression result clears the list the same way the click list is
                // cleared.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Impression();
                    return;
                }
                // Uses the same dispatch path and priority as the other three lists.
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    ListViewImpression.ItemsSource = aData;
                    ListViewImpression.ToolTip = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearDataSource_Impression()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // Clearing sets ItemsSource to null and brings back the shared noDataToolTip
                    // resource.
                    ListViewImpression.ItemsSource = null;
                    ListViewImpression.ToolTip = FindResource("noDataToolTip");
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aReportKey">报告库的key</param>
        /// <param name="aStartDate">开始日期</param>
        /// <param name="aEndDate">结束日期</param>
        /// <param name="aReportDeviceType">设备投放环境</param>
        internal void LoadDataSource_Impression(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                #region aaa

                // Follows the same flow as the click loader: build the text, read rows, map them,
                // then bind.
                List<ChartKeywordModel> datalist = new List<ChartKeywordModel>();
                DbConnection reportCon = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string wSql = "";
                // The date tokens follow the same rules as in the click loader. A start of today
                // gives the latest-hour subquery, and an end of today gives the current 14-digit
                // stamp.
                string sStartDate = GetFormatTime(aStartDate);
                string sEndDate = GetFormatTime2(aEndDate);

                // Device-specific impression queries. pp is aliased as point so it lands in the
                // model's Views, while money and totalcount are literal 0.
                if (aReportDeviceType != DeviceType.All)
                {
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today reads the newest index hour and ranks by pp.
                        wSql = "SELECT planname," +
                            "groupname,keyword,0 money,0 totalcount,pp point,  " +
                            "false deltaflag  FROM `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType +
                            " and clickLoghour=" + sStartDate + " and packuserid=0 " +
                            "and devicetype=" + (short)aReportDeviceType +
                            " and clickLoghour=" + sStartDate + " " +
                            "ORDER BY pp desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // For a range ending today, grouped statistics rows up to yesterday are
                        // joined with grouped index rows from yesterday onward. The result is
                        // ranked by the point alias, so both parts sort on one column.
                        wSql = "(SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                            "false deltaflag  " +
                            "FROM  `kt_keyword_statistics_table` where devicetype=" + (short)aReportDeviceType + " " +
                            "and clickDate <= '" + sEndDate + "' " +
                            "and clickDate >= '" + sStartDate + "' " +
                            "and clickDate <= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                            "and packuserid=0 " +
                            "GROUP BY planname,groupname,keyword ) " +
                            "union ALL" +
                            "( SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                            "false deltaflag" +
                            "  FROM  `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType + " " +
                            "and clickLoghour <= '" + sEndDate + "' " +
                            "and clickLoghour >= '" + sStartDate + "' " +
                            "and clickLoghour >= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "'  " +
                            "and packuserid=0 GROUP BY planname,groupname,keyword ) " +
                            "order by point desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // A past-only range reads the statistics table alone, grouped per plan,
                        // group and keyword, and ranked by the point alias.
                        wSql = "SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where devicetype=" + (short)aReportDeviceType + " " +
                               "and clickDate >= '" + sStartDate + "' " +
                               "and clickDate <= '" + sEndDate + "' " +
                               "and packuserid=0 and devicetype=" + (short)aReportDeviceType + " " +
                               "and clickDate >= '" + sStartDate + "' " +
                               "and clickDate <= '" + sEndDate + "' " +
                            " GROUP BY planname,groupname ,keyword " +
                               "order by point desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                }
                else
                {
                    // The all-device cases repeat the three date cases above without any
                    // devicetype condition.
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today for all devices ranks index rows of the newest hour by
                        // pp.
                        wSql = "SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                               "false deltaflag  FROM `kt_keyword_index_table` where clickLoghour=" + sStartDate + " " +
                               "and packuserid=0 " +
                               "and clickLoghour=" + sStartDate + "  ORDER BY pp desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // The statistics part is limited to its own top N before the join. The
                        // outer LIMIT then keeps N rows of the joined result.
                        wSql = "(SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate <= '" + sEndDate + "' " +
                               "and clickDate >= '" + sStartDate + "' " +
                               "and clickDate <= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                               "and packuserid=0 ORDER BY point desc limit 0, " + ReportConfig.Report_KeywordTopNum + ")" +
                               "union all" +
                               "(SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                               "false deltaflag  FROM `kt_keyword_index_table` where clickLoghour <= '" + sEndDate + "' " +
                               "and clickLoghour >= '" + sStartDate + "' " +
                               "and clickLoghour >= '" + GetFormatTime2(aEndDate.AddDays(-1)) + "' " +
                               "and packuserid=0)" +
                               "order by point desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // A past-only range for all devices ranks statistics rows by pp without
                        // grouping.
                        wSql = "SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate>='" + sStartDate + "' and clickDate<='" + sEndDate + "' " +
                               "and packuserid=0 and clickDate>='" + sStartDate + "' and clickDate<='" + sEndDate + "' " +
                               " ORDER BY pp desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                }

                // Reading and mapping match the click loader. Rows whose mapping fails are left
                // out.
                using (DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(reportCon, wSql, null).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            ChartKeywordModel model = GetChartKeywordModelByReader(reader);
                            if (model != null)
                            {
                                datalist.Add(model);
                            }
                        }
                    }
                }

                #endregion

                // An empty list here clears the impression view and shows the no-data tooltip.
                SetDataSource_Impression(datalist);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #endregion

        #region 消费

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Cost(List<ChartKeywordModel> aData)
        {
            try
            {
                // An empty cost result clears the cost list instead of binding nothing.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Cost();
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    ListViewCost.ItemsSource = aData;
                    ListViewCost.ToolTip = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearDataSource_Cost()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // Clearing the cost list sets ItemsSource to null and shows noDataToolTip.
                    ListViewCost.ItemsSource = null;
                    ListViewCost.ToolTip = FindResource("noDataToolTip");
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aReportKey">报告库的key</param>
        /// <param name="aStartDate">开始日期</param>
        /// <param name="aEndDate">结束日期</param>
        /// <param name="aReportDeviceType">设备投放环境</param>
        internal void LoadDataSource_Cost(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                #region aaa

                // Uses the same load, map and bind flow as the click and impression loaders.
                List<ChartKeywordModel> datalist = new List<ChartKeywordModel>();
                DbConnection reportCon = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string wSql = "";
                string sStartDate = GetFormatTime(aStartDate);
                string sEndDate = GetFormatTime2(aEndDate);

                // For device-specific cost queries, the enum is cast to short for the devicetype
                // filter, as in the other loaders.
                if (aReportDeviceType != DeviceType.All)
                {
                    // Queries are built here for DeviceType.PC and DeviceType.Mobile.
                    if (aReportDeviceType == DeviceType.PC || aReportDeviceType == DeviceType.Mobile)
                    {
                        if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                        {
                            // A start of today ranks the newest index hour by its money column.
                            wSql = "SELECT planname,groupname,keyword,money," +
                                   "0 totalcount,0 point,  " +
                                   "false deltaflag  FROM `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType + " " +
                                   "and clickLoghour=" + sStartDate + " " +
                                   "and packuserid=0 and devicetype=" + (short)aReportDeviceType + "  " +
                                   "and clickLoghour=" + sStartDate + "  ORDER BY money desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                        }
                        else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                        {
                            // Yesterday's token is computed once and reused in both parts of the
                            // join, so the statistics part ends and the index part starts at the
                            // same value.
                            string endbf1 = GetFormatTime2(aEndDate.AddDays(-1));
                            // sumcoat from the statistics table is aliased as money. The index
                            // part's money column then lines up with it, and the outer ORDER BY
                            // money ranks rows from both tables together.
                            wSql = "(SELECT planname,groupname,keyword,sumcoat money,0 totalcount,0 point,  " +
                                   "false deltaflag  FROM `kt_keyword_statistics_table` where devicetype=" + (short)aReportDeviceType + " " +
                                   "and clickDate <= '" + sEndDate + "' " +
                                   "and clickDate >= '" + sStartDate + "' " +
                                   "and clickDate <= '" + endbf1 + "' " +
                                   "and packuserid=0 GROUP BY planname,groupname,keyword )" +
                                   "union all" +
                                   "( SELECT planname,groupname,keyword,money,0 totalcount,0 point,  " +
                                   "false deltaflag  FROM  `kt_keyword_index_table` where devicetype=" + (short)aReportDeviceType + " " +
                                   "and clickLoghour <= '" + sEndDate + "' " +
                                   "and clickLoghour >= '" + sStartDate + "' " +
                                   "and clickLoghour >= '" + endbf1 + "' " +
                                   "and packuserid=0 GROUP BY planname,groupname,keyword ) " +
                                   "order by money desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                        }
                        else
                        {
                            // A past-only range ranks statistics rows by sumcoat. Aliasing it as
                            // money means the mapper fills Cost.
                            wSql = "SELECT planname,groupname,keyword,sumcoat money,0 totalcount,0 point,  " +
                                   "false deltaflag  FROM  `kt_keyword_statistics_table` where devicetype=" + (short)aReportDeviceType + " " +
                                   "and clickDate>='" + sStartDate + "' " +
                                   "and clickDate<='" + sEndDate + "' " +
                                   "and packuserid=0 and devicetype=" + (short)aReportDeviceType + " " +
                                   "and clickDate>='" + sStartDate + "' " +
                                   "and clickDate<='" + sEndDate + "'  ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                        }
                    }
                }
                else
                {
                    // The all-device branch has the same three date cases, without a devicetype
                    // condition.
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today for all devices ranks the newest index hour by money.
                        wSql = "SELECT planname,groupname,keyword,money,0 totalcount,0 point,  " +
                               "false deltaflag  FROM `kt_keyword_index_table` where clickLoghour=" + sStartDate + " " +
                               "and packuserid=0 and clickLoghour=" + sStartDate +
                               " ORDER BY money desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // As in the device branch, yesterday's token is shared by both parts of
                        // the join.
                        string endbf1 = GetFormatTime2(aEndDate.AddDays(-1));
                        // The statistics part is cut to its own top N by sumcoat before the join.
                        // The outer LIMIT then keeps N rows ranked by money.
                        wSql = "(SELECT planname,groupname,keyword,sumcoat money,0 totalcount,0 point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate <= '" + sEndDate + "' " +
                               "and clickDate >= '" + sStartDate + "' " +
                               "and clickDate <= '" + endbf1 + "' " +
                               "and packuserid=0 ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ")" +
                               "union all" +
                               "(SELECT planname,groupname,keyword,money,0 totalcount,0 point,  " +
                               "false deltaflag  FROM `kt_keyword_index_table` where clickLoghour <= '" + sEndDate + "' " +
                               "and clickLoghour >= '" + sStartDate + "' " +
                               "and clickLoghour >= '" + endbf1 + "' " +
                               "and packuserid=0)" +
                               "order by money desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // A past-only range for all devices reads only the statistics table,
                        // ranked by sumcoat.
                        wSql = "SELECT planname,groupname,keyword,sumcoat money,0 totalcount,0 point,  " +
                               "false deltaflag  FROM  `kt_keyword_statistics_table` " +
                               "where clickDate>='" + sStartDate + "' and clickDate<='" + sEndDate + "'" +
                               " and packuserid=0 and clickDate>='" + sStartDate + "' and clickDate<='" + sEndDate + "'" +
                               " ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }

                }

                // Rows are read and mapped as in the other loaders, and only those that map are
                // kept.
                using (DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(reportCon, wSql, null).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            ChartKeywordModel model = GetChartKeywordModelByReader(reader);
                            if (model != null)
                            {
                                datalist.Add(model);
                            }
                        }
                    }
                }

                #endregion

                // Hands the cost rows to SetDataSource_Cost, which binds them or clears the list
                // if there are none.
                SetDataSource_Cost(datalist);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        #endregion

        #region 消费CPC

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aData"></param>
        public void SetDataSource_Cpc(List<ChartKeywordModel> aData)
        {
            try
            {
                // An empty CPC result clears the CPC list.
                if (aData == null || aData.Count == 0)
                {
                    ClearDataSource_Cpc();
                    return;
                }
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    ListViewCpc.ItemsSource = aData;
                    ListViewCpc.ToolTip = null;
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearDataSource_Cpc()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.tabControl, () =>
                {
                    // Clearing the CPC list sets ItemsSource to null and shows the shared no-data
                    // tooltip.
                    ListViewCpc.ItemsSource = null;
                    ListViewCpc.ToolTip = FindResource("noDataToolTip");
                }, DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="aReportKey">报告库的key</param>
        /// <param name="aStartDate">开始日期</param>
        /// <param name="aEndDate">结束日期</param>
        /// <param name="aReportDeviceType">设备投放环境</param>
        internal void LoadDataSource_Cpc(DBKey aReportKey, DateTime aStartDate, DateTime aEndDate, DeviceType aReportDeviceType)
        {
            try
            {
                #region aaa

                // Unlike the other loaders, the date tokens are not computed up front.
                // GetFormatTime and GetFormatTime2 are called inline in each query.
                List<ChartKeywordModel> datalist = new List<ChartKeywordModel>();
                DbConnection reportCon = BLLFactory.DBManager.DbCon.GetConn(aReportKey);
                string wSql = "";

                // Every CPC query reads only the statistics table, with SELECT * plus computed
                // columns. The extra aliased columns are not among the names the mapper looks up,
                // so the model is filled from the table's own columns.
                if (aReportDeviceType != DeviceType.All)
                {
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today matches clickDate against the latest-hour subquery from
                        // GetFormatTime, and ranks by avgcost instead of sumcoat.
                        wSql = "SELECT *,if(avgcost=0,99999,avgcost) '平均CPC',if(ccost=0,sumcoat, ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where devicetype=" + (short)aReportDeviceType + " and clickDate =" + GetFormatTime(aStartDate) + " and packuserid=0 ORDER BY avgcost desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // For a range ending today, clickDate runs from the start token up to
                        // yesterday's token. Unlike the other three lists, no index table rows are
                        // joined. The tokens are spliced in without quotes.
                        wSql = "SELECT *,if(avgcost=0,99999,avgcost) '平均CPC',if(ccost=0,sumcoat,ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where devicetype=" + (short)aReportDeviceType + " and clickDate <= " + GetFormatTime2(aEndDate) + " and clickDate >= " + GetFormatTime(aStartDate) + " and clickDate <= " + GetFormatTime2(aEndDate.AddDays(-1)) + " and packuserid=0  ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // A past-only range ranks statistics rows by sumcoat for the chosen
                        // device.
                        wSql = "SELECT *,if(avgcost=0,99999,avgcost) '平均CPC',if(ccost=0,sumcoat, ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where devicetype=" + (short)aReportDeviceType + " and clickDate >= " + GetFormatTime(aStartDate) + " and clickDate <= " + GetFormatTime2(aEndDate) + " and packuserid=0 ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                }
                else
                {
                    // The all-device CPC branch has the same three date cases, without a
                    // devicetype condition.
                    if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // A start of today for all devices ranks by avgcost.
                        wSql = "SELECT *,if(avgcost=0,99999, avgcost) '平均CPC',if(ccost=0,sumcoat,ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where clickDate =" + GetFormatTime(aStartDate) + " and packuserid=0 ORDER BY avgcost desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // For a range ending today, rows stop at yesterday's token, the same as
                        // the device-specific case.
                        wSql = "SELECT *,if(avgcost=0,99999, avgcost) '平均CPC',if(ccost=0,sumcoat,ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where packuserid=0 and clickDate<= " + GetFormatTime2(aEndDate) + " and clickDate>= " + GetFormatTime(aStartDate) + " and clickDate<= " + GetFormatTime2(aEndDate.AddDays(-1)) + " ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                    else
                    {
                        // A past-only range for all devices ranks by sumcoat.
                        wSql = "SELECT *,if(avgcost=0,99999,avgcost) '平均CPC',if(ccost=0,sumcoat,ccost) '昨日消费',if(pcost=0,99999,pcost) '消费差值',false deltaflag  from kt_keyword_statistics_table where packuserid=0 and clickDate>= " + GetFormatTime(aStartDate) + " and clickDate <= " + GetFormatTime2(aEndDate) + " ORDER BY sumcoat desc limit 0, " + ReportConfig.Report_KeywordTopNum + ";";
                    }
                }

                // Each row goes through the same by-name mapper. Here Cpc comes from the table's
                // cost column, if the table has one.
                using (DbDataReader reader = BLLFactory.Keyword.GetCustomCommand(reportCon, wSql, null).ExecuteReader())
                {
                    if (reader != null)
                    {
                        while (reader.Read())
                        {
                            ChartKeywordModel model = GetChartKeywordModelByReader(reader);
                            if (model != null)
                            {
                                datalist.Add(model);
                            }
                        }
                    }
                }

                #endregion

                // The CPC list is bound last, after the cost, impression and click lists.
                SetDataSource_Cpc(datalist);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }

        #endregion

        #region 时间处理

        /// <summary>
        /// 格式化开始时间
        /// </summary>
        /// <param name="aStartDate"></param>
        /// <returns></returns>
        private string GetFormatTime(DateTime aStartDate)
        {
            // Compares only the calendar day, through short date strings, so any time of today
            // counts as today. The returned text is SQL, so callers splice it in without quotes.
            if (aStartDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                //如果为今天，取最新的那一个
                return "(SELECT max(clickLoghour) FROM kt_keyword_index_table)";
            }
            else
            {
                // A past start day becomes 8 digits, yyyyMMdd, with the time of day dropped.
                return aStartDate.ToString("yyyyMMdd");
            }
        }

        /// <summary>
        /// 格式化结束时间
        /// </summary>
        /// <param name="aEndDate"></param>
        /// <returns></returns>
        private string GetFormatTime2(DateTime aEndDate)
        {
            // Today's end token includes the current hour, minute and second, so hourly index rows
            // recorded earlier today fall at or before it.
            if (aEndDate.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                //如果为今天，取最新的那一个
                return DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            else
            {
                // A past end day becomes 8 digits, yyyyMMdd, the same form GetFormatTime gives for
                // a past start day.
                return aEndDate.ToString("yyyyMMdd");
            }
        }
        #endregion

    }
}
