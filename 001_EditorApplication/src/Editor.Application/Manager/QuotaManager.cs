using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 配额相关管理
    /// </summary>
    public class QuotaManager
    {
        /// <summary>
        /// 记录配额
        /// key  记录唯一标识（内容Id similarDomainId hotquoteid  etc.）
        /// value  配额大小
        /// </summary>
        private static ConcurrentDictionary<long, int> memoryDic = new ConcurrentDictionary<long, int>();

        /// <summary>
        /// 获取配额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetQuota(long aIndex)
        {
            // -1 means no quota has been recorded. Ids of every kind share one dictionary, so
            // equal numbers of different kinds hit the same entry.
            if (memoryDic.ContainsKey(aIndex))
                return memoryDic[aIndex];
            return -1;
        }

        /// <summary>
        /// 设置配额
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetQuota(long aIndex, int aQuota)
        {
            // Adds or overwrites, and the last write wins. This class never removes entries.
            memoryDic[aIndex] = aQuota;
        }
    }
}
