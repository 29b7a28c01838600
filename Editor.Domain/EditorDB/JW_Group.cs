using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>Row of table JW_Group: 计划下的单元.</summary>
    public class JW_Group : JW_Base
    {
        public const string TableName = "JW_Group";
        /// <summary>Field names the group panel passes to EditCommand.Group_Edit; UI_Negative_Common: add/delete negative words on all selected groups.</summary>
        public const string UI_Name = "Name", UI_Price = "Price", UI_Pause = "Pause", UI_Negative = "Negative", UI_Negative_Common = "Negative_Common";

        public long PlanUUID { get; set; }
        public long PlanID { get; set; }
        public string Name { get; set; }
        public string Negative { get; set; }
        public string ExactNegative { get; set; }
        public string ImageIDs { get; set; }
        public double Price { get; set; }
    }

    public class MGroup : JW_Group
    {
    }
}
