using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>长链接的编辑位置 (CenterLinks); 没有编辑逻辑.</summary>
    public partial class LinksEdit : UserControl
    {
        public LinksEdit()
        {
            // Loads the XAML; named child elements stay null until this has run.
            InitializeComponent();
        }
    }
}
