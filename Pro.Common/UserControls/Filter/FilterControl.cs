/*
 * A one-line bar showing a filter description. Both dependency properties route into Update, which
 * copies them onto a single TextBlock, so the text, its tooltip and its visibility stay in step
 * with bindings. The constructor calls Update once because change callbacks do not run for default
 * values.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>筛选条件条：显示当前筛选说明 FilterTextContext，FilterTextVisibility 控制它是否显示。</summary>
    public class FilterControl : UserControl
    {
        public static readonly DependencyProperty FilterTextContextProperty = DependencyProperty.Register(
            "FilterTextContext", typeof(string), typeof(FilterControl), new PropertyMetadata(string.Empty, OnChanged));

        public static readonly DependencyProperty FilterTextVisibilityProperty = DependencyProperty.Register(
            "FilterTextVisibility", typeof(Visibility), typeof(FilterControl), new PropertyMetadata(Visibility.Collapsed, OnChanged));

        /// <summary>
        /// Character-ellipsis trimming keeps long descriptions on one line; the tooltip set in
        /// Update carries the full text.
        /// </summary>
        private readonly TextBlock _text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };

        public FilterControl()
        {
            Content = _text;
            Update();
        }

        public string FilterTextContext
        {
            get { return (string)GetValue(FilterTextContextProperty); }
            set { SetValue(FilterTextContextProperty, value); }
        }

        public Visibility FilterTextVisibility
        {
            get { return (Visibility)GetValue(FilterTextVisibilityProperty); }
            set { SetValue(FilterTextVisibilityProperty, value); }
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FilterControl)d).Update();
        }

        private void Update()
        {
            _text.Text = FilterTextContext;
            // Empty text gets no tooltip, so hovering over an empty bar shows nothing.
            _text.ToolTip = string.IsNullOrEmpty(FilterTextContext) ? null : FilterTextContext;
            // Only the inner TextBlock collapses; the FilterControl's own Visibility is never
            // changed here.
            _text.Visibility = FilterTextVisibility;
        }
    }
}
