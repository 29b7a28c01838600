// 替身：代替宿主的广告统计服务（Jwsem.AdSDK.AdOperate）：只写一行跟踪信息，不发送任何数据。
using System.Diagnostics;
using Jwsem.AdSDK.Model.Response;
using Jwsem.AdSDK.MyEnum;

namespace Jwsem.AdSDK
{
    public static class AdOperate
    {
        /// <summary>记录一次广告事件（只写成跟踪信息）。</summary>
        public static void Stats(Res_Ad_Conf aConf, Res_Ad_Get aAd, EStatsType aType)
        {
            Trace.WriteLine(string.Format("[Ad] {0} action={1}", aType, aAd == null ? 0 : aAd.action));
        }
    }
}
