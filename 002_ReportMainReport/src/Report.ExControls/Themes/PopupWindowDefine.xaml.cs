/*
 * Code-behind for a resource dictionary; its constructor does no work of its own.
 */
using System.Windows;
using System.Windows.Controls;



namespace Report.ExControls.Themes
{
    /// <summary>
    /// PopupWindowDefine.xaml 的交互逻辑
    /// </summary>
    public partial class PopupWindowClass : ResourceDictionary
    {
        public PopupWindowClass()
        {
          
        }
    }
}
