/*
 * Code-behind for the short guides action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class ShortGuidesAction : UserControl
    {
        public ShortGuidesAction()
        {
            InitializeComponent();
        }
    }
}
