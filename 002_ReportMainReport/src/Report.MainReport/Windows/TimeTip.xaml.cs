/*
 * Code-behind that creates the TimeTip WPF user control from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// TimeTip.xaml 的交互逻辑
    /// </summary>
    public partial class TimeTip : UserControl
    {
        public TimeTip()
        {
            // Builds the visual tree defined in TimeTip.xaml.
            InitializeComponent();
        }

    }
}
