/*
 * Bindable node data for the selection tree, plus small enums and models that carry tree updates.
 * Name, Pause and the three state flags raise PropertyChanged so that bound TreeViewItems follow
 * them. Changes to Name or Pause also raise Title, which is computed from both.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Editor.Domain.CommEnum;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>账户 → 计划 → 单元 树的一个节点；Index 为该行的本地 UUID（账户节点为账户 id）。</summary>
    public class TreeViewNode : INotifyPropertyChanged
    {
        private string _Name;
        private EPause _Pause;
        private bool _IsChecked, _IsSelected, _IsExpanded;

        public long Index { get; set; }
        public long ID { get; set; }
        public EDataType ItemType { get; set; }
        /// <summary>
        /// OnlineStatus, like Index, ID and ItemType, raises no change notification, so later
        /// changes to it do not show in bound items.
        /// </summary>
        public EOnlineStatus OnlineStatus { get; set; }
        public TreeViewNode Parent { get; set; }
        /// <summary>
        /// Created once and never replaced, so bindings to Children stay attached and adding nodes
        /// updates the view.
        /// </summary>
        public ObservableCollection<TreeViewNode> Children { get; } = new ObservableCollection<TreeViewNode>();

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                Changed("Name");
                Changed("Title");
            }
        }

        public EPause Pause
        {
            get { return _Pause; }
            set
            {
                _Pause = value;
                Changed("Pause");
                Changed("Title");
            }
        }

        /// <summary>树中显示的内容：名称，暂停时加标记。</summary>
        public string Title
        {
            // A paused node gets the " (暂停)" marker appended to its name; any other pause value
            // shows the name alone.
            get { return _Pause == EPause.Pause ? _Name + " (暂停)" : _Name; }
        }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                Changed("IsChecked");
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                Changed("IsSelected");
            }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                _IsExpanded = value;
                Changed("IsExpanded");
            }
        }

        /// <summary>本节点及其下的所有节点。</summary>
        public IEnumerable<TreeViewNode> All()
        {
            yield return this;
            // Pre-order and depth-first: the node itself, then each child's whole subtree in
            // Children order.
            foreach (var c in Children) foreach (var n in c.All()) yield return n;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Changed(string aName)
        {
            // The handler is copied to a local so that an unsubscribe between the check and the
            // call cannot leave it null.
            var h = PropertyChanged;
            if (h != null) h(this, new PropertyChangedEventArgs(aName));
        }
    }

    public enum TreeViewSelectType { Single = 0, Multi = 1 }

    /// <summary>
    /// Only Checkbox is defined; any other value, including the default 0, makes ToMultiSelect
    /// perform a plain selection.
    /// </summary>
    public enum TreeViewClickType { Checkbox = 1 }

    public class TreeUpdateNameModel { public long Index { get; set; } public string Name { get; set; } }

    public class TreeUpdatePauseModel { public long Index { get; set; } public EPause Pause { get; set; } }

    public class TreeFactoryAddModel
    {
        public long ParentIndex { get; set; }
        public EDataType ItemType { get; set; }
        public long UUID { get; set; }
        public long ID { get; set; }
        public string Name { get; set; }
        public EPause Pause { get; set; }
    }
}
