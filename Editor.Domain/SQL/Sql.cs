/*
 * Data shapes for search conditions over the JW_* tables. A SqlWhere is either a single comparison
 * of a column against a value or another column, or, when Search is AND, a bracketed group of
 * nested SqlWhere items. Each item's Connection joins it to the item before it. ESqlSearchSign
 * members carry their display text through AttachBinderData.
 */
using System.Collections.Generic;
using Editor.Domain.SQL.Enum;
using Pro.Common;

namespace Editor.Domain.SQL.Enum
{
    /// <summary>一个条件的比较方式；AND 表示一组条件，组内 Wheres 按各自的 Connection 连接。</summary>
    public enum ESqlSearchSign
    {
        /// <summary>
        /// The numeric values are explicit, so changing one changes the meaning of any stored or
        /// serialized code.
        /// </summary>
        [AttachBinderData("等于")] Equal = 0,
        [AttachBinderData("不等于")] NotEqual = 1,
        [AttachBinderData("大于")] GreaterThan = 2,
        [AttachBinderData("大于等于")] GreaterThanOrEqual = 3,
        [AttachBinderData("小于")] LessThan = 4,
        [AttachBinderData("小于等于")] LessThanOrEqual = 5,
        [AttachBinderData("包含")] Like = 6,
        [AttachBinderData("不包含")] NotLike = 7,
        [AttachBinderData("属于")] IN = 8,
        [AttachBinderData("组合")] AND = 9,
    }

    /// <summary>条件与前一个条件的连接方式。</summary>
    public enum ESqlConnectionSign
    {
        AND = 0,
        OR = 1,
    }
}

namespace Editor.Domain.SQL.Model
{
    /// <summary>JW_* 表的一列。</summary>
    public class SqlColumn
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }

    /// <summary>
    /// 一个条件（TableName.ColumnName Search Value；ValueIsColumn 时 Value 为列名），或在 Search 为 AND 时
    /// 为加括号的一组 Wheres。Connection 将其与前一个条件连接。Editor.BLL 将其转换为参数化 SQL。
    /// </summary>
    public class SqlWhere
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public ESqlSearchSign Search { get; set; }
        public ESqlConnectionSign Connection { get; set; }
        public object Value { get; set; }
        public bool ValueIsColumn { get; set; }
        /// <summary>
        /// Filled for group nodes; the nested items can themselves be groups, so the tree can be
        /// any depth.
        /// </summary>
        public List<SqlWhere> Wheres { get; set; }
    }
}
