/*
 * Resolves user-facing strings. FindStringResource looks a key up in the running WPF application's
 * resources, and ResourceDic supplies keys whose values are the built-in Chinese texts.
 */
namespace Editor.Application
{
    /// <summary>创意面板显示的文字（消息、任务名），以 ResourceDic 中的键命名。</summary>
    public static class ResourceHelper
    {
        /// <summary>宿主定义了该键的应用程序资源时取该资源，否则取内置文字。</summary>
        public static string FindStringResource(string aKey)
        {
            var app = System.Windows.Application.Current;
            // The key itself is returned when there is no Application.Current, when the resource
            // is missing, or when it is not a string. For ResourceDic keys that is the built-in
            // text.
            return (app == null ? null : app.TryFindResource(aKey) as string) ?? aKey;
        }
    }

    /// <summary>ResourceHelper 的键（每个键即其内置文字）。</summary>
    public static class ResourceDic
    {
        public const string DefaultText = "（多个值）", NotSet = "未设置", Info = "提示", ConfirmDelete = "确定删除所选图片吗？", SelectImage = "选择图片";
        public const string TaskCancel = "任务已取消", TaskComplate = "任务完成", AllSuccessTaskComplate = "任务完成，全部成功", SomeFailureTaskComplate = "任务完成，部分失败";
        public const string LoadSelectImageBeforeDelete = "请先加载并选择要删除的图片", SelectImageAndGroup = "请选择图片和单元", NoSelectedImage = "没有选择图片", NoSelectedGroupAndIdea = "没有选择单元和创意";
        public const string SelectImageBeforeReplace = "请先选择要替换的图片", DeleteImageTask = "删除图片", DeleteImageFailure = "删除图片失败";
        public const string UpdateImageTags = "修改图片标签", ExecuteImageChangeTagFailure = "修改图片标签失败", ImageAttributeChangeTask = "修改图片属性", ExecuteImageAttributeChange = "修改图片属性失败";
    }
}
