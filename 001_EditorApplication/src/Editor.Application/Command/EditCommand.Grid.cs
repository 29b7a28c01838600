/*
 * Supplies the body of the RefreshGrid partial method declared with EditCommand, handing the key,
 * data type and edited UUIDs straight to MainManager.ToUpdateItems.
 */
using System.Collections.Generic;
using Editor.Application.Manager;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    public static partial class EditCommand
    {
        /// <summary>列表和树重新显示编辑过的行。</summary>
        // 只刷新改过的行，列表的选中和下方的编辑面板不变（整表重载会丢掉选中、清空面板）
        static partial void RefreshGrid(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            MainManager.ToUpdateItems(aKey, aType, aUuids);
        }
    }
}
