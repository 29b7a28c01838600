/*
 * Equality checks used before a grid refresh. Two null arguments count as equal, and a single null
 * does not.
 */
using System.Collections.Generic;
using System.Linq;
using Report.Model.Common;
using Report.Model.SQL.Model;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>表格刷新前比较：账户库和排序是否与上次相同。</summary>
    public static class DataGridCompare
    {
        public static bool CompareDBKey(DBKey aKey1, DBKey aKey2)
        {
            if (aKey1 == null || aKey2 == null) return aKey1 == aKey2;
            return aKey1.DBType == aKey2.DBType && aKey1.Key == aKey2.Key;
        }

        public static bool CompareSqlSort(List<SqlSort> aSorts1, List<SqlSort> aSorts2)
        {
            if (aSorts1 == null || aSorts2 == null) return aSorts1 == aSorts2;
            // Order matters, so [A asc, B desc] and [B desc, A asc] differ. Count is checked first
            // because Zip stops at the shorter list.
            return aSorts1.Count == aSorts2.Count && aSorts1.Zip(aSorts2, (a, b) => a.ColumnName == b.ColumnName && a.Order == b.Order).All(x => x);
        }
    }
}
