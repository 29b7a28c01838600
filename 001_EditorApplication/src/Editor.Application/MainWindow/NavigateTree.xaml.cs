using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>编辑器的 账户 → 计划 → 单元 树（由 NavigateTreeHelper 驱动）。</summary>
    public partial class NavigateTree : UserControl
    {
        public NavigateTree()
        {
            InitializeComponent();
        }
    }
}
