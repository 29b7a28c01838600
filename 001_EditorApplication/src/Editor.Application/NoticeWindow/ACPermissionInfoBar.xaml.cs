/*
 * A user control with one permission button: each click records a tracking event and then opens
 * the payment window. The handler is wired in code after the XAML loads, and any exception in
 * wiring or handling is logged instead of thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Editor.Application.Manager;
using Jwsem.Tracking;
using Jwsem.Tracking.model;

namespace Editor.Application.NoticeWindow
{
    /// <summary>
    ///     ACPermissionInfoBar.xaml 的交互逻辑
    /// </summary>
    public partial class ACPermissionInfoBar : UserControl
    {
        public ACPermissionInfoBar()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since Button_Permission is set by the XAML load.
            InitializeControl();
        }

        private void InitializeControl()
        {
            try
            {
                Button_Permission.Click += Button_Permission_Click;
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("初始化工具栏出错!", exd);
            }
        }

        private void Button_Permission_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Tracking runs first, so a failure here skips opening the payment window.
                TrackingManager.ClickV2(EModuleCodeV2.正版申请, 2033000, "", "", EDepth.TrackDepthUser);
                CheckManager.ShowPaymentWindow("AC权限公告条");
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("打开账号权限标签出错", exd);
            }
        }
    }
}
