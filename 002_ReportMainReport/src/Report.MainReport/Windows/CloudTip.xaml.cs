/*
 * Code-behind that creates the CloudTip WPF user control from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.Windows
{
    /// <summary>
    /// CloudTip.xaml 的交互逻辑
    /// </summary>
    public partial class CloudTip : UserControl
    {
        public CloudTip()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
