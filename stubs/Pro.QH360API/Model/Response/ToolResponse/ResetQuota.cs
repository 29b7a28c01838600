// 替身：代替 360 推广平台接口（Pro.QH360API）：配额重置调用的应答。
namespace Pro.QH360API.Model.Response.ToolResponse
{
    /// <summary>重置后剩余的配额。</summary>
    public class ResetQuota
    {
        public long quotaRemain { get; set; }
    }
}
