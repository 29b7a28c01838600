namespace Editor.Domain.Tool
{
    /// <summary>面板中代替数值显示的固定文字。</summary>
    public static class GlobalIconData
    {
        /// <summary>关键词使用所属单元出价（出价为 0）时，关键词出价框显示的文字。</summary>
        public const string KeywordPriceCourse = "使用单元出价";
    }
}
