// Stand-in for ICSharpCode.AvalonEdit.Editing.TextArea (AvalonEdit, not served here): the editing
// area of a TextEditor, here only its document.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea
    {
        public TextArea(TextDocument document) { Document = document; }

        public TextDocument Document { get; private set; }
    }
}
