/*
 * Code-behind for a XAML-defined user control; its only logic is a constructor that loads the
 * control's markup.
 */
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.Operate.EditPanel;
using UserControl=System.Windows.Controls.UserControl;

namespace Editor.Application.Center {
    /// <summary>
    /// CenterPCShortSublinks.xaml 的交互逻辑
    /// </summary>
    public partial class CenterPCShortSublinks {
        #region constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public CenterPCShortSublinks() {
            // Must run before any code touches named XAML elements, since this call creates them
            // from the markup.
            InitializeComponent();
        }
        #endregion
    }
}
