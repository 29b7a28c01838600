/*
 * Code-behind for the keyword list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class KeywordAction : UserControl
    {
        public KeywordAction()
        {
            InitializeComponent();
        }
    }
}
