/*
 * Models the rows of each report table. ReportRow holds the date, device, impressions, clicks and
 * cost shared by every table. Each M* class adds its table's name columns and a TableName
 * constant. Each V* class extends its M* class with display columns and text forms of click rate
 * and cost per click. Values move between row types by reflection: CopyNew and CopyDate copy every
 * public readable property that has a same-named, compatible property on the target, and CopyDate
 * also tells bound views to refresh the whole row.
 */
using Pro.Common;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace Report.Model.ReportDB
{
    /// <summary>
    /// 报告表一行的公共列：日期、设备、展现、点击、消费。属性名就是列名。
    /// V* 行继承对应的 M* 行，加上显示用的列。
    /// </summary>
    public abstract class ReportRow : INotifyPropertyChanged
    {
        /// <summary>新行的文字列都是空文字：下载没有的名称（如地域行的计划、单元）导出时写空，不中断。</summary>
        protected ReportRow()
        {
            // GetType() returns the runtime type, so string properties declared by subclasses
            // (PlanName on MPlan, VAccountName on VPlan) are emptied as well; getter-only strings
            // such as VRType are skipped by the CanWrite check.
            foreach (PropertyInfo p in GetType().GetProperties())
                if (p.PropertyType == typeof(string) && p.CanWrite) p.SetValue(this, "");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Backing field for ProSelected. ProSelected is public and writable, so the reflective
        /// copy transfers it too.
        /// </summary>
        private bool mProSelected;
        /// <summary>表格中选中（行的选中框显示它）；不是报告表的列</summary>
        [NotMapped]
        public bool ProSelected
        {
            get { return mProSelected; }
            // The event is raised on every set, even when the value has not changed; this includes
            // sets made during Copy.
            set
            {
                mProSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProSelected)));
            }
        }

        public DateTime RDate { get; set; }
        /// <summary>设备</summary>
        public DeviceType RType { get; set; }
        public long RImpression { get; set; }
        public long RClick { get; set; }
        public double RCost { get; set; }

        /// <summary>把 aSource 的同名列复制到这一行（导出：M 行 → V 行）。</summary>
        public void CopyNew(ReportRow aSource)
        {
            // Raises no whole-row notification; during the copy, only ProSelected's own setter
            // raises an event.
            Copy(aSource, this);
        }

        /// <summary>把 aSource（新读的行）的各列复制到这一行（表格显示的行），并通知表格刷新这一行。</summary>
        public void CopyDate(ReportRow aSource)
        {
            Copy(aSource, this);
            // An empty property name means that all properties changed, so every bound cell of the
            // row rereads its value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Properties are matched by name only. Source properties with no same-named public
        /// instance property on the target are skipped, and so are getter-only targets such as
        /// VReportCtr. Protected Ctr and Cpc never take part, because only public properties are
        /// listed. For example, copying an MPlan into a VPlan sets PlanName, RDate, RType,
        /// RImpression, RClick, RCost and ProSelected, and leaves VAccountName as it was.
        /// </summary>
        private static void Copy(object aFrom, object aTo)
        {
            if (aFrom == null || aTo == null) return;
            foreach (PropertyInfo p in aFrom.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!p.CanRead) continue;
                PropertyInfo t = aTo.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                // IsAssignableFrom tests type compatibility, not numeric conversion: an int source
                // is not copied into a long target, so a column must have the same type on both
                // sides.
                if (t != null && t.CanWrite && t.PropertyType.IsAssignableFrom(p.PropertyType))
                    t.SetValue(aTo, p.GetValue(aFrom));
            }
        }

        /// <summary>点击率（%）。</summary>
        protected double Ctr
        {
            // For example, 3 clicks on 400 impressions give 3*100.0/400 = 0.75, and 1 click on 3
            // impressions gives 33.33. Zero impressions give 0 instead of dividing by zero.
            // Math.Round rounds midpoints to even.
            get { return RImpression == 0 ? 0 : Math.Round(RClick * 100.0 / RImpression, 2); }
        }

        /// <summary>平均点击价格。</summary>
        protected double Cpc
        {
            // For example, a cost of 10 over 3 clicks gives 3.33. Zero clicks give 0.
            get { return RClick == 0 ? 0 : Math.Round(RCost / RClick, 2); }
        }
    }

    /// <summary>账户报告</summary>
    public class MAccountRpt : ReportRow
    {
        public const string TableName = "AccountRpt";
        /// <summary>
        /// On these classes several constants with different names all name the same RDate or RType
        /// property, so callers using different constants are addressing the same column.
        /// </summary>
        public const string c_rDate = "RDate";
        public const string DataRange = "RDate";
        public const string DeviceType = "RType";
    }

    /// <summary>计划报告</summary>
    public class MPlan : ReportRow
    {
        public const string TableName = "PlanRpt";
        public string PlanName { get; set; }

        /// <summary>
        /// Null and DBNull both store null, replacing the empty text set by the constructor; any
        /// other value is stored through ToString().
        /// </summary>
        public void SetPlanName(object aValue)
        {
            PlanName = aValue == null || aValue is DBNull ? null : aValue.ToString();
        }

        public void SetRType(object aValue)
        {
            // The cast does not check the range, so a number such as 5 becomes an unnamed
            // DeviceType instead of failing.
            RType = (DeviceType)MyConvert.ToInt(aValue);
        }

        public void SetRCost(object aValue)
        {
            RCost = MyConvert.ToDouble(aValue);
        }
    }

    /// <summary>单元报告</summary>
    public class MGroup : ReportRow
    {
        public const string TableName = "GroupRpt";
        public const string RStatDate = "RDate";
        public const string RDeviceType = "RType";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public int RHour { get; set; }
    }

    /// <summary>关键词报告</summary>
    public class MKeyword : ReportRow
    {
        public const string TableName = "KeywordRpt";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string KeywordName { get; set; }
        /// <summary>平均排名</summary>
        public double AvgPosition { get; set; }
    }

    /// <summary>创意报告</summary>
    public class MIdeaRpt : ReportRow
    {
        public const string TableName = "IdeaRpt";
        /// <summary>
        /// StartDate and EndDate both name the single RDate column.
        /// </summary>
        public const string StartDate = "RDate";
        public const string EndDate = "RDate";
        public const string DeviceType = "RType";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string IdeaTitle { get; set; }
    }

    /// <summary>子链报告</summary>
    public class MSublinkRpt : ReportRow
    {
        public const string TableName = "SublinkRpt";
        public const string ColRDate = "RDate";
        public const string ColDeviceType = "RType";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public int RHour { get; set; }
    }

    /// <summary>蜂雾报告</summary>
    public class MFengwuRpt : ReportRow
    {
        public const string TableName = "FengwuRpt";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        /// <summary>创意类型</summary>
        public string FengwuType { get; set; }
    }

    /// <summary>搜索词报告</summary>
    public class MSingleQueryword : ReportRow
    {
        public const string TableName = "QuerywordRpt";
        public const string RDeviceTypeName = "RType";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string Keyword { get; set; }
        public string Queryword { get; set; }
        public string IdeaName { get; set; }
        /// <summary>触发模式</summary>
        public string TriggerType { get; set; }
    }

    /// <summary>城市报告</summary>
    public class MCityReport : ReportRow
    {
        public const string TableName = "CityRpt";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        public string ProvinceName { get; set; }
        public string CityName { get; set; }
    }

    /// <summary>地域（省）报告</summary>
    public class MAccountRegion : ReportRow
    {
        public const string TableName = "RegionRpt";
        /// <summary>省的地区代码</summary>
        public long RegionID { get; set; }
        public string PlanName { get; set; }
        public string GroupName { get; set; }
    }

    /// <summary>无效点击报告</summary>
    public class MInvalidClick : ReportRow
    {
        public const string TableName = "InvalidClickRpt";
        public string PlanName { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Clicks and InvalidClicks are this table's own counts, separate from the inherited
        /// RClick. VInvalidateClick computes its rate from these two.
        /// </summary>
        public long Clicks { get; set; }
        public long InvalidClicks { get; set; }
        public double InvalidCost { get; set; }
    }

    public class VAccountRpt : MAccountRpt
    {
        public string VAccountName { get; set; }
        public string VDataRange { get; set; }

        /// <summary>
        /// Read-only, so the reflective copy skips it. The number is formatted with the current
        /// culture, so 0.75 may show as 0,75.
        /// </summary>
        public string VReportCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VReportCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VPlan : MPlan
    {
        public string VAccountName { get; set; }
        public string VDataRange { get; set; }

        public string VReportCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VReportCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VGroup : MGroup
    {
        public string VAccountName { get; set; }
        public string VDataRange { get; set; }

        public string VReportCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VReportCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VKeyword : MKeyword
    {
        public string VAccountName { get; set; }
        /// <summary>
        /// This class uses the name VDateRange, while VAccountRpt, VPlan, VGroup and VFengwuRpt use
        /// VDataRange. The copy matches names exactly, so the two are never copied into each other.
        /// </summary>
        public string VDateRange { get; set; }

        public string VReportCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VReportCpc
        {
            get { return (Cpc).ToString(); }
        }

        /// <summary>平均排名</summary>
        public string VAvgPosition
        {
            get { return (AvgPosition).ToString(); }
        }

        /// <summary>移动平均排名（与平均排名同一列）</summary>
        public string VMAvgPosition
        {
            get { return (AvgPosition).ToString(); }
        }
    }

    public class VCreative : MIdeaRpt
    {
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }

        /// <summary>
        /// Holds the same value as VReportCtr on other rows, under the name used by the creative,
        /// sublink, search-word, city and region rows.
        /// </summary>
        public string VRCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VRCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VSublinkRpt : MSublinkRpt
    {
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }

        /// <summary>设备的文字</summary>
        public string VRType
        {
            // Gives the device's attached text; for example, RType PC (1) gives 计算机.
            get { return RType.GetAttachBinderData(); }
        }

        public string VRCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VRCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VFengwuRpt : MFengwuRpt
    {
        public string VAccountName { get; set; }
        public string VDataRange { get; set; }

        public string VFengwuType
        {
            // Returns FengwuType unchanged; because it is read-only, it is never a copy target.
            get { return FengwuType; }
        }

        public string VReportCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VReportCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VQueryword : MSingleQueryword
    {
        /// <summary>日期段列（排序时按开始、结束日期）</summary>
        public const string RDateRangeLongName = "RDate";
        /// <summary>
        /// All three sort-name constants name RDate, so sorting by the date range, start date or
        /// end date sorts the same column.
        /// </summary>
        public const string RStartDateName = "RDate";
        public const string REndDateName = "RDate";
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }

        public string VRCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VRCpc
        {
            get { return (Cpc).ToString(); }
        }

        /// <summary>把搜索词行的各列复制到这一行。</summary>
        public void CopySingleNew(MSingleQueryword aSource)
        {
            // Behaves exactly like CopyNew, so it raises no whole-row notification; only the
            // parameter type is narrower.
            CopyNew(aSource);
        }
    }

    public class VCity : MCityReport
    {
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }

        public string VRCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VRCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VRegion : MAccountRegion
    {
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }
        /// <summary>
        /// Never filled by a copy from MAccountRegion, because that row has no ProvinceName, only
        /// RegionID.
        /// </summary>
        public string VProvinceName { get; set; }

        public string VRCtr
        {
            get { return (Ctr).ToString(); }
        }

        public string VRCpc
        {
            get { return (Cpc).ToString(); }
        }
    }

    public class VInvalidateClick : MInvalidClick
    {
        public string VAccountName { get; set; }
        public string VDateRange { get; set; }

        /// <summary>无效点击率（%）</summary>
        public string VInvalidCtr
        {
            // For example, 5 invalid clicks out of 200 give 2.5, and zero Clicks give 0. The base
            // is Clicks, not the inherited RClick.
            get { return (Clicks == 0 ? 0 : Math.Round(InvalidClicks * 100.0 / Clicks, 2)).ToString(); }
        }
    }
}
