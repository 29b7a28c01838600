/*
 * Wraps a report file record for display. It adds string fields that outside code sets, each
 * raising change notification through the inherited NotifyPropertyChanged, and read-only
 * properties computed on every read from the base record's dates, enum codes and extension. An
 * instance is either built from an existing record, whose fields are copied in by base.Copy, or
 * built empty and filled through setters. Computed properties such as VFileCreateTime,
 * VReportRange, VReportType and VDeviceType raise no notification of their own, so a binding shows
 * a new value only when it reads them again.
 */
using System;
using Report.Model;
using Report.Model.MReportClient;
using Pro.Common;

namespace Report.MainReport.Model
{
    /// <summary>
    /// 报表文件类【视图模型】
    /// </summary>
    public class VReportFileNew : MReportFile
    {
        #region 新增字段
        /// <summary>
        /// 报表文件所属账户名
        /// </summary>
        private string _VAccountName;
        /// <summary>
        /// 报表文件所属集团名
        /// </summary>
        private string _VCompanyName;
        /// <summary>
        /// 文件名
        /// </summary>
        private string _VFileName;
        /// <summary>
        /// 文件展示状态名
        /// </summary>
        private string _VReportFileState;
        /// <summary>
        /// 文件发送时间
        /// </summary>
        private string _VFileSendTime;
        /// <summary>
        /// 上传状态
        /// </summary>
        private string _VFileStatus;
        /// <summary>
        /// 最后统计日期
        /// </summary>
        private string _VReportEndDate;
        /// <summary>
        /// 开始统计日期
        /// </summary>
        private string _VReportStartDate;
        /// <summary>
        /// 报表类型
        /// </summary>
        private string _VReportType;
        /// <summary>
        /// 设备类型
        /// </summary>
        private string _VDeviceType;
        /// <summary>
        /// 文件类型
        /// </summary>
        private string _VFileExtension;
        /// <summary>
        /// 统计时间范围
        /// </summary>
        private string _VReportRange;
        /// <summary>
        /// 报表类型简称
        /// </summary>
        private string _VAbReportType;
        /// <summary>
        /// 设备是否正在被打印
        /// </summary>
        private bool _ProSelected;
        /// <summary>
        /// 左侧统计柱形图高度
        /// </summary>
        private double _CurrentValue;
        #endregion

        #region 新增属性
        /// <summary>
        /// 报表文件所属账户名
        /// </summary>
        public String VAccountName
        {
            get { return _VAccountName; }
            // Each setter stores the value and then calls NotifyPropertyChanged with the
            // property's own name. The string must match the property name for bindings to
            // refresh, so renaming a property means changing the string too.
            set { _VAccountName = value; NotifyPropertyChanged("VAccountName"); }
        }

        /// <summary>
        /// 报表文件所属集团名
        /// </summary>
        public String VCompanyName
        {
            get { return _VCompanyName; }
            set { _VCompanyName = value; NotifyPropertyChanged("VCompanyName"); }
        }

        /// <summary>
        /// 文件创建时间
        /// </summary>
        public String VFileCreateTime
        {
            // The "M.d" format gives month and day without leading zeros and drops the year and
            // time, so 5 March becomes "3.5".
            get { return base.FileCreateTime.ToString("M.d"); }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public String VFileName
        {
            get { return _VFileName; }
            set { _VFileName = value; NotifyPropertyChanged("VFileName"); }
        }

        public String VReportFileState
        {
            // The getter reads the base FileStatus as a ReportFileState and returns the text from
            // GetAttachBinderData. It does not read _VReportFileState, so setting this property
            // only raises the notification that makes bindings fetch the computed text again.
            get { return ((ReportFileState)this.FileStatus).GetAttachBinderData(); }
            set { _VReportFileState = value; NotifyPropertyChanged("VReportFileState"); }
        }


        /// <summary>
        /// 文件发送时间
        /// </summary>
        public String VFileSendTime
        {
            get { return _VFileSendTime; }
            set { _VFileSendTime = value; NotifyPropertyChanged("VFileSendTime"); }
        }
        /// <summary>
        /// 上传状态
        /// </summary>
        public String VFileStatus
        {
            get { return _VFileStatus; }
            set { _VFileStatus = value; NotifyPropertyChanged("VFileStatus"); }
        }

        /// <summary>
        /// 最后统计日期
        /// </summary>
        public String VReportEndDate
        {
            get { return _VReportEndDate; }
            set { _VReportEndDate = value; NotifyPropertyChanged("VReportEndDate"); }
        }
        /// <summary>
        /// 开始统计日期
        /// </summary>
        public String VReportStartDate
        {
            get { return _VReportStartDate; }
            set { _VReportStartDate = value; NotifyPropertyChanged("VReportStartDate"); }
        }
        /// <summary>
        /// 报表类型
        /// </summary>
        public String VReportType
        {
            get
            {
                // If the conversion or the text lookup throws, the text for ReportCatagory.Page is
                // returned, so the column never shows an exception.
                try
                {
                    return ((ReportCatagory)this.ReportType).GetAttachBinderData();
                }
                catch (Exception ex)
                {
                    return ReportCatagory.Page.GetAttachBinderData();
                }
            }
        }
        /// <summary>
        /// 设备类型
        /// </summary>
        public String VDeviceType
        {
            get {
                // If the conversion or the text lookup throws, the text for DeviceType.All is
                // returned instead.
                try
                {
                    return ((DeviceType)this.DeviceType).GetAttachBinderData();
                }
                catch (Exception ex)
                {
                    // The enum is written with its namespace because, inside this class, the bare
                    // name DeviceType refers to the inherited member that is cast above.
                    return Report.Model.DeviceType.All.GetAttachBinderData();
                }
            }
        }

        /// <summary>
        /// 文件类型
        /// </summary>
        public String VFileExtension
        {
            // Upper-cases the base extension on each read, so "pdf" becomes "PDF". A null
            // FileExtension throws here.
            get { return base.FileExtension.ToUpper(); }
            set { _VFileExtension = value; NotifyPropertyChanged("VFileExtension"); }
        }

        /// <summary>
        /// 统计时间范围
        /// </summary>
        public String VReportRange
        {
            // Joins start and end dates with a dash. For example, 1 March to 31 March gives
            // "3.1-3.31", and 20 December to 5 January gives "12.20-1.5", with no year to tell the
            // two years apart.
            get { return this.ReportStartDate.ToString("M.d") + "-" + this.ReportEndDate.ToString("M.d"); }
        }

        /// <summary>
        /// 报表类型简称
        /// </summary>
        public String VAbReportType
        {
            get { return _VAbReportType; }
            set { _VAbReportType = value; NotifyPropertyChanged("VAbReportType"); }
        }
        /// <summary>
        /// 设备是否正在被打印
        /// </summary>
        public bool ProSelected
        {
            get { return _ProSelected; }
            set { _ProSelected = value; NotifyPropertyChanged("ProSelected"); }
        }
        /// <summary>
        /// 左侧统计柱形图高度
        /// </summary>
        public double CurrentValue
        {
            get { return _CurrentValue; }
            set { _CurrentValue = value; NotifyPropertyChanged("CurrentValue"); }
        }
        #endregion


        /// <summary>
        /// Copies the fields of data into this instance, so the computed getters read the copied
        /// values. The display-only fields stay null, false or 0 until they are set.
        /// </summary>
        public VReportFileNew(MReportFile data)
        {
            base.Copy(data);
        }

        /// <summary>
        /// Leaves every field at its default; callers fill it afterwards through the setters.
        /// </summary>
        public VReportFileNew()
        {

        }
    }
}
