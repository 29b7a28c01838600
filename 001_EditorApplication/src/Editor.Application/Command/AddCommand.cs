/*
 * Reports add clicks to tracking and inserts copies of a model row under groups. Each copy gets a
 * new UUID, is marked as added, and takes its group and that group's plan.
 */
using System;
using System.Collections.Generic;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Pro.Common;

namespace Editor.Application.Command
{
    /// <summary>
    /// 保存添加窗口生成的行：每个所选单元下一份，标记为新增，待下次上传
    /// （上传本身由上传命令负责）。各窗口对这同一插入操作使用的八个名称都指向
    /// CommandAddEditorData（AddCommand.Refresh.cs），它还会刷新表格和树并执行窗口的回调。
    /// </summary>
    public static partial class AddCommand
    {
        /// <summary>
        /// Sends a Home-module click event tagged with the binder data attached to the data type.
        /// </summary>
        public static void TrackingAdd(EDataType eDataType)
        {
            TrackingManager.Click(EModuleCode.Home, 167, Pro.Common.EnumExtensions.GetAttachBinderData(eDataType));
        }

        /// <summary>不涉及界面的插入：aParents 中每个现存的单元下一份 aModel 的副本（新 UUID，计划取该单元的计划），返回新 UUID。</summary>
        public static List<long> AddToGroups<T>(DBKey aKey, List<long> aParents, T aModel) where T : JW_Base, new()
        {
            var rows = new List<T>();
            // Only groups that BGroup.GetList returns get a row; a null list or unknown ids add
            // nothing.
            foreach (MGroup group in BGroup.GetList(aKey, aParents ?? new List<long>()))
            {
                // A JSON round trip gives each group its own independent copy of aModel.
                T row = MyJson.Deserialize<T>(MyJson.SerializeObject(aModel));
                row.UUID = GuidFactory.GetGuid(aKey);
                row.OperateStatus = EOperateStatus.Add;
                // T must have GroupUUID and PlanUUID properties; without them GetProperty returns
                // null and SetValue throws.
                typeof(T).GetProperty("GroupUUID").SetValue(row, group.UUID);
                typeof(T).GetProperty("PlanUUID").SetValue(row, group.PlanUUID);
                rows.Add(row);
            }
            // The add is skipped when there are no rows, and an empty id list is returned.
            if (rows.Count > 0) BTable<T>.Add(aKey, rows);
            return rows.ConvertAll(r => r.UUID);
        }
    }
}
