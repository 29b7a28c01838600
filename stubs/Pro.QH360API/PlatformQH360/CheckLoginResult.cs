// Stand-in for the 360 ad platform login (Pro.PlatformQH360): the answer of a login check.
namespace Pro.PlatformQH360
{
    /// <summary>Login state of an account on the platform.</summary>
    public enum LoginResultType
    {
        Success,
        AlreadyLogin,
        TokenSuccAnotherUser,
        PasswordModified,
        ClientLoginStatus_TrueKeyValIsRelease,
        Failure
    }

    /// <summary>Answer of a login check.</summary>
    public class CheckLoginResult
    {
        public LoginResultType ResultType { get; set; }
    }
}
