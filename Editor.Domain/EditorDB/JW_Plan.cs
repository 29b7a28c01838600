/*
 * Row of table JW_Plan. It holds a plan's name, schedule, regions (with a RegionsBak copy),
 * negative and exact-negative words, budget, price ratio and start and end dates. It also holds
 * enum settings for device type, precision, search intention and tag type. MPlan adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Plan 的行：账户下的计划。</summary>
    public class JW_Plan : JW_Base
    {
        public const string TableName = "JW_Plan";

        public string Name { get; set; }
        public string Schedule { get; set; }
        public string Regions { get; set; }
        public string RegionsBak { get; set; }
        public string Negative { get; set; }
        public string ExactNegative { get; set; }
        public double Budget { get; set; }
        public double PriceRatio { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public EPlanDeviceType DeviceType { get; set; }
        public EPrecise Precise { get; set; }
        public ESearchIntention SearchIntention { get; set; }
        public ETagType Tag { get; set; }
    }

    public class MPlan : JW_Plan
    {
    }
}
