/*
 * Code-behind for the basic report's plan grid; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>基础报告的计划表格（CenterPlanHelper 使用其中的元素）。</summary>
    public partial class CenterPlan : UserControl
    {
        public CenterPlan()
        {
            InitializeComponent();
        }
    }
}
