/*
 * Code-behind for the CenterPlan user control; its constructor only builds the XAML-defined visual
 * tree and adds no state or logic of its own.
 */
using Editor.Domain;
using Pro.Common;
using Pro.ExControls.UserControls.Filter;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Editor.Application.CustomControls.CustomDataGrid;
using static Editor.Application.Center.CenterPlan;
using System.ComponentModel.Design;
using Editor.Application.Operate.ActionPanel;
using System.Collections.Concurrent;
using Pro.ExControls.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterPlan.xaml 的交互逻辑
    /// </summary>
    public partial class CenterPlan : UserControl
    {

        public CenterPlan()
        {

            // InitializeComponent loads the compiled XAML and assigns named elements, so any code
            // using those elements must run after this call.
            InitializeComponent();

           
        }
    }
}
