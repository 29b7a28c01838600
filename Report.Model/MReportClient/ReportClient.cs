/*
 * Defines the records that carry a report from request to finished file. OptimizeReportConfig says
 * what to build, MReportTask and MReportFile are rows of the task and file tables, and TaskMate
 * tracks one task in progress and holds a callback that takes it. The status and type columns on
 * the table rows are plain ints that correspond to the enums declared here, so those enum numbers
 * must not change. ReportFileFilter selects the files to list.
 */
using Pro.Common;
using Report.Model.CommEnum;
using System;
using System.ComponentModel;

namespace Report.Model.MReportClient
{
    /// <summary>报告文件的状态（MReportFile.FileStatus）。</summary>
    public enum ReportFileState
    {
        /// <summary>
        /// The values skip 2 and none is 0, so a FileStatus left at the int default of 0 matches no
        /// member.
        /// </summary>
        [AttachBinderData("制作中")]
        Creating = 1,
        [AttachBinderData("已完成")]
        Finished = 3,
        [AttachBinderData("失败")]
        Failed = 4,
    }

    /// <summary>报告的种类（MReportFile.ReportType）。</summary>
    public enum ReportCatagory
    {
        [AttachBinderData("推广报告")]
        Page = 1,
    }

    /// <summary>报告制作任务的状态（MReportTask.TaskStatus：2 等待生成，3 生成失败，4 生成成功）。</summary>
    public enum ReportTaskState
    {
        /// <summary>
        /// Only the failed and finished codes are named; a TaskStatus of 2 (waiting) cast to this
        /// enum is an unnamed value.
        /// </summary>
        Failed = 3,
        Finished = 4,
    }

    /// <summary>报告文件表的一行。</summary>
    public class MReportFile : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied first, so an unsubscribe between the null check and the call
        /// cannot leave it null.
        /// </summary>
        protected void NotifyPropertyChanged(string aName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(aName));
        }

        public string FileUuid { get; set; }
        public long AccountID { get; set; }
        public string AccountName { get; set; }
        public string FileName { get; set; }
        /// <summary>扩展名（pptx/pdf/xlsx）</summary>
        public string FileExtension { get; set; }
        public DateTime FileCreateTime { get; set; }
        /// <summary>ReportFileState 的值</summary>
        public int FileStatus { get; set; }
        /// <summary>ReportCatagory 的值</summary>
        public int ReportType { get; set; }
        /// <summary>DeviceType 的值</summary>
        public int DeviceType { get; set; }
        public DateTime ReportStartDate { get; set; }
        public DateTime ReportEndDate { get; set; }
        /// <summary>制作配置（OptimizeReportConfig 的 JSON）</summary>
        public string ReportDetails { get; set; }
        public string Remark { get; set; }

        /// <summary>复制另一行的全部列。</summary>
        public void Copy(MReportFile aSource)
        {
            // A null source leaves every column unchanged.
            if (aSource == null) return;
            // The auto-properties raise no PropertyChanged, so a bound view is not told about the
            // copied values.
            FileUuid = aSource.FileUuid;
            AccountID = aSource.AccountID;
            AccountName = aSource.AccountName;
            FileName = aSource.FileName;
            FileExtension = aSource.FileExtension;
            FileCreateTime = aSource.FileCreateTime;
            FileStatus = aSource.FileStatus;
            ReportType = aSource.ReportType;
            DeviceType = aSource.DeviceType;
            ReportStartDate = aSource.ReportStartDate;
            ReportEndDate = aSource.ReportEndDate;
            ReportDetails = aSource.ReportDetails;
            Remark = aSource.Remark;
        }
    }

    /// <summary>报告制作任务表的一行。</summary>
    public class MReportTask
    {
        /// <summary>列名</summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant repeats the name of the property it stands for; renaming the property
            /// means updating the constant as well.
            /// </summary>
            public const string TaskUuid = "TaskUuid";
            public const string TaskStatus = "TaskStatus";
            public const string Remark = "Remark";
        }

        public string TaskUuid { get; set; }
        public long AccountID { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public DateTime ReportStartDate { get; set; }
        public DateTime ReportEndDate { get; set; }
        public string ReportDetails { get; set; }
        public DateTime TaskCreateTime { get; set; }
        public int TaskStatus { get; set; }
        public string Remark { get; set; }
    }

    /// <summary>报告文件列表的筛选，也是概况下载的参数。</summary>
    public class ReportFileFilter
    {
        public long AccountId { get; set; }
        /// <summary>
        /// DeviceType.All is 0, so a new filter means all devices until DeviceType is set.
        /// </summary>
        public DeviceType DeviceType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// ReportCatagory has no 0 member, so a new filter's ReportType is an unnamed 0, not Page,
        /// until it is set.
        /// </summary>
        public ReportCatagory ReportType { get; set; }
    }

    /// <summary>一份报告的制作配置：本期与对比期、格式、要哪些部分。</summary>
    public class OptimizeReportConfig
    {
        public long AccountID { get; set; }
        public string AccountName { get; set; }
        public string FileName { get; set; }
        public FileExtension Extension { get; set; }
        public EDateType DateType { get; set; }
        public DeviceType DeviceType { get; set; }
        public DateTime CurrentStartDate { get; set; }
        public DateTime CurrentEndDate { get; set; }
        /// <summary>对比期（本期之前同样长的一段）</summary>
        public DateTime RelativeStartDate { get; set; }
        public DateTime RelativeEndDate { get; set; }
        public bool IsCloud { get; set; }
        public bool IsTotalView { get; set; }
        public bool IsBudget { get; set; }
        public bool IsCost { get; set; }
        public bool IsCostView { get; set; }
        public bool IsTopData { get; set; }
        public bool IsTopSearchword { get; set; }
        public bool IsCircleDate { get; set; }
    }

    /// <summary>制作中的一个报告任务：配置、状态和完成时的回调。</summary>
    public class TaskMate
    {
        public string TaskUuid { get; set; }
        public long TaskAccountID { get; set; }
        /// <summary>报告配置（OptimizeReportConfig）</summary>
        public object TaskReportConfig { get; set; }
        /// <summary>
        /// Starts at 0, which is neither Failed nor Finished, until a result is stored.
        /// </summary>
        public ReportTaskState TaskState { get; set; }
        public string TaskRemark { get; set; }
        /// <summary>做好的报告文件（失败时为 null）</summary>
        public MReportFile ReportFileInfo { get; set; }
        /// <summary>
        /// The callback receives a TaskMate as its argument.
        /// </summary>
        public Action<TaskMate> TaskStatusCallback { get; set; }
    }
}
