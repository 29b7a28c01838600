/*
 * Process-wide singletons: one DbCon shared by all report data access, and one ReportTable per
 * table. Each ReportTable pairs a table name with the model type whose public scalar properties
 * define its columns. The reflection over each model happens once, when these fields are
 * initialized, and the resulting column maps are shared by every caller.
 */
using Report.Model.MReportClient;
using Report.Model.ReportDB;

namespace Report.Bll.BLLManager
{
    /// <summary>数据库连接，以及账户本地报表数据库的各表。</summary>
    public static class BLLFactory
    {
        /// <summary>
        /// Nested so callers write BLLFactory.DBManager.DbCon. That instance reads db.ini only when
        /// its Server settings are first needed.
        /// </summary>
        public static class DBManager
        {
            public static readonly DbCon DbCon = new DbCon();
        }

        public static readonly ReportTable AccountRpt = new ReportTable(MAccountRpt.TableName, typeof(MAccountRpt));
        public static readonly ReportTable Plan = new ReportTable(MPlan.TableName, typeof(MPlan));
        public static readonly ReportTable Group = new ReportTable(MGroup.TableName, typeof(MGroup));
        public static readonly ReportTable Keyword = new ReportTable(MKeyword.TableName, typeof(MKeyword));
        public static readonly ReportTable IdeaRpt = new ReportTable(MIdeaRpt.TableName, typeof(MIdeaRpt));
        public static readonly ReportTable SublinkRpt = new ReportTable(MSublinkRpt.TableName, typeof(MSublinkRpt));
        public static readonly ReportTable FengwuRpt = new ReportTable(MFengwuRpt.TableName, typeof(MFengwuRpt));
        public static readonly ReportTable SingleQueryword = new ReportTable(MSingleQueryword.TableName, typeof(MSingleQueryword));
        public static readonly ReportTable InvalidClick = new ReportTable(MInvalidClick.TableName, typeof(MInvalidClick));
        public static readonly ReportTable AccountRegion = new ReportTable(MAccountRegion.TableName, typeof(MAccountRegion));
        public static readonly ReportTable CityReport = new ReportTable(MCityReport.TableName, typeof(MCityReport));
        /// <summary>
        /// These two tables use literal names instead of a model TableName constant, and they are
        /// internal to this assembly.
        /// </summary>
        internal static readonly ReportTable ReportFile = new ReportTable("ReportFile", typeof(MReportFile));
        internal static readonly ReportTable ReportTask = new ReportTable("ReportTask", typeof(MReportTask));
    }
}
