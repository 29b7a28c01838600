/*
 * Deletes, restores and re-adds rows of any list type through CenterRowsQuery.Call. DeleteReAdd
 * reads the rows, deletes them, and copies them with no parents, so the copies keep their original
 * plan and group. AddCopies clones each row, resets it through SetAddDefault, places it under each
 * given parent and adds all copies in one call. For plans and groups it then recurses to copy
 * their children under each new copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Editor.Application.Center;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Newtonsoft.Json;

namespace Editor.Application.Command
{
    /// <summary>列表界面的删除、“删除并重新添加”和恢复（不涉及 WPF）：作为本地修改标记，待下次上传。</summary>
    public static class DeleteCommand
    {
        public static void TrackingDelete(EDataType eDataType)
        {
            TrackingManager.Click(EModuleCode.Home, 168, Pro.Common.EnumExtensions.GetAttachBinderData(eDataType));
        }

        /// <summary>从未上传过的行直接删除，其余的标记为 Delete。返回涉及的行。</summary>
        public static int Delete(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            // A null key or a null or empty list returns 0 without reaching the database.
            if (aKey == null || aUuids == null || aUuids.Count == 0) return 0;
            return (int)CenterRowsQuery.Call(aType, "Delete", aKey, aUuids);
        }

        /// <summary>删除这些行，并在同一计划 / 单元中作为新行重新添加（新 UUID，无平台 id）。</summary>
        public static List<long> DeleteReAdd(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            // Rows already marked Delete are left out, so they are neither deleted again nor
            // copied.
            var rows = CenterRowsQuery.GetByUuids(aKey, aType, aUuids).Where(r => r.OperateStatus != EOperateStatus.Delete).ToList();
            Delete(aKey, aType, rows.Select(r => r.UUID).ToList());
            return AddCopies(aKey, aType, rows, null);
        }

        /// <summary>把这些行恢复为备份值（Bak），并清除其本地修改。</summary>
        public static int Restore(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            if (aKey == null || aUuids == null || aUuids.Count == 0) return 0;
            return (int)CenterRowsQuery.Call(aType, "Restore", aKey, aUuids);
        }

        /// <summary>
        /// 把这些行的副本作为新行加入 aKey 的数据库；给出 aParents（单元对应计划，单元以下的类型对应
        /// 单元）时每行每个父节点各一份，否则放在行原来的父节点下。返回新 UUID。
        /// </summary>
        internal static List<long> AddCopies(DBKey aKey, EDataType aType, List<JW_Base> aRows, List<long> aParents)
        {
            var type = CenterRowsQuery.RowType(aType);
            var copies = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            var originals = new List<JW_Base>();
            // Maps each given group id to its plan. It stays null without parents, or when copying
            // plans or groups, since their parents are not groups.
            Dictionary<long, long> planOfGroup = aParents == null || aType == EDataType.Group || aType == EDataType.Plan ? null
                : CenterRowsQuery.GetByUuids(aKey, EDataType.Group, aParents).ToDictionary(g => g.UUID, g => ((JW_Group)g).PlanUUID);
            foreach (JW_Base row in aRows)
                foreach (long parent in aParents == null ? new List<long> { 0 } : aParents)
                {
                    var copy = (JW_Base)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(row), type);
                    // SetAddDefault runs before Pause and Bak are set, so the copy keeps those two
                    // values.
                    CenterRowsQuery.Call(aType, "SetAddDefault", aKey, copy);
                    // 副本保留原行的暂停状态
                    copy.Pause = row.Pause;
                    copy.Bak = null;
                    // For example, copying keywords to groups [10, 11] where 11 does not exist:
                    // the copy for 10 gets GroupUUID 10 and that group's plan, while 11 is missing
                    // from planOfGroup and is skipped. A Plan copy with parents is added
                    // unchanged.
                    if (aParents != null && aType == EDataType.Group) type.GetProperty("PlanUUID").SetValue(copy, parent);
                    else if (aParents != null && planOfGroup != null && planOfGroup.ContainsKey(parent))
                    {
                        type.GetProperty("GroupUUID").SetValue(copy, parent);
                        type.GetProperty("PlanUUID").SetValue(copy, planOfGroup[parent]);
                    }
                    else if (aParents != null && aType != EDataType.Plan) continue;
                    CenterRowsQuery.Call(aType, "UpdateRepeat", copy);
                    copies.Add(copy);
                    // Kept index-aligned with copies, so copies[i] is the copy of originals[i].
                    originals.Add(row);
                }
            if (copies.Count > 0) CenterRowsQuery.Call(aType, "Add", aKey, copies);
            // 计划、单元的副本带上其下级的副本（计划：单元；单元：关键词、创意等各类）；原下级随被删的原行在上传时删去
            if (aType == EDataType.Plan || aType == EDataType.Group)
                for (int i = 0; i < originals.Count; i++)
                    foreach (EDataType kind in CenterRowsQuery.Kinds.Where(k => aType == EDataType.Plan ? k == EDataType.Group : k != EDataType.Plan && k != EDataType.Group))
                    {
                        // For example, copying group 7 to plan 3 adds a group copy X. The
                        // non-deleted keywords, ideas and other rows under 7 are then copied with
                        // parents [X], and X's plan is found because X was just added.
                        var under = new List<long> { originals[i].UUID };
                        var children = CenterRowsQuery.GetRows(aKey, kind, aType == EDataType.Plan ? under : null, aType == EDataType.Group ? under : null, null, null)
                            .Where(r => r.OperateStatus != EOperateStatus.Delete).ToList();
                        if (children.Count > 0) AddCopies(aKey, kind, children, new List<long> { ((JW_Base)copies[i]).UUID });
                    }
            // Only the ids of top-level copies are returned, not those of copied children.
            return copies.Cast<JW_Base>().Select(c => c.UUID).ToList();
        }
    }
}
