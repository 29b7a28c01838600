using ICSharpCode.AvalonEdit;

namespace Pro.ExControls.Controls
{
    /// <summary>标签编辑框：AvalonEdit 文本编辑器（每行一个标签）。</summary>
    public class ProTextEditor : TextEditor
    {
    }
}
