using System.Collections.Generic;
using Pro.Common;
using Editor.Domain.SQL.Enum;

namespace Editor.Domain.Common.Filter
{
    /// <summary>One condition of the advanced search: column, comparison and the values typed or ticked.</summary>
    public class MSearchItem
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public SearchColumnValueType ValueType { get; set; }
        public ESqlSearchSign Sign { get; set; }
        public List<string> ValueList { get; set; } = new List<string>();
    }

    /// <summary>The advanced search's conditions, all of which a row must meet.</summary>
    public class MAdSearch
    {
        public List<MSearchItem> SearchsItems { get; set; } = new List<MSearchItem>();
    }

    /// <summary>Kinds of template search (the filter's ready-made conditions).</summary>
    public enum ETemplateSearch
    {
        Text, Number, Digits, Date, Time, IpAddress, Finance, OwnFinance, ShareOwnFinance, DomainFinance,
        MultiCommStr, MultiColumn, MultiIPColumn, ShareColumn,
    }

    /// <summary>A template search in use on the list screen.</summary>
    public class MTemplateSearch
    {
        public ETemplateSearch SearchType { get; set; }
        /// <summary>Its conditions (FilterManager converts each like an advanced search condition).</summary>
        public List<MSearchItem> SearchItems { get; set; } = new List<MSearchItem>();
    }

    /// <summary>The quick text search in use on the list screen.</summary>
    public class MTextSearch
    {
        public string Text { get; set; }
    }
}
