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
    /// <summary>One day of the account's report as the account panel shows it (table JW_AccountReport).</summary>
    public class MAccountReport
    {
        public DateTime Date { get; set; }
        public long Views { get; set; }
        public long Clicks { get; set; }
        public double Cost { get; set; }
    }

    /// <summary>The editor's report downloads.</summary>
    public static class ReportCommand
    {
        public static readonly TableDal AccountReport = new TableDal("JW_AccountReport", "Date");

        /// <summary>Downloads the account's daily totals from aFrom to aTo through the platform into the account's database, then marks today done (BLogRpt).</summary>
        public static void Account_Report_Background(long aAccountID, DateTime aFrom, DateTime aTo)
        {
            var key = new DBKey { DBType = EDBType.UserDB, Key = aAccountID.ToString() };
            var days = QH360Client.Default.GetReport(aAccountID, "account", null, aFrom.Date, aTo.Date)
                .GroupBy(r => DateTime.Parse((string)r["date"]))
                .Select(g => new MAccountReport { Date = g.Key, Views = g.Sum(r => (long)r["views"]), Clicks = g.Sum(r => (long)r["clicks"]), Cost = g.Sum(r => (double)r["cost"]) })
                .ToList();
            var conn = DalFactory.DBManager.DBConn.GetConn(key);
            AccountReport.Execute(conn, cmd => "DELETE FROM `JW_AccountReport` WHERE `Date` BETWEEN " + SqlBuilder.Param(cmd, aFrom.Date) + " AND " + SqlBuilder.Param(cmd, aTo.Date));
            if (days.Count > 0) AccountReport.Insert(conn, days.Cast<object>());
            BLogRpt.SetStatus(conn, DateTime.Now, 1);
        }

        /// <summary>The cached days of the account from aFrom on.</summary>
        public static List<MAccountReport> GetAccountReport(DBKey aKey, DateTime aFrom)
        {
            return AccountReport.Select<MAccountReport>(DalFactory.DBManager.DBConn.GetConn(aKey), null, null, "`Date`").Where(d => d.Date >= aFrom.Date).ToList();
        }
    }
}
