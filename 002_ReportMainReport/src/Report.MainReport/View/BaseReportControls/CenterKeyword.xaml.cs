/*
 * Code-behind for a WPF user control that only loads its XAML markup when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Report.Model.Common;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// CenterKeyword.xaml 的交互逻辑
    /// </summary>
    public partial class CenterKeyword : UserControl
    {
        #region 构造

        public CenterKeyword()
        {
            // Builds the control's XAML content, so it must run before any named element is used.
            InitializeComponent();
        }

        #endregion
    }
}
