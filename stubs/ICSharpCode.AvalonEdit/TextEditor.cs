// 替身：代替 ICSharpCode.AvalonEdit.TextEditor（AvalonEdit 文本编辑器，此处包源不提供）：
// 边框内一个普通的多行 TextBox，带编辑器的 Text、Document、TextArea 和 TextChanged。
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>用普通 TextBox 实现的文本编辑器；文档随文本更新。</summary>
    public class TextEditor : Control
    {
        /// <summary>
        /// A bindable dependency property here; AvalonEdit's Text is a plain property over the
        /// document.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextEditor), new FrameworkPropertyMetadata(string.Empty, OnTextChanged));

        private readonly TextDocument _document = new TextDocument();
        private readonly TextArea _textArea;

        public TextEditor()
        {
            _textArea = new TextArea(_document);
            var box = new FrameworkElementFactory(typeof(TextBox));
            box.SetValue(TextBox.AcceptsReturnProperty, true);
            box.SetValue(TextBox.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            box.SetBinding(Control.BorderThicknessProperty, new Binding("BorderThickness") { RelativeSource = RelativeSource.TemplatedParent });
            box.SetBinding(Control.BorderBrushProperty, new Binding("BorderBrush") { RelativeSource = RelativeSource.TemplatedParent });
            box.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            Template = new ControlTemplate(typeof(TextEditor)) { VisualTree = box };
        }

        /// <summary>文本改变后触发。</summary>
        public event EventHandler TextChanged;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Read-only here; AvalonEdit lets the document be replaced.
        /// </summary>
        public TextDocument Document
        {
            get { return _document; }
        }

        public TextArea TextArea
        {
            get { return _textArea; }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (TextEditor)d;
            editor._document.Text = (string)e.NewValue;
            var handler = editor.TextChanged;
            if (handler != null) handler(editor, EventArgs.Empty);
        }
    }
}
