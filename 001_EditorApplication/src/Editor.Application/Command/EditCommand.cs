using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Editor.Application.Operate.Advanced;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// The edit panels' writes: one field of the selected rows, through Editor.BLL's Edit (rows marked changed for the
    /// next upload, their backup kept), then the grid refresh. The field comes as the panel names it: a column
    /// ("Title"), a control name ("TextBox_Title1", "ComboBox_Pause"), a column with "_Multi"/"_Def" (several rows).
    /// </summary>
    public static partial class EditCommand
    {
        /// <summary>Shows the edited rows (kind, UUIDs) again in the list and the tree (MainManager, issue 15); a test may put its own.</summary>
        public static Action<DBKey, EDataType, List<long>> ToRefresh = (aKey, aType, aUuids) => RefreshGrid(aKey, aType, aUuids);

        static partial void RefreshGrid(DBKey aKey, EDataType aType, List<long> aUuids);

        public static void Plan_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MPlan>(aKey, aUuids, aField, aValue); }
        public static void Group_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MGroup>(aKey, aUuids, aField, aValue); }
        public static void Keyword_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MKeyword>(aKey, aUuids, aField, aValue); }
        public static void Idea_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MIdea>(aKey, aUuids, aField, aValue); }
        public static void Phone_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MPhone>(aKey, aUuids, aField, aValue); }
        public static void Sublink_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MSublink>(aKey, aUuids, aField, aValue); }
        public static void Windows_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MWindows>(aKey, aUuids, aField, aValue); }
        public static void Lists_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MLists>(aKey, aUuids, aField, aValue); }
        public static void ShortGuides_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MShortGuides>(aKey, aUuids, aField, aValue); }
        public static void Guides_Edit(DBKey aKey, List<long> aUuids, string aField, object aValue) { Edit<MGuides>(aKey, aUuids, aField, aValue); }

        /// <summary>Empties the fourth window entry (title, description, address, image).</summary>
        public static void Windows_Delete4(DBKey aKey, List<long> aUuids) { Clear<MWindows>(aKey, aUuids, "^(Title|Description|Url|Image)4$"); }
        /// <summary>Empties the fifth / sixth list entry.</summary>
        public static void Lists_Delete5(DBKey aKey, List<long> aUuids) { Clear<MLists>(aKey, aUuids, "^(Title|Description|Text|Url|ClickTitle)5$"); }
        public static void Lists_Delete6(DBKey aKey, List<long> aUuids) { Clear<MLists>(aKey, aUuids, "^(Title|Description|Text|Url|ClickTitle)6$"); }
        /// <summary>Empties the third / fourth heading with its links.</summary>
        public static void ShortGuides_Delete3(DBKey aKey, List<long> aUuids) { Clear<MShortGuides>(aKey, aUuids, "^(Title3|(Text|Url)3[1-4])$"); }
        public static void ShortGuides_Delete4(DBKey aKey, List<long> aUuids) { Clear<MShortGuides>(aKey, aUuids, "^(Title4|(Text|Url)4[1-4])$"); }

        /// <summary>
        /// The lowest / left-3 / left price buttons: each keyword's price becomes its own figure of the named column
        /// (C_PRICE: the lowest price, else PCLeftThreePrice / PCLeftPrice); keywords whose figure is not known yet (0) keep theirs.
        /// </summary>
        public static void Keyword_UseLowestPrice(DBKey aKey, List<long> aUuids, SqlColumn[] aColumns)
        {
            if (aKey == null || aUuids == null || aUuids.Count == 0 || aColumns == null || aColumns.Length == 0) return;
            string col = aColumns[0].ColumnName;
            foreach (var g in BKeyword.GetList(aKey, aUuids).GroupBy(k => col == JW_Keyword.C_ONTHREEPRICEPIONEER ? k.PCLeftThreePrice : col == JW_Keyword.C_ONPRICEPIONEER ? k.PCLeftPrice : k.PCLowestPrice))
                if (g.Key > 0) BKeyword.Edit(aKey, g.Select(k => k.UUID).ToList(), JW_Keyword.C_PRICE, g.Key);
            ToRefresh(aKey, EDataType.Keyword, aUuids);
        }

        /// <summary>Usage note of an edit (the tracking stand-in records nothing beyond a log line).</summary>
        public static void TrackingEdit(EDataType aType)
        {
            Pro.Common.LogCenter.LogHelper.Instance.Print.Error("edit " + aType);
        }

        private static void Edit<T>(DBKey aKey, List<long> aUuids, string aField, object aValue) where T : JW_Base, new()
        {
            if (aKey == null || aUuids == null || aUuids.Count == 0) return;
            string column = Column<T>(aField);
            var words = aValue as NegativeWordModel;
            if (words != null && aField.EndsWith("_Common") || words != null && aField.EndsWith("_Def") && words.EditType != PlanEditType.Edit)
            {   // add / delete the common words on each row
                foreach (T row in BTable<T>.GetList(aKey, aUuids))
                {
                    var ids = new List<long> { row.UUID };
                    BTable<T>.Edit(aKey, ids, "Negative", Merge(Get<string>(row, "Negative"), words.CommonNegativeAdd, words.CommonNegativeDelete));
                    BTable<T>.Edit(aKey, ids, "ExactNegative", Merge(Get<string>(row, "ExactNegative"), words.CommonExactNegativeAdd, words.CommonExactNegativeDelete));
                }
            }
            else if (words != null)
            {
                BTable<T>.Edit(aKey, aUuids, "Negative", MyJson.SerializeObject(words.ReplaceNegative ?? new List<string>()));
                BTable<T>.Edit(aKey, aUuids, "ExactNegative", MyJson.SerializeObject(words.ReplaceExactNegative ?? new List<string>()));
            }
            else if (aValue is PlanScheduleModel)
            {
                var s = (PlanScheduleModel)aValue;
                if (s.EditType == PlanEditType.Edit) BTable<T>.Edit(aKey, aUuids, column, MyJson.SerializeObject(s.ReplaceSchedule));
                else foreach (T row in BTable<T>.GetList(aKey, aUuids))
                        BTable<T>.Edit(aKey, new List<long> { row.UUID }, column, MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<int[]>>(Get<string>(row, column)), s.CommonScheduleAdd, s.CommonScheduleDelete, h => h[0] * 100 + h[1])));
            }
            else if (aValue is PlanRegionsModel)
            {
                var r = (PlanRegionsModel)aValue;
                if (r.EditType == PlanEditType.Edit) BTable<T>.Edit(aKey, aUuids, column, r.ReplaceRegion);
                else foreach (T row in BTable<T>.GetList(aKey, aUuids))
                        BTable<T>.Edit(aKey, new List<long> { row.UUID }, column, MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<long>>(Get<string>(row, column)), r.CommonRegionAdd, r.CommonRegionDelete, c => c)));
            }
            else BTable<T>.Edit(aKey, aUuids, column, aValue);
            ToRefresh(aKey, Center.CenterRowsQuery.DataType(typeof(T)), aUuids);
        }

        /// <summary>Empties the fields whose names match the pattern on the rows.</summary>
        private static void Clear<T>(DBKey aKey, List<long> aUuids, string aPattern) where T : JW_Base, new()
        {
            if (aKey == null || aUuids == null || aUuids.Count == 0) return;
            foreach (var p in typeof(T).GetProperties().Where(p => Regex.IsMatch(p.Name, aPattern)))
                BTable<T>.Edit(aKey, aUuids, p.Name, "");
            ToRefresh(aKey, Center.CenterRowsQuery.DataType(typeof(T)), aUuids);
        }

        /// <summary>The column a panel's field name stands for: "_Multi"/"_Def"/"_Common" and a control prefix ("TextBox_") dropped.</summary>
        internal static string Column<T>(string aField)
        {
            string f = Regex.Replace(aField ?? "", "(_Multi|_MULTI|_Def|_Common)$", "");
            if (typeof(T).GetProperty(f) == null && f.Contains("_")) f = f.Substring(f.IndexOf('_') + 1);
            return f == "PlanDeviceType" ? "DeviceType" : f;
        }

        private static TV Get<TV>(object aRow, string aName)
        {
            var p = aRow.GetType().GetProperty(aName);
            return p == null ? default(TV) : (TV)p.GetValue(aRow);
        }

        private static string Merge(string aJson, List<string> aAdd, List<string> aDelete)
        {
            return MyJson.SerializeObject(MergeList(MyJson.Deserialize<List<string>>(aJson), aAdd, aDelete, w => w));
        }

        private static List<TI> MergeList<TI, TK>(List<TI> aList, List<TI> aAdd, List<TI> aDelete, Func<TI, TK> aKeyOf)
        {
            var list = (aList ?? new List<TI>()).Concat(aAdd ?? new List<TI>()).GroupBy(aKeyOf).Select(g => g.First()).ToList();
            var del = new HashSet<TK>((aDelete ?? new List<TI>()).Select(aKeyOf));
            return list.Where(i => !del.Contains(aKeyOf(i))).ToList();
        }
    }
}
