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
    /// Stores the row an add window made: one copy under each chosen group, marked added for the next upload
    /// (the upload itself is the upload command's). The windows' eight names of this one insert point at
    /// CommandAddEditorData (AddCommand.Refresh.cs), which also refreshes the grid and tree and runs the window's callback.
    /// </summary>
    public static partial class AddCommand
    {
        public static void TrackingAdd(EDataType eDataType)
        {
            TrackingManager.Click(EModuleCode.Home, 167, Pro.Common.EnumExtensions.GetAttachBinderData(eDataType));
        }

        /// <summary>The insert without UI: a copy of aModel per existing group of aParents (new UUID, the group's plan), answers the new UUIDs.</summary>
        public static List<long> AddToGroups<T>(DBKey aKey, List<long> aParents, T aModel) where T : JW_Base, new()
        {
            var rows = new List<T>();
            foreach (MGroup group in BGroup.GetList(aKey, aParents ?? new List<long>()))
            {
                T row = MyJson.Deserialize<T>(MyJson.SerializeObject(aModel));
                row.UUID = GuidFactory.GetGuid(aKey);
                row.OperateStatus = EOperateStatus.Add;
                typeof(T).GetProperty("GroupUUID").SetValue(row, group.UUID);
                typeof(T).GetProperty("PlanUUID").SetValue(row, group.PlanUUID);
                rows.Add(row);
            }
            if (rows.Count > 0) BTable<T>.Add(aKey, rows);
            return rows.ConvertAll(r => r.UUID);
        }
    }
}
