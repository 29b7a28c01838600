/*
 * Ties each report level to its table in BLLFactory and turns that table's stored rows into grid
 * view rows. Every ToView override builds the view with the filter's account name and the date
 * text from DateRange, then copies the model's values onto it. The province view also looks up the
 * province name by area code before copying. Every class here is partial, so level-specific
 * queries can live in separate parts, such as the account summary methods.
 */
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model.Common;
using Report.Model.ReportDB;

namespace Report.Bll.ReportDB
{
    /// <summary>账户报表的行；表格行为 VAccountRpt。</summary>
    public partial class BAccountRpt : ReportDB<BAccountRpt, MAccountRpt>
    {
        /// <summary>
        /// The base class reads this through its single static instance for every query, insert,
        /// update and delete on account rows.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.AccountRpt; }
        }

        /// <summary>
        /// aFilter.AccountName is read directly, so this override needs a non-null filter even
        /// though DateRange accepts null.
        /// </summary>
        protected override object ToView(MAccountRpt aModel, BaseReportFileFilter aFilter)
        {
            var v = new VAccountRpt { VAccountName = aFilter.AccountName, VDataRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }

    /// <summary>子链报表的行；表格行为 VSublinkRpt。</summary>
    public partial class BSublink : ReportDB<BSublink, MSublinkRpt>
    {
        /// <summary>
        /// Sublink rows live in BLLFactory.SublinkRpt. The view's date field here is VDateRange,
        /// while the account view uses VDataRange.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.SublinkRpt; }
        }

        protected override object ToView(MSublinkRpt aModel, BaseReportFileFilter aFilter)
        {
            var v = new VSublinkRpt { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.PlanReport
{
    /// <summary>计划报表的行；表格行为 VPlan。</summary>
    public partial class BPlan : ReportDB<BPlan, MPlan>
    {
        /// <summary>
        /// Plan rows come from BLLFactory.Plan, the same table that PlanReportManager fills.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.Plan; }
        }

        protected override object ToView(MPlan aModel, BaseReportFileFilter aFilter)
        {
            var v = new VPlan { VAccountName = aFilter.AccountName, VDataRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.GroupReport
{
    /// <summary>单元（Group）报表的行；表格行为 VGroup。</summary>
    public partial class BGroup : ReportDB<BGroup, MGroup>
    {
        /// <summary>
        /// Group rows come from BLLFactory.Group, which GroupReportDownload fills.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.Group; }
        }

        protected override object ToView(MGroup aModel, BaseReportFileFilter aFilter)
        {
            var v = new VGroup { VAccountName = aFilter.AccountName, VDataRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.KeywordReport
{
    /// <summary>关键词报表的行；表格行为 VKeyword。</summary>
    public partial class BKeyword : ReportDB<BKeyword, MKeyword>
    {
        /// <summary>
        /// Keyword rows come from BLLFactory.Keyword, which KeywordReportManager fills.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.Keyword; }
        }

        protected override object ToView(MKeyword aModel, BaseReportFileFilter aFilter)
        {
            var v = new VKeyword { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.IdeaReport
{
    /// <summary>创意报表的行；表格行为 VCreative。</summary>
    public partial class BIdeaRpt : ReportDB<BIdeaRpt, MIdeaRpt>
    {
        /// <summary>
        /// Creative rows come from BLLFactory.IdeaRpt, which CreativeReportManager fills. The view
        /// type is VCreative.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.IdeaRpt; }
        }

        protected override object ToView(MIdeaRpt aModel, BaseReportFileFilter aFilter)
        {
            var v = new VCreative { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.FengwuReport
{
    /// <summary>凤舞报表的行；表格行为 VFengwuRpt。</summary>
    public partial class BFengwuRpt : ReportDB<BFengwuRpt, MFengwuRpt>
    {
        /// <summary>
        /// Fengwu rows come from BLLFactory.FengwuRpt, which FengwuReportDownload fills.
        /// </summary>
        protected override ReportTable Table
        {
            get { return BLLFactory.FengwuRpt; }
        }

        protected override object ToView(MFengwuRpt aModel, BaseReportFileFilter aFilter)
        {
            var v = new VFengwuRpt { VAccountName = aFilter.AccountName, VDataRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.SingleQuerywordReport
{
    /// <summary>搜索词报表的行；表格行为 VQueryword。</summary>
    public partial class BSingleQueryword : ReportDB<BSingleQueryword, MSingleQueryword>
    {
        protected override ReportTable Table
        {
            get { return BLLFactory.SingleQueryword; }
        }

        protected override object ToView(MSingleQueryword aModel, BaseReportFileFilter aFilter)
        {
            var v = new VQueryword { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            // Search-word views are filled with CopySingleNew rather than CopyNew.
            v.CopySingleNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.InvalidClickReport
{
    /// <summary>无效点击报表的行；表格行为 VInvalidateClick。</summary>
    public partial class BInvalidClick : ReportDB<BInvalidClick, MInvalidClick>
    {
        protected override ReportTable Table
        {
            // Invalid-click rows come from BLLFactory.InvalidClick. Depending on how the download
            // ran, there is either one row per plan or one summed row per day and device.
            get { return BLLFactory.InvalidClick; }
        }

        protected override object ToView(MInvalidClick aModel, BaseReportFileFilter aFilter)
        {
            var v = new VInvalidateClick { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}

namespace Report.Bll.RegionReport
{
    /// <summary>省份报表的行；表格行为 VRegion。</summary>
    public partial class BAccountRegion : ReportDB<BAccountRegion, MAccountRegion>
    {
        protected override ReportTable Table
        {
            // Province rows come from BLLFactory.AccountRegion. RegionReportDownload fills them
            // and stores the platform's province code in RegionID.
            get { return BLLFactory.AccountRegion; }
        }

        protected override object ToView(MAccountRegion aModel, BaseReportFileFilter aFilter)
        {
            var v = new VRegion { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            // 省名按地区代码取自平台的地区表（与导出相同）
            v.VProvinceName = BReportFactory.RegionFactory.GetRegionByAreaCode(aModel.RegionID)?.areaname ?? "";
            // The ?. and ?? in the line above turn an unknown area code into an empty province
            // name instead of an exception. The model's own values are copied after that.
            v.CopyNew(aModel);
            return v;
        }
    }

    /// <summary>城市报表的行；表格行为 VCity。</summary>
    public partial class BCityReport : ReportDB<BCityReport, MCityReport>
    {
        protected override ReportTable Table
        {
            // City rows come from BLLFactory.CityReport. CityReportManager fills them with
            // province and city names as plain text.
            get { return BLLFactory.CityReport; }
        }

        protected override object ToView(MCityReport aModel, BaseReportFileFilter aFilter)
        {
            var v = new VCity { VAccountName = aFilter.AccountName, VDateRange = DateRange(aModel.RDate, aFilter) };
            v.CopyNew(aModel);
            return v;
        }
    }
}
