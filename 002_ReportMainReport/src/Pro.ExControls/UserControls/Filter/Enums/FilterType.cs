/*
 * Enum with three members, numbered 0 to 2; an unset field holds None.
 */
using System.Windows;
using System.Windows.Markup;

namespace Pro.ExControls.UserControls.Filter
{
    public enum FilterType
    {
        None,
        FilterLabel,
        FilterText,
    }
}
