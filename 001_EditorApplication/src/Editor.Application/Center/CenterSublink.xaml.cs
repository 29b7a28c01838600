/*
 * Backs a WPF user control whose constructor only loads its markup-declared content.
 */
using System.Windows.Controls;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterSublink.xaml 的交互逻辑
    /// </summary>
    public partial class CenterSublink : UserControl
    {
        public CenterSublink()
        {
            // Without this call, none of the XAML-declared elements are created.
            InitializeComponent();
        }
    }
}
