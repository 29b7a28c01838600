/*
 * Defines the enums shared by report rows, queries and exports. Several members carry a text
 * through AttachBinderData, which is read back by GetAttachBinderData (VSublinkRpt does this for
 * DeviceType). For FileExtension the attached text is the file extension, and for DeviceType it is
 * the display name.
 */
using Pro.Common;

namespace Report.Model
{
    /// <summary>投放设备；All 是“全部设备”（不按设备筛选）。数值写进报告表的设备列。</summary>
    public enum DeviceType
    {
        /// <summary>
        /// The integer values are stored in saved rows, so renumbering these members would change
        /// what existing rows mean.
        /// </summary>
        [AttachBinderData("全部")]
        All = 0,
        [AttachBinderData("计算机")]
        PC = 1,
        [AttachBinderData("移动设备")]
        Mobile = 2,
    }

    /// <summary>基础报告的类型（基础报告页的单选按钮）。</summary>
    public enum ReportMold
    {
        /// <summary>不下载任何报告</summary>
        All = 0,
        /// <summary>数据报告：按层级（账户/计划/单元/创意/关键词/子链/蜂雾）</summary>
        General,
        /// <summary>地域报告（省）</summary>
        Province,
        /// <summary>城市报告</summary>
        City,
        /// <summary>无效点击报告</summary>
        InvalidClickReport,
        /// <summary>搜索词（触发模式）报告</summary>
        TriggerModeReport,
        /// <summary>蜂雾创意类型报告</summary>
        CreativeTypeReport,
        /// <summary>API 账户（导出时去掉账户名列）</summary>
        Api,
        /// <summary>指定时间（导出时去掉活动列）</summary>
        AppointTime,
    }

    /// <summary>基础报告的层级；None 为尚未选择。</summary>
    public enum BaseReportLevel
    {
        /// <summary>
        /// None is 0, so a level that was never assigned reads as not yet chosen.
        /// </summary>
        None = 0,
        Account,
        Plan,
        Group,
        Creative,
        Word,
        Sublink,
        Fengwu,
        Queryword,
        Phone,
        App,
        Img,
    }

    /// <summary>报告文件格式；附加文字是文件的扩展名。</summary>
    public enum FileExtension
    {
        /// <summary>
        /// PPT is 0 and is therefore what any unset FileExtension holds; DefaultConfigItem also
        /// starts with it.
        /// </summary>
        [AttachBinderData("pptx")]
        PPT = 0,
        [AttachBinderData("pdf")]
        PDF,
        [AttachBinderData("xlsx")]
        Excel,
        [AttachBinderData("png")]
        Image,
        /// <summary>基础报告导出（CSV）</summary>
        [AttachBinderData("csv")]
        CX,
    }
}
