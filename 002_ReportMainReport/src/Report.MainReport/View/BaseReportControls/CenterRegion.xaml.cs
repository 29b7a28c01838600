/*
 * WPF user control whose layout comes entirely from its XAML markup; the code adds no behavior.
 */
namespace Report.MainReport.View.BaseReportControls {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    
    
    /// <summary>
    /// CenterRegion
    /// </summary>
    public partial class CenterRegion : System.Windows.Controls.UserControl {
        
        public CenterRegion() {
            // Builds the XAML-defined content; named child elements stay null until this runs.
            InitializeComponent();
        }
    }
}
