using System.Collections.Generic;
using Editor.Domain.SQL.Enum;
using Pro.Common;

namespace Editor.Domain.SQL.Enum
{
    /// <summary>Comparison of one condition; AND marks a group whose Wheres are joined by their own Connection.</summary>
    public enum ESqlSearchSign
    {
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

    /// <summary>How a condition joins the one before it.</summary>
    public enum ESqlConnectionSign
    {
        AND = 0,
        OR = 1,
    }
}

namespace Editor.Domain.SQL.Model
{
    /// <summary>A column of a JW_* table.</summary>
    public class SqlColumn
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }

    /// <summary>
    /// One condition (TableName.ColumnName Search Value; Value names a column when ValueIsColumn) or, when Search is AND,
    /// a bracketed group of Wheres. Connection joins it to the condition before it. Editor.BLL turns it into parameterised SQL.
    /// </summary>
    public class SqlWhere
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public ESqlSearchSign Search { get; set; }
        public ESqlConnectionSign Connection { get; set; }
        public object Value { get; set; }
        public bool ValueIsColumn { get; set; }
        public List<SqlWhere> Wheres { get; set; }
    }
}
