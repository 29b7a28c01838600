// Stand-in for the host SDK (Jwsem.MainSDK): its enums and the call result type.
namespace Jwsem.MainSDK
{
    /// <summary>Licence type of the signed-in user.</summary>
    public enum EUserType
    {
        Unknown,
        Offical,
        CashOneYear,
        CashFiveYears
    }

    /// <summary>Product whose permissions are asked for.</summary>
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

    /// <summary>Result of an SDK call.</summary>
    public class Result<T>
    {
        public EResutStatus Status { get; set; }
    }
}
