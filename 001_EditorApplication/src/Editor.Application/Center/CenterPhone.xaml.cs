/*
 * Code-behind for the phone list screen; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>电话列表（CenterPhoneHelper 驱动）。</summary>
    public partial class CenterPhone : UserControl
    {
        public CenterPhone()
        {
            InitializeComponent();
        }
    }
}
