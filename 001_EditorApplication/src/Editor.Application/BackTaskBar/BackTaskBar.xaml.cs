/*
 * Code-behind for the background task bar; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Editor.Application.BackTaskBar
{
    /// <summary>转入后台的长任务栏（由 BackTaskBarHelper 填充）。</summary>
    public partial class BackTaskBar : UserControl
    {
        public BackTaskBar()
        {
            InitializeComponent();
        }
    }
}
