/*
 * Code-behind for the PC short sublinks action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class PCShortSublinksAction : UserControl
    {
        public PCShortSublinksAction()
        {
            InitializeComponent();
        }
    }
}
