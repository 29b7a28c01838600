/*
 * WPF user control with no behavior beyond its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.View.BaseReportControls
{
    public partial class CenterSublink : System.Windows.Controls.UserControl
    {
        public CenterSublink()
        {
            // Builds the element tree from the XAML into this control.
            InitializeComponent();
        }
    }
}
