// Stand-in for the search-results rank checker (MyComponent.Js, reads ad ranks and prices off the 360 search results page):
// hands each check to the editor's rank task, which reads the ranks through QH360Client.GetRank (the data file).
using System;
using System.Collections;
using System.Collections.Generic;

namespace MyComponent.Js
{
    /// <summary>Starts keyword rank/price checks.</summary>
    public class JwCheckerManager
    {
        public static readonly JwCheckerManager Instance = new JwCheckerManager();

        /// <summary>The rank/price task that runs a check (the editor sets its QueryRank.QueryPriceRank here):
        /// the keyword rank items, the keyword ids of a price query, the query type.</summary>
        public Action<IList, List<long>, Enum> CheckHandler { get; set; }

        /// <summary>Starts a check of these keyword rank items (the editor's MKeywordRank list) for the query type.</summary>
        public void StartMyCheck(IList ranks, List<long> keywordIds, Enum queryType)
        {
            if (CheckHandler != null) CheckHandler(ranks, keywordIds, queryType);
        }
    }
}
