using System;
using System.Threading;

namespace Editor.Domain.Common
{
    /// <summary>New UUIDs for rows made locally (before the platform gives them an id): increasing, unique in the process.</summary>
    public static class GuidFactory
    {
        private static long _last;

        public static long GetGuid(DBKey aKey)
        {
            while (true)
            {
                long last = Interlocked.Read(ref _last);
                long next = Math.Max(last + 1, DateTime.UtcNow.Ticks);
                if (Interlocked.CompareExchange(ref _last, next, last) == last) return next;
            }
        }
    }
}
