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
    /// <summary>The report files of the report centre (table ReportFile of the account's database).</summary>
    public class BReportFile : ReportDB<BReportFile, MReportFile>
    {
        protected override ReportTable Table { get { return BLLFactory.ReportFile; } }

        /// <summary>The account's files made in the filter's date range (and of its report type unless that is 0), newest first; all files for no filter.</summary>
        public static List<MReportFile> GetReportFile(DBKey aKey, ReportFileFilter aFilter)
        {
            var wheres = new List<SqlWhere>();
            if (aFilter != null)
            {
                wheres.Add(BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "AccountID", aFilter.AccountId));
                wheres.Add(BLLFactory.ReportFile.GetWhereBetweenAnd(ESqlConnectionSign.And, "FileCreateTime", aFilter.StartDate.Date, aFilter.EndDate.Date.AddDays(1).AddTicks(-1)));
                if ((int)aFilter.ReportType != 0) wheres.Add(BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "ReportType", (int)aFilter.ReportType));
            }
            return GetList(aKey, wheres, new List<SqlSort> { new SqlSort { ColumnName = "FileCreateTime", Order = ESqlOrder.Descending } });
        }

        /// <summary>The file of this uuid, or null.</summary>
        public static MReportFile GetByIndex(DBKey aKey, string aFileUuid)
        {
            return GetList(aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "FileUuid", aFileUuid) }).FirstOrDefault();
        }

        /// <summary>Deletes the file row of this uuid; true when one was deleted.</summary>
        public static bool DeleteByUid(DBKey aKey, string aFileUuid)
        {
            return Delete(aKey, new List<SqlWhere> { BLLFactory.ReportFile.GetWhereEqual(ESqlConnectionSign.And, "FileUuid", aFileUuid) }) > 0;
        }
    }

    /// <summary>The report making tasks (table ReportTask of the account's database).</summary>
    public class BReportTask : ReportDB<BReportTask, MReportTask>
    {
        protected override ReportTable Table { get { return BLLFactory.ReportTask; } }
    }
}
