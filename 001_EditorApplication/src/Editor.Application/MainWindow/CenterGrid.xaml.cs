/*
 * Code-behind that only loads the XAML-declared tabs and screens, which CenterGridHelper looks up
 * by name.
 */
using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>编辑器的中部区域：树中所选节点的列表界面（由 CenterGridHelper 驱动）。</summary>
    public partial class CenterGrid : UserControl
    {
        public CenterGrid()
        {
            InitializeComponent();
        }
    }
}
