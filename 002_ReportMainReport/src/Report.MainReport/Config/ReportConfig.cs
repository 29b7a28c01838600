using System;
using System.Windows.Controls;
using Report.MainReport.Log;
using System.IO;
namespace  Report.MainReport.Config
{
    /// <summary>
    /// Settings are public static fields that are not readonly, so any code can overwrite them at
    /// runtime and every reader in the process sees the new value. Flag settings are ints whose
    /// meaningful values are the 0 and 1 given in their comments.
    /// </summary>
    public class ReportConfig
    {
        /// <summary>
        /// 数据库查询超时时间
        /// </summary>
        public static int DBLockTimeout = 10000;

        /// <summary>
        /// 进度条展示延时
        /// </summary>
        public static int ProgressBarShowDelay = 100;

        /// <summary>
        /// 进度条上报延时
        /// </summary>
        public static int ProgressBarReportDelay = 100;

        /// <summary>
        /// LIFO报表的延迟展现时间
        /// </summary>
        public static int LIFODelay = 100;

        /// <summary>
        /// Text选词延时
        /// </summary>
        public static int TextSearchDelay = 200;

        /// <summary>
        /// 文件内容预览延时
        /// </summary>
        public static int TextPreviewDelay = 20;

        /// <summary>
        /// 每次从数据库取出显示的数据量
        /// </summary>
        public static int DataGridPerReadCount = 50;

        /// <summary>
        /// 报表一次可加载的最大批量数
        /// </summary>
        public static int DataGridMaxReadCount = 5000;

        /// <summary>
        /// 文件树是否联动  0不联动 1联动
        /// </summary>
        public static int TreeSelectModel = 1;

        /// <summary>
        /// 一次查询的任务列数
        /// </summary>
        public static int TaskCount = 20000;

        /// <summary>
        /// 系统设置，用于校验字段是否忽略空值
        /// </summary>
        public static int IgnoreValidate = 0;

        /// <summary>
        /// 比对时是否忽略标记
        /// </summary>
        public static int IgnoreTagCheck = 0;

        /// <summary>
        /// 比对时是否忽略重复
        /// </summary>
        public static int IgnoreRepeatCheck = 0;

        /// <summary>
        /// 是否更新文件树 1更新 0不更新
        /// </summary>
        public static int IgnoreTreeStatusUpdate = 0;

        /// <summary>
        /// 故障导航数据筛选
        /// </summary>
        public static int BackTaskMaxShow = 3;

        /// <summary>
        /// 故障导航数据筛选
        /// </summary>
        public static int BackTaskMaxLive = 10;

        /// <summary>
        /// 故障确认宽度
        /// </summary>
        public static int BackTaskWidth = 200;

        /// <summary>
        /// 报表转场动画速度
        /// </summary>
        public static int ReportAnimationsSpeed = 100;

        /// <summary>
        /// 报表缩放动画速度
        /// </summary>
        public static double ReportZoomingSpeed = 0.2;

        /// <summary>
        /// 批量下载导出备份表格每次查询数据量
        /// </summary>
        public static int BatchGridRowCount = 200000;

        /// <summary>
        /// 数据更新包，基础数据存放路径
        /// </summary>
        public static string SysBaseFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update\\base");

        /// <summary>
        /// Unlike the readonly paths, this property rebuilds the path on every read.
        /// </summary>
        public static string EditorImportTemplate { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editor\\import"); } }

        /// <summary>
        /// The readonly paths are computed once, when the class is first used, and resolve under
        /// the application's base directory. Their relative parts use backslash separators.
        /// </summary>
        public static readonly string EditorDBTemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editor\\dbdata");  

        /// <summary>
        /// 报表模板文件路径
        /// </summary>
        public static readonly string EditorReportTemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editor\\report");

        /// <summary>
        /// 账号统计，关键词排名
        /// </summary>
        public static int AccountReport_QuerywordCount = 10;

        /// <summary>
        /// 账号统计，关键词统计，默认统计多少个关键词数据
        /// </summary>
        public static int AccountReport_KeywordCount = 50;

        /// <summary>
        /// 账号统计，地区统计设置
        /// </summary>
        public static int AccountReport_RegionCount = 5;
    }
}
