/*
 * Wires the main window. Buttons save the editor settings and open payment, tabs switch the
 * visible page, and the settings page loads its values once it has loaded.
 */
using System.Windows;
using Report.MainReport.Manage;

namespace Client
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Button_SaveEditorSetting.Click += (s, e) => MyEditorSetting.SaveConfig();
            //报告中心的升级入口：宿主可付款时打开宿主的支付，否则打开网站支付窗口
            Button_Upgrade.Click += (s, e) => CheckManager.ShowPaymentWindow();
            //选中的页签对应的部分显示，其余隐藏（界面建好之后才挂上）
            Tabs.SelectionChanged += (s, e) =>
            {
                // A page is shown only when its child index equals the tab index. A SelectedIndex
                // of -1 hides every page.
                for (int i = 0; i < Pages.Children.Count; i++)
                    Pages.Children[i].Visibility = i == Tabs.SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
            };
        }

        /// <summary>编辑器的设置页（其 LoadConfig/SaveConfig 由宿主调用）：显示当前值。</summary>
        private void MyEditorSetting_Loaded(object sender, RoutedEventArgs e)
        {
            MyEditorSetting.LoadConfig();
        }
    }
}
