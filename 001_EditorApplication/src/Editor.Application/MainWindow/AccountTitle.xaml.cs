/*
 * Code-behind for the account title bar control; its constructor only loads the XAML content,
 * whose account button AccountTitleHelper then wires up and relabels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 账户标题栏隐藏类 AccountTitle.xaml.cs
    /// </summary>
    public partial class AccountTitle : UserControl
    {
        /// <summary>
        /// 账户标题栏隐藏类
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AccountTitle()
            : base()
        {
            this.InitializeComponent();
        }
    }
}
