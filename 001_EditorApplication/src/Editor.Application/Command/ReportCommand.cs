/*
 * Downloads an account's daily report through the platform client, sums it per day and caches it
 * in the account's own database, where the account panel reads it back. The download deletes the
 * cached range before inserting, so repeating it over the same days replaces rows instead of
 * adding more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorReport;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.QH360API;

namespace Editor.Application.Command
{
    /// <summary>账户面板所显示的账户报表中的一天（表 JW_AccountReport）。</summary>
    public class MAccountReport
    {
        public DateTime Date { get; set; }
        public long Views { get; set; }
        public long Clicks { get; set; }
        public double Cost { get; set; }
    }

    /// <summary>编辑器的报表下载。</summary>
    public static class ReportCommand
    {
        /// <summary>
        /// Table gateway for JW_AccountReport keyed by Date, shared by the download and the read.
        /// </summary>
        public static readonly TableDal AccountReport = new TableDal("JW_AccountReport", "Date");

        /// <summary>通过平台下载账户从 aFrom 到 aTo 的每日汇总，存入账户的数据库，然后把今天标记为已完成（BLogRpt）。</summary>
        public static void Account_Report_Background(long aAccountID, DateTime aFrom, DateTime aTo)
        {
            var key = new DBKey { DBType = EDBType.UserDB, Key = aAccountID.ToString() };
            // Rows are grouped by their parsed date, and views, clicks and cost are summed, so
            // several rows for one day become one MAccountReport.
            var days = QH360Client.Default.GetReport(aAccountID, "account", null, aFrom.Date, aTo.Date)
                .GroupBy(r => DateTime.Parse((string)r["date"]))
                .Select(g => new MAccountReport { Date = g.Key, Views = g.Sum(r => (long)r["views"]), Clicks = g.Sum(r => (long)r["clicks"]), Cost = g.Sum(r => (double)r["cost"]) })
                .ToList();
            var conn = DalFactory.DBManager.DBConn.GetConn(key);
            // BETWEEN includes both end dates, matching the requested range.
            AccountReport.Execute(conn, cmd => "DELETE FROM `JW_AccountReport` WHERE `Date` BETWEEN " + SqlBuilder.Param(cmd, aFrom.Date) + " AND " + SqlBuilder.Param(cmd, aTo.Date));
            // An empty download still clears the range, leaving those days with no cached rows.
            if (days.Count > 0) AccountReport.Insert(conn, days.Cast<object>());
            BLogRpt.SetStatus(conn, DateTime.Now, 1);
        }

        /// <summary>账户从 aFrom 起已缓存的各天数据。</summary>
        public static List<MAccountReport> GetAccountReport(DBKey aKey, DateTime aFrom)
        {
            // Every cached row is read, ordered by Date, and filtered in memory; there is no upper
            // date bound.
            return AccountReport.Select<MAccountReport>(DalFactory.DBManager.DBConn.GetConn(aKey), null, null, "`Date`").Where(d => d.Date >= aFrom.Date).ToList();
        }
    }
}
