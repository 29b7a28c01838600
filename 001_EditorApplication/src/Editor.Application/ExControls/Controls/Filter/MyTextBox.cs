/*
 * A TextBox that shows DefaultText whenever it is empty. It clears that text when the box gets
 * keyboard focus and puts it back when focus leaves an empty box. When IsDigitalText is set, typed
 * input with anything other than digits and dots is swallowed before it reaches the box.
 */
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Editor.Application.ExControls.Controls.Filter
{
    /// <summary>高级搜索行的值输入框：为空时显示 DefaultText；IsDigitalText 时只接受数字。</summary>
    public class MyTextBox : TextBox
    {
        private string _defaultText = "";

        public bool IsDigitalText { get; set; }

        public string DefaultText
        {
            get { return _defaultText; }
            set
            {
                // The shown text follows the new default only while the box is empty or still
                // shows the old default, so text the user typed is kept; a null default becomes
                // the empty string.
                if (string.IsNullOrEmpty(Text) || Text == _defaultText) Text = value ?? "";
                _defaultText = value ?? "";
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // The check compares with DefaultText, so a user value that happens to equal the
            // default is also cleared on focus.
            if (Text == DefaultText) Text = "";
            base.OnGotKeyboardFocus(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (Text == "") Text = DefaultText;
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            // Handled is set before base runs, so a rejected composition never reaches the box;
            // for example "5" or "." passes and "a" is blocked.
            e.Handled = IsDigitalText && !Regex.IsMatch(e.Text, @"^[0-9.]+$");
            base.OnPreviewTextInput(e);
        }
    }
}
