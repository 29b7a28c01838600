/*
 * Records, one row per date in JW_LogRpt, the days for which the account's report download has
 * finished. Rows are read with GetByIndex and written with SetStatus, through a TableDal keyed on
 * Date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.EditorReport
{
    /// <summary>账户后台下载报告的一天（表 JW_LogRpt）：Status 1 = 已完成。</summary>
    public class MLogRpt
    {
        public DateTime Date { get; set; }
        public int Status { get; set; }
    }

    /// <summary>后台下载报告的记录，每天一行（AccountReportManager 跳过已完成的日期）。</summary>
    public class BLogRpt
    {
        public const string TableName = "JW_LogRpt";
        private static readonly TableDal Dal = new TableDal(TableName, "Date");

        /// <summary>该日的行（只看 aDay 的日期部分），或 null。</summary>
        public static MLogRpt GetByIndex(MySqlConnection aConn, DateTime aDay, SqlColumn[] aColumns)
        {
            // The time part is dropped, so any time on the day finds the row.
            var where = new List<SqlWhere> { Dal.GetWhereEqual(ESqlConnectionSign.AND, "Date", aDay.Date) };
            return Dal.Select<MLogRpt>(aConn, where, aColumns).FirstOrDefault();
        }

        /// <summary>记录该日的状态（下载报告在该日完成时设为 1）。</summary>
        public static void SetStatus(MySqlConnection aConn, DateTime aDay, int aStatus)
        {
            // A new date is inserted, and an existing date has only its Status overwritten. ON
            // DUPLICATE KEY needs Date to be a unique key, and both values go in as command
            // parameters.
            Dal.Execute(aConn, cmd => "INSERT INTO `" + TableName + "` (`Date`,`Status`) VALUES (" + SqlBuilder.Param(cmd, aDay.Date) + "," + SqlBuilder.Param(cmd, aStatus)
                + ") ON DUPLICATE KEY UPDATE `Status`=VALUES(`Status`)");
        }
    }
}
