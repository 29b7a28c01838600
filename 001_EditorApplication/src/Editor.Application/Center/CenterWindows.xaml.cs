/*
 * Code-behind for a XAML-defined element whose constructor only loads the markup content.
 */
#region namespace

using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Operate.EditPanel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

#endregion

namespace Editor.Application.Center
{
    public partial class CenterWindows
    {

        public CenterWindows()
        {
            // Builds the XAML-declared content; named elements stay null until this call runs.
            InitializeComponent();
        }


    }
}
