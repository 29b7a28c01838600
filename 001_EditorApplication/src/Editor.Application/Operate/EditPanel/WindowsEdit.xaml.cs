using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>橱窗编辑面板 (WindowsEditHelper).</summary>
    public partial class WindowsEdit : UserControl
    {
        /// <summary>
        /// WindowsEditHelper attaches the behaviour to this control through its constructor.
        /// </summary>
        public WindowsEdit()
        {
            // Create WindowsEditHelper only after this call, because its constructor reads the
            // named child controls.
            InitializeComponent();
        }
    }
}
