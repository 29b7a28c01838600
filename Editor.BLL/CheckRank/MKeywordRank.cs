using System.Collections.Generic;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;

namespace Editor.BLL.CheckRank
{
    /// <summary>One keyword whose rank or price is to be checked (EditorShowRank builds them, KeywordIdeaHelper adds the idea addresses).</summary>
    public class MKeywordRank
    {
        public DBKey DBkey { get; set; }
        public long AccountId { get; set; }
        public long PlanUUID { get; set; }
        public long GroupId { get; set; }
        public long KeywordId { get; set; }
        public long UUID { get; set; }
        public string Keyword { get; set; }
        public string Region { get; set; }
        public EDeviceType DeviceType { get; set; }
        /// <summary>Check against the given second addresses instead of the group's ideas.</summary>
        public bool IsSecoundURL { get; set; }
        /// <summary>Addresses whose ad counts as the keyword's own.</summary>
        public List<string> IdeaUrls { get; set; } = new List<string>();
    }
}
