/*
 * Holds one combo-box entry: a display text and the value it stands for.
 */
namespace Editor.Domain.Common
{
    /// <summary>下拉框数据源的一项：显示的文字及其对应的枚举值。</summary>
    public class CommonControlItem
    {
        public CommonControlItem()
        {
        }

        public CommonControlItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }

        /// <summary>
        /// Returning Text lets a control that has no DisplayMemberPath set still show the label.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
