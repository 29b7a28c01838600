/*
 * CenterGroup is a user control whose constructor only runs InitializeComponent to build the
 * content declared in its markup, and it defines no other behaviour here.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using log4net;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.JwComboBox;
using System.ComponentModel;
using Pro.ExControls.UserControls.Filter;
using Editor.Domain.Common.TaskQueue;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using System.Windows.Controls.Primitives;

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
