/*
 * Holds a single clipboard of rows in static state: the source key, the row type, row snapshots
 * and a cut flag. Copy and Cut load the rows by UUID, skip deleted ones and replace any earlier
 * clipboard. Paste adds copies under the given parents. For a cut, Paste also deletes the
 * originals from the source account and clears the clipboard, so a cut pastes once while a copy
 * can be pasted again and again.
 */
using System.Collections.Generic;
using System.Linq;
using Editor.Application.Command;
using Editor.Application.Center;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 列表行的复制、剪切和粘贴（不涉及 WPF）：复制时保存行的当前内容；粘贴时把它们作为新行添加到
    /// 树中选中的计划（单元）或单元（单元以下的类型）之下；粘贴剪切的行之后，
    /// 删除原行并清空剪贴板。加载其它账户时清空。
    /// </summary>
    public static class CopyCutPasteHelper
    {
        private static DBKey _Key;
        private static EDataType _Type;
        private static List<JW_Base> _Rows = new List<JW_Base>();
        private static bool _IsCut;

        public static bool HasData(EDataType aType)
        {
            return _Rows.Count > 0 && _Type == aType;
        }

        public static int Copy(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            return Keep(aKey, aType, aUuids, false);
        }

        public static int Cut(DBKey aKey, EDataType aType, List<long> aUuids)
        {
            return Keep(aKey, aType, aUuids, true);
        }

        private static int Keep(DBKey aKey, EDataType aType, List<long> aUuids, bool aIsCut)
        {
            // A null key or an empty list returns 0 and leaves the previous clipboard as it was.
            if (aKey == null || aUuids == null || aUuids.Count == 0) return 0;
            _Key = aKey;
            _Type = aType;
            _IsCut = aIsCut;
            _Rows = CenterRowsQuery.GetByUuids(aKey, aType, aUuids).Where(r => r.OperateStatus != EOperateStatus.Delete).ToList();
            return _Rows.Count;
        }

        /// <summary>把保存的行添加到 aParents 之下（计划没有父节点）。返回新行的 UUID。</summary>
        public static List<long> Paste(DBKey aKey, EDataType aType, List<long> aParents)
        {
            // HasData compares only the row type, not the key; any type other than Plan needs at
            // least one parent.
            if (aKey == null || !HasData(aType) || (aType != EDataType.Plan && (aParents == null || aParents.Count == 0))) return new List<long>();
            var added = DeleteCommand.AddCopies(aKey, aType, _Rows, aType == EDataType.Plan ? null : aParents);
            if (_IsCut)
            {
                // The originals are deleted with the stored source key and type, not aKey, because
                // they live where they were cut.
                DeleteCommand.Delete(_Key, _Type, _Rows.Select(r => r.UUID).ToList());
                Clear();
            }
            return added;
        }

        public static void Clear()
        {
            _Key = null;
            // _Type is not reset; the empty row list is enough to make HasData false.
            _Rows = new List<JW_Base>();
            _IsCut = false;
        }
    }
}
