/*
 * Code-behind for the windows list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class WindowsAction : UserControl
    {
        public WindowsAction()
        {
            InitializeComponent();
        }
    }
}
