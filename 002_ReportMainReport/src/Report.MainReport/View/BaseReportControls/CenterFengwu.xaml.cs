/*
 * WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.View.BaseReportControls
{
    public partial class CenterFengwu : UserControl
    {
        public CenterFengwu()
        {
            // Loads that markup; without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
