/*
 * Code-behind for the mobile short sublinks action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class MobileShortSublinksAction : UserControl
    {
        public MobileShortSublinksAction()
        {
            InitializeComponent();
        }
    }
}
