/*
 * Code-behind for the basic report's group grid; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>基础报告的单元表格（CenterGroupHelper 使用其中的元素）。</summary>
    public partial class CenterGroup : UserControl
    {
        public CenterGroup()
        {
            InitializeComponent();
        }
    }
}
