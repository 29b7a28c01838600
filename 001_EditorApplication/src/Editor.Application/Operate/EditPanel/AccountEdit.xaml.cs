/*
 * Code-behind for the account edit panel; its constructor only builds the controls its XAML
 * declares.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    public partial class AccountEdit : UserControl
    {
        public AccountEdit()
        {
            InitializeComponent();
        }
    }
}
