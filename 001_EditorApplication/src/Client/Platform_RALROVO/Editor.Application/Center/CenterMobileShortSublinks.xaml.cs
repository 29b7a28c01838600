using System.Windows;
using System.Windows.Controls;
using Editor.CommonHelper;
using Editor.CommonHelper.KeyBoardControl;
using Editor.Model;
using Editor.BLL;
using Pro.Common;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using Editor.Application.Operate.EditPanel;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Center.CenterColumn;
using Editor.InterfaceModel;
using Editor.CommonHelper.ProAppinfo;
using Editor.CommonHelper.ProAppinfo.FilterSave;
using Editor.Application.Operate.OperateColumn;
using Editor.CommonHelper.Synchronized;
using Editor.Application.Operate.BatchOperate;
using System.Windows.Controls.Primitives;
using Editor.CommonHelper.ConfigHelper;
using Editor.CommonHelper.ExControls.ContextMenu;
using Editor.CommonHelper.ProAppinfo.ColumnConfig;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.CommonHelper.ExControls.Tooltip;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterMobileShortSublinks.xaml 的交互逻辑
    /// </summary>
    public partial class CenterMobileShortSublinks : UserControl
    {
        public CenterMobileShortSublinks()
        {
            InitializeComponent();
        }
    }
}
