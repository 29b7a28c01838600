/*
 * Row of table JW_Sublink: one sublink under a group, made of a description text (Desc) and its
 * DescUrl. It is located by plan and group and carries an EDeviceType value. MSublink adds no
 * members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Sublink 的行：单元下的子链。</summary>
    public class JW_Sublink : JW_Base
    {
        public const string TableName = "JW_Sublink";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Desc { get; set; }
        public string DescUrl { get; set; }
        public EDeviceType DeviceType { get; set; }
    }

    public class MSublink : JW_Sublink
    {
    }
}
