/*
 * Data carriers for one navigation tree load. They hold the account key, the node UUIDs to select
 * afterwards, and a filter dictionary keyed by TreeViewSearchType whose value type depends on the
 * key. They also hold the exist/no-exist filter for groups.
 */
using System.Collections.Generic;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.MainWindow
{
    /// <summary>一次树加载：账户、加载后要选中的节点以及过滤条件（Text: string、Exist: TreeViewSearchExist、OnlineStatus: EOnlineStatus、Pause: EPause）。</summary>
    public class TreeViewSearchTask
    {
        public DBKey Key { get; set; }
        public List<long> SelectIndex { get; set; }
        public Dictionary<TreeViewSearchType, object> Search { get; } = new Dictionary<TreeViewSearchType, object>();
    }

    /// <summary>过滤：含有（Exist）或没有（NoExist）Type 类型行的单元。</summary>
    public class TreeViewSearchExist
    {
        public enum ExistType { NoExist = 0, Exist = 1 }
        /// <summary>
        /// Holds an ExistType value stored as an int.
        /// </summary>
        public int ExistStatus { get; set; }
        public EDataType Type { get; set; }
    }
}
