/*
 * Code-behind for a WPF user control whose content comes entirely from its XAML markup; the
 * constructor only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.BLL;
using Pro.Common;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using Editor.Application.Operate.EditPanel;
using Editor.Application.Operate.ActionPanel;
using System.Windows.Controls.Primitives;
using Editor.Application.CustomControls.CustomDataGrid;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterMobileShortSublinks.xaml 的交互逻辑
    /// </summary>
    public partial class CenterMobileShortSublinks : UserControl
    {
        public CenterMobileShortSublinks()
        {
            // Builds the element tree from the XAML and assigns its named elements; until this
            // runs, those fields are null and the control has no content.
            InitializeComponent();
        }
    }
}
