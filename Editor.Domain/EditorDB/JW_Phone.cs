/*
 * Row of table JW_Phone: one phone number string (Num) under a group, located by PlanUUID,
 * GroupUUID and GroupID. MPhone adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Phone 的行：单元下的电话。</summary>
    public class JW_Phone : JW_Base
    {
        public const string TableName = "JW_Phone";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Num { get; set; }
    }

    public class MPhone : JW_Phone
    {
    }
}
