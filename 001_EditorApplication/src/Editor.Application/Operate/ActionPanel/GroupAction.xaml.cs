/*
 * Code-behind for the group list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class GroupAction : UserControl
    {
        public GroupAction()
        {
            InitializeComponent();
        }
    }
}
