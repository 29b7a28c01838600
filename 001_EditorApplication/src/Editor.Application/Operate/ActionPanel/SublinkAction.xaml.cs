/*
 * Code-behind for the sublink list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class SublinkAction : UserControl
    {
        public SublinkAction()
        {
            InitializeComponent();
        }
    }
}
