using System.Windows.Controls;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>电脑短子链的编辑位置 (CenterPCShortSublinks); 没有编辑逻辑.</summary>
    public partial class PCShortSublinksEdit : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this panel has no editing logic.
        /// </summary>
        public PCShortSublinksEdit()
        {
            InitializeComponent();
        }
    }
}
