/*
 * Plain account record holding id, display name, login name and online status, with no behavior of
 * its own.
 */
namespace Report.MainReport
{
    /// <summary>账户下拉框、报告窗口使用的账户项（ReportListManage、CreateReportWindow、AccountTotal）。</summary>
    public class MoudleAccountViewModel
    {
        public long VAccountID { get; set; }
        public string VAccountName { get; set; }
        public string LoginName { get; set; }
        public int VOnlineStatus { get; set; }
    }
}
