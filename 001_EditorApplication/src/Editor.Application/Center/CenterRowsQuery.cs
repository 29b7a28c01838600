/*
 * Reads the rows a list screen shows and reaches each type's BTable through reflection. Rows pairs
 * each EDataType with its row class, and Call builds BTable<row class> and invokes the static
 * method picked by name and arguments. GetRows combines the conditions from GetWheres (tree scope,
 * quick-search text and filter) into one GetList call, then sorts the result by a property name.
 * GetPage then slices the sorted list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.Application.Center
{
    /// <summary>
    /// 列表界面显示的行（不涉及 WPF）：树中所选节点（单元，否则计划，否则整个
    /// 账户）下该类型的行，按快速搜索文字和筛选条件缩小范围，排序并分页。也是
    /// 共用命令访问各类型 BTable 的唯一途径（删除、恢复、添加）。
    /// </summary>
    public static class CenterRowsQuery
    {
        /// <summary>
        /// The single table from type to row class; RowType, DataType, Kinds, Dal and Call all
        /// depend on it.
        /// </summary>
        private static readonly Dictionary<EDataType, Type> Rows = new Dictionary<EDataType, Type>
        {
            { EDataType.Plan, typeof(MPlan) }, { EDataType.Group, typeof(MGroup) }, { EDataType.Keyword, typeof(MKeyword) },
            { EDataType.Idea, typeof(MIdea) }, { EDataType.Sublink, typeof(MSublink) }, { EDataType.Phone, typeof(MPhone) },
            { EDataType.Windows, typeof(MWindows) }, { EDataType.Guides, typeof(MGuides) }, { EDataType.Links, typeof(MLinks) },
            { EDataType.Lists, typeof(MLists) }, { EDataType.ShortGuides, typeof(MShortGuides) },
            { EDataType.PCShortSublinks, typeof(MPCShortSublinks) }, { EDataType.MobileShortSublinks, typeof(MMobileShortSublinks) },
        };

        public static Type RowType(EDataType aType)
        {
            // A type that is not in the table throws KeyNotFoundException.
            return Rows[aType];
        }

        /// <summary>行类型所属的种类（RowType 的反查）。</summary>
        public static EDataType DataType(Type aRow)
        {
            // A class that is not in the table makes First throw InvalidOperationException.
            return Rows.First(r => r.Value == aRow).Key;
        }

        /// <summary>列表所示的各类（计划、单元及单元下的各类）。</summary>
        public static IEnumerable<EDataType> Kinds
        {
            get { return Rows.Keys; }
        }

        public static TableDal Dal(EDataType aType)
        {
            // The DAL is looked up by row class, so it matches what Call uses for the same type.
            return DalFactory.EditorDB.For(Rows[aType]);
        }

        /// <summary>调用 BTable&lt;aType 的行类型&gt; 的静态方法。</summary>
        public static object Call(EDataType aType, string aMethod, params object[] aArgs)
        {
            // Among public methods with this name and argument count, the first one wins whose
            // second parameter accepts aArgs[1], or any one when aArgs[1] is null. This is how a
            // GetList call with a List<long> is told apart from one with a List<SqlWhere>.
            var m = typeof(BTable<>).MakeGenericType(Rows[aType]).GetMethods()
                .First(x => x.Name == aMethod && x.GetParameters().Length == aArgs.Length
                    && (aArgs.Length < 2 || x.GetParameters()[1].ParameterType.IsInstanceOfType(aArgs[1]) || aArgs[1] == null));
            try
            {
                return m.Invoke(null, aArgs);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrows the exception raised inside the BTable method, so callers can catch its
                // real type rather than TargetInvocationException.
                throw ex.InnerException;
            }
        }

        /// <summary>这些 UUID 对应的行。</summary>
        public static List<JW_Base> GetByUuids(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            return ((IEnumerable)Call(aType, "GetList", aKey, aUuids, new SqlColumn[0])).Cast<JW_Base>().ToList();
        }

        /// <summary>树中所选节点、快速搜索文字（作用于该类型的名称列）和筛选的条件。</summary>
        public static List<SqlWhere> GetWheres(EDataType aType, List<long> aPlans, List<long> aGroups, string aQuickText, List<SqlWhere> aFilter)
        {
            TableDal dal = Dal(aType);
            var wheres = new List<SqlWhere>();
            bool groups = aGroups != null && aGroups.Count > 0, plans = aPlans != null && aPlans.Count > 0;
            // The narrowest selection wins. For types below the group level, selected groups
            // filter by GroupUUID, and plans filter by PlanUUID only when no group is selected.
            // Plan ignores groups. With nothing selected, no scope condition is added and the
            // whole account is read.
            if (aType == EDataType.Plan)
            {
                if (plans) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aPlans));
            }
            else if (aType == EDataType.Group)
            {
                if (groups) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aGroups));
                else if (plans) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "PlanUUID", aPlans));
            }
            else if (groups) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "GroupUUID", aGroups));
            else if (plans) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "PlanUUID", aPlans));
            // 搜索框每行（及快速搜索的文字）各为一个值，名称包含其中任一值即可
            var values = (aQuickText ?? "").Split('\n').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            // All values form one nested condition joined to the rest with AND, with each value
            // inside it joined by OR. For example, "a\n b\n\n" gives name contains "a" OR name
            // contains "b".
            if (values.Count > 0) wheres.Add(new SqlWhere { Search = ESqlSearchSign.AND, Connection = ESqlConnectionSign.AND, Wheres = values.Select(v => dal.GetWhereContain(ESqlConnectionSign.OR, dal.GetName.Name, v)).ToList() });
            if (aFilter != null) wheres.AddRange(aFilter);
            return wheres;
        }

        /// <summary>所选范围内的全部行（见 GetWheres），指定了属性时按其排序。</summary>
        public static List<JW_Base> GetRows(DBKey aKey, EDataType aType, List<long> aPlans, List<long> aGroups, string aQuickText, List<SqlWhere> aFilter, string aSortColumn = null, bool aDescending = false)
        {
            var rows = ((IEnumerable)Call(aType, "GetList", aKey, GetWheres(aType, aPlans, aGroups, aQuickText, aFilter), new SqlColumn[0])).Cast<JW_Base>().ToList();
            // An empty or unknown property name leaves the rows in the order GetList returned
            // them.
            var p = string.IsNullOrEmpty(aSortColumn) ? null : Rows[aType].GetProperty(aSortColumn);
            if (p == null) return rows;
            return (aDescending ? rows.OrderByDescending(r => p.GetValue(r)) : rows.OrderBy(r => p.GetValue(r))).ToList();
        }

        /// <summary>每页 aSize 行时的第 aPage 页（从 0 开始）；aSize 为 0 时返回全部行。</summary>
        public static List<JW_Base> GetPage(List<JW_Base> aRows, int aPage, int aSize)
        {
            // For example, aPage 2 with aSize 50 skips 100 rows and takes up to 50, and a negative
            // page counts as 0. With aSize ≤ 0 the same list object is returned, not a copy.
            return aSize <= 0 ? aRows : aRows.Skip(Math.Max(aPage, 0) * aSize).Take(aSize).ToList();
        }
    }
}
