/*
 * Queries the platform one keyword at a time through QH360Client.Default.GetRank. Each answer is
 * stored as a QueryResult in a static dictionary keyed by keyword UUID. Callers read the live
 * dictionary through IDResultRankDit and empty it with ClearDictionary. QueryPriceRank never
 * clears it, so entries from earlier runs stay until a later answer overwrites them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Newtonsoft.Json.Linq;
using Pro.Common.LogCenter;
using Pro.QH360API;

namespace Editor.BLL.CheckRank
{
    /// <summary>一个关键词在一个地域的排名和价格，即平台查排名的应答。</summary>
    public class QueryResult
    {
        public long KeywordId { get; set; }
        public long UUID { get; set; }
        public string Keyword { get; set; }
        public string Region { get; set; }
        /// <summary>在搜索结果页上的位置；0 = 未展现。</summary>
        public int Rank { get; set; }
        public double LeftPrice { get; set; }
        public double LeftThreePrice { get; set; }
        public double LowestPrice { get; set; }
    }

    /// <summary>关键词查排名/查价格（Command.CheckRank 的 QueryRank 任务）：结果按关键词 UUID 存放。</summary>
    public static class QueryActuality
    {
        private static readonly ConcurrentDictionary<long, QueryResult> _Results = new ConcurrentDictionary<long, QueryResult>();

        /// <summary>最近一次查询的结果，按关键词 UUID。</summary>
        public static ConcurrentDictionary<long, QueryResult> IDResultRankDit
        {
            get { return _Results; }
        }

        public static void ClearDictionary()
        {
            _Results.Clear();
        }

        /// <summary>
        /// 向平台查询每个关键词在其地域的排名和价格（进度报告给任务）；任务被取消
        /// 或某次查询失败时返回 false。
        /// </summary>
        public static bool QueryPriceRank(TaskCommand aTask, DBKey aKey, List<MKeywordRank> aRanks, EQueryType aType)
        {
            try
            {
                // A null list skips the loop and returns true.
                for (int i = 0; aRanks != null && i < aRanks.Count; i++)
                {
                    // Cancellation is checked before each query. Results stored so far are kept
                    // and false is returned.
                    if (aTask != null && aTask.IsCancel) return false;
                    MKeywordRank k = aRanks[i];
                    // An AccountId of 0 falls back to the key's Key parsed as long. Rank or price
                    // fields missing from the answer become 0 through the nullable casts.
                    JObject r = QH360Client.Default.GetRank(k.AccountId != 0 ? k.AccountId : long.Parse(aKey.Key), k.Keyword, k.Region);
                    //平台没有该词的排名：不记结果，价格查询也不写入
                    if (r != null) _Results[k.UUID] = new QueryResult
                    {
                        KeywordId = k.KeywordId, UUID = k.UUID, Keyword = k.Keyword, Region = k.Region,
                        Rank = (int?)r["rank"] ?? 0, LeftPrice = (double?)r["leftPrice"] ?? 0, LeftThreePrice = (double?)r["leftThreePrice"] ?? 0, LowestPrice = (double?)r["lowestPrice"] ?? 0,
                    };
                    // Progress counts from 1, so the third of ten keywords reports 3 of 10.
                    if (aTask != null) aTask.ReportValue(i + 1, aRanks.Count, k.Keyword);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed parse or query, ends the run with false.
                // Results already stored remain.
                LogHelper.Instance.Print.Error("QueryActuality.QueryPriceRank", ex);
                return false;
            }
        }
    }
}
