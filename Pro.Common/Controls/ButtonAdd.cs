/*
 * Small Button subclass whose constructor sets default content, a minimum width of 22, a margin of
 * 2 and top alignment. Callers or styles can override any of these.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.Controls
{
    /// <summary>搜索条件行上的小按钮（加一行 / 删一行），默认内容“+”。</summary>
    public class ButtonAdd : Button
    {
        public ButtonAdd()
        {
            Content = "+";
            MinWidth = 22;
            Margin = new Thickness(2);
            VerticalAlignment = VerticalAlignment.Top;
        }
    }
}
