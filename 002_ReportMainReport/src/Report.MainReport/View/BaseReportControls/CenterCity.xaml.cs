/*
 * Constructs the CenterCity view: it calls AddProgramClickCount on a fresh TProgram, then loads
 * the XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using Report.MainReport.Common;
using Jwsem.Tracking.PlatformTracking;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// CenterCity.xaml 的交互逻辑
    /// </summary>
    public partial class CenterCity
    {
        public CenterCity()
        {
            (new TProgram()).AddProgramClickCount();
            // Loads the XAML-defined controls; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
