/*
 * Row of table JW_MobileShortSublinks: all of a group's mobile short sublinks, held in the single
 * Links string and located by plan and group. MMobileShortSublinks adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_MobileShortSublinks 的行：单元下的移动短子链。</summary>
    public class JW_MobileShortSublinks : JW_Base
    {
        public const string TableName = "JW_MobileShortSublinks";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Links { get; set; }
    }

    public class MMobileShortSublinks : JW_MobileShortSublinks
    {
    }
}
