// 替身：代替宿主 SDK（Jwsem.MainSDK）：其枚举和调用结果类型。
namespace Jwsem.MainSDK
{
    /// <summary>已登录用户的授权类型。</summary>
    public enum EUserType
    {
        Unknown,
        Offical,
        CashOneYear,
        CashFiveYears
    }

    /// <summary>要查询权限的产品。</summary>
    public enum EProduct
    {
        QH360Edit,
        QH360Report
    }

    public enum EPlatform
    {
        Default
    }

    public enum EResutStatus
    {
        Ok,
        Fail
    }

    /// <summary>SDK 调用的结果。</summary>
    public class Result<T>
    {
        public EResutStatus Status { get; set; }
    }
}
