/*
 * Code-behind for the lists list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class ListsAction : UserControl
    {
        public ListsAction()
        {
            InitializeComponent();
        }
    }
}
