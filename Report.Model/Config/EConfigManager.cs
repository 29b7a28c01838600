/*
 * Holds one shared default-settings object whose file type starts as PPT; the reference is fixed,
 * but the file type on it can be changed by any caller, for every reader.
 */
namespace Report.Model.Config
{
    /// <summary>默认配置（CreateReportWindow 的默认文件格式，构造时被传入的格式替换）。</summary>
    public static class EConfigManager
    {
        public static readonly DefaultConfigItem DefaultConfig = new DefaultConfigItem();
    }

    public class DefaultConfigItem
    {
        public FileExtension DefaultFileType { get; set; } = FileExtension.PPT;
    }
}
