/*
 * Data for one keyword to check: its account, plan, group and ids, plus region and device.
 */
using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;

namespace Editor.BLL.CheckRank
{
    /// <summary>一个待查排名或价格的关键词（由 EditorShowRank 生成，KeywordIdeaHelper 补上创意的地址）。</summary>
    public class MKeywordRank
    {
        public DBKey DBkey { get; set; }
        /// <summary>
        /// When this is 0, QueryPriceRank falls back to the DBKey's Key parsed as long.
        /// </summary>
        public long AccountId { get; set; }
        public long PlanUUID { get; set; }
        public long GroupId { get; set; }
        public long KeywordId { get; set; }
        /// <summary>
        /// The key under which QueryActuality stores this keyword's result.
        /// </summary>
        public long UUID { get; set; }
        public string Keyword { get; set; }
        public string Region { get; set; }
        public EDeviceType DeviceType { get; set; }
        /// <summary>按给定的二级地址检查，而不按单元的创意。</summary>
        public bool IsSecoundURL { get; set; }
        /// <summary>这些地址的广告算作该关键词自己的广告。</summary>
        public List<string> IdeaUrls { get; set; } = new List<string>();
    }
}
