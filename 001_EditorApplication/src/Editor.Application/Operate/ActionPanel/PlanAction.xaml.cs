/*
 * Code-behind for the plan list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class PlanAction : UserControl
    {
        public PlanAction()
        {
            InitializeComponent();
        }
    }
}
