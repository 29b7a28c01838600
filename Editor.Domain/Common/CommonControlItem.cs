namespace Editor.Domain.Common
{
    /// <summary>One entry of a combo source: the text shown and the enum value behind it.</summary>
    public class CommonControlItem
    {
        public CommonControlItem() { }

        public CommonControlItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
