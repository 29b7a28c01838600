/*
 * Declares the JW_Group row class and the field-name constants the group panel passes when
 * editing; MGroup reuses it unchanged.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Group 的行：计划下的单元。</summary>
    public class JW_Group : JW_Base
    {
        public const string TableName = "JW_Group";
        /// <summary>单元面板传给 EditCommand.Group_Edit 的字段名；UI_Negative_Common：对所有选中单元添加/删除否定词。</summary>
        public const string UI_Name = "Name", UI_Price = "Price", UI_Pause = "Pause", UI_Negative = "Negative", UI_Negative_Common = "Negative_Common";

        public long PlanUUID { get; set; }
        public long PlanID { get; set; }
        public string Name { get; set; }
        public string Negative { get; set; }
        public string ExactNegative { get; set; }
        public string ImageIDs { get; set; }
        public double Price { get; set; }
    }

    /// <summary>
    /// Adds no members, so an MGroup carries exactly the JW_Group columns.
    /// </summary>
    public class MGroup : JW_Group
    {
    }
}
