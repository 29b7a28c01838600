/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML.
 */
using System.Windows.Controls;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// CenterInvalidate.xaml 的交互逻辑
    /// </summary>
    public partial class CenterInvalidate : UserControl
    {
        #region Constructors

        public CenterInvalidate()
        {
            // Loads the XAML content; without this call the control shows nothing.
            InitializeComponent();
        }

        #endregion
    }
}
