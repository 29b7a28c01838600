using System;
using System.IO;
using Editor.Domain.Setting;

namespace Editor.Domain.Config
{
    /// <summary>The editor's settings: INI files beside the program, their section and key names, and the values loaded from them.</summary>
    public static class EditorConfig
    {
        private static string Beside(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name); }

        /// <summary>Program-wide settings file (remarks, red points); its section ThisIniName.</summary>
        public static string AppSettingFilePath = Beside("AppSetting.ini");
        public const string ThisIniName = "AppSetting";
        public const string AppSettingRemark = "Remark";
        public const string AppSettingIsCommon = "IsCommon";
        public const string AppSettingIsLagel = "IsLagel";
        public const string AppSettingIsPrograms = "IsPrograms";

        /// <summary>Editor settings file; its section EditorSettingIni holds one JSON value per key below.</summary>
        public static string EditorSettingFilePath = Beside("EditorSetting.ini");
        public const string EditorSettingIni = "EditorSetting";
        public const string ThisSettingParentSelectIndex = "ParentSelectIndex";
        public const string ThisHotkeySetting = "HotkeySetting";
        public const string ThisUploadSetting = "UploadSetting";
        public const string ThisSettingEditorConfig = "EditorConfig";
        public const string ThisSettingDownloadSelect = "DownloadSelect";
        public const string ThisSettingDelRepeatKeyword = "DelRepeatKeyword";
        public const string ThisSettingClosedLoginAccount = "ClosedLoginAccount";

        /// <summary>Where imported images are copied, one folder per account key.</summary>
        public static string PictureHouseFilePath = Beside("PictureHouse");

        /// <summary>0: check rows (rules, duplicates) before upload; 1: skip the checks.</summary>
        public static int IgnoreValidate = 0;
        public static int IgnoreRepeatCheck = 0;
        /// <summary>How many accounts may be chosen at once (the settings page allows 1–5).</summary>
        public static int ChosedAccountCount = 5;
        /// <summary>Delay (ms) after typing before the idea preview refreshes.</summary>
        public static int TextPreviewDelay = 300;
        /// <summary>Target trees of the add windows: 0 plain selection, 1 check boxes.</summary>
        public static int TreeSelectModel = 1;
    }

    /// <summary>Upload settings in use (batch sizes per request).</summary>
    public static class OnlineConfig
    {
        public static UploadSetting Upload = new UploadSetting();
    }

    /// <summary>Sample texts the idea preview shows for empty fields.</summary>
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

    /// <summary>Hash codes of the plan schedules that the plan panel names (all hours, none, weekend, work days); the schedule is a JSON list of [day, hour] pairs.</summary>
    public static class DafaultValueConfig
    {
        public static readonly string ScheduleAll = BuildSchedule(d => true);
        public static readonly string ScheduleNone = "[]";
        public static readonly string ScheduleWeekend = BuildSchedule(d => d >= 6);
        public static readonly string ScheduleWorkDay = BuildSchedule(d => d <= 5);

        public static readonly int ScheduleAllHashCode = ScheduleAll.GetHashCode();
        public static readonly int ScheduleNoneHashCode = ScheduleNone.GetHashCode();
        public static readonly int ScheduleWeekendHashCode = ScheduleWeekend.GetHashCode();
        public static readonly int ScheduleWorkDayHashCode = ScheduleWorkDay.GetHashCode();

        private static string BuildSchedule(Func<int, bool> aDay)
        {
            var sb = new System.Text.StringBuilder("[");
            for (int d = 1; d <= 7; d++)
            {
                if (!aDay(d)) continue;
                for (int h = 0; h < 24; h++)
                {
                    if (sb.Length > 1) sb.Append(',');
                    sb.Append('[').Append(d).Append(',').Append(h).Append(']');
                }
            }
            return sb.Append(']').ToString();
        }
    }
}
