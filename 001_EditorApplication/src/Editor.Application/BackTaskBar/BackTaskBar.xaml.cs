using System.Windows.Controls;

namespace Editor.Application.BackTaskBar
{
    /// <summary>Bar of the long tasks sent to the background (BackTaskBarHelper fills it).</summary>
    public partial class BackTaskBar : UserControl
    {
        public BackTaskBar()
        {
            InitializeComponent();
        }
    }
}
