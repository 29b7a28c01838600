namespace Editor.Domain.Tool
{
    /// <summary>Fixed texts the panels show in place of a value.</summary>
    public static class GlobalIconData
    {
        /// <summary>What the keyword price box shows while the keyword uses its group's price (price 0).</summary>
        public const string KeywordPriceCourse = "使用单元出价";
    }
}
