/*
 * A WPF user control whose content is defined entirely in XAML.
 */
namespace Editor.Application.Center
{
    using System.Windows.Controls;

    public partial class CenterGuides : UserControl
    {
        public CenterGuides()
        {
            // Loads the XAML markup; without this call the control stays empty.
            this.InitializeComponent();
        }
    }
}
