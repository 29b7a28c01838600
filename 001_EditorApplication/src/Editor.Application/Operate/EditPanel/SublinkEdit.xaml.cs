using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>子链编辑面板 (SublinkEditHelper).</summary>
    public partial class SublinkEdit : UserControl
    {
        /// <summary>
        /// SublinkEditHelper attaches the behaviour to this control through its constructor.
        /// </summary>
        public SublinkEdit()
        {
            // Create SublinkEditHelper only after this call, because its constructor reads the
            // named child controls.
            InitializeComponent();
        }
    }
}
