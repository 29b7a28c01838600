using System.Collections.Generic;
using Editor.Domain.CommEnum;

namespace Editor.Application.MainWindow
{
    /// <summary>A tree load: the account, the nodes to select afterwards, and the filters (Text: string, Exist: TreeViewSearchExist, OnlineStatus: EOnlineStatus, Pause: EPause).</summary>
    public class TreeViewSearchTask
    {
        public Editor.Domain.Common.DBKey Key { get; set; }
        public List<long> SelectIndex { get; set; }
        public Dictionary<TreeViewSearchType, object> Search { get; } = new Dictionary<TreeViewSearchType, object>();
    }

    /// <summary>Filter: groups that have (Exist) or lack (NoExist) rows of Type.</summary>
    public class TreeViewSearchExist
    {
        public enum ExistType { NoExist = 0, Exist = 1 }
        public int ExistStatus { get; set; }
        public EDataType Type { get; set; }
    }
}
