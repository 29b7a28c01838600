/*
 * Input controls for the edit panel and the tree search. EditorTextBox coordinates three pieces of
 * state, the placeholder flag, the value at focus and the default text, through its focus, text
 * and key handlers. Gaining focus hides the placeholder and records the start value. Losing focus,
 * or pressing Enter, commits a changed trimmed value, and losing focus also shows the placeholder
 * again when the box is empty. The field name reported with each event comes from ToString.
 */
using Editor.Domain.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Editor.Application.CustomControls.JwTextBox
{
    /// <summary>
    /// 编辑面板的输入框：失去焦点或回车时，值变了就发 ValueChanged(字段名, 值)；每次输入发 TextChanged(字段名, 值)。
    /// 字段名 = FieldPrefix + x:Name 去掉 "TextBox_" 前缀（ToString）。空且未获焦点时以灰字显示 DefaultText（此时 Text == DefaultText）。
    /// </summary>
    public class EditorTextBox : TextBox
    {
        public Func<DBKey> GetDBKey;
        public Func<Window> GetOwner;
        public Action<object, string> ValueChanged;
        /// <summary>
        /// Hides TextBox.TextChanged with a delegate field that receives the box and its trimmed
        /// text; the base event is still raised and is handled in the constructor.
        /// </summary>
        public new Action<object, string> TextChanged;

        private string _defaultText = "";
        private string _startValue = "";
        /// <summary>
        /// True while Text holds the placeholder rather than user input.
        /// </summary>
        private bool _showingDefault;

        public string DefaultText
        {
            get { return _defaultText; }
            // 先撤下正显示的旧占位字，否则随后写入的值仍被当作占位字（灰字、不发 TextChanged、获焦点时被清空）
            set
            {
                HideDefault();
                _defaultText = value ?? "";
                ShowDefault();
            }
        }

        /// <summary>字段名前缀（沿元素树向下继承）：面板按 "TextBox_X"（橱窗、电话）或 "Control_X"（列表）比较字段名时设在面板上。</summary>
        public static readonly DependencyProperty FieldPrefixProperty = DependencyProperty.RegisterAttached("FieldPrefix", typeof(string), typeof(EditorTextBox), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.Inherits));

        public static void SetFieldPrefix(DependencyObject aElement, string aPrefix)
        {
            aElement.SetValue(FieldPrefixProperty, aPrefix);
        }

        public static string GetFieldPrefix(DependencyObject aElement)
        {
            return (string)aElement.GetValue(FieldPrefixProperty);
        }

        public EditorTextBox()
        {
            base.TextChanged += (s, e) =>
            {
                // Any text other than the placeholder ends placeholder mode and restores the
                // normal foreground.
                if (_showingDefault && Text != _defaultText)
                {
                    _showingDefault = false;
                    ClearValue(ForegroundProperty);
                }
                // No TextChanged is sent while the placeholder is shown. HideDefault clears the
                // flag before emptying Text, so focusing a box that shows a placeholder sends
                // TextChanged with an empty string.
                if (!_showingDefault && TextChanged != null) TextChanged(this, GetTextTrim());
            };
            GotKeyboardFocus += (s, e) =>
            {
                HideDefault();
                // Recorded after the placeholder is removed, so the start value is the real text,
                // or empty if only the placeholder was shown.
                _startValue = Text;
            };
            LostKeyboardFocus += (s, e) =>
            {
                Commit();
                ShowDefault();
            };
            // Enter commits only in single-line boxes; with AcceptsReturn it inserts a line break,
            // and the value is committed when focus is lost.
            KeyDown += (s, e) => { if (e.Key == Key.Enter && !AcceptsReturn) Commit(); };
        }

        /// <summary>去掉首尾空白的输入值（显示默认字时为空）。</summary>
        public string GetTextTrim()
        {
            return _showingDefault ? "" : (Text ?? "").Trim();
        }

        private void Commit()
        {
            string value = GetTextTrim();
            // Both sides are trimmed, so changing "abc" to "abc " sends nothing.
            if (value == (_startValue ?? "").Trim()) return;
            // Updating the start value stops a second Enter or the later focus loss from resending
            // the same value.
            _startValue = value;
            if (ValueChanged != null) ValueChanged(this, value);
        }

        private void ShowDefault()
        {
            // The placeholder is shown only in an empty, unfocused box with non-empty default
            // text, and never twice.
            if (_showingDefault || IsKeyboardFocused || !string.IsNullOrEmpty(Text) || _defaultText == "") return;
            _showingDefault = true;
            Text = _defaultText;
            Foreground = Brushes.Gray;
        }

        private void HideDefault()
        {
            if (!_showingDefault) return;
            _showingDefault = false;
            Text = "";
            ClearValue(ForegroundProperty);
        }

        public override string ToString()
        {
            string name = Name ?? "";
            // With prefix "Control_" and name "TextBox_Title1" this gives "Control_Title1"; a name
            // without the TextBox_ prefix is kept whole.
            return GetFieldPrefix(this) + (name.StartsWith("TextBox_") ? name.Substring("TextBox_".Length) : name);
        }
    }
}

namespace Editor.Application.CustomControls.JwSearchTextBox
{
    /// <summary>选择树上方的搜索框：回车发 SearchEvent(去空白的文字)。</summary>
    public class SearchTextBox : TextBox
    {
        public Action<string> SearchEvent;

        public SearchTextBox()
        {
            // Enter fires even when the box is empty, sending an empty string.
            KeyDown += (s, e) => { if (e.Key == Key.Enter && SearchEvent != null) SearchEvent(GetSearchTextTrim()); };
        }

        public string GetSearchTextTrim()
        {
            return (Text ?? "").Trim();
        }
    }
}

namespace Editor.Application.CustomControls.JwPicTextBlock
{
    /// <summary>图片创意的预览块。</summary>
    public class PicTextBlock : TextBlock
    {
        public void LoadIdea(PicIdeaPreviewModel aModel)
        {
            PreviewHelper.PreviewIdea(aModel, this);
        }
    }
}
