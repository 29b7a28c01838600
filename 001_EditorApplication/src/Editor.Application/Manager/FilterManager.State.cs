/*
 * Holds the list screens' filter state in static dictionaries keyed by row type and turns it into
 * SqlWhere lists for row queries. Setters store or remove a type's template, text or advanced
 * search, then pass it to MainManager to update the caption. GetFilterWhere starts from
 * getWhereSqlList and GetFilterWhere_Search. It then adds a text match on the type's name column
 * and, for keywords with the repeat filter on, the repeat conditions. The get*WhereList helpers
 * either reuse the template conversion or return no conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.Application.Center;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 列表界面的筛选状态（按行类型：模板搜索、文字搜索、所选的高级
    /// 搜索、重复关键词筛选），以及列表查询调用的唯一入口：GetFilterWhere(kind)。
    /// </summary>
    public partial class FilterManager
    {
        /// <summary>筛选面板按行类型保存的状态。</summary>
        public class MMainFilter
        {
            public Dictionary<EDataType, MTemplateSearch> TemplateSearch { get; } = new Dictionary<EDataType, MTemplateSearch>();
            public Dictionary<EDataType, MTextSearch> TextSearch { get; } = new Dictionary<EDataType, MTextSearch>();
            /// <summary>关键词界面只显示重复的关键词（在 DelRepeatKeywordFilter 中点确定后）。</summary>
            public bool RepeatKeyword { get; set; }
        }

        /// <summary>每种行类型所选的高级搜索（搜索行的 MySearchModel）。</summary>
        public static Dictionary<EDataType, MAdSearch> SelecedMadSearch { get; } = new Dictionary<EDataType, MAdSearch>();

        public static MMainFilter MainFilter { get; } = new MMainFilter();

        /// <summary>aType 的列表界面加在其行查询上的条件（aKey：重复关键词筛选开着时先给该账户的关键词重打重复标记）。</summary>
        public static List<SqlWhere> GetFilterWhere(EDataType aType, DBKey aKey = null)
        {
            // A new list is built from getWhereSqlList's result, so the additions below do not
            // touch the sequence that method returned.
            var list = new List<SqlWhere>(getWhereSqlList(aType));
            list.AddRange(GetFilterWhere_Search(aType));
            MTextSearch text;
            // Blank or whitespace text adds nothing; otherwise the trimmed text becomes a contains
            // condition on the column named by the type's DAL.
            if (MainFilter.TextSearch.TryGetValue(aType, out text) && text != null && !string.IsNullOrWhiteSpace(text.Text))
            {
                var dal = CenterRowsQuery.Dal(aType);
                list.Add(dal.GetWhereContain(ESqlConnectionSign.AND, dal.GetName.Name, text.Text.Trim()));
            }
            // 范围按单元级取时，GetFilterWhere_RepeatKey 返回作用于关键词的条件。
            if (aType == EDataType.Keyword && MainFilter.RepeatKeyword)
            {
                // With a key, the repeat flags are recomputed on every query using the saved
                // setting; without a key the stored flags are used as they are.
                if (aKey != null) BKeyword.UpdateRepeat(aKey, EditorSettingManager.LoadDelRepeatKeywordSetting());
                list.AddRange(GetFilterWhere_RepeatKey(EDataType.Group));
            }
            return list;
        }

        /// <summary>设置（null：清除）aType 的模板搜索并显示其标题。</summary>
        public static void SetTemplateSearch(EDataType aType, MTemplateSearch aSearch)
        {
            // Removing the entry on null means later queries add no template conditions for aType.
            if (aSearch == null) MainFilter.TemplateSearch.Remove(aType);
            else MainFilter.TemplateSearch[aType] = aSearch;
            MainManager.SetTemplateSearch(aType, aSearch);
        }

        /// <summary>设置（null：清除）aType 的文字搜索并显示其标题。</summary>
        public static void SetTextSearch(EDataType aType, MTextSearch aSearch)
        {
            if (aSearch == null) MainFilter.TextSearch.Remove(aType);
            else MainFilter.TextSearch[aType] = aSearch;
            MainManager.SetTextSearch(aType, aSearch);
        }

        /// <summary>应用高级搜索行的条件（MySearchContorlItem/MySearchTemporarylItem.MySearchModel；跳过 null 行，没有行时清除）。</summary>
        public static void SetAdSearch(EDataType aType, IEnumerable<MSearchItem> aItems)
        {
            // Null rows are dropped first, so a list of only nulls clears the type's advanced
            // search just as an empty list does.
            var items = (aItems ?? new MSearchItem[0]).Where(i => i != null).ToList();
            if (items.Count == 0) SelecedMadSearch.Remove(aType);
            else SelecedMadSearch[aType] = new MAdSearch { SearchsItems = items };
            // With no items, Describe returns an empty string for the caption.
            MainManager.SetSeniorTemplateSearch(aType, Describe(items));
        }

        /// <summary>把条件写成标题文字："列 符号 值；..."。</summary>
        public static string Describe(IEnumerable<MSearchItem> aItems)
        {
            // Each item becomes its ColumnName, the sign's attached text and its values joined by
            // commas; items are separated by a full-width semicolon.
            return string.Join("；", (aItems ?? new MSearchItem[0]).Where(i => i != null).Select(i => i.ColumnName + " " + i.Sign.GetAttachBinderData() + " " + string.Join(",", i.ValueList)));
        }

        /// <summary>打开或关闭关键词界面的重复关键词筛选。</summary>
        public static void SetRepeatKeyword(bool aOn)
        {
            // Only the flag changes here; the next GetFilterWhere call for keywords picks it up.
            MainFilter.RepeatKeyword = aOn;
        }

        /// <summary>按值的类型把一个高级搜索条件转为 SqlWhere（没有值时为 null）。</summary>
        private static SqlWhere GetFilterWhere_SearchItem(MSearchItem aItem, EDataType aType)
        {
            // Items without values produce no condition, and callers filter out the null.
            if (aItem == null || aItem.ValueList == null || aItem.ValueList.Count == 0) return null;
            // The AND connection joins this condition to the others in the query.
            var where = new SqlWhere { TableName = aItem.TableName, ColumnName = aItem.ColumnName, Search = aItem.Sign, Connection = ESqlConnectionSign.AND };
            switch (aItem.ValueType)
            {
                case SearchColumnValueType.Collection:
                    // ConvertInSql receives the where by ref and fills in the collection
                    // condition.
                    ConvertInSql(ref where, aItem.TableName, aItem.ColumnName, aItem.ValueList);
                    break;
                case SearchColumnValueType.Digital:
                    ConvertNumberSql(ref where, aItem);
                    break;
                // Only the first value is used as the date.
                case SearchColumnValueType.DateTime:
                    where.Value = MyConvert.ToDateTime(aItem.ValueList[0], null);
                    break;
                // Empty values are skipped and the rest are trimmed; if every value is empty, the
                // group ends up with no children.
                default:
                    // 文字（包含/不包含/等于/不等于）逐行比较：包含/等于 满足任一行即可，不包含/不等于 要求所有行都不满足。
                    bool not = aItem.Sign == ESqlSearchSign.NotLike || aItem.Sign == ESqlSearchSign.NotEqual;
                    where.Search = ESqlSearchSign.AND;
                    where.Wheres = aItem.ValueList.Where(v => !string.IsNullOrEmpty(v)).Select(v => new SqlWhere
                    {
                        TableName = aItem.TableName, ColumnName = aItem.ColumnName, Search = aItem.Sign, Value = v.Trim(),
                        Connection = not ? ESqlConnectionSign.AND : ESqlConnectionSign.OR,
                    }).ToList();
                    break;
            }
            return where;
        }

        /// <summary>aType 的模板搜索条件，每个都转为高级搜索条件。</summary>
        private static List<SqlWhere> getTemplateWhereList(EDataType aType)
        {
            MTemplateSearch search;
            // A missing entry, a null search or null items give an empty list; items that convert
            // to null are filtered out.
            if (!MainFilter.TemplateSearch.TryGetValue(aType, out search) || search == null || search.SearchItems == null) return new List<SqlWhere>();
            return search.SearchItems.Select(i => GetFilterWhere_SearchItem(i, aType)).Where(w => w != null).ToList();
        }

        /// <summary>
        /// This helper and the ones down to getShareColumn each return the full template conversion
        /// for the type, not conditions for one column kind.
        /// </summary>
        private static List<SqlWhere> getMgWhereList(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        private static List<SqlWhere> getMainCommonWhereList(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        private static List<SqlWhere> getMDateWhereList(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        private static List<SqlWhere> getDigitsWhereList(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        private static List<SqlWhere> getNumberWhereList(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        private static List<SqlWhere> getShareColumn(EDataType aType)
        {
            return getTemplateWhereList(aType);
        }

        // IP 地址、财务、自有/共享财务和域名财务列：JW_* 表都没有这类列（属于另一
        // 产品的表），因此这些模板搜索不加条件。
        private static List<SqlWhere> getMipaddressWhereList(EDataType aType)
        {
            return new List<SqlWhere>();
        }

        private static List<SqlWhere> getFinanceWhereList(EDataType aType)
        {
            return new List<SqlWhere>();
        }

        private static List<SqlWhere> getShareOwnFinanceList(EDataType aType)
        {
            return new List<SqlWhere>();
        }

        private static List<SqlWhere> getDomainfinancewhere(EDataType aType)
        {
            return new List<SqlWhere>();
        }

        private static List<SqlWhere> getOwnFinanceList(EDataType aType)
        {
            return new List<SqlWhere>();
        }

        /// <summary>
        /// 在多个列中查找的模板搜索值（各项的 ColumnName 列出这些列，以逗号分隔）。
        /// aKind 为 null：JW_* 表都没有的列类型（域名、IP）：不加条件。
        /// </summary>
        private static List<SqlWhere> getMultiCommStr(EDataType aType, EDataType? aKind)
        {
            // Any non-null aKind gives the same result, because aKind is not read anywhere else.
            var list = new List<SqlWhere>();
            MTemplateSearch search;
            if (aKind == null || !MainFilter.TemplateSearch.TryGetValue(aType, out search) || search == null || search.SearchItems == null) return list;
            // Items without values are skipped instead of producing an empty condition.
            foreach (MSearchItem item in search.SearchItems.Where(i => i != null && i.ValueList != null && i.ValueList.Count > 0))
            {
                var where = new SqlWhere();
                // A ColumnName such as "Title,Desc" is split into two column names, with empty
                // pieces from doubled commas dropped; ConvertMultiColumnInSql fills the new where
                // by ref.
                ConvertMultiColumnInSql(ref where, item.TableName, item.ColumnName.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), item.ValueList);
                list.Add(where);
            }
            return list;
        }
    }
}
