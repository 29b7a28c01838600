/*
 * Code-behind for the phone list's action bar; the buttons come from its XAML markup.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>电话列表的操作按钮（与其它列表相同的一排）。</summary>
    public partial class PhoneAction : UserControl
    {
        public PhoneAction()
        {
            InitializeComponent();
        }
    }
}
