// 替身：代替 ICSharpCode.AvalonEdit.Editing.TextArea（AvalonEdit，此处包源不提供）：TextEditor 的
// 编辑区，这里只有它的文档。
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// A plain class here; AvalonEdit's TextArea is a Control.
    /// </summary>
    public class TextArea
    {
        public TextArea(TextDocument document)
        {
            Document = document;
        }

        public TextDocument Document { get; private set; }
    }
}
