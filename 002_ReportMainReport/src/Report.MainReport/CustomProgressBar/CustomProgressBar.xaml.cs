/*
 * Code-behind for a progress window that the user can drag around the screen by pressing the left
 * mouse button anywhere on it.
 */
using System.Windows;
using System.Windows.Input;
using Report.MainReport.Log;

namespace Report.MainReport.CustomProgressBar
{
    /// <summary>
    /// CustomProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class CustomProgressBar
    {
        public CustomProgressBar()
        {
            InitializeComponent();
        }

        private void CustomProgressBar_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
