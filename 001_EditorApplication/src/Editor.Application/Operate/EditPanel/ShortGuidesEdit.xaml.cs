using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>短导航编辑面板 (ShortGuidesEditHelper).</summary>
    public partial class ShortGuidesEdit : UserControl
    {
        public ShortGuidesEdit()
        {
            // Creates the named boxes, buttons and combo box; ShortGuidesEditHelper wires them up
            // only after this has run.
            InitializeComponent();
        }
    }
}
