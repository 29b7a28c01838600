/*
 * Data access for the account database's report tables. Each class ties the generic ReportDB base
 * to its table from BLLFactory. The static queries build And-joined SqlWhere lists, which the base
 * GetList and Delete methods run against the database named by the DBKey.
 */
using System.Collections.Generic;
using System.Linq;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.Common;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.Bll.BReportClient
{
    /// <summary>报表中心的报表文件（账户数据库的 ReportFile 表）。</summary>
    public class BReportFile : ReportDB<BReportFile, MReportFile>
    {
        protected override ReportTable Table
        {
            get { return BLLFactory.ReportFile; }
        }

        /// <summary>账户在筛选日期范围内生成的文件（报表类型不为 0 时还须为该类型），最新的在前；无筛选条件时为全部文件。</summary>
        public static List<MReportFile> GetReportFile(DBKey aKey, ReportFileFilter aFilter)
        {
            // A null filter leaves this list empty, so every file comes back.
            var wheres = new List<SqlWhere>();
            if (aFilter != null)
            {
                wheres.Add(BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "AccountID", aFilter.AccountId));
                // The end bound is the last tick of the end day, so an end date at noon on day D
                // becomes D 23:59:59.9999999 and files from all of day D count. The start bound is
                // cut back to midnight.
                wheres.Add(BLLFactory.ReportFile.GetWhereBetweenAnd(ESqlConnectionSign.And, "FileCreateTime", aFilter.StartDate.Date, aFilter.EndDate.Date.AddDays(1).AddTicks(-1)));
                if ((int)aFilter.ReportType != 0) wheres.Add(BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "ReportType", (int)aFilter.ReportType));
            }
            return GetList(aKey, wheres, new List<SqlSort> { new SqlSort { ColumnName = "FileCreateTime", Order = ESqlOrder.Descending } });
        }

        /// <summary>该 uuid 的文件，没有则为 null。</summary>
        public static MReportFile GetByIndex(DBKey aKey, string aFileUuid)
        {
            return GetList(aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "FileUuid", aFileUuid) }).FirstOrDefault();
        }

        /// <summary>删除该 uuid 的文件行；删除了行时返回 true。</summary>
        public static bool DeleteByUid(DBKey aKey, string aFileUuid)
        {
            // Matching more than one row still gives true.
            return Delete(aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "FileUuid", aFileUuid) }) > 0;
        }
    }

    /// <summary>报表生成任务（账户数据库的 ReportTask 表）。</summary>
    public class BReportTask : ReportDB<BReportTask, MReportTask>
    {
        protected override ReportTable Table
        {
            get { return BLLFactory.ReportTask; }
        }
    }
}
