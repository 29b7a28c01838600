// Stand-in for the host's program-usage counter (Jwsem.Tracking.PlatformTracking.TProgram): records nothing beyond a trace line.
using System.Diagnostics;

namespace Jwsem.Tracking.PlatformTracking
{
    /// <summary>Counts a program feature being opened (the report part's city grid).</summary>
    public class TProgram
    {
        public void AddProgramClickCount()
        {
            Trace.WriteLine("Tracking ProgramClickCount");
        }
    }
}
