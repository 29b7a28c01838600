/*
 * WPF user control that builds its XAML-defined content and defers further setup to a handler on
 * its Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Editor.Application.Operate.EditPanel;
using Editor.Domain;
using Editor.BLL;
using Pro.Common;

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
			// Loaded can fire again if the control is removed and re-added to the visual tree, so
			// the handler may run more than once.
			base.Loaded += new RoutedEventHandler(CenterKeyword_Loaded);
		}

		#endregion

	}
}
