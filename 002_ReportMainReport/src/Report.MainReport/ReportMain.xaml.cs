/*
 * Hosts the main report view: construction loads configuration and initializes the control layer
 * with this control, and once the control is loaded it records a tracking event, loads control
 * data and creates the helper that the public back-task methods forward to.
 */
using Report.MainReport.Manage;
using Report.Model.Common;
using System.Windows;
using System.Windows.Controls;
using Report.MainReport.BackTaskBar;
using Jwsem.Tracking;
using Report.Model.Language;
using Jwsem.Tracking.model;

namespace Report.MainReport
{
	/// <summary>
	/// ReportMain.xaml 的交互逻辑
	/// </summary>
	public partial class ReportMain : UserControl
	{
		BackTaskBarHelper bthelper;
		public ReportMain()
		{
			InitializeComponent();
			//初始化配置
            MainManager.ToLoadConfig();
			//初始化控制层
            MainManager.ToInitControl(this);
			this.Loaded += new RoutedEventHandler(ReportMain_Loaded);
		}

		void ReportMain_Loaded(object sender, RoutedEventArgs e)
		{	//埋点
            TrackingManager.Show(Jwsem.Tracking.model.EModuleCode.HaoBao, 2, LangConsts.NLangtype0, EDepth.Common);
			//加载数据
            MainManager.ToLoadControlData();

			// bthelper is set only here, so the back-task methods below fail if they are called
			// before Loaded fires.
			bthelper = new BackTaskBarHelper(ReportTaskBar);
		}

		#region 提供访问
		
		public void AddBackTask(TaskCommand command)
		{
			this.bthelper.AddBackTask(command);
		}
		
		public void RemoveBackTask(TaskCommand aComm)
		{
			this.bthelper.RemoveBackTask(aComm);
		}

        public void ReturenBackTask(TaskCommand aComm)
        {
            this.bthelper.ReturenBackTask(aComm);
        }
		#endregion
	}
}
