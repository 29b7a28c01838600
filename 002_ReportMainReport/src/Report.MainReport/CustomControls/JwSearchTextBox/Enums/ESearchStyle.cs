/*
 * Two members: Default is 0, so an unset value reads as Default, and NoBorder is 1.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Threading;

namespace Report.MainReport.CustomControls.JwSearchTextBox
{
    public enum ESearchStyle
    {
        Default,
        NoBorder,
    }
}
