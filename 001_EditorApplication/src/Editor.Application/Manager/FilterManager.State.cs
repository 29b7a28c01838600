using System;
using System.Collections.Generic;
using System.Linq;
using Editor.Application.Center;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// The filter state of the list screens (per row kind: the template search, the text search, the chosen advanced
    /// search, the duplicate-keyword filter) and the one entry the list query calls: GetFilterWhere(kind).
    /// </summary>
    public partial class FilterManager
    {
        /// <summary>The filter panel's state per row kind.</summary>
        public class MMainFilter
        {
            public Dictionary<EDataType, MTemplateSearch> TemplateSearch { get; } = new Dictionary<EDataType, MTemplateSearch>();
            public Dictionary<EDataType, MTextSearch> TextSearch { get; } = new Dictionary<EDataType, MTextSearch>();
            /// <summary>The keyword screen shows only the duplicated keywords (DelRepeatKeywordFilter's OK).</summary>
            public bool RepeatKeyword { get; set; }
        }

        /// <summary>Per row kind the chosen advanced search (the search rows' MySearchModel).</summary>
        public static Dictionary<EDataType, MAdSearch> SelecedMadSearch { get; } = new Dictionary<EDataType, MAdSearch>();

        public static MMainFilter MainFilter { get; } = new MMainFilter();

        /// <summary>The conditions the list screen of aType adds to its rows query（aKey：重复关键词筛选开着时先给该账户的关键词重打重复标记）.</summary>
        public static List<SqlWhere> GetFilterWhere(EDataType aType, DBKey aKey = null)
        {
            var list = new List<SqlWhere>(getWhereSqlList(aType));
            list.AddRange(GetFilterWhere_Search(aType));
            MTextSearch text;
            if (MainFilter.TextSearch.TryGetValue(aType, out text) && text != null && !string.IsNullOrWhiteSpace(text.Text))
            {
                var dal = CenterRowsQuery.Dal(aType);
                list.Add(dal.GetWhereContain(ESqlConnectionSign.AND, dal.GetName.Name, text.Text.Trim()));
            }
            // GetFilterWhere_RepeatKey answers conditions on the keywords when the range is taken at group level.
            if (aType == EDataType.Keyword && MainFilter.RepeatKeyword)
            {
                if (aKey != null) Editor.BLL.EditorDB.BKeyword.UpdateRepeat(aKey, EditorSettingManager.LoadDelRepeatKeywordSetting());
                list.AddRange(GetFilterWhere_RepeatKey(EDataType.Group));
            }
            return list;
        }

        /// <summary>Sets (null: clears) the template search of aType and shows its caption.</summary>
        public static void SetTemplateSearch(EDataType aType, MTemplateSearch aSearch)
        {
            if (aSearch == null) MainFilter.TemplateSearch.Remove(aType); else MainFilter.TemplateSearch[aType] = aSearch;
            MainManager.SetTemplateSearch(aType, aSearch);
        }

        /// <summary>Sets (null: clears) the text search of aType and shows its caption.</summary>
        public static void SetTextSearch(EDataType aType, MTextSearch aSearch)
        {
            if (aSearch == null) MainFilter.TextSearch.Remove(aType); else MainFilter.TextSearch[aType] = aSearch;
            MainManager.SetTextSearch(aType, aSearch);
        }

        /// <summary>Applies the advanced search rows' conditions (MySearchContorlItem/MySearchTemporarylItem.MySearchModel; null rows skipped, none: clears).</summary>
        public static void SetAdSearch(EDataType aType, IEnumerable<MSearchItem> aItems)
        {
            var items = (aItems ?? new MSearchItem[0]).Where(i => i != null).ToList();
            if (items.Count == 0) SelecedMadSearch.Remove(aType); else SelecedMadSearch[aType] = new MAdSearch { SearchsItems = items };
            MainManager.SetSeniorTemplateSearch(aType, Describe(items));
        }

        /// <summary>Conditions as caption text: "column sign values；...".</summary>
        public static string Describe(IEnumerable<MSearchItem> aItems)
        {
            return string.Join("；", (aItems ?? new MSearchItem[0]).Where(i => i != null).Select(i => i.ColumnName + " " + i.Sign.GetAttachBinderData() + " " + string.Join(",", i.ValueList)));
        }

        /// <summary>Turns the duplicate-keyword filter of the keyword screen on or off.</summary>
        public static void SetRepeatKeyword(bool aOn) { MainFilter.RepeatKeyword = aOn; }

        /// <summary>One advanced search condition as a SqlWhere, by the kind of its value (null when it has no value).</summary>
        private static SqlWhere GetFilterWhere_SearchItem(MSearchItem aItem, EDataType aType)
        {
            if (aItem == null || aItem.ValueList == null || aItem.ValueList.Count == 0) return null;
            var where = new SqlWhere { TableName = aItem.TableName, ColumnName = aItem.ColumnName, Search = aItem.Sign, Connection = ESqlConnectionSign.AND };
            switch (aItem.ValueType)
            {
                case SearchColumnValueType.Collection:
                    ConvertInSql(ref where, aItem.TableName, aItem.ColumnName, aItem.ValueList);
                    break;
                case SearchColumnValueType.Digital:
                    ConvertNumberSql(ref where, aItem);
                    break;
                case SearchColumnValueType.DateTime:
                    where.Value = MyConvert.ToDateTime(aItem.ValueList[0], null);
                    break;
                default:
                    // Text (包含/不包含/等于/不等于) per line: any line for 包含/等于, none for 不包含/不等于.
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

        /// <summary>The template search's conditions of aType, each as an advanced search condition.</summary>
        private static List<SqlWhere> getTemplateWhereList(EDataType aType)
        {
            MTemplateSearch search;
            if (!MainFilter.TemplateSearch.TryGetValue(aType, out search) || search == null || search.SearchItems == null) return new List<SqlWhere>();
            return search.SearchItems.Select(i => GetFilterWhere_SearchItem(i, aType)).Where(w => w != null).ToList();
        }

        private static List<SqlWhere> getMgWhereList(EDataType aType) { return getTemplateWhereList(aType); }
        private static List<SqlWhere> getMainCommonWhereList(EDataType aType) { return getTemplateWhereList(aType); }
        private static List<SqlWhere> getMDateWhereList(EDataType aType) { return getTemplateWhereList(aType); }
        private static List<SqlWhere> getDigitsWhereList(EDataType aType) { return getTemplateWhereList(aType); }
        private static List<SqlWhere> getNumberWhereList(EDataType aType) { return getTemplateWhereList(aType); }
        private static List<SqlWhere> getShareColumn(EDataType aType) { return getTemplateWhereList(aType); }

        // IP address, finance, own/shared finance and domain finance columns: no JW_* table has such a column (another
        // product's tables), so these template searches add no condition.
        private static List<SqlWhere> getMipaddressWhereList(EDataType aType) { return new List<SqlWhere>(); }
        private static List<SqlWhere> getFinanceWhereList(EDataType aType) { return new List<SqlWhere>(); }
        private static List<SqlWhere> getShareOwnFinanceList(EDataType aType) { return new List<SqlWhere>(); }
        private static List<SqlWhere> getDomainfinancewhere(EDataType aType) { return new List<SqlWhere>(); }
        private static List<SqlWhere> getOwnFinanceList(EDataType aType) { return new List<SqlWhere>(); }

        /// <summary>
        /// The template search's values looked for in several columns (each item's ColumnName lists them, comma-separated).
        /// aKind null: a column kind no JW_* table has (domain, IP): no condition.
        /// </summary>
        private static List<SqlWhere> getMultiCommStr(EDataType aType, EDataType? aKind)
        {
            var list = new List<SqlWhere>();
            MTemplateSearch search;
            if (aKind == null || !MainFilter.TemplateSearch.TryGetValue(aType, out search) || search == null || search.SearchItems == null) return list;
            foreach (MSearchItem item in search.SearchItems.Where(i => i != null && i.ValueList != null && i.ValueList.Count > 0))
            {
                var where = new SqlWhere();
                ConvertMultiColumnInSql(ref where, item.TableName, item.ColumnName.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), item.ValueList);
                list.Add(where);
            }
            return list;
        }
    }
}
