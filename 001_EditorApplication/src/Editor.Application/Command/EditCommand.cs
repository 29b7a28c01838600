/*
 * Applies one edit-panel change to the selected rows of one table, then asks the grid to redisplay
 * those rows. Each public per-table method forwards to the generic Edit. Edit maps the panel field
 * name to a column through Column, picks a write strategy from the value's type, and finishes with
 * ToRefresh. Clear does the same for fixed groups of columns that it matches by pattern. Negative
 * words, schedules and regions can either be replaced on every row at once or merged row by row. A
 * merge reads each row's stored JSON, adds and removes entries through MergeList, and writes the
 * result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Editor.Application.Center;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.Common.LogCenter;

namespace Editor.Application.Command
{
    /// <summary>
    /// 编辑面板的写入：通过 Editor.BLL 的 Edit 写入选中行的一个字段（行标记为已修改，待
    /// 下次上传，保留其备份），然后刷新表格。字段名沿用面板的叫法：列名
    /// （"Title"）、控件名（"TextBox_Title1"、"ComboBox_Pause"）、带 "_Multi"/"_Def" 的列名（多行时）。
    /// </summary>
    public static partial class EditCommand
    {
        /// <summary>在列表和树中重新显示编辑过的行（类型、UUID）（MainManager）；测试可换成自己的实现。</summary>
        public static Action<DBKey, EDataType, List<long>> ToRefresh = (aKey, aType, aUuids) => RefreshGrid(aKey, aType, aUuids);

        /// <summary>
        /// Implemented in EditCommand.Grid.cs, where it forwards to MainManager.ToUpdateItems;
        /// ToRefresh reaches it through its default delegate.
        /// </summary>
        static partial void RefreshGrid(DBKey aKey, EDataType aType, List<long> aUuids);

        /// <summary>
        /// The *_Edit wrappers differ only in the model type they pass to Edit, which fixes both
        /// the table written and the EDataType used for the refresh.
        /// </summary>
        public static void Plan_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MPlan>(aKey, aUuids, aField, aValue);
        }

        public static void Group_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MGroup>(aKey, aUuids, aField, aValue);
        }

        public static void Keyword_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MKeyword>(aKey, aUuids, aField, aValue);
        }

        public static void Idea_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MIdea>(aKey, aUuids, aField, aValue);
        }

        public static void Phone_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MPhone>(aKey, aUuids, aField, aValue);
        }

        public static void Sublink_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MSublink>(aKey, aUuids, aField, aValue);
        }

        public static void Windows_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MWindows>(aKey, aUuids, aField, aValue);
        }

        public static void Lists_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MLists>(aKey, aUuids, aField, aValue);
        }

        public static void ShortGuides_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MShortGuides>(aKey, aUuids, aField, aValue);
        }

        public static void Guides_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue)
        {
            Edit<MGuides>(aKey, aUuids, aField, aValue);
        }

        /// <summary>清空 Windows 的第四个条目（标题、描述、地址、图片）。</summary>
        public static void Windows_Delete4(DBKey aKey, List<long> aUuids)
        {
            // Clear empties every MWindows property whose name matches this anchored pattern:
            // Title4, Description4, Url4 and Image4. Title14 is not matched, because the 4 must
            // follow the word directly and end the name.
            Clear<MWindows>(aKey, aUuids, "^(Title|Description|Url|Image)4$");
        }

        /// <summary>清空 Lists 的第五 / 第六个条目。</summary>
        public static void Lists_Delete5(DBKey aKey, List<long> aUuids)
        {
            // Same pattern shape with 5, so Text5 and ClickTitle5 are cleared as well;
            // Lists_Delete6 differs only in the digit.
            Clear<MLists>(aKey, aUuids, "^(Title|Description|Text|Url|ClickTitle)5$");
        }

        public static void Lists_Delete6(DBKey aKey, List<long> aUuids)
        {
            Clear<MLists>(aKey, aUuids, "^(Title|Description|Text|Url|ClickTitle)6$");
        }

        /// <summary>清空第三 / 第四个标题及其链接。</summary>
        public static void ShortGuides_Delete3(DBKey aKey, List<long> aUuids)
        {
            // Matches Title3 plus Text31 to Text34 and Url31 to Url34. Title31 is not matched,
            // because only Text and Url take a second digit.
            Clear<MShortGuides>(aKey, aUuids, "^(Title3|(Text|Url)3[1-4])$");
        }

        public static void ShortGuides_Delete4(DBKey aKey, List<long> aUuids)
        {
            Clear<MShortGuides>(aKey, aUuids, "^(Title4|(Text|Url)4[1-4])$");
        }

        /// <summary>
        /// 最低价 / 左侧前三价 / 左侧价按钮：每个关键词的出价改为它自己在指定列中的数值
        /// （C_PRICE：最低价，否则为 PCLeftThreePrice / PCLeftPrice）；该数值尚未得到（0）的关键词保持原出价。
        /// </summary>
        public static void Keyword_UseLowestPrice(DBKey aKey, List<long> aUuids, SqlColumn[] aColumns)
        {
            // Any null or empty argument makes this a no-op with no refresh; only the first entry
            // of aColumns is looked at.
            if (aKey == null || aUuids == null || aUuids.Count == 0 || aColumns == null || aColumns.Length == 0) return;
            string col = aColumns[0].ColumnName;
            // Keywords are grouped by the price read from the chosen column, so each distinct
            // price costs one Edit call. For example, prices of 1.5, 1.5, 2.0 and 0 give one call
            // writing 1.5 to two keywords and one call writing 2.0, while the keyword at 0 keeps
            // its bid. Any column other than the two pioneer constants reads PCLowestPrice.
            foreach (var g in BKeyword.GetList(aKey, aUuids).GroupBy(k => col == JW_Keyword.C_ONTHREEPRICEPIONEER ? k.PCLeftThreePrice : col == JW_Keyword.C_ONPRICEPIONEER ? k.PCLeftPrice : k.PCLowestPrice))
                if (g.Key > 0) BKeyword.Edit(aKey, g.Select(k => k.UUID).ToList(), JW_Keyword.C_PRICE, g.Key);
            // The refresh covers every requested UUID, including keywords that were skipped.
            ToRefresh(aKey, EDataType.Keyword, aUuids);
        }

        /// <summary>一次编辑的使用记录（统计替身只写一行日志，不记录别的）。</summary>
        public static void TrackingEdit(EDataType aType)
        {
            LogHelper.Instance.Print.Error("edit " + aType);
        }

        private static void Edit<T>(DBKey aKey, List<long> aUuids, string aField, object aValue) where T : JW_Base, new()
        {
            // Nothing is written or refreshed for a null key or an empty selection.
            if (aKey == null || aUuids == null || aUuids.Count == 0) return;
            // Computed up front, although the negative-word branches ignore it and write to the
            // fixed Negative and ExactNegative columns.
            string column = Column<T>(aField);
            var words = aValue as NegativeWordModel;
            // && binds tighter than ||, so this branch merges per row when the field ends in
            // _Common, or when it ends in _Def and EditType is anything but Edit. Every other
            // NegativeWordModel replaces the lists in the next branch.
            if (words != null && aField.EndsWith("_Common") || words != null && aField.EndsWith("_Def") && words.EditType != PlanEditType.Edit)
            {   // 在每一行上添加 / 删除共同的词
                foreach (T row in BTable<T>.GetList(aKey, aUuids))
                {
                    var ids = new List<long> { row.UUID };
                    // Each row keeps its own existing list, so rows are read back and written one
                    // at a time, with the common additions and deletions merged into that row's
                    // stored JSON.
                    BTable<T>.Edit(aKey, ids, "Negative", Merge(Get<string>(row, "Negative"), words.CommonNegativeAdd, words.CommonNegativeDelete));
                    BTable<T>.Edit(aKey, ids, "ExactNegative", Merge(Get<string>(row, "ExactNegative"), words.CommonExactNegativeAdd, words.CommonExactNegativeDelete));
                }
            }
            else if (words != null)
            {
                // Replacement writes the same serialized list to every selected row in one call; a
                // null replacement is written as an empty list.
                BTable<T>.Edit(aKey, aUuids, "Negative", MyJson.SerializeObject(words.ReplaceNegative ?? new List<string>()));
                BTable<T>.Edit(aKey, aUuids, "ExactNegative", MyJson.SerializeObject(words.ReplaceExactNegative ?? new List<string>()));
            }
            else if (aValue is PlanScheduleModel)
            {
                var s = (PlanScheduleModel)aValue;
                // With EditType Edit the whole schedule is replaced. Otherwise each row's stored
                // schedule is merged, keying each pair as first*100+second: {1, 9} keys as 109, so
                // adding {1, 9} when it is already present does not double it.
                if (s.EditType == PlanEditType.Edit) BTable<T>.Edit(aKey, aUuids, column, MyJson.SerializeObject(s.ReplaceSchedule));
                else foreach (T row in BTable<T>.GetList(aKey, aUuids))
                        BTable<T>.Edit(aKey, new List<long> { row.UUID }, column, MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<int[]>>(Get<string>(row, column)), s.CommonScheduleAdd, s.CommonScheduleDelete, h => h[0] * 100 + h[1])));
            }
            else if (aValue is PlanRegionsModel)
            {
                var r = (PlanRegionsModel)aValue;
                // Replacement passes ReplaceRegion through without serializing it. The merge path
                // deserializes each row's ids, merges them by their own value and serializes the
                // result.
                if (r.EditType == PlanEditType.Edit) BTable<T>.Edit(aKey, aUuids, column, r.ReplaceRegion);
                else foreach (T row in BTable<T>.GetList(aKey, aUuids))
                        BTable<T>.Edit(aKey, new List<long> { row.UUID }, column, MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<long>>(Get<string>(row, column)), r.CommonRegionAdd, r.CommonRegionDelete, c => c)));
            }
            else BTable<T>.Edit(aKey, aUuids, column, aValue);
            // CenterRowsQuery.DataType turns the model type into the EDataType the refresh needs;
            // the refresh runs once after all writes, whichever branch ran.
            ToRefresh(aKey, CenterRowsQuery.DataType(typeof(T)), aUuids);
        }

        /// <summary>清空这些行上名称匹配该模式的字段。</summary>
        private static void Clear<T>(DBKey aKey, List<long> aUuids, string aPattern) where T : JW_Base, new()
        {
            if (aKey == null || aUuids == null || aUuids.Count == 0) return;
            // Columns are chosen by reflection over the model's public properties, so any property
            // whose name fits the pattern joins the cleared group.
            foreach (var p in typeof(T).GetProperties().Where(p => Regex.IsMatch(p.Name, aPattern)))
                BTable<T>.Edit(aKey, aUuids, p.Name, "");
            ToRefresh(aKey, CenterRowsQuery.DataType(typeof(T)), aUuids);
        }

        /// <summary>面板字段名对应的列：去掉 "_Multi"/"_Def"/"_Common" 以及控件前缀（"TextBox_"）。</summary>
        internal static string Column<T>(string aField)
        {
            // Only one suffix is removed, and only at the end: "Title_Multi" becomes "Title", and
            // a null field becomes an empty string.
            string f = Regex.Replace(aField ?? "", "(_Multi|_MULTI|_Def|_Common)$", "");
            // When the stripped name is not a property of T, everything up to the first underscore
            // is dropped, so "TextBox_Title1" becomes "Title1" and "ComboBox_Pause" becomes
            // "Pause". A name that already matches a property keeps its underscores.
            if (typeof(T).GetProperty(f) == null && f.Contains("_")) f = f.Substring(f.IndexOf('_') + 1);
            // The plan panel's PlanDeviceType field is stored in the DeviceType column.
            return f == "PlanDeviceType" ? "DeviceType" : f;
        }

        private static TV Get<TV>(object aRow, string aName)
        {
            var p = aRow.GetType().GetProperty(aName);
            // A missing property yields default(TV), which is null for the strings read here and
            // reaches MergeList as an empty list.
            return p == null ? default(TV) : (TV)p.GetValue(aRow);
        }

        private static string Merge(string aJson, List<string> aAdd, List<string> aDelete)
        {
            return MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<string>>(aJson), aAdd, aDelete, w => w));
        }

        private static List<TI> MergeList<TI, TK>(List<TI> aList, List<TI> aAdd, List<TI> aDelete, Func<TI, TK> aKeyOf)
        {
            // Existing entries come first, then the additions. For duplicate keys the first
            // occurrence is kept, so the existing order is preserved and only new keys are
            // appended. Null lists count as empty.
            var list = (aList ?? new List<TI>()).Concat(aAdd ?? new List<TI>()).GroupBy(aKeyOf).Select(g => g.First()).ToList();
            // Deletion runs after the union, so a key that is both added and deleted ends up
            // removed: existing [a, b], add [b, c], delete [b] gives [a, c].
            var del = new HashSet<TK>((aDelete ?? new List<TI>()).Select(aKeyOf));
            return list.Where(i => !del.Contains(aKeyOf(i))).ToList();
        }
    }
}
