using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Report.DataInterface.Utility;
using Report.MainReport.ViewModel;
using Report.Model.Common;
using Report.Model.SEM;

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
            InitializeComponent();
        }

        #endregion
    }
}
