/*
 * String constants naming the list panel's text boxes, in six numbered groups of Title,
 * Description, Text and Url. Each constant's value is identical to its identifier, so a received
 * field name can be compared against these constants directly.
 */
namespace Editor.Domain.Controls
{
    /// <summary>列表面板文本框的名称（即其编辑时传递的字段名："Control_Title1" 对应列 Title1）。</summary>
    public static class ListsController
    {
        /// <summary>
        /// Group 1; groups 2 to 6 below repeat the same four fields with the next number, e.g.
        /// Control_Url3 maps to column Url3.
        /// </summary>
        public const string Control_Title1 = "Control_Title1";
        public const string Control_Description1 = "Control_Description1";
        public const string Control_Text1 = "Control_Text1";
        public const string Control_Url1 = "Control_Url1";
        public const string Control_Title2 = "Control_Title2";
        public const string Control_Description2 = "Control_Description2";
        public const string Control_Text2 = "Control_Text2";
        public const string Control_Url2 = "Control_Url2";
        public const string Control_Title3 = "Control_Title3";
        public const string Control_Description3 = "Control_Description3";
        public const string Control_Text3 = "Control_Text3";
        public const string Control_Url3 = "Control_Url3";
        public const string Control_Title4 = "Control_Title4";
        public const string Control_Description4 = "Control_Description4";
        public const string Control_Text4 = "Control_Text4";
        public const string Control_Url4 = "Control_Url4";
        public const string Control_Title5 = "Control_Title5";
        public const string Control_Description5 = "Control_Description5";
        public const string Control_Text5 = "Control_Text5";
        public const string Control_Url5 = "Control_Url5";
        public const string Control_Title6 = "Control_Title6";
        public const string Control_Description6 = "Control_Description6";
        public const string Control_Text6 = "Control_Text6";
        public const string Control_Url6 = "Control_Url6";
    }
}
