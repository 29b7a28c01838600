/*
 * Extension that runs an action and logs any exception instead of letting it propagate; web
 * exceptions and all others are logged the same way.
 */
using System;
using System.Runtime.CompilerServices;
using Report.MainReport.Log;

namespace Report.MainReport.Command
{
    public static class SafeInvoke
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveInvoke(this Action action)
        {
            try
            {
                action();
            }
            catch (System.Net.WebException ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
    }
}
