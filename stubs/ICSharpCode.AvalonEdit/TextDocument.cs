// 替身：代替 ICSharpCode.AvalonEdit.Document.TextDocument 和 DocumentLine（AvalonEdit，此处包源
// 不提供）：文本及其各行，与 AvalonEdit 一样按 \r\n、\n 或 \r 分行。
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>编辑器的文本。</summary>
    public class TextDocument
    {
        private string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            // Null becomes empty text here; AvalonEdit's TextDocument throws
            // ArgumentNullException.
            set { _text = value ?? string.Empty; }
        }

        /// <summary>各行（至少一行；空文本有一个空行）。</summary>
        public IList<DocumentLine> Lines
        {
            // Builds a new list on each read; AvalonEdit keeps one live collection.
            get
            {
                var lines = new List<DocumentLine>();
                int start = 0;
                for (int i = 0; i < _text.Length; i++)
                {
                    char c = _text[i];
                    if (c != '\r' && c != '\n') continue;
                    lines.Add(new DocumentLine(start, i - start));
                    if (c == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n') i++;
                    start = i + 1;
                }
                lines.Add(new DocumentLine(start, _text.Length - start));
                return lines.AsReadOnly();
            }
        }

        public string GetText(int offset, int length)
        {
            return _text.Substring(offset, length);
        }
    }

    /// <summary>一行：起始位置，以及不含换行符的长度。</summary>
    public class DocumentLine
    {
        public DocumentLine(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; private set; }
        public int Length { get; private set; }
    }
}
