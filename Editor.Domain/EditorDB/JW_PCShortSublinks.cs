/*
 * Row of table JW_PCShortSublinks: all of a group's PC short sublinks, held in the single Links
 * string and located by plan and group. MPCShortSublinks adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_PCShortSublinks 的行：单元下的电脑短子链。</summary>
    public class JW_PCShortSublinks : JW_Base
    {
        public const string TableName = "JW_PCShortSublinks";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Links { get; set; }
    }

    public class MPCShortSublinks : JW_PCShortSublinks
    {
    }
}
