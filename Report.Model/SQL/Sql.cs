/*
 * Describes a query as data rather than text. SqlWhere gives a column, a comparison, one or two
 * values and how the condition joins the previous one. SqlColumn names a column to read by table
 * and column, and SqlSort gives an ordering.
 */
namespace Report.Model.SQL.Enum
{
    /// <summary>条件的比较方式。</summary>
    public enum ESqlSearchSign
    {
        Equal = 0,
        /// <summary>Value ≤ 列 ≤ EndValue</summary>
        Between,
    }

    /// <summary>条件与前面条件的连接方式；None 为不指定（按 And）。</summary>
    public enum ESqlConnectionSign
    {
        None = 0,
        And,
        Or,
        AndNot,
    }

    public enum ESqlOrder
    {
        /// <summary>
        /// Ascending is 0, so a new SqlSort sorts ascending until Order is set.
        /// </summary>
        Ascending = 0,
        Descending,
    }
}

namespace Report.Model.SQL.Model
{
    using global::Report.Model.SQL.Enum;

    /// <summary>一个查询条件。</summary>
    public class SqlWhere
    {
        public string ColumnName { get; set; }
        /// <summary>
        /// A new condition has Connection None and Search Equal, because both are 0.
        /// </summary>
        public ESqlConnectionSign Connection { get; set; }
        public ESqlSearchSign Search { get; set; }
        public object Value { get; set; }
        /// <summary>Between 的上界。</summary>
        public object EndValue { get; set; }
    }

    /// <summary>查询的一列。</summary>
    public class SqlColumn
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }

    /// <summary>一个排序条件。</summary>
    public class SqlSort
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public ESqlOrder Order { get; set; }
    }
}
