namespace Editor.Domain.SYSConfig.Entries
{
    /// <summary>
    /// 公共配置项
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 数字条件（出价等）未填时输入框的提示文字：无门槛
        /// </summary>
        public const string KeywordImportScoreRequired = "无门槛";
    }
}
