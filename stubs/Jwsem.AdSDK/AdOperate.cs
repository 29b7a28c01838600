// Stand-in for the host's ad statistics service (Jwsem.AdSDK.AdOperate): writes one trace line, sends nothing.
using System.Diagnostics;
using Jwsem.AdSDK.Model.Response;
using Jwsem.AdSDK.MyEnum;

namespace Jwsem.AdSDK
{
    public static class AdOperate
    {
        /// <summary>Records an ad event (only as a trace line).</summary>
        public static void Stats(Res_Ad_Conf aConf, Res_Ad_Get aAd, EStatsType aType)
        {
            Trace.WriteLine(string.Format("[Ad] {0} action={1}", aType, aAd == null ? 0 : aAd.action));
        }
    }
}
