// Stand-in for the host's usage-tracking service (Jwsem.Tracking): records nothing beyond a trace line.
using System.Diagnostics;
using Jwsem.Tracking.model;

namespace Jwsem.Tracking
{
    /// <summary>Tracking depth of an event.</summary>
    public enum EDepth
    {
        Common,
        Current,
        Parent,
        Active,
        Second,
        TrackDepthUser
    }

    /// <summary>Usage events (show/click); each call writes one trace line and nothing else.</summary>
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
