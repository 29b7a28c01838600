/*
 * Plain data classes for the list filters: an advanced search is a list of MSearchItem conditions,
 * a template search pairs an ETemplateSearch kind with its own conditions, and a text search holds
 * one string; none of them contains logic.
 */
using System.Collections.Generic;
using Pro.Common;
using Editor.Domain.SQL.Enum;

namespace Editor.Domain.Common.Filter
{
    /// <summary>高级搜索的一个条件：列、比较方式及输入或勾选的值。</summary>
    public class MSearchItem
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public SearchColumnValueType ValueType { get; set; }
        public ESqlSearchSign Sign { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new item accepts Add without a null check, though the
        /// setter can still replace it with null.
        /// </summary>
        public List<string> ValueList { get; set; } = new List<string>();
    }

    /// <summary>高级搜索的条件，行须全部满足。</summary>
    public class MAdSearch
    {
        public List<MSearchItem> SearchsItems { get; set; } = new List<MSearchItem>();
    }

    /// <summary>模板搜索的类型（筛选的预置条件）。</summary>
    public enum ETemplateSearch
    {
        Text, Number, Digits, Date, Time, IpAddress, Finance, OwnFinance, ShareOwnFinance, DomainFinance,
        MultiCommStr, MultiColumn, MultiIPColumn, ShareColumn,
    }

    /// <summary>列表界面上正在使用的模板搜索。</summary>
    public class MTemplateSearch
    {
        public ETemplateSearch SearchType { get; set; }
        /// <summary>其条件（FilterManager 按高级搜索条件逐个转换）。</summary>
        public List<MSearchItem> SearchItems { get; set; } = new List<MSearchItem>();
    }

    /// <summary>列表界面上正在使用的快速文本搜索。</summary>
    public class MTextSearch
    {
        public string Text { get; set; }
    }
}
