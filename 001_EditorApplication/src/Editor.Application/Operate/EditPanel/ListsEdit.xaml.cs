using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>清单编辑面板 (ListsEditHelper).</summary>
    public partial class ListsEdit : UserControl
    {
        public ListsEdit()
        {
            // Must run before ListsEditHelper is built, since it wires these named boxes.
            InitializeComponent();
        }
    }
}
