using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.EditorReport
{
    /// <summary>One day of the account's background report download (table JW_LogRpt): Status 1 = done.</summary>
    public class MLogRpt
    {
        public DateTime Date { get; set; }
        public int Status { get; set; }
    }

    /// <summary>The log of background report downloads, one row per day (AccountReportManager skips a day already done).</summary>
    public class BLogRpt
    {
        public const string TableName = "JW_LogRpt";
        private static readonly TableDal Dal = new TableDal(TableName, "Date");

        /// <summary>The day's row (the date part of aDay counts), or null.</summary>
        public static MLogRpt GetByIndex(MySqlConnection aConn, DateTime aDay, SqlColumn[] aColumns)
        {
            var where = new List<SqlWhere> { Dal.GetWhereEqual(Domain.SQL.Enum.ESqlConnectionSign.AND, "Date", aDay.Date) };
            return Dal.Select<MLogRpt>(aConn, where, aColumns).FirstOrDefault();
        }

        /// <summary>Records the day's status (the report download sets 1 when the day is done).</summary>
        public static void SetStatus(MySqlConnection aConn, DateTime aDay, int aStatus)
        {
            Dal.Execute(aConn, cmd => "INSERT INTO `" + TableName + "` (`Date`,`Status`) VALUES (" + SqlBuilder.Param(cmd, aDay.Date) + "," + SqlBuilder.Param(cmd, aStatus)
                + ") ON DUPLICATE KEY UPDATE `Status`=VALUES(`Status`)");
        }
    }
}
