/*
 * A count label that joins a caption and a count into one TextBlock. A change to either property
 * reruns Update.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pro.ExControls.UserControls
{
    /// <summary>计数标签：RecordCountTextStr 后跟 SelectedCountTextStr（如“当前选中：3”）。</summary>
    public class RecordCount : UserControl
    {
        /// <summary>
        /// With both defaults, a new control shows the caption "已选中：" followed by 0, without any
        /// binding.
        /// </summary>
        public static readonly DependencyProperty RecordCountTextStrProperty = DependencyProperty.Register(
            "RecordCountTextStr", typeof(string), typeof(RecordCount), new PropertyMetadata("已选中：", OnTextChanged));

        public static readonly DependencyProperty SelectedCountTextStrProperty = DependencyProperty.Register(
            "SelectedCountTextStr", typeof(string), typeof(RecordCount), new PropertyMetadata("0", OnTextChanged));

        private readonly TextBlock _text = new TextBlock { VerticalAlignment = VerticalAlignment.Center };

        public RecordCount()
        {
            Content = _text;
            // Writes the defaults once, because the callbacks only run when a value changes.
            Update();
        }

        public string RecordCountTextStr
        {
            get { return (string)GetValue(RecordCountTextStrProperty); }
            set { SetValue(RecordCountTextStrProperty, value); }
        }

        public string SelectedCountTextStr
        {
            get { return (string)GetValue(SelectedCountTextStrProperty); }
            set { SetValue(SelectedCountTextStrProperty, value); }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RecordCount)d).Update();
        }

        private void Update()
        {
            // Plain concatenation with no separator, so the caption must carry its own colon or
            // spacing. A null part contributes nothing, because string concatenation treats null
            // as empty.
            _text.Text = RecordCountTextStr + SelectedCountTextStr;
        }
    }
}
