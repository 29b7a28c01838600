// Stand-in for ICSharpCode.AvalonEdit.Document.TextDocument and DocumentLine (AvalonEdit, not
// served here): the text and its lines, split at \r\n, \n or \r as AvalonEdit does.
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>The text of an editor.</summary>
    public class TextDocument
    {
        private string _text = string.Empty;

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        /// <summary>The lines (always at least one; an empty text has one empty line).</summary>
        public IList<DocumentLine> Lines
        {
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

    /// <summary>One line: where it starts and its length without the line break.</summary>
    public class DocumentLine
    {
        public DocumentLine(int offset, int length) { Offset = offset; Length = length; }

        public int Offset { get; private set; }
        public int Length { get; private set; }
    }
}
