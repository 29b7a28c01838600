/*
 * TextBox for multi-line search input. Enter without Shift is swallowed and raises the bubbling
 * Search routed event instead of adding a line. Shift+Enter falls through to normal handling,
 * which inserts a line because AcceptsReturn is on. GetLines gives a handler the trimmed,
 * non-empty lines.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Pro.ExControls.Controls
{
    /// <summary>多行搜索框：每行一个条件；回车发出 Search，Shift+回车换行。</summary>
    public class MultTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent(
            "Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MultTextBox));

        public MultTextBox()
        {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.NoWrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        /// <summary>去掉首尾空白后不为空的各行。</summary>
        public List<string> GetLines()
        {
            var lines = new List<string>();
            // Splitting on '\n' alone is enough, because Trim then removes the '\r' of Windows
            // line breaks. A null Text gives an empty list.
            foreach (string line in (Text ?? string.Empty).Split('\n'))
            {
                string t = line.Trim();
                if (t.Length > 0) lines.Add(t);
            }
            return lines;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handled in the preview phase so the TextBox never sees this Enter. Ctrl+Enter and
            // Alt+Enter also raise Search, since only Shift is tested.
            if (e.Key == Key.Enter && (Keyboard.Modifiers & ModifierKeys.Shift) == 0)
            {
                e.Handled = true;
                RaiseEvent(new RoutedEventArgs(SearchEvent, this));
                return;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
