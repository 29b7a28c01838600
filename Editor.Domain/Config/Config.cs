using System;
using System.IO;
using System.Text;
using Editor.Domain.Setting;

namespace Editor.Domain.Config
{
    /// <summary>编辑器的设置：程序目录下的 INI 文件、其节名与键名，以及从中读取的值。</summary>
    public static class EditorConfig
    {
        private static string Beside(string aName)
        {
            // Resolved against the program's base directory, not the working directory, so the
            // files are found however the program is started.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, aName);
        }

        /// <summary>程序全局设置文件（备注、红点）；节名为 ThisIniName。</summary>
        public static string AppSettingFilePath = Beside("AppSetting.ini");
        public const string ThisIniName = "AppSetting";
        public const string AppSettingRemark = "Remark";
        public const string AppSettingIsCommon = "IsCommon";
        public const string AppSettingIsLagel = "IsLagel";
        public const string AppSettingIsPrograms = "IsPrograms";

        /// <summary>编辑器设置文件；其节 EditorSettingIni 中下列每个键存一个 JSON 值。</summary>
        public static string EditorSettingFilePath = Beside("EditorSetting.ini");
        public const string EditorSettingIni = "EditorSetting";
        public const string ThisSettingParentSelectIndex = "ParentSelectIndex";
        public const string ThisHotkeySetting = "HotkeySetting";
        public const string ThisUploadSetting = "UploadSetting";
        public const string ThisSettingEditorConfig = "EditorConfig";
        public const string ThisSettingDownloadSelect = "DownloadSelect";
        public const string ThisSettingDelRepeatKeyword = "DelRepeatKeyword";
        public const string ThisSettingClosedLoginAccount = "ClosedLoginAccount";

        /// <summary>导入图片的复制目录，每个账户键一个文件夹。</summary>
        public static string PictureHouseFilePath = Beside("PictureHouse");

        /// <summary>0：上传前检查行（规则、重复）；1：跳过检查。</summary>
        public static int IgnoreValidate = 0;
        public static int IgnoreRepeatCheck = 0;
        /// <summary>最近选择的账户最多记几个（1–5，默认 5，同设置页的 默认）。</summary>
        public static int ChosedAccountCount = 5;
        /// <summary>输入后到创意预览刷新的延迟（毫秒）。</summary>
        public static int TextPreviewDelay = 300;
        /// <summary>添加窗口的目标树：0 普通选择，1 复选框。</summary>
        public static int TreeSelectModel = 1;
    }

    /// <summary>当前使用的上传设置（每次请求的批量大小）。</summary>
    public static class OnlineConfig
    {
        /// <summary>
        /// BSync falls back to a new UploadSetting if this is set to null.
        /// </summary>
        public static UploadSetting Upload = new UploadSetting();
    }

    /// <summary>创意预览在字段为空时显示的示例文字。</summary>
    public static class PreviewConfig
    {
        public const string Idea_Title = "这里是创意标题";
        public const string Idea_Desc1 = "这里是创意描述第一行";
        public const string Idea_Desc2 = "这里是创意描述第二行";
        public const string Idea_ShowUrl = "www.example.com";
        public const string Idea_VisitUrl = "http://www.example.com";
        public const string Idea_MobileShowUrl = "m.example.com";
        public const string Idea_MobileVisitUrl = "http://m.example.com";
    }

    /// <summary>计划面板所命名的计划投放时段的哈希值（全部时段、无、周末、工作日）；时段为 [day, hour] 对的 JSON 列表。</summary>
    public static class DafaultValueConfig
    {
        /// <summary>
        /// Days run 1–7 and hours 0–23: ScheduleAll holds 168 pairs, ScheduleWeekend 48 (days 6–7),
        /// ScheduleWorkDay 120 (days 1–5).
        /// </summary>
        public static readonly string ScheduleAll = BuildSchedule(d => true);
        /// <summary>
        /// The same text BuildSchedule produces when no day matches.
        /// </summary>
        public static readonly string ScheduleNone = "[]";
        public static readonly string ScheduleWeekend = BuildSchedule(d => d >= 6);
        public static readonly string ScheduleWorkDay = BuildSchedule(d => d <= 5);

        /// <summary>
        /// String hash codes are only stable within one process (on .NET Core they are randomized
        /// per run), so compare these with hashes taken in the same run and never store them.
        /// </summary>
        public static readonly int ScheduleAllHashCode = ScheduleAll.GetHashCode();
        public static readonly int ScheduleNoneHashCode = ScheduleNone.GetHashCode();
        public static readonly int ScheduleWeekendHashCode = ScheduleWeekend.GetHashCode();
        public static readonly int ScheduleWorkDayHashCode = ScheduleWorkDay.GetHashCode();

        private static string BuildSchedule(Func<int, bool> aDay)
        {
            var sb = new StringBuilder("[");
            for (int d = 1; d <= 7; d++)
            {
                if (!aDay(d)) continue;
                for (int h = 0; h < 24; h++)
                {
                    // The opening "[" makes Length 1, so a comma precedes every pair but the
                    // first: "[[6,0],[6,1],...]".
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append('[').Append(d).Append(',').Append(h).Append(']');
                }
            }
            return sb.Append(']').ToString();
        }
    }
}
