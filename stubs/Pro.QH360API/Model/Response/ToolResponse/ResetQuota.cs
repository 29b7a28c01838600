// Stand-in for the 360 ad platform API (Pro.QH360API): answer of the quota reset call.
namespace Pro.QH360API.Model.Response.ToolResponse
{
    /// <summary>Quota left after a reset.</summary>
    public class ResetQuota
    {
        public long quotaRemain { get; set; }
    }
}
