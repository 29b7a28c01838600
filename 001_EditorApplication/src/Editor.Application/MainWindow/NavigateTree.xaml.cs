using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>The editor's account → plan → group tree (NavigateTreeHelper drives it).</summary>
    public partial class NavigateTree : UserControl
    {
        public NavigateTree()
        {
            InitializeComponent();
        }
    }
}
