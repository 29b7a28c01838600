/*
 * Code-behind for the links list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class LinksAction : UserControl
    {
        public LinksAction()
        {
            InitializeComponent();
        }
    }
}
