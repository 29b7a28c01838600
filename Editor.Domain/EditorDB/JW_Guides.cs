/*
 * Declares the JW_Guides row class: three titles, each followed by ten Text/Url pairs, stored as
 * flat properties rather than collections, which makes thirty pairs in all; MGuides adds nothing.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Guides 的行：单元下的指南。</summary>
    public class JW_Guides : JW_Base
    {
        public const string TableName = "JW_Guides";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        /// <summary>
        /// Title1 heads the pairs numbered 11 to 110, Title2 those from 21 and Title3 those from
        /// 31.
        /// </summary>
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string Title3 { get; set; }
        /// <summary>
        /// Each name is Text or Url, then the title number, then the slot number 1 to 10, with no
        /// separator: Text13 is title 1, slot 3.
        /// </summary>
        public string Text11 { get; set; }
        public string Url11 { get; set; }
        public string Text12 { get; set; }
        public string Url12 { get; set; }
        public string Text13 { get; set; }
        public string Url13 { get; set; }
        public string Text14 { get; set; }
        public string Url14 { get; set; }
        public string Text15 { get; set; }
        public string Url15 { get; set; }
        public string Text16 { get; set; }
        public string Url16 { get; set; }
        public string Text17 { get; set; }
        public string Url17 { get; set; }
        public string Text18 { get; set; }
        public string Url18 { get; set; }
        public string Text19 { get; set; }
        public string Url19 { get; set; }
        /// <summary>
        /// Slot 10 of title 1 is Text110/Url110, not an eleventh slot; it follows Text19.
        /// </summary>
        public string Text110 { get; set; }
        public string Url110 { get; set; }
        /// <summary>
        /// Pairs for Title2 start here, with slot numbering restarting at 1.
        /// </summary>
        public string Text21 { get; set; }
        public string Url21 { get; set; }
        public string Text22 { get; set; }
        public string Url22 { get; set; }
        public string Text23 { get; set; }
        public string Url23 { get; set; }
        public string Text24 { get; set; }
        public string Url24 { get; set; }
        public string Text25 { get; set; }
        public string Url25 { get; set; }
        public string Text26 { get; set; }
        public string Url26 { get; set; }
        public string Text27 { get; set; }
        public string Url27 { get; set; }
        public string Text28 { get; set; }
        public string Url28 { get; set; }
        public string Text29 { get; set; }
        public string Url29 { get; set; }
        public string Text210 { get; set; }
        public string Url210 { get; set; }
        /// <summary>
        /// Pairs for Title3, in the same layout.
        /// </summary>
        public string Text31 { get; set; }
        public string Url31 { get; set; }
        public string Text32 { get; set; }
        public string Url32 { get; set; }
        public string Text33 { get; set; }
        public string Url33 { get; set; }
        public string Text34 { get; set; }
        public string Url34 { get; set; }
        public string Text35 { get; set; }
        public string Url35 { get; set; }
        public string Text36 { get; set; }
        public string Url36 { get; set; }
        public string Text37 { get; set; }
        public string Url37 { get; set; }
        public string Text38 { get; set; }
        public string Url38 { get; set; }
        public string Text39 { get; set; }
        public string Url39 { get; set; }
        public string Text310 { get; set; }
        public string Url310 { get; set; }
    }

    /// <summary>
    /// No members of its own; it has the same columns as JW_Guides.
    /// </summary>
    public class MGuides : JW_Guides
    {
    }
}
