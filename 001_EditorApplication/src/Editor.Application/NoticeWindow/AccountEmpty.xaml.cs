/*
 * A notice window in which close and cancel just close it, while the goto button first runs the
 * account-management callback, if one is set, and then closes.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.BLL.Factory;
using Editor.Domain.Common;

namespace Editor.Application.NoticeWindow
{
    /// <summary>
    ///     AccountEmpty.xaml 的交互逻辑
    /// </summary>
    public partial class AccountEmpty
    {
        public AccountEmpty()
        {
            InitializeComponent();
            button_close.Click += button_close_Click;
            button_cancel.Click += button_cancel_Click;
            button_goto.Click += button_goto_Click;
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void button_goto_Click(object sender, RoutedEventArgs e)
        {
            // GotoAccountManage may be null, so it is checked; the window closes either way.
            if (AccountManager.GotoAccountManage != null) AccountManager.GotoAccountManage();
            Close();
        }
    }
}
