namespace Editor.Application
{
    /// <summary>Texts the idea panel shows (messages, task names), named by ResourceDic.</summary>
    public static class ResourceHelper
    {
        /// <summary>The application resource of this key when the host defines one, else the built-in text.</summary>
        public static string FindStringResource(string aKey)
        {
            var app = System.Windows.Application.Current;
            return (app == null ? null : app.TryFindResource(aKey) as string) ?? aKey;
        }
    }

    /// <summary>Keys of ResourceHelper (each key is its built-in text).</summary>
    public static class ResourceDic
    {
        public const string DefaultText = "（多个值）", NotSet = "未设置", Info = "提示", ConfirmDelete = "确定删除所选图片吗？", SelectImage = "选择图片";
        public const string TaskCancel = "任务已取消", TaskComplate = "任务完成", AllSuccessTaskComplate = "任务完成，全部成功", SomeFailureTaskComplate = "任务完成，部分失败";
        public const string LoadSelectImageBeforeDelete = "请先加载并选择要删除的图片", SelectImageAndGroup = "请选择图片和单元", NoSelectedImage = "没有选择图片", NoSelectedGroupAndIdea = "没有选择单元和创意";
        public const string SelectImageBeforeReplace = "请先选择要替换的图片", DeleteImageTask = "删除图片", DeleteImageFailure = "删除图片失败";
        public const string UpdateImageTags = "修改图片标签", ExecuteImageChangeTagFailure = "修改图片标签失败", ImageAttributeChangeTask = "修改图片属性", ExecuteImageAttributeChange = "修改图片属性失败";
    }
}
