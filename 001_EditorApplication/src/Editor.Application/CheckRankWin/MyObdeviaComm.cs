/*
 * Constants for the rank window: the nationwide region code, and the message and title of the
 * rank-failure dialog.
 */
namespace Editor.Application.CheckRankWin
{
    /// <summary>全国的地域代码，与 RegionBiddingManager.AllRegionItem 中的一致。</summary>
    public static class MyObdeviaCommUnited
    {
        public const string WuQu = "0";
    }

    /// <summary>查排名失败对话框的文字（消息、标题）。</summary>
    public static class MyObdeviaCommBak
    {
        public const string PRT = "查询排名失败，请稍后重试！";
        public const string PRT_FAIL = "提示";
    }
}
