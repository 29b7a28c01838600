using System.Windows;
using System.Windows.Controls;
using DataGridExtensions;
using Privonex.Tracking;
using Privonex.Tracking.Entity;
using Editor.Application.CustomControls.CService;
using Editor.Application.CustomPanels;
using System.ComponentModel;
using Editor.Application.Operate.EditPanel;
using Pro.Common.Extensions;
using Editor.Domain.DataModel;
using Editor.Domain;
using Editor.BLL;
using Pro.Common;
using Microsoft.StackHelp.MessageDetect;
using Pro.Common.MessageDetect;
using Editor.Domain.MessageDetect;
using Editor.BLL.MessageDetect;
using PlanKeyword = Privonex.AdSDK.Entity.PlanKeyword;
using PandaAPI = Privonex.AdSDK.API.Pandatv2;
using Response = Privonex.AdSDK.Response;
using Pro.Common.Converter;

namespace Editor.Application.Center
{
	public partial class CenterKeyword : UserControl
	{
		#region 构造函数
		/// <summary>
		/// 构造函数
		/// </summary>
		public CenterKeyword()
		{
			InitializeComponent();
			base.Loaded += new RoutedEventHandler(CenterKeyword_Loaded);
		}

		#endregion

	}
}
