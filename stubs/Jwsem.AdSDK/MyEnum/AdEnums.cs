// 替身：代替宿主广告 SDK 的枚举（Jwsem.AdSDK.MyEnum）。
namespace Jwsem.AdSDK.MyEnum
{
    /// <summary>宿主广告点击回调的结果。</summary>
    public enum EActionResult
    {
        Default,
        Handled
    }

    /// <summary>点击广告后执行的动作。</summary>
    public enum EAInsActionType
    {
        打开HTTP链接 = 1
    }

    public enum EStatsType
    {
        Click
    }
}
