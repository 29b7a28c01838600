/*
 * Lets enum members carry a display text through AttachBinderDataAttribute and reads it back with
 * reflection. The extension method looks up the member's public static field by name and returns
 * the attribute's text, falling back to the member name.
 */
using System;
using System.Reflection;

namespace Pro.Common
{
    /// <summary>给枚举成员附上显示文字：[AttachBinderData("暂停")]。</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class AttachBinderDataAttribute : Attribute
    {
        public AttachBinderDataAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    public static class EnumExtensions
    {
        /// <summary>成员的 AttachBinderData 文字；没有标注时为成员名，不是成员的值为数字文本，null 为空串。</summary>
        public static string GetAttachBinderData(this Enum value)
        {
            if (value == null) return string.Empty;
            string name = Enum.GetName(value.GetType(), value);
            // A value that matches no member has no name, so its ToString text is returned.
            if (name == null) return value.ToString();
            FieldInfo field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static);
            var attr = field == null ? null : field.GetCustomAttribute<AttachBinderDataAttribute>();
            return attr != null ? attr.Text : name;
        }
    }
}
