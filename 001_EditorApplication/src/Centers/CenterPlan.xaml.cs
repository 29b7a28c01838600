using Editor.Domain;
using Pro.Common;
using Pro.ExControls.UserControls.Filter;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Log;
using Editor.Application.Log.Model;
using static Editor.Application.Center.CenterPlan;
using System.ComponentModel.Design;
using Editor.Application.Center.ThirdWindow;
using Editor.Application.CustomControls.CustomDataGrid.Columns;
using Editor.Application.Operate.BaseOperate;
using Editor.Application.Operate.ActionPanel;
using System.Collections.Concurrent;
using Editor.DalInterface;
using Editor.Application.ExportFile.CsvHelper;
using Editor.Application.Lib.NewAccount;
using Pro.ExControls.Controls;
using Editor.QH.AdManagement.UserControls.Charts;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterPlan.xaml 的交互逻辑
    /// </summary>
    public partial class CenterPlan : UserControl
    {

        public CenterPlan()
        {

            InitializeComponent();

           
        }
    }
}
