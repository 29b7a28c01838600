/*
 * The base dialog window. The constructor chooses an owner and a start position, and OnKeyDown
 * closes the window on Escape.
 */
using System.Windows;
using System.Windows.Input;

namespace Pro.ExControls.Windows
{
    /// <summary>
    /// 弹出窗口（多数对话框的基类）：不进任务栏、居中于主窗口；主窗口已加载时自动以它为 Owner，Esc 关闭。
    /// </summary>
    public class PopupWindow : Window
    {
        public PopupWindow()
        {
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Application app = Application.Current;
            // CheckAccess prevents reading MainWindow from a non-UI thread, where WPF would throw.
            // A window created there just centers on the screen.
            Window main = app != null && app.CheckAccess() ? app.MainWindow : null;
            // The owner must be a loaded window other than this one. Otherwise the window falls
            // back to centering on the screen, because CenterOwner needs an owner.
            if (main != null && main != this && main.IsLoaded) Owner = main;
            else WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Base handling and child controls run first, so a control that marks Escape as
            // handled keeps the dialog open.
            if (!e.Handled && e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }
        }
    }
}
