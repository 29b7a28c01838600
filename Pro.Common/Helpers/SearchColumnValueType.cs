/*
 * The numeric values follow declaration order, starting at 0 for String.
 */
namespace Pro.Common
{
    /// <summary>搜索列的取值控件类型：文本、数字、日期、多选集合。</summary>
    public enum SearchColumnValueType
    {
        String,
        Digital,
        DateTime,
        Collection,
    }
}
