/*
 * Plain data classes for the report filter, account choices, account summaries, and report-making
 * progress and results. AccountSevenCost is filled by BAccountRpt's date-range and seven-day
 * methods.
 */
using System;

namespace Report.Model.Common
{
    /// <summary>基础报告的筛选：账户、日期、设备、类型和层级。</summary>
    public class BaseReportFileFilter
    {
        public long AccountId { get; set; }
        public string AccountName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>按天分行（否则整段合计）</summary>
        public bool IsSingleDay { get; set; }
        public DeviceType DeviceType { get; set; }
        public ReportMold ReportMold { get; set; }
        public BaseReportLevel ReportLevel { get; set; }
    }

    /// <summary>账户下拉框的一项。</summary>
    public class MAccountSelect
    {
        public long AccounID { get; set; }
        public string AccountName { get; set; }
    }

    /// <summary>账户一段时间的合计，以及余额、预算和近七天平均消费。</summary>
    public class AccountSevenCost
    {
        /// <summary>
        /// Rounded to two decimals when filled from report rows.
        /// </summary>
        public double RCost { get; set; }
        public long RImpression { get; set; }
        public long RClick { get; set; }
        /// <summary>点击率（%）</summary>
        public double RCtr { get; set; }
        /// <summary>
        /// Cost per click: 0 when there are no clicks, otherwise rounded to two decimals.
        /// </summary>
        public double RCpc { get; set; }
        /// <summary>
        /// The platform account's balance, or 0 when it is unavailable.
        /// </summary>
        public double Blance { get; set; }
        public double Budget { get; set; }
        /// <summary>
        /// The seven-day cost divided by 7, rounded to two decimals.
        /// </summary>
        public double SevenCostAvg { get; set; }
        /// <summary>余额还能用的天数的文字</summary>
        public string LeftDaysString { get; set; }
    }

    /// <summary>概况：L_Report 近七天，R_Report 所选时间段。</summary>
    public class GaiLanReport
    {
        public AccountSevenCost L_Report { get; set; }
        public AccountSevenCost R_Report { get; set; }
    }
}

namespace Report.Model.Common.CreateReport
{
    /// <summary>制作报告的步骤。</summary>
    public enum DownloadReportValueStep
    {
        None = 0,
        Download,
        Organize,
        Generate,
        CreateRepotr,
        Pause,
    }

    /// <summary>制作报告的进度说明（随 ReportValue 报告）。</summary>
    public class CreateReportViewModel
    {
        public DownloadReportValueStep Step { get; set; }
        /// <summary>
        /// Progress within the current step is StepCurrentValue out of StepMaxValue.
        /// </summary>
        public double StepCurrentValue { get; set; }
        public double StepMaxValue { get; set; }
    }

    /// <summary>
    /// Success is 0, so a newly created ActionResult reports success by default.
    /// </summary>
    public enum ResultStatus
    {
        Success = 0,
        Failure,
    }

    /// <summary>一步操作的结果。</summary>
    public class ActionResult
    {
        public ResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }
}
