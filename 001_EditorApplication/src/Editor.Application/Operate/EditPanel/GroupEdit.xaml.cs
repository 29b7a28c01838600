/*
 * Code-behind for the group edit panel; its constructor only builds the controls declared in its
 * XAML and adds no logic of its own.
 */
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// GroupEdit.xaml 的交互逻辑
    /// </summary>
    public partial class GroupEdit : UserControl
    {
        public GroupEdit()
        {
            InitializeComponent();
        }
    }
}
