/*
 * WPF user control code-behind whose only work is loading its XAML-defined layout when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Domain;
using Pro.ExControls.UserControls;
namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// KeywordEdit.xaml 的交互逻辑
    /// </summary>
    public partial class KeywordEdit : UserControl
    {
        public KeywordEdit()
        {
            // Must run before anything touches the control, or elements declared in its markup
            // stay unbuilt.
            InitializeComponent();
        }
    }
}
