/*
 * WPF user control whose code-behind only loads its XAML-defined layout; it holds no state or
 * logic of its own.
 */
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.JwBusySign;
using System.Windows;
using System.Windows.Controls;
using Editor.BLL;
namespace Editor.Application.Center
{
    /// <summary>
    /// CenterLists.xaml 的交互逻辑
    /// </summary>
    public partial class CenterLists : UserControl
    {
        public CenterLists()
        {
            // Loads and connects the XAML markup; skipping it leaves the control empty and its
            // named elements null.
            this.InitializeComponent();
        }
    }
}
