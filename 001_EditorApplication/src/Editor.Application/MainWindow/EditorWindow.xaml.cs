/*
 * Sets up the main editor view: the constructor loads configuration and registers the control with
 * MainManager, and on Loaded it shows or hides the permission bar and loads control data.
 */
using Editor.Application.Manager;
using System;
using System.Windows;
using System.Windows.Controls;
namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 主界面.xaml 的交互逻辑
    /// </summary>
    public partial class EditorWindow : UserControl
    {

        public EditorWindow()
        {
            // Setup errors are logged, not rethrown, so construction still completes.
            try
            {
                InitializeComponent();

                //初始化配置
                MainManager.ToLoadConfig("");
                MainManager.ToInitControl(this);
                // If an earlier step throws, this subscription is skipped and the Loaded work
                // never runs.
                this.Loaded += new RoutedEventHandler(EditorWindow_Loaded);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("主程序加载数据出错", ex);
            }
        }

        void EditorWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //未获高级创意权限时显示权限公告条（申请权限）
            MyACPermissionInfoBar.Visibility = CheckManager.Permission_AdvancedCreative(null, false) ? Visibility.Collapsed : Visibility.Visible;
            MainManager.ToLoadControlData();
        }
    }
}
