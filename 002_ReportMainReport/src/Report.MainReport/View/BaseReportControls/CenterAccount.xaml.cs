/*
 * Code-behind for a WPF user control whose constructor builds the control from its XAML markup.
 */
namespace Report.MainReport.View.BaseReportControls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interop;
	using System.Windows.Media.Effects;
	using Report.MainReport.CustomControls;
	using System.Windows.Media.Animation;
	using Report.MainReport.View;
	using Report.Model;
	using System.Security.Cryptography;
	using System.Linq.Expressions;
	using Pro.Common;
	using Report.MainReport.CustomControls.CenterGrid;
	using Report.MainReport.Common;
	public partial class CenterAccount : UserControl
	{
		public CenterAccount()
		{
			// This must run before any named XAML element is used, because it loads the markup and
			// assigns those element fields.
			InitializeComponent();
		}
	}
}
