/*
 * Code-behind for a XAML view whose constructor only builds the markup-defined elements.
 */
namespace Editor.Application.Center
{
    /// <summary>
    /// 链接中心
    /// </summary>
    public partial class CenterLinks
    {
        #region 构造函数


        public CenterLinks()
        {
            // Named elements from the markup exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
