// 替身：代替宿主的使用统计服务（Jwsem.Tracking）：只写一行跟踪信息，不记录别的。
using System.Diagnostics;
using Jwsem.Tracking.model;

namespace Jwsem.Tracking
{
    /// <summary>事件的统计层级。</summary>
    public enum EDepth
    {
        Common,
        Current,
        Parent,
        Active,
        Second,
        TrackDepthUser
    }

    /// <summary>使用事件（显示/点击）；每次调用只写一行跟踪信息，不做别的。</summary>
    public static class TrackingManager
    {
        public static void Show(EModuleCode aModule, int aCode, string aName, EDepth aDepth = EDepth.Common, string aRemark = "")
        {
            Write("Show", aModule.ToString(), aCode, aName, aDepth, aRemark);
        }

        public static void Click(EModuleCode aModule, int aCode, string aName, EDepth aDepth = EDepth.Common, string aRemark = "")
        {
            Write("Click", aModule.ToString(), aCode, aName, aDepth, aRemark);
        }

        public static void ClickV2(EModuleCodeV2 aModule, long aCode, string aName, string aRemark, EDepth aDepth)
        {
            Write("ClickV2", aModule.ToString(), aCode, aName, aDepth, aRemark);
        }

        private static void Write(string aKind, string aModule, long aCode, string aName, EDepth aDepth, string aRemark)
        {
            Trace.WriteLine(string.Format("[Tracking] {0} {1}/{2} {3} ({4}) {5}", aKind, aModule, aCode, aName, aDepth, aRemark));
        }
    }
}
