using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Common;
using Editor.Domain.Common.EditExport;
using Editor.Domain.CommEnum;
using log4net;
using Editor.Domain.Manager.UI;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.CommDataGrid;
using Editor.Application.CustomControls.JwComboBox;
using Editor.Domain.Manager;
using System.ComponentModel;
using Editor.Domain.Common.QueryParams;
using Pro.ExControls.UserControls.Filter;
using Editor.Domain.Common.ExportHelper;
using Editor.Domain.Common.Utils;
using Editor.Application.Center.SyncConfig;
using Editor.Application.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.Common.ToolBar;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using Editor.Domain.Params;
using System.Windows.Controls.Primitives;
using Editor.Application.UI.Component;

namespace Editor.Application.Center
{
	public partial class CenterGroup : UserControl
	{
		public CenterGroup()
		{
			InitializeComponent();
		}
	}		
}
