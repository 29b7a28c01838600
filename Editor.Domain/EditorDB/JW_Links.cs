/*
 * Row of table JW_Links: one named string of links for a group, located by PlanUUID, GroupUUID and
 * GroupID. MLinks adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Links 的行：单元下的长链接。</summary>
    public class JW_Links : JW_Base
    {
        public const string TableName = "JW_Links";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Name { get; set; }
        public string Links { get; set; }
    }

    public class MLinks : JW_Links
    {
    }
}
