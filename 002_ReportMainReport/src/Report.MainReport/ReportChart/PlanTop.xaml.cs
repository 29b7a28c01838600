/*
 * Shows a bar chart of billing plans ranked by summed cost (HandPrice plus ServPrice) over a date
 * range, optionally limited to one device type. LoadChartData stores its arguments in fields and
 * builds SQL that reads R_BASE_Local when the range starts today, R_BASE for past ranges, or a
 * UNION of both when the range ends today. It then reads the ranked rows and a grand total, works
 * out each plan's percentage and passes the list to InDraw. SetChartData runs once from the
 * constructor and sets up the single column series; InDraw and ClearChartData only refill it.
 * After a load has finished, typing in the Query box reruns the same query with a PlanName filter
 * through query_sql, using the stored fields.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Helpers;
using LiveCharts.Wpf;
using Report.Bll.BLLManager;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.Report;
using Report.Model.ReportDB;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.MainReport.ReportChart
{
    public partial class PlanTop : UserControl
    {
        /// <summary>
        /// The only series on the chart, added once in SetChartData. InDraw and ClearChartData
        /// replace its Values instead of building a new series, so the mapper set in SetChartData
        /// stays in effect.
        /// </summary>
        private LiveCharts.Wpf.ColumnSeries _chartSeries = new LiveCharts.Wpf.ColumnSeries();
        /// <summary>
        /// Created in the constructor before SetChartData assigns it as the series Fill; reversing
        /// that order would leave the bars with a null fill.
        /// </summary>
        private SolidColorBrush _barBrushMSRG;
        #region MultiChart参数使用
        /// <summary>
        /// These five fields are written by LoadChartData and read by query_sql, so a filter query
        /// reuses the same database, device type, date range and row limit.
        /// </summary>
        private DBKey key;//数据库类型
        private DeviceType type;//设备类型
        private DateTime stime;//开始日期
        private DateTime etime;//结束日期
        private int topnum;//获取一定数量的数据
        /// <summary>
        /// Set to true only after LoadChartData reaches its end without an exception; until then
        /// Query_TextChanged ignores typing because the fields above hold no range yet.
        /// </summary>
        private bool  changle = false; //判断是否可以刷新图表
        /// <summary>
        /// The upper-cased filter text that query_sql last ran successfully; Query_TextChanged
        /// compares trimmed values so an unchanged or whitespace-only edit causes no new query.
        /// </summary>
        private string oldquery = "";
        #endregion


        public PlanTop()
        {
            InitializeComponent();
            _barBrushMSRG = new SolidColorBrush(Color.FromRgb(100, 196, 162));
            // Must follow InitializeComponent, because SetChartData uses CartesianChart, Axis_X
            // and AxisY_Y from the XAML.
            SetChartData();
        }

        /// <summary>
        /// A null list clears the chart. Otherwise values and X labels are rebuilt in the same
        /// order, so label i sits under bar i (the mapper uses the item index as X). An empty but
        /// non-null list leaves an empty chart and removes the no-data tooltip rather than showing
        /// it.
        /// </summary>
        private void InDraw(List<ChartPlanModel> planModel)
        {
            try
            {

                if (planModel == null)
                {
                    this.ClearChartData();
                }
                else
                {
                    // Clearing and refilling both happen inside this one action, so labels and
                    // values are always changed together.
                    InvokeHelper.InvokeOnCheck(this.CartesianChart, new Action(() =>
                    {
                        this._chartSeries.Values.Clear();
                        this.Axis_X.Labels.Clear();
                        ChartValues<ChartPlanModel> Values = new ChartValues<ChartPlanModel>();
                        foreach (var plan in planModel)
                        {
                            Values.Add(plan);

                            this.Axis_X.Labels.Add(plan.PlanName);
                        }
                        _chartSeries.Values.AddRange(Values);
                        // Removes the no-data tooltip that ClearChartData may have set earlier.
                        this.CartesianChart.ToolTip = null;
                        Axis_X.LabelsRotation = 20;

                    }));

                }


            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        /// <summary>
        /// Empties the bars and shows a no-data tooltip. X labels are left as they are; the next
        /// InDraw clears them.
        /// </summary>
        public void ClearChartData()
        {
            try
            {
                InvokeHelper.InvokeOnCheck(this.CartesianChart, new Action(() =>
                {
                    this._chartSeries.Values.Clear();
                    this.CartesianChart.ToolTip = "暂无数据";
                }));
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        /// <summary>
        /// Picks one of three SQL shapes by calendar day (ToShortDateString, so the time of day is
        /// ignored). If today is day T: start T gives R_BASE_Local from CURDATE() to NOW(); start
        /// T-7 and end T gives R_BASE_Local for today plus R_BASE from T-7 00:00:00 to T-1
        /// 23:59:59, re-summed per plan in the outer query; start T-7 and end T-2 gives R_BASE
        /// only. The start-is-today test runs first.
        /// </summary>
        public void LoadChartData(DBKey akey, DeviceType type, DateTime startDate, DateTime endDate, int topNum = 10)
        {
            try
            {
                key = akey;
                this.type = type;
                stime = startDate;
                etime = endDate;
                topnum = topNum;
                List<ChartPlanModel> mylist = new List<ChartPlanModel>();
                string sql = "";
                // DeviceType.All adds no Type condition; any other value is cast to Int16 and
                // written into the SQL as a number.
                if (type == DeviceType.All)
                {
                    if (stime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        //单日查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE UpdateDate >= CURDATE() AND UpdateDate <= " + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;
                    }
                    else if (etime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        // The R_BASE half stops at 23:59:59 on the day before etime, and the
                        // R_BASE_Local half starts at CURDATE(), so the two halves meet at
                        // midnight.
                        string lateTime = GetEndTime(etime.AddDays(-1));
                        sql = @"SELECT PlanName,SUM(RType) AS RType,SUM(RCost) AS RCost FROM (SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE UpdateDate >= CURDATE() AND UpdateDate <= " + GetEndTime(etime) + @"
 GROUP BY PlanName
 UNION ALL
 SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + lateTime + @"
 GROUP BY PlanName) t GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;

                    }
                    else
                    {
                        //历史查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;
                    }




                }
                else
                {




                    // The same three cases as above, each with a Type condition added to every
                    // WHERE clause.
                    if (stime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        //单日查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE Type = " + ((Int16)type) + @" AND UpdateDate >= CURDATE() AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;
                    }
                    else if (etime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        string lateTime = GetEndTime(etime.AddDays(-1));
                        sql = @"SELECT PlanName,SUM(RType) AS RType,SUM(RCost) AS RCost FROM (SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE Type = " + ((Int16)type) + @" AND UpdateDate >= CURDATE() AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 UNION ALL
 SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE Type = " + ((Int16)type) + @" AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + lateTime + @"
 GROUP BY PlanName) t GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;

                    }
                    else
                    {
                        //历史查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE Type = " + ((Int16)type) + @" AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topNum;
                    }
                }




                // The connection comes from akey; query_sql later uses the stored copy of it in
                // key.
                var connmysql = BLLFactory.DBManager.DbCon.GetConn(akey);
                var cmdmysql = BLLFactory.Plan.GetCustomCommand(connmysql, sql, null);
                // Stays null if the reader is null. An exception while reading is caught inside,
                // leaving mps with the rows read before it.
                List<MPlan> mps = null;
                using (var reader = BLLFactory.Plan.ExecuteReader(cmdmysql))
                {

                    if (reader != null)
                    {
                        try
                        {
                            mps = new List<MPlan>();
                            while (reader.Read())
                            {
                                MPlan model = new MPlan();
                                // The MPlan setters take the raw column objects; conversion
                                // happens inside them.
                                model.SetPlanName(reader["PlanName"]);
                                model.SetRType(reader["RType"]);
                                model.SetRCost(reader["RCost"]);
                                mps.Add(model);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }


                // The grand total covers every plan, not only the top N, so each RCostCtr is a
                // share of the whole range. IFNULL turns an empty result into 0, and in the
                // range-ends-today case the two table subtotals are added.
                string sqlSum = string.Empty;
                string typeFilter = type == DeviceType.All ? string.Empty : " AND Type = " + ((Int16)type);
                // When the start is today, GetCurTime returns CURDATE() and this query has no
                // upper bound.
                if (stime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    sqlSum = @"SELECT IFNULL((SELECT SUM(HandPrice)+SUM(ServPrice)
   FROM R_BASE_Local
WHERE UpdateDate >= " + GetCurTime(stime) + typeFilter + @"), 0) AS SumRCost";
                }
                else if (etime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                {
                    sqlSum = @"SELECT IFNULL((SELECT SUM(HandPrice)+SUM(ServPrice)
   FROM R_BASE_Local
WHERE UpdateDate >= CURDATE()" + typeFilter + @"
      AND UpdateDate <= " + GetEndTime(etime) +
@"), 0) + IFNULL((SELECT SUM(HandPrice)+SUM(ServPrice)
   FROM R_BASE
WHERE UpdateDate >= " + GetCurTime(stime) + typeFilter + @"
      AND UpdateDate <= " + GetEndTime(etime.AddDays(-1)) + @"), 0) AS SumRCost";
                }
                else
                {
                    sqlSum = @"SELECT IFNULL((SELECT SUM(HandPrice)+SUM(ServPrice)
   FROM R_BASE
WHERE UpdateDate >= " + GetCurTime(stime) + typeFilter + @"
      AND UpdateDate <= " + GetEndTime(etime) + @"), 0) AS SumRCost";
                }
                var cmdSum = BLLFactory.Plan.GetCustomCommand(connmysql, sqlSum, null);
                double Total = Convert.ToDouble(BLLFactory.Plan.ExecuteScalar(cmdSum));
                if (mps != null && mps.Count > 0)
                {
                    foreach (var m in mps)
                    {
                        ChartPlanModel chm = new ChartPlanModel();
                        chm.PlanName = m.PlanName;
                        chm.RCost = m.RCost;
                        // With a zero total, RCostCtr keeps its default. Example: RCost 250 with
                        // Total 1000 gives 250*100/1000 = 25.00.
                        if (Total != 0)
                        {
                            chm.RCostCtr = Math.Round((m.RCost * 100) / Total, 2);
                        }

                        mylist.Add(chm);
                    }
                }
                // No rows calls ClearChartData, which shows the no-data tooltip.
                if (mylist.Count > 0)
                {
                    //计费方案Top10柱状图
                    InDraw(mylist);
                }
                else
                {
                    ClearChartData();
                }
                // From here on, edits to the Query box can trigger query_sql.
                changle = true;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("PlanTop", ex);
            }
        }

        //获取查询当天开始时间
        private string GetCurTime(DateTime query)
        {
            // Today maps to CURDATE(); any other day becomes a quoted literal in the form
            // 'yyyy-MM-dd 00:00:00', ready to paste into SQL.
            if (query.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                return "CURDATE()";
            }
            return query.ToString(@"\'yyyy-MM-dd 00\:00\:00\'");

        }

        //获取查询当天结束时间
        private string GetEndTime(DateTime query)
        {
            // Today maps to NOW(), so the range ends at the current moment; any other day becomes
            // a quoted 'yyyy-MM-dd 23:59:59' literal.
            if (query.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
            {
                return "NOW()";
            }
            return query.ToString(@"\'yyyy-MM-dd 23\:59\:59\'");
        }



        /// <summary>
        /// chartDatas is empty, so the series starts with no values and Axis_X gets a fresh empty
        /// label list that InDraw can later Clear and Add to. The mapper plots each item at its
        /// index with RCost as height, and Y labels use two decimals. Animation and zoom settings
        /// come from ReportConfig.
        /// </summary>
        private void SetChartData()
        {
            try
            {
                List<ChartPlanModel> chartDatas = new List<ChartPlanModel>();


                var mapper = Mappers.Xy<ChartPlanModel>()
                    .X((value, index) => index)
                    .Y(value => value.RCost);


                _chartSeries.Configuration = mapper;


                ChartPlanModel[] ktmValues = chartDatas.OrderByDescending(x => x.RCost).Take(20).ToArray();
                AxisY_Y.LabelFormatter = x => x.ToString("N2");

                Axis_X.Labels = new List<string>();

                foreach (var p in ktmValues)
                {
                    Axis_X.Labels.Add(p.PlanName);
                }

                this._chartSeries.Fill = _barBrushMSRG;

                this._chartSeries.Title = "";
                this._chartSeries.Values = ktmValues.AsChartValues();

                //adding series will update and animate the chart automatically
                CartesianChart.Series.Add(this._chartSeries);

                CartesianChart.AnimationsSpeed = new TimeSpan(0, 0, 0, 0, Config.ReportConfig.ReportAnimationsSpeed);
                CartesianChart.ZoomingSpeed = Config.ReportConfig.ReportZoomingSpeed;
                CartesianChart.DisableAnimations = ReportConfig.DisableAnimations;

            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("SetChartData", ex);
            }

        }

        #region MultiChart查询触发事件

        /// <summary>
        /// Upper-cases the box text, treating null as empty. It returns early before the first
        /// completed load or when the trimmed text matches the last query that ran.
        /// </summary>
        private void Query_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                string query = Query.Text == null ? String.Empty : Query.Text.ToUpper();
                if (!changle)
                {
                    return;
                }
                if (oldquery.Trim() == query.Trim())
                {
                    return;
                }
                query_sql(query);

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("PlanTop触发监听：" + ex);
            }
        }


        private void query_sql(string query)
        {

            try
            {

                string sql = "";

                if (type == DeviceType.All)
                {
                    if (stime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        //单日查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE PlanName like @query AND UpdateDate >= CURDATE() AND UpdateDate <= NOW()
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;
                    }
                    else if (etime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        string lateTime = GetEndTime(etime.AddDays(-1));
                        sql = @"SELECT PlanName,SUM(RType) AS RType,SUM(RCost) AS RCost FROM (SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE PlanName like @query AND UpdateDate >= CURDATE() AND UpdateDate <= NOW()
 GROUP BY PlanName
 UNION ALL
 SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE PlanName like @query AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + lateTime + @"
 GROUP BY PlanName) t GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;

                    }
                    else
                    {
                        //历史查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE PlanName like @query AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;
                    }




                }
                else
                {




                    if (stime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        //单日查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE PlanName like @query AND Type = " + ((Int16)type) + @" AND UpdateDate >= CURDATE() AND UpdateDate <= NOW()
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;
                    }
                    else if (etime.ToShortDateString().Equals(DateTime.Now.ToShortDateString()))
                    {
                        string lateTime = GetEndTime(etime.AddDays(-1));
                        sql = @"SELECT PlanName,SUM(RType) AS RType,SUM(RCost) AS RCost FROM (SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE_Local
  WHERE PlanName like @query AND Type = " + ((Int16)type) + @" AND UpdateDate >= CURDATE() AND UpdateDate <= NOW()
 GROUP BY PlanName
 UNION ALL
 SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE PlanName like @query AND Type = " + ((Int16)type) + @" AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + lateTime + @"
 GROUP BY PlanName) t GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;

                    }
                    else
                    {
                        //历史查询
                        sql = @"SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost
   FROM R_BASE
  WHERE PlanName like @query AND Type = " + ((Int16)type) + @" AND UpdateDate >= " + GetCurTime(stime) + @" AND UpdateDate <= "
                            + GetEndTime(etime) + @"
 GROUP BY PlanName
 ORDER BY RCost DESC
 LIMIT " + topnum;
                    }
                }


                var connmysql = BLLFactory.DBManager.DbCon.GetConn(key);
                var cmdmysql = BLLFactory.Plan.GetCustomCommand(connmysql, sql, null);
                // The parameter is added after GetCustomCommand (called with null parameters).
                // Text "VIP" becomes "%VIP%"; empty text becomes "%%", which matches any non-null
                // plan name.
                DbParameter queryParam = cmdmysql.CreateParameter();
                queryParam.ParameterName = "@query";
                queryParam.Value = "%" + query + "%";
                cmdmysql.Parameters.Add(queryParam);

                List<ChartPlanModel> myList = new List<ChartPlanModel>();
                using (var reader = BLLFactory.Plan.ExecuteReader(cmdmysql))
                {

                    if (reader != null)
                    {
                        try
                        {

                            while (reader.Read())
                            {
                                ChartPlanModel model = new ChartPlanModel();
                                model.PlanName = reader["PlanName"].ToString();
                                model.RCost = Pro.Common.MyConvert.ToDouble(reader["RCost"]);
                                myList.Add(model);

                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLog.Report.Print.Error("PlanTop触发监听：" + ex);
                        }

                    }
                }
                // Called even when myList is empty, which gives an empty chart with no no-data
                // tooltip.
                InDraw(myList);
                // Updated only after the query and draw succeed, so after an exception the same
                // text is queried again on the next edit.
                oldquery = query;

            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("PlanTop触发监听：" + ex);
            }

        }
        #endregion
    }
}
