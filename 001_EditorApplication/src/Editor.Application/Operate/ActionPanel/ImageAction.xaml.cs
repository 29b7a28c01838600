/*
 * Code-behind for the image list's action bar; XAML defines its content.
 */
using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    public partial class ImageAction : UserControl
    {
        public ImageAction()
        {
            InitializeComponent();
        }
    }
}
