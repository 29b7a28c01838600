/*
 * Code-behind for the guides list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class GuidesAction : UserControl
    {
        public GuidesAction()
        {
            InitializeComponent();
        }
    }
}
