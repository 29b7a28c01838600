/*
 * Code-behind for a WPF user control whose constructor builds its XAML-defined content and then
 * runs InitBussiness.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.JwBusySign;
using Editor.Application.CustomControls.JwComboBox;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.BLL;
using Editor.Domain;
using Pro.ExControls.UserControls;
using Pro.ExControls.UserControls.Filter;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterIdea.xaml 的交互逻辑
    /// </summary>
    public partial class CenterIdea : UserControl
    {
        public CenterIdea()
        {
            // Runs first so that the elements declared in XAML exist before InitBussiness executes
            // on the next line.
            InitializeComponent();
            this.InitBussiness();
        }
    }
}
