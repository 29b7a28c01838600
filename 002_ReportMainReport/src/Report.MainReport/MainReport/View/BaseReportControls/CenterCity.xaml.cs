using System.Windows;
using System.Windows.Controls;
using Report.MainReport.Common;
using Report.MainReport.View.Flyout;
using Report.MainReport.ViewModel.BaseReportVMControls;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns.ColumnCtrl;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns.ColumnCtrl.CenterColumn;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns.ColumnCtrlSt;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns.ColumnCtrlSt.CenterColumn;
using Report.MainReport.ViewModel.BaseReportVMControls.Columns.ColumnCtrlSt.Select;
using Report.Model.GenEntity;
using Report.Model.MainEntity;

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
            InitializeComponent();
        }
    }
}
