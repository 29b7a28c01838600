using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Newtonsoft.Json.Linq;
using Pro.QH360API;

namespace Editor.BLL.CheckRank
{
    /// <summary>The rank and prices of one keyword in one region, as the platform's rank check answered.</summary>
    public class QueryResult
    {
        public long KeywordId { get; set; }
        public long UUID { get; set; }
        public string Keyword { get; set; }
        public string Region { get; set; }
        /// <summary>Position on the results page; 0 = not shown.</summary>
        public int Rank { get; set; }
        public double LeftPrice { get; set; }
        public double LeftThreePrice { get; set; }
        public double LowestPrice { get; set; }
    }

    /// <summary>The keyword rank/price check (Command.CheckRank's QueryRank task): its results by keyword UUID.</summary>
    public static class QueryActuality
    {
        private static readonly ConcurrentDictionary<long, QueryResult> _Results = new ConcurrentDictionary<long, QueryResult>();

        /// <summary>Results of the last check, by keyword UUID.</summary>
        public static ConcurrentDictionary<long, QueryResult> IDResultRankDit { get { return _Results; } }

        public static void ClearDictionary()
        {
            _Results.Clear();
        }

        /// <summary>
        /// Asks the platform for each keyword's rank and prices in its region (progress on the task); false when the task
        /// was cancelled or a question failed.
        /// </summary>
        public static bool QueryPriceRank(TaskCommand aTask, DBKey aKey, List<MKeywordRank> aRanks, EQueryType aType)
        {
            try
            {
                for (int i = 0; aRanks != null && i < aRanks.Count; i++)
                {
                    if (aTask != null && aTask.IsCancel) return false;
                    MKeywordRank k = aRanks[i];
                    JObject r = QH360Client.Default.GetRank(k.AccountId != 0 ? k.AccountId : long.Parse(aKey.Key), k.Keyword, k.Region);
                    //平台没有该词的排名：不记结果，价格查询也不写入
                    if (r != null) _Results[k.UUID] = new QueryResult
                    {
                        KeywordId = k.KeywordId, UUID = k.UUID, Keyword = k.Keyword, Region = k.Region,
                        Rank = (int?)r["rank"] ?? 0, LeftPrice = (double?)r["leftPrice"] ?? 0, LeftThreePrice = (double?)r["leftThreePrice"] ?? 0, LowestPrice = (double?)r["lowestPrice"] ?? 0,
                    };
                    if (aTask != null) aTask.ReportValue(i + 1, aRanks.Count, k.Keyword);
                }
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("QueryActuality.QueryPriceRank", ex);
                return false;
            }
        }
    }
}
