/*
 * Builds the rank and price query window for one account. It stores the key and the keyword
 * groups, routes the shared checker's callback to QueryRank.QueryPriceRank, and then fills in the
 * region choices.
 */
using System.Collections.Generic;
using Editor.Application.Command;
using Editor.BLL.CheckRank;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using MyComponent.Js;

namespace Editor.Application.CheckRankWin
{
    public partial class EditorShowRank
    {
        /// <summary>账户 aKey 下关键词的排名 / 价格查询（aKeywordPairs：关键词 UUID，可按任意名称分组）。</summary>
        public EditorShowRank(DBKey aKey, Dictionary<string, List<long>> aKeywordPairs)
        {
            InitializeComponent();
            dbKey = aKey;
            keywordPairs = aKeywordPairs;
            // Assigned on a shared singleton, so each newly built window replaces any earlier
            // handler.
            JwCheckerManager.Instance.CheckHandler = (r, k, q) => QueryRank.QueryPriceRank((List<MKeywordRank>)r, k, (EQueryType)q);
            BindAllRegions();
            ChckRedio_HasDefRegion();
            CheckPlansRegion();
        }
    }
}
