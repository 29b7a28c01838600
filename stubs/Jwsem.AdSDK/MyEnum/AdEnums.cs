// Stand-in for the host's ad SDK enums (Jwsem.AdSDK.MyEnum).
namespace Jwsem.AdSDK.MyEnum
{
    /// <summary>Result of the host's ad click callback.</summary>
    public enum EActionResult
    {
        Default,
        Handled
    }

    /// <summary>What an ad does when clicked.</summary>
    public enum EAInsActionType
    {
        打开HTTP链接 = 1
    }

    public enum EStatsType
    {
        Click
    }
}
