using Editor.Application.CustomCommands;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.JwBusySign;
using Editor.Application.Utilities;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.CustomControls.JwToolTip;
using Editor.BLL;
using Editor.Application.MessageWindows;
using Editor.Application.UCWindows;
using Editor.Application.Operate.Open_Select.Tag;
using Editor.Application.Operate.Tag_Backup_Import_Export;
using Editor.Application.Convert;
using Editor.Application.Operate.Download_Upload;
using Editor.Application.Facade;
using Editor.Application.CommonMethod;
namespace Editor.Application.Center
{
    /// <summary>
    /// CenterLists.xaml 的交互逻辑
    /// </summary>
    public partial class CenterLists : UserControl
    {
        public CenterLists()
        {
            this.InitializeComponent();
        }
    }
}
