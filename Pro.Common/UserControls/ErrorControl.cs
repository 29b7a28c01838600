/*
 * A red message list that becomes visible only when ErrorSource holds at least one string. The
 * change callback both refills the list and toggles Visibility.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pro.ExControls.UserControls
{
    /// <summary>编辑面板的错误提示：逐行显示 ErrorSource，没有错误时隐藏。</summary>
    public class ErrorControl : UserControl
    {
        /// <summary>
        /// The callback fires only when a different list instance is assigned. Adding to the same
        /// list changes nothing on screen, so assign a new list to refresh.
        /// </summary>
        public static readonly DependencyProperty ErrorSourceProperty = DependencyProperty.Register(
            "ErrorSource", typeof(List<string>), typeof(ErrorControl), new PropertyMetadata(null, OnErrorSourceChanged));

        private readonly ItemsControl _list = new ItemsControl();

        public ErrorControl()
        {
            Foreground = Brushes.Red;
            Content = _list;
            Visibility = Visibility.Collapsed;
        }

        public List<string> ErrorSource
        {
            get { return (List<string>)GetValue(ErrorSourceProperty); }
            set { SetValue(ErrorSourceProperty, value); }
        }

        private static void OnErrorSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ErrorControl)d;
            var errors = e.NewValue as List<string>;
            // A copy is displayed, so later edits to the caller's list do not appear until
            // ErrorSource is set again.
            control._list.ItemsSource = errors == null ? null : new List<string>(errors);
            // Null and empty lists both collapse the control, so it takes no layout space.
            control.Visibility = errors != null && errors.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
