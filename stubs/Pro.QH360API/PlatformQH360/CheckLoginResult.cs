// 替身：代替 360 推广平台登录（Pro.PlatformQH360）：登录检查的应答。
namespace Pro.PlatformQH360
{
    /// <summary>账户在平台上的登录状态。</summary>
    public enum LoginResultType
    {
        Success,
        AlreadyLogin,
        TokenSuccAnotherUser,
        PasswordModified,
        ClientLoginStatus_TrueKeyValIsRelease,
        Failure
    }

    /// <summary>登录检查的应答。</summary>
    public class CheckLoginResult
    {
        public LoginResultType ResultType { get; set; }
    }
}
