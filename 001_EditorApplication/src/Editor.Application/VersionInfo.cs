namespace Editor.Application
{
    /// <summary>The sales channel this build is for (FengWuShortGuides offers two more headings only in some). No file names the channel of this build: None.</summary>
    public enum MarketType { None, LieBian, JingDong, PP, Baidu, Website360, Website360_2 }

    public static class VersionInfo
    {
        public static MarketType MarketType = MarketType.None;
    }
}
