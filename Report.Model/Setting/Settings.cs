namespace Report.Model.Setting
{
    /// <summary>备注设置（ReportSettingManager 以 JSON 存于 [RemarkSetting] ValueList）。</summary>
    public class RemarkSetting { }

    /// <summary>快捷键设置（ReportSettingManager 以 JSON 存于 [HotkeySetting] ValueList）。</summary>
    public class HotkeySetting { }
}
