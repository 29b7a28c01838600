namespace Editor.Application.CheckRankWin
{
    /// <summary>Region code of the whole country (全国), as RegionBiddingManager.AllRegionItem has it.</summary>
    public static class MyObdeviaCommUnited
    {
        public const string WuQu = "0";
    }

    /// <summary>Texts of the rank check's failure dialog (message, caption).</summary>
    public static class MyObdeviaCommBak
    {
        public const string PRT = "查询排名失败，请稍后重试！";
        public const string PRT_FAIL = "提示";
    }
}
