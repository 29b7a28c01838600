// Stand-in for the host's ad service answers (Jwsem.AdSDK.Model.Response): ad slot config and one ad.
namespace Jwsem.AdSDK.Model.Response
{
    /// <summary>Configuration of an ad slot.</summary>
    public class Res_Ad_Conf
    {
    }

    /// <summary>One ad; action is an EAInsActionType value (2 = payment QR code).</summary>
    public class Res_Ad_Get
    {
        public int action { get; set; }
    }
}
