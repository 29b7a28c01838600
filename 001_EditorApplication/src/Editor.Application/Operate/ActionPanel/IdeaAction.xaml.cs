/*
 * Code-behind for a user control; its constructor only loads the XAML-defined interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>
    /// IdeaAction.xaml 的交互逻辑
    /// </summary>
    public partial class IdeaAction : UserControl
    {
        public IdeaAction()
        {
            InitializeComponent();
        }
    }
}
