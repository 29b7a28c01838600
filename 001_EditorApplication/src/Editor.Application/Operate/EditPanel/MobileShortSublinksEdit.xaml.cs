using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>移动短子链的编辑位置 (CenterMobileShortSublinks); 没有编辑逻辑.</summary>
    public partial class MobileShortSublinksEdit : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this panel has no editing logic.
        /// </summary>
        public MobileShortSublinksEdit()
        {
            InitializeComponent();
        }
    }
}
