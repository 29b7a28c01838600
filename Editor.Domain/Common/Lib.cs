namespace Editor.Domain.Common
{
    /// <summary>Records what the user did (the host's activity statistics); here a trace line per record.</summary>
    public static class Lib
    {
        public enum EUserActivityCode
        {
            QueryRank = 1,
        }

        public static void InsertActivityRecordByCode(EUserActivityCode aCode)
        {
            System.Diagnostics.Trace.WriteLine("UserActivity: " + aCode);
        }
    }

    /// <summary>Strings shared by reference between the steps of one batch edit.</summary>
    public static class StringCache
    {
        public class StringReference
        {
            public string Value { get; set; }
        }
    }
}
