// Stand-in for FontAwesome.WPF (the Font Awesome icon controls, not served here): ImageAwesome with
// the icon and spin settings the XAML sets (xmlns http://schemas.fontawesome.io/icons/). Shows no glyph.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
    /// <summary>The icons that the XAML names.</summary>
    public enum FontAwesomeIcon
    {
        None = 0,
        Spinner = 0xf110
    }

    /// <summary>An icon image; holds which icon and whether it spins.</summary>
    public class ImageAwesome : Image
    {
        public FontAwesomeIcon Icon { get; set; }
        public bool Spin { get; set; }
    }
}
