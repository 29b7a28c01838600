using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>导航编辑面板 (GuidesEditHelper).</summary>
    public partial class GuidesEdit : UserControl
    {
        public GuidesEdit()
        {
            // Creates the named child controls, which GuidesEditHelper wires as soon as it is
            // constructed.
            InitializeComponent();
        }
    }
}
