using System.Windows.Controls;

namespace Editor.Application.MainWindow
{
    /// <summary>The editor's centre: the list screen of the tree's selection (CenterGridHelper drives it).</summary>
    public partial class CenterGrid : UserControl
    {
        public CenterGrid()
        {
            InitializeComponent();
        }
    }
}
