/*
 * String constants for the plan edit panel. Configuration holds the field names the panel compares
 * to decide which plan property changed; the _Def forms are the variants used when several plans
 * are selected. LanguageHelper holds the display text for the schedule, region and negative-word
 * summaries.
 */
namespace Editor.Application.Operate.EditPanel
{
    /// <summary>计划面板传给 EditCommand.Plan_Edit 的字段名（即其控件名；"_Def"：多个计划）。</summary>
    public static class Configuration
    {
        /// <summary>
        /// The empty string serves as the default field name.
        /// </summary>
        public const string Default = "";
        // 输入框发来的字段名是去掉 "TextBox_" 的 x:Name（EditorTextBox），面板拿它与这些常量比较
        public const string TextBox_Name = "Name", TextBox_Budget = "Budget", TextBox_Budget_Def = "Budget_Def", TextBox_PriceRatio = "PriceRatio";
        /// <summary>
        /// Unlike the text box names, the combo box and date picker constants keep their full
        /// control names.
        /// </summary>
        public const string ComBox_Pause = "ComBox_Pause", ComBox_Pause_Def = "ComBox_Pause_Def";
        public const string ComBox_Precise = "ComBox_Precise", ComBox_Precise_Def = "ComBox_Precise_Def";
        public const string ComBox_PlanDeviceType = "ComBox_PlanDeviceType", ComBox_PlanDeviceType_Def = "ComBox_PlanDeviceType_Def";
        public const string ComBox_SearchIntention = "ComBox_SearchIntention", ComBox_SearchIntention_Def = "ComBox_SearchIntention_Def";
        public const string DatePicker_StartDate = "DatePicker_StartDate", DatePicker_StartDate_Def = "DatePicker_StartDate_Def";
        public const string DatePicker_EndDate = "DatePicker_EndDate", DatePicker_EndDate_Def = "DatePicker_EndDate_Def";
        /// <summary>
        /// The advanced fields (schedule, regions, negative words) use bare names, with _Def forms
        /// for multiple plans.
        /// </summary>
        public const string Schedule = "Schedule", Schedule_Def = "Schedule_Def", Regions = "Regions", Regions_Def = "Regions_Def", Negative = "Negative", Negative_Def = "Negative_Def";
    }

    /// <summary>计划面板的文字。</summary>
    public static class LanguageHelper
    {
        public const string Advanced_Schedule = "投放时段", Advanced_Regions = "投放地域", Advanced_NegativeWord = "否定关键词", Advanced_NotLimit = "不限";
        /// <summary>
        /// These are the captions for each schedule summary: unset, all hours, weekdays, weekends,
        /// none and custom.
        /// </summary>
        public const string ScheduleUndefined = "未设置", ScheduleAll = "全部时段", ScheduleWorkDay = "工作日", ScheduleWeekend = "周末", ScheduleNone = "不投放", ScheduleCustom = "自定义时段";
        public const string AllRegions = "全部地域", UndefinedRegions = "未设置", UserDefinedRegions = "自定义地域";
        /// <summary>
        /// The negative-word summary takes two format arguments: {0} is the plain negative count
        /// and {1} is the exact negative count. Example: 3 and 2 fill both slots with those
        /// numbers.
        /// </summary>
        public const string UndefinedNegativeWord = "未设置", UserDefinedNegativeWord = "否定{0}个 精确否定{1}个";
    }
}
