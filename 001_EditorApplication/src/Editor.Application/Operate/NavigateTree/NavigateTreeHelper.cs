/*
 * Drives the editor's navigation tree through a TreeViewHelper bound to the NavigateTree control's
 * tree view and scroll bar in single-select mode. Every reload is a TreeViewSearchTask handed to
 * _Tree.Loading: the first account load, a search typed into the box and confirmed with Enter, or
 * a refresh. Selecting a node sends the tree's key to MainManager.ToDisplayCenter. The query
 * methods read the nodes the tree holds now, so after a search they see only the filtered nodes.
 * The edit methods look a node up by index and do nothing when it is not in the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Application.Manager;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common;

namespace Editor.Application.Operate.NavigateTree
{
    /// <summary>编辑器窗口的树：加载账户的计划和单元，把所选节点告知表格，并接收编辑命令的节点更新。</summary>
    public class NavigateTreeHelper
    {
        private readonly Editor.Application.MainWindow.NavigateTree _Control;
        private readonly TreeViewHelper _Tree = new TreeViewHelper();
        /// <summary>
        /// One-shot callback for the next finished load. Only ToLoadAnsy sets it, so a load started
        /// by a search or a refresh finds it null.
        /// </summary>
        private Action<DBKey> _OnLoaded;

        public NavigateTreeHelper(Editor.Application.MainWindow.NavigateTree aControl)
        {
            _Control = aControl;
            _Tree.InitControl(aControl.MyTreeView, aControl.MyTreeScrollBar, TreeViewSelectType.Single);
            _Tree.CallbackTreeSelectChanged = i => { if (_Tree.TreeKey != null) MainManager.ToDisplayCenter(_Tree.TreeKey); };
            _Tree.CallbackTreeLoadingComplete = t =>
            {
                // The callback is taken and cleared before it runs. It therefore fires once per
                // ToLoadAnsy, and a callback that itself calls ToLoadAnsy keeps its new callback.
                var cb = _OnLoaded;
                _OnLoaded = null;
                if (cb != null) cb(t.Key);
            };
            aControl.TextBox_Search.KeyDown += (s, e) => { if (e.Key == Key.Enter) ToSearch(aControl.TextBox_Search.Text); };
        }

        /// <summary>在后台线程加载账户的树，选中 aIndexs（否则选中账户），然后调用 aLoaded。</summary>
        public void ToLoadAnsy(DBKey aKey, List<long> aIndexs, Action<DBKey> aLoaded)
        {
            _OnLoaded = aLoaded;
            // With no indexes given, the node whose index is the account's Key converted to long
            // is selected.
            var task = new TreeViewSearchTask { Key = aKey, SelectIndex = aIndexs != null && aIndexs.Count > 0 ? aIndexs : new List<long> { MyConvert.ToLong(aKey.Key) } };
            _Tree.Loading(task);
        }

        private void ToSearch(string aText)
        {
            if (_Tree.TreeKey == null) return;
            var task = new TreeViewSearchTask { Key = _Tree.TreeKey };
            // Blank or whitespace text sets no Text filter, so pressing Enter on an empty box
            // reloads the account's full tree. Any other text is trimmed first.
            if (!string.IsNullOrWhiteSpace(aText)) task.Search[TreeViewSearchType.Text] = aText.Trim();
            _Tree.Loading(task);
        }

        public void ToClearTree()
        {
            _Tree.ToClear();
        }

        /// <summary>重新加载当前账户的树，保留所选节点。</summary>
        public void ToUpdateDisplay()
        {
            if (_Tree.TreeKey == null) return;
            // The selected indexes are captured from the current nodes and passed as SelectIndex,
            // so the reload selects them again.
            var sel = _Tree.Nodes().Where(n => n.IsSelected).Select(n => n.Index).ToList();
            _Tree.Loading(new TreeViewSearchTask { Key = _Tree.TreeKey, SelectIndex = sel });
        }

        public List<TreeViewNode> GetPlanNodes()
        {
            return _Tree.Nodes().Where(n => n.ItemType == EDataType.Plan).ToList();
        }

        public List<TreeViewNode> GetGroupNodes(long aPlanIndex)
        {
            return _Tree.Nodes().Where(n => n.ItemType == EDataType.Group && n.Parent != null && n.Parent.Index == aPlanIndex).ToList();
        }

        /// <summary>选中的单元；选中的不是单元时为空。</summary>
        public List<long> GetSelectGroupIndex()
        {
            return Selected(EDataType.Group);
        }

        /// <summary>选中的计划，或选中单元所属的计划。</summary>
        public List<long> GetSelectPlanIndex()
        {
            var sel = _Tree.Nodes().FirstOrDefault(n => n.IsSelected);
            // A selected group maps to its parent plan. Otherwise the tree's selected plan index
            // is used.
            if (sel != null && sel.ItemType == EDataType.Group) return new List<long> { sel.Parent.Index };
            return Selected(EDataType.Plan);
        }

        private List<long> Selected(EDataType aType)
        {
            var v = (long)_Tree.GetSelectIndex(aType);
            // An index of 0 or below means nothing of that type is selected and gives an empty
            // list.
            return v > 0 ? new List<long> { v } : new List<long>();
        }

        /// <summary>树中显示的计划和单元（经其搜索过滤后）。</summary>
        public void GetFilterIndex(out List<long> oPlanList, out List<long> oGroupList)
        {
            oPlanList = GetPlanNodes().Select(n => n.Index).ToList();
            oGroupList = _Tree.Nodes().Where(n => n.ItemType == EDataType.Group).Select(n => n.Index).ToList();
        }

        public TreeViewNode GetTreeNodeByIndex(long aIndex)
        {
            return _Tree.GetNode(aIndex);
        }

        public void ToBringIntotem(long aIndex)
        {
            _Tree.BringInto(aIndex);
        }

        public void ToSelectTreeItem(long aIndex)
        {
            InvokeHelper.Invoke(_Control, () => _Tree.ToSelect(aIndex));
        }

        public void ToSelectTreeItem(List<long> aIndexs)
        {
            // Only the first index is selected, which matches the tree's single-select mode. A
            // null or empty list does nothing.
            if (aIndexs != null && aIndexs.Count > 0) ToSelectTreeItem(aIndexs[0]);
        }

        public void ToUpdateName(long aIndex, string aName)
        {
            // The node is looked up before the invoke. An index not in the tree, for example one
            // hidden by a search, is ignored.
            var n = _Tree.GetNode(aIndex);
            if (n != null) InvokeHelper.Invoke(_Control, () => n.Name = aName);
        }

        public void ToUpdatePause(long aIndex, EPause aPause)
        {
            var n = _Tree.GetNode(aIndex);
            if (n != null) InvokeHelper.Invoke(_Control, () => n.Pause = aPause);
        }

        public void ToAddNode(long aParentIndex, EDataType aItemType, long aUuid, string aName, int aPause, long aID)
        {
            var parent = _Tree.GetNode(aParentIndex);
            // If the parent is not among the loaded or filtered nodes, the new node is not added.
            if (parent == null) return;
            // aUuid becomes the node's Index, the key that GetNode and ToRemoveNode later use.
            // aPause is cast to EPause as given.
            InvokeHelper.Invoke(_Control, () => parent.Children.Add(new TreeViewNode { Index = aUuid, ID = aID, ItemType = aItemType, Name = aName, Pause = (EPause)aPause, Parent = parent }));
        }

        public void ToRemoveNode(long aUuid)
        {
            var n = _Tree.GetNode(aUuid);
            // Nodes without a parent, such as a root, are not removed.
            if (n != null && n.Parent != null) InvokeHelper.Invoke(_Control, () => n.Parent.Children.Remove(n));
        }
    }
}
