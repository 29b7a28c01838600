namespace Editor.Application
{
    /// <summary>本构建面向的销售渠道（FengWuShortGuides 只在部分渠道多提供两个标题）。没有文件指明本构建的渠道，故为 None。</summary>
    public enum MarketType { None, LieBian, JingDong, PP, Baidu, Website360, Website360_2 }

    public static class VersionInfo
    {
        /// <summary>
        /// Static and writable; stays None unless something assigns a channel at runtime.
        /// </summary>
        public static MarketType MarketType = MarketType.None;
    }
}
