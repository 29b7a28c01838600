/*
 * Hands out strictly increasing long ids from one shared counter, without locking.
 */
using System;
using System.Threading;

namespace Editor.Domain.Common
{
    /// <summary>为本地新建的行（平台分配 id 之前）生成 UUID：递增，进程内唯一。</summary>
    public static class GuidFactory
    {
        private static long _last;

        public static long GetGuid(DBKey aKey)
        {
            while (true)
            {
                long last = Interlocked.Read(ref _last);
                // Each id is the larger of the previous id plus one and the current UTC tick
                // count: with _last at 1000 and Ticks at 900, the result is 1001, so ids keep
                // rising even if the clock stalls or goes back.
                long next = Math.Max(last + 1, DateTime.UtcNow.Ticks);
                // If another thread changed _last after the read, the exchange fails and the loop
                // retries with the new value, so two threads never receive the same id.
                if (Interlocked.CompareExchange(ref _last, next, last) == last) return next;
            }
        }
    }
}
