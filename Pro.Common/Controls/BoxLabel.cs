/*
 * Label preset for checkbox cells. The transparent background, rather than none, makes empty space
 * inside the label respond to clicks, and there is no padding and the content is centered both
 * ways.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Report.ExControls.Controls
{
    /// <summary>表格单元里包住勾选框的标签，整块可点（背景透明也参与命中测试），Tag 带行的标识。</summary>
    public class BoxLabel : Label
    {
        public BoxLabel()
        {
            Background = Brushes.Transparent;
            Padding = new Thickness(0);
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
        }
    }
}
