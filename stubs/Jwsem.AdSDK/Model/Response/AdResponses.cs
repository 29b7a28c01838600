// 替身：代替宿主广告服务的应答（Jwsem.AdSDK.Model.Response）：广告位配置和单条广告。
namespace Jwsem.AdSDK.Model.Response
{
    /// <summary>广告位的配置。</summary>
    public class Res_Ad_Conf
    {
    }

    /// <summary>一条广告；action 为 EAInsActionType 的值（2 = 付款二维码）。</summary>
    public class Res_Ad_Get
    {
        public int action { get; set; }
    }
}
