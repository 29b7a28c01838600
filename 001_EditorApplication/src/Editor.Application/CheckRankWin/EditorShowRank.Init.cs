using System.Collections.Generic;
using Editor.Application.Command;
using Editor.BLL.CheckRank;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.CheckRankWin
{
    public partial class EditorShowRank
    {
        /// <summary>Rank/price check of keywords (aKeywordPairs: keyword UUIDs, grouped by any name) of the account aKey.</summary>
        public EditorShowRank(DBKey aKey, Dictionary<string, List<long>> aKeywordPairs)
        {
            InitializeComponent();
            dbKey = aKey;
            keywordPairs = aKeywordPairs;
            MyComponent.Js.JwCheckerManager.Instance.CheckHandler = (r, k, q) => QueryRank.QueryPriceRank((List<MKeywordRank>)r, k, (EQueryType)q);
            BindAllRegions();
            ChckRedio_HasDefRegion();
            CheckPlansRegion();
        }
    }
}
