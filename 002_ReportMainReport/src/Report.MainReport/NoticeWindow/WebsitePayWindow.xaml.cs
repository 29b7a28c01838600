/*
 * Shows a guide window that points the user to the payment web page. On creation it records a
 * tracking display event and wires up the buttons. The go button records a click event and opens a
 * fixed page in the default browser. Close and cancel only close the window, and dragging with the
 * left button moves it.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Report.Model.Log;

namespace Report.MainReport.NoticeWindow
{
    /// <summary>
    /// WebsitePayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebsitePayWindow : System.Windows.Window
    {
        public WebsitePayWindow()
        {
            InitializeComponent();
            InitAction();
        }

        private void InitAction() 
        {
            try
            {
                // Records that the window was shown at parent depth; the click handler below
                // records its event at active depth.
                TrackingManager.Show(EModuleCode.ReportCommon, 203, "支付功能预览", EDepth.Parent, "");

                Button_Go.Click += Button_Go_Click;
                Button_Cancel.Click += Button_Cancel_Click;
                Button_Close.Click += Button_Close_Click;
                this.MouseMove += WinFrame_MouseMove;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("支付功能引导窗口，初始化异常", ex);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 跳转扫码购买页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Go_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TrackingManager.Click(EModuleCode.ReportCommon, 204, "支付功能预览-立即升级", EDepth.Active, "");

                // Opens the page through the shell so the default browser handles it. The window
                // stays open afterwards, and only close or cancel dismiss it.
                Process.Start(new ProcessStartInfo(@"http://print.example/") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("支付功能引导窗口，点击升级异常", ex);
            }
        }

        /// <summary>
        /// 窗口拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WinFrame_MouseMove(object sender, MouseEventArgs e)
        {
            // The left-button check is needed because DragMove throws InvalidOperationException
            // when the button isn't pressed.
            if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
