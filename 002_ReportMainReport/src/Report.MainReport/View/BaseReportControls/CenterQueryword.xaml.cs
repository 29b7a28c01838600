/*
 * Code-behind for a WPF user control whose constructor builds the interface declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;
using System.Windows.Controls.Primitives;
using Report.MainReport.CustomControls.CenterGrid;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// CenterQueryword.xaml 的交互逻辑
    /// </summary>
    public partial class CenterQueryword : UserControl
    {
        /// <summary>
        /// 初始化界面
        /// </summary>
        public CenterQueryword()
        {
            // Loads the markup and wires up its named elements, so this must run before any code
            // uses them.
            InitializeComponent();
        }
    }
}
