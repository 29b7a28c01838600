/*
 * Holds the report centre's process-wide settings as mutable static fields, along with the
 * permission flags and name parts for generated reports. ReportConfig's fields are read and
 * assigned directly, with no locking, so a change made anywhere is seen by every later reader. Its
 * two INI paths are computed once, when the class is first initialised, from the program's base
 * directory. PermissionConfig is an ordinary instance; its two name parts start as empty text
 * rather than null.
 */
using System;
using System.IO;

namespace Report.Model.Config
{
    /// <summary>产品的用户类型（权限不足窗口按它选提示文字）。</summary>
    public enum EProductUserType
    {
        /// <summary>
        /// Personal is 0, the enum's default value, and ProductUserType also starts with it.
        /// </summary>
        Personal = 0,
        Company,
    }

    /// <summary>报告中心的版本；概况的消费图只在 EncryptionEX 版显示。</summary>
    public enum ReportVersion
    {
        EncryptionEX = 0,
    }

    /// <summary>
    /// 报告中心的设置：本地 Report.MainReport.Config.ReportConfig 没有的那些（两者各管各的成员）。
    /// </summary>
    public static class ReportConfig
    {
        /// <summary>图表关闭动画。</summary>
        public static bool DisableAnimations = false;
        /// <summary>横轴最多标出的日期数（超过时按步长跳过）。</summary>
        public static int Chart_X_PrettyNum = 10;
        /// <summary>横轴默认步长。</summary>
        public static int Chart_X_DefaultNum = 1;
        /// <summary>
        /// EncryptionEX is the only member, so this is also what an unset ReportVersion holds.
        /// </summary>
        public static ReportVersion CurrentVersion = ReportVersion.EncryptionEX;
        /// <summary>关键词排行取的条数。</summary>
        public static int Report_KeywordTopNum = 10;
        /// <summary>服务端运行（不弹进度窗口）。</summary>
        public static bool IsReportServer = false;
        /// <summary>
        /// Changing this at run time affects every later reader, because the field is static and
        /// shared.
        /// </summary>
        public static EProductUserType ProductUserType = EProductUserType.Personal;
        /// <summary>程序设置文件（INI，程序目录下）。</summary>
        public static string AppSettingFilePath = Path.Combine(AppContext.BaseDirectory, "AppSetting.ini");
        /// <summary>报告中心设置文件（INI，程序目录下）。</summary>
        public static string ReportSettingFilePath = Path.Combine(AppContext.BaseDirectory, "ReportSetting.ini");
    }

    /// <summary>报告中心的功能权限（由主程序的 360 报告权限得出）与报告命名。</summary>
    public class PermissionConfig
    {
        /// <summary>
        /// Every flag starts false until it is set, so a new PermissionConfig hides every feature.
        /// </summary>
        public bool IsShowManage { get; set; }
        public bool IsShowReportView { get; set; }
        public bool IsShowBaseReport { get; set; }
        public bool IsShowWeek { get; set; }
        public bool IsShowMonth { get; set; }
        public bool IsShowCustom { get; set; }
        public bool IsShowPPT { get; set; }
        public bool IsShowPDF { get; set; }
        public bool IsShowExcel { get; set; }
        /// <summary>报告名的前缀。</summary>
        public string CustomTemplateName { get; set; } = string.Empty;
        /// <summary>报告名的后缀。</summary>
        public string TemplateSuffix { get; set; } = string.Empty;
    }
}

namespace Report.Model.SysConfig
{
    /// <summary>构建设置。</summary>
    public static class BaseConfig
    {
        /// <summary>测试版不加载账户报告表格。</summary>
        public static bool IsTestVersion = false;
    }
}
