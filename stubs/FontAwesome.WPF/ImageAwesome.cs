// 替身：代替 FontAwesome.WPF（Font Awesome 图标控件，此处包源不提供）：ImageAwesome，带有
// XAML 设置的图标和旋转属性（xmlns http://schemas.fontawesome.io/icons/）。不显示图形。
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
    /// <summary>XAML 用到的图标。</summary>
    public enum FontAwesomeIcon
    {
        None = 0,
        Spinner = 0xf110
    }

    /// <summary>图标图片：记下是哪个图标、是否旋转。</summary>
    public class ImageAwesome : Image
    {
        /// <summary>
        /// Draws nothing; the real control renders and spins the glyph.
        /// </summary>
        public FontAwesomeIcon Icon { get; set; }
        public bool Spin { get; set; }
    }
}
