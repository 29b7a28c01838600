/*
 * A WPF user control whose layout is defined entirely in its XAML markup; this class only supplies
 * the constructor that loads it, and it turns off the missing XML documentation warning for its
 * members.
 */
#pragma warning disable 1591

namespace Report.MainReport.View.BaseReportControls {
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using Report.MainReport.CustomControls.CenterGrid;
    
    
    /// <summary>
    /// CenterCreative
    /// </summary>
    public partial class CenterCreative : System.Windows.Controls.UserControl {

        /// <summary>
        /// CenterCreative
        /// </summary>
        public CenterCreative() {
            // Loads the XAML, building the element tree and connecting named elements; any later
            // constructor code touching them must follow this call.
            this.InitializeComponent();
        }
    }
}

#pragma warning restore 1591
