/*
 * Code-behind for a WPF user control that adds no logic beyond loading its markup.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// IdeaEdit.xaml 的交互逻辑
    /// </summary>
    public partial class IdeaEdit : UserControl
    {
        public IdeaEdit()
        {
            // Builds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();  
        }
    }
}
