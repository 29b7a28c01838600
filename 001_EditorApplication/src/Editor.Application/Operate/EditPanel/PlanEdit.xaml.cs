using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>计划编辑面板 (PlanEditHelper).</summary>
    public partial class PlanEdit : UserControl
    {
        /// <summary>
        /// Holds only the controls built from XAML; PlanEditHelper attaches every handler and data
        /// source to them.
        /// </summary>
        public PlanEdit()
        {
            InitializeComponent();
        }
    }
}
