/*
 * Downloads one report level for a date range from the 360 platform and replaces that range in the
 * account's report table. StartMission fetches the rows, maps each JSON row to a TModel through
 * ToModel and the configured field pairs, and lets Merge reshape the list. In one transaction it
 * then deletes the range, inserts in batches of 200 with progress reports, and rebuilds each
 * TopTables table from the freshly inserted rows before committing. Subclasses set the level name,
 * target table and extra field pairs, and where needed TopTables or Merge.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Pro.QH360API;
using Report.Bll.BLLManager;
using Report.Bll.ReportDownload;
using Report.Model;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.ReportDB;

namespace Report.Bll.ReportDownload
{
    /// <summary>
    /// 从 360 平台下载某一层级在日期段内（两种设备）的报表行，写入账户报表数据库（命令的 DBKey）中
    /// 该层级的表，替换这些日期的行；向命令报告进度
    /// （百分比、100、层级），命令被取消时停止。
    /// </summary>
    public abstract class ReportDownload<TModel> where TModel : ReportRow, new()
    {
        private const int BatchSize = 200;
        private readonly TaskCommand mCommand;
        private readonly string mLevel;
        private readonly ReportTable mTable;
        /// <summary>
        /// Each entry is {property, API field}, split from the constructor's "Property=apiField"
        /// strings.
        /// </summary>
        private readonly string[][] mFields;

        /// <summary>概况 Top 图表自己的 SQL 读取的表，每项 {表, 日期列, 列, 取自本表的值, 附加条件}：下载后删去其日期范围内的行，再从本表写入。</summary>
        protected string[][] TopTables = new string[0][];

        /// <param name="aFields">除日期、设备和指标外，从平台每行复制的 "Property=apiField" 对。</param>
        protected ReportDownload(TaskCommand aCommand, string aLevel, ReportTable aTable, params string[] aFields)
        {
            mCommand = aCommand;
            mLevel = aLevel;
            mTable = aTable;
            // Split('=') on "PlanName=campaignName" gives {"PlanName", "campaignName"}. A pair
            // without '=' leaves one element, and ToModel then throws when it reads f[1].
            mFields = aFields.Select(f => f.Split('=')).ToArray();
        }

        /// <summary>下载并保存 aStart..aEnd 的行；取消或失败（已记日志）时返回 false。</summary>
        public bool StartMission(DateTime aStart, DateTime aEnd)
        {
            try
            {
                // Checked before the download, so a command cancelled earlier does no network or
                // database work.
                if (mCommand.IsCancel) return false;
                List<JObject> rows = QH360Client.Default.GetReport(MyConvert.ToLong(mCommand.Key.Key), mLevel, null, aStart.Date, aEnd.Date);
                // Materialized so the count is known for batching and progress.
                List<TModel> models = Merge(rows.Select(ToModel)).ToList();
                using (DbConnection conn = BLLFactory.DBManager.DbCon.GetConn(mCommand.Key))
                {
                    // 删除与写入在同一事务中：取消或失败时回滚，这些日期原有的行保留
                    conn.Open();
                    // Disposing the transaction without Commit, as happens on each return false
                    // and each exception below, rolls back the delete and any inserted batches.
                    using (DbTransaction tx = conn.BeginTransaction())
                    {
                        // Removes the range's rows for every device first, so a redownload
                        // replaces the rows instead of adding to them, even for dates the platform
                        // no longer returns.
                        mTable.Delete(conn, mTable.FilterWheres(aStart, aEnd, DeviceType.All, null));
                        for (int i = 0; i < models.Count; i += BatchSize)
                        {
                            // Checked before each batch, so at most the batches already written
                            // are rolled back.
                            if (mCommand.IsCancel) return false;
                            mTable.Insert(conn, models.Skip(i).Take(BatchSize));
                            // Progress counts rows written: with 450 models it reports 44.4, then
                            // 88.9, then 100. With no models the loop never runs, so the division
                            // by a zero count is never reached.
                            mCommand.ReportValue(Math.Min(i + BatchSize, models.Count) * 100.0 / models.Count, 100, mLevel);
                        }
                        // Only the date part is formatted, so the time of day in aStart and aEnd
                        // has no effect.
                        string dates = string.Format(" BETWEEN '{0:yyyy-MM-dd}' AND '{1:yyyy-MM-dd}'", aStart, aEnd);
                        // For R_BASE_Local this runs "DELETE FROM `R_BASE_Local` WHERE
                        // DATE(`UpdateDate`) BETWEEN ..." and then inserts PlanName, RCost, RType
                        // and RDate from this table's rows of the range. t[4] is appended only to
                        // the INSERT's WHERE.
                        foreach (string[] t in TopTables)
                            mTable.GetCustomCommand(conn, "DELETE FROM `" + t[0] + "` WHERE DATE(`" + t[1] + "`)" + dates + "; INSERT INTO `" + t[0] + "` (" + t[2]
                                + ") SELECT " + t[3] + " FROM `" + mTable.TableName + "` WHERE `RDate`" + dates + t[4]).ExecuteNonQuery();
                        // Commit comes after the summary rebuild because the INSERT ... SELECT
                        // reads the rows inserted above, which only this transaction can see until
                        // then.
                        tx.Commit();
                    }
                }
                // For an empty download this is the only progress report; otherwise it repeats the
                // 100 reported after the last batch.
                mCommand.ReportValue(100, 100, mLevel);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure ends here and the caller gets false, for example an absent metric
                // field or an unknown property name.
                MyLog.Log.Print.Error("ReportDownload " + mLevel, ex);
                return false;
            }
        }

        /// <summary>存入的行（默认为平台的各行）。</summary>
        protected virtual IEnumerable<TModel> Merge(IEnumerable<TModel> aModels)
        {
            return aModels;
        }

        private TModel ToModel(JObject aRow)
        {
            // Devices other than "mobile" are stored as PC. The casts of views, clicks and cost
            // throw when a field is absent or null.
            var m = new TModel
            {
                RDate = DateTime.Parse((string)aRow["date"]),
                RType = (string)aRow["device"] == "mobile" ? DeviceType.Mobile : DeviceType.PC,
                RImpression = (long)aRow["views"],
                RClick = (long)aRow["clicks"],
                RCost = (double)aRow["cost"],
            };
            foreach (string[] f in mFields)
            {
                // A property name that TModel lacks leaves p null, so SetValue throws.
                var p = typeof(TModel).GetProperty(f[0]);
                JToken v = aRow[f[1]];
                // Absent values and JSON null leave the property at its default; any other value
                // is converted to the property's type.
                if (v != null && v.Type != JTokenType.Null) p.SetValue(m, v.ToObject(p.PropertyType));
            }
            return m;
        }
    }
}

namespace Report.Bll.ReportDownload.Report
{
    public class AccountReportManager : ReportDownload<MAccountRpt>
    {
        public AccountReportManager(TaskCommand aCommand)
            : base(aCommand, "account", BLLFactory.AccountRpt)
        {
        }
    }

    public class PlanReportManager : ReportDownload<MPlan>
    {
        public PlanReportManager(TaskCommand aCommand) : base(aCommand, "campaign", BLLFactory.Plan, "PlanName=campaignName")
        {
            //PlanTop：R_BASE 历史各天、R_BASE_Local 当天；消费记在 HandPrice（ServPrice 为 0），Type 为设备
            string[] rBase = { "R_BASE", "UpdateDate", "PlanName,HandPrice,Type,UpdateDate", "PlanName,RCost,RType,RDate", "" };
            // Both entries share R_BASE's columns. The extra condition limits only the INSERT, so
            // R_BASE_Local loses every row of the range and gets back only today's.
            TopTables = new[] { rBase, new[] { "R_BASE_Local", rBase[1], rBase[2], rBase[3], " AND `RDate` = CURDATE()" } };
        }
    }

    public class GroupReportDownload : ReportDownload<MGroup>
    {
        public GroupReportDownload(TaskCommand aCommand)
            : base(aCommand, "group", BLLFactory.Group, "PlanName=campaignName", "GroupName=groupName")
        {
        }
    }

    public class KeywordReportManager : ReportDownload<MKeyword>
    {
        public KeywordReportManager(TaskCommand aCommand)
            : base(aCommand, "keyword", BLLFactory.Keyword, "PlanName=campaignName", "GroupName=groupName", "KeywordName=keyword", "AvgPosition=avgPosition")
        {
            //KeywordTop：统计表按天（cc 点击、pp 展现、sumcoat 消费、avgcost/cost 平均CPC），索引表为当天（totalcount/originalclick 点击、pp 展现、money 消费）
            TopTables = new[] {
                new[] { "kt_keyword_statistics_table", "clickDate", "planname,groupname,keyword,devicetype,clickDate,cc,pp,sumcoat,avgcost,cost",
                    "PlanName,GroupName,KeywordName,RType,RDate,RClick,RImpression,RCost,IF(RClick=0,0,RCost/RClick),IF(RClick=0,0,RCost/RClick)", "" },
                new[] { "kt_keyword_index_table", "clickloghour", "planname,groupname,keyword,devicetype,clickloghour,totalcount,originalclick,pp,money",
                    "PlanName,GroupName,KeywordName,RType,RDate,RClick,RClick,RImpression,RCost", " AND `RDate` = CURDATE()" } };
        }
    }

    public class CreativeReportManager : ReportDownload<MIdeaRpt>
    {
        public CreativeReportManager(TaskCommand aCommand)
            : base(aCommand, "creative", BLLFactory.IdeaRpt, "PlanName=campaignName", "GroupName=groupName", "IdeaTitle=title")
        {
        }
    }

    public class SublinkReportDownload : ReportDownload<MSublinkRpt>
    {
        public SublinkReportDownload(TaskCommand aCommand)
            : base(aCommand, "sublink", BLLFactory.SublinkRpt, "PlanName=campaignName", "GroupName=groupName")
        {
        }
    }

    public class FengwuReportDownload : ReportDownload<MFengwuRpt>
    {
        public FengwuReportDownload(TaskCommand aCommand)
            : base(aCommand, "fengwu", BLLFactory.FengwuRpt, "PlanName=campaignName", "GroupName=groupName", "FengwuType=fengwuType")
        {
        }
    }

    public class SingleQuerywordReportManager : ReportDownload<MSingleQueryword>
    {
        public SingleQuerywordReportManager(TaskCommand aCommand)
            : base(aCommand, "queryword", BLLFactory.SingleQueryword, "PlanName=campaignName", "GroupName=groupName", "Keyword=keyword", "Queryword=queryword", "TriggerType=triggerType")
        {
            //QuerywordTop：summary 每行一个搜索词一天一设备的点击
            TopTables = new[] { new[] { "summary", "StatisticalDate", "word,click,type,StatisticalDate", "Queryword,RClick,RType,RDate", "" } };
        }
    }

    public class RegionReportDownload : ReportDownload<MAccountRegion>
    {
        public RegionReportDownload(TaskCommand aCommand)
            : base(aCommand, "region", BLLFactory.AccountRegion, "RegionID=provinceCode")
        {
        }
    }

    public class CityReportManager : ReportDownload<MCityReport>
    {
        public CityReportManager(TaskCommand aCommand)
            : base(aCommand, "city", BLLFactory.CityReport, "ProvinceName=provinceName", "CityName=cityName")
        {
        }
    }

    public class InvalidClickReportDownload : ReportDownload<MInvalidClick>
    {
        private readonly bool mAccountLevel;

        /// <param name="aAccountLevel">账户层级：每天每设备存一行，为各计划之和（不记计划）。</param>
        public InvalidClickReportDownload(TaskCommand aCommand, bool aAccountLevel = false)
            : base(aCommand, "invalidClick", BLLFactory.InvalidClick, "PlanName=campaignName", "Clicks=clicks", "InvalidClicks=invalidClicks", "InvalidCost=invalidCost")
        {
            mAccountLevel = aAccountLevel;
        }

        protected override IEnumerable<MInvalidClick> Merge(IEnumerable<MInvalidClick> aModels)
        {
            // Per-plan rows pass through unchanged. At account level, rows with the same date and
            // device are summed: two plans with 3 and 5 clicks on one mobile day give one row with
            // 8. PlanName and other properties not set here keep their defaults.
            return !mAccountLevel ? aModels : aModels.GroupBy(m => new { m.RDate, m.RType }).Select(g => new MInvalidClick
            {
                RDate = g.Key.RDate, RType = g.Key.RType, RImpression = g.Sum(m => m.RImpression), RClick = g.Sum(m => m.RClick), RCost = g.Sum(m => m.RCost),
                Clicks = g.Sum(m => m.Clicks), InvalidClicks = g.Sum(m => m.InvalidClicks), InvalidCost = g.Sum(m => m.InvalidCost)
            });
        }
    }
}
