/*
 * Configures a WPF TreeView in code to display TreeViewNode objects and keeps it in step with
 * background loads. Loading builds the tree on a pool thread. A shared version counter lets it
 * drop results overtaken by a later Loading or ToClear, and the new root is swapped in on the UI
 * thread. Selection, expansion and checkbox state live on the nodes and are bound two-way to the
 * items, so the lookup and selection methods work on nodes and the bindings move the view.
 * InitControl must run before Loading, because the tree field is set there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.Common.LogCenter;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>驱动显示 账户 → 计划 → 单元 树的 TreeView：在后台线程加载（TreeViewData），处理选择（单个节点，Multi 模式下为复选框）和节点更新。</summary>
    public class TreeViewHelper
    {
        private TreeView _Tree;
        private TreeViewSelectType _SelType;
        private TreeViewNode _Root;
        /// <summary>
        /// Bumped by every Loading and ToClear; a finished load applies its result only if the
        /// counter still holds the value that load took.
        /// </summary>
        private int _Version;

        public DBKey TreeKey { get; private set; }
        public Action<TreeViewSearchTask> CallbackTreeLoadingComplete { get; set; }
        public Action<long> CallbackTreeSelectChanged { get; set; }

        /// <summary>
        /// Builds the item template in code: a horizontal panel holding a checkbox bound to
        /// IsChecked (Multi mode only), then a text block bound to Title, with Children as the
        /// child source.
        /// </summary>
        public void InitControl(TreeView aTree, ScrollBar aScrollBar, TreeViewSelectType aSelType, params EDataType[] aViewItemTypes)
        {
            _Tree = aTree;
            _SelType = aSelType;
            var item = new FrameworkElementFactory(typeof(StackPanel));
            item.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            if (aSelType == TreeViewSelectType.Multi)
            {
                var check = new FrameworkElementFactory(typeof(CheckBox));
                check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Mode = BindingMode.TwoWay });
                item.AppendChild(check);
            }
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            item.AppendChild(text);
            aTree.ItemTemplate = new HierarchicalDataTemplate(typeof(TreeViewNode)) { ItemsSource = new Binding("Children"), VisualTree = item };
            var style = new Style(typeof(TreeViewItem));
            // These two-way bindings let code select or expand a node by setting its properties,
            // and let user clicks flow back into the nodes.
            style.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
            style.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }));
            aTree.ItemContainerStyle = style;
            aTree.SelectedItemChanged += (s, e) =>
            {
                var node = e.NewValue as TreeViewNode;
                // A change to no selection gives a null node and is not reported. The callback
                // receives the node's Index, which is a UUID, or the account id for the root.
                if (node != null && CallbackTreeSelectChanged != null) CallbackTreeSelectChanged(node.Index);
            };
        }

        /// <summary>在后台线程加载 aTask.Key 的树，以最新一次加载为准。随后选中 aTask.SelectIndex（单选模式）并调用 CallbackTreeLoadingComplete。</summary>
        public void Loading(TreeViewSearchTask aTask)
        {
            if (aTask == null || aTask.Key == null) return;
            // Interlocked gives each call a distinct number even when calls overlap.
            int version = Interlocked.Increment(ref _Version);
            TreeKey = aTask.Key;
            ThreadPool.QueueUserWorkItem(o =>
            {
                TreeViewNode root = null;
                try
                {
                    // A failed load is logged and leaves root null, which then empties the tree.
                    root = TreeViewData.Load(aTask);
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Print.Error(ex);
                }
                // A later Loading or ToClear has changed the counter, so this result is stale and
                // is neither applied nor reported.
                if (version != _Version) return;
                InvokeHelper.Invoke(_Tree, () =>
                {
                    _Root = root;
                    _Tree.ItemsSource = root == null ? null : new ObservableCollection<TreeViewNode> { root };
                    // Only the first requested index is selected, and only in Single mode.
                    if (_SelType == TreeViewSelectType.Single && aTask.SelectIndex != null && aTask.SelectIndex.Count > 0) ToSelect(aTask.SelectIndex[0]);
                });
                // Runs on the pool thread after the UI update has been handed to InvokeHelper, and
                // also runs after a failed load.
                if (CallbackTreeLoadingComplete != null) CallbackTreeLoadingComplete(aTask);
            });
        }

        public void ToClear()
        {
            // Bumping the version makes any load still running discard its result.
            Interlocked.Increment(ref _Version);
            TreeKey = null;
            InvokeHelper.Invoke(_Tree, () =>
            {
                _Root = null;
                _Tree.ItemsSource = null;
            });
        }

        public IEnumerable<TreeViewNode> Nodes()
        {
            // Walks the whole tree on every call, so each lookup below is linear in the node
            // count.
            return _Root == null ? Enumerable.Empty<TreeViewNode>() : _Root.All();
        }

        public TreeViewNode GetNode(long aIndex)
        {
            return Nodes().FirstOrDefault(n => n.Index == aIndex);
        }

        /// <summary>单选模式：选中节点为该类型时返回其索引（否则为 0）；Multi 模式：该类型的所有勾选节点。</summary>
        public object GetSelectIndex(EDataType aType)
        {
            // The return type depends on the mode: a List<long> in Multi mode, otherwise a boxed
            // long that is 0 when nothing of that type is selected.
            if (_SelType == TreeViewSelectType.Multi) return Nodes().Where(n => n.IsChecked && n.ItemType == aType).Select(n => n.Index).ToList();
            var sel = Nodes().FirstOrDefault(n => n.IsSelected);
            return sel != null && sel.ItemType == aType ? sel.Index : 0L;
        }

        public void ToSelect(long aIndex)
        {
            var node = GetNode(aIndex);
            if (node == null) return;
            // Ancestors are expanded first, so the node's item container exists by the time
            // IsSelected reaches it.
            for (var p = node.Parent; p != null; p = p.Parent) p.IsExpanded = true;
            node.IsSelected = true;
        }

        public void ToMultiSelect(TreeViewClickType aClick, long aIndex)
        {
            var node = GetNode(aIndex);
            if (node == null) return;
            // A checkbox click only sets the check (it never clears it) and opens the parent; any
            // other click type falls back to ToSelect.
            if (aClick == TreeViewClickType.Checkbox)
            {
                node.IsChecked = true;
                if (node.Parent != null) node.Parent.IsExpanded = true;
            }
            else ToSelect(aIndex);
        }

        public void BringInto(long aIndex)
        {
            var node = GetNode(aIndex);
            if (node == null) return;
            for (var p = node.Parent; p != null; p = p.Parent) p.IsExpanded = true;
            InvokeHelper.Invoke(_Tree, () =>
            {
                // Forces containers for newly expanded nodes to be generated before FindItem looks
                // for them.
                _Tree.UpdateLayout();
                var item = FindItem(_Tree, node);
                if (item != null) item.BringIntoView();
            });
        }

        private static TreeViewItem FindItem(ItemsControl aParent, TreeViewNode aNode)
        {
            // Searches depth-first through realized containers only; if the node's container has
            // not been created, the result is null and nothing scrolls.
            var direct = aParent.ItemContainerGenerator.ContainerFromItem(aNode) as TreeViewItem;
            if (direct != null) return direct;
            foreach (var o in aParent.Items)
            {
                var child = aParent.ItemContainerGenerator.ContainerFromItem(o) as TreeViewItem;
                var found = child == null ? null : FindItem(child, aNode);
                if (found != null) return found;
            }
            return null;
        }
    }
}
