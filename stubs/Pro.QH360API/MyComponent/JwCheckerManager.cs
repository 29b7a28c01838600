// 替身：代替搜索结果排名检查器（MyComponent.Js，从 360 搜索结果页读取广告排名和价格）：
// 把每次检查交给编辑器的排名任务，该任务通过 QH360Client.GetRank（数据文件）读取排名。
using System;
using System.Collections;
using System.Collections.Generic;

namespace MyComponent.Js
{
    /// <summary>启动关键词排名/价格检查。</summary>
    public class JwCheckerManager
    {
        public static readonly JwCheckerManager Instance = new JwCheckerManager();

        /// <summary>执行检查的排名/价格任务（编辑器在此设为它的 QueryRank.QueryPriceRank）：
        /// 参数为关键词排名项、价格查询的关键词 ID、查询类型。</summary>
        public Action<IList, List<long>, Enum> CheckHandler { get; set; }

        /// <summary>按查询类型对这些关键词排名项（编辑器的 MKeywordRank 列表）启动检查。</summary>
        public void StartMyCheck(IList ranks, List<long> keywordIds, Enum queryType)
        {
            if (CheckHandler != null) CheckHandler(ranks, keywordIds, queryType);
        }
    }
}
