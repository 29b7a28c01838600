/*
 * Declares the JW_Idea row class, holding a title, two description lines and separate display and
 * visit URLs for desktop and mobile; MIdea adds nothing.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Idea 的行：单元下的创意。</summary>
    public class JW_Idea : JW_Base
    {
        public const string TableName = "JW_Idea";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Title { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public string ShowUrl { get; set; }
        public string VisitUrl { get; set; }
        public string MobileShowUrl { get; set; }
        public string MobileVisitUrl { get; set; }
        /// <summary>
        /// Mobile status is stored separately from the inherited OnlineStatus.
        /// </summary>
        public EOnlineStatus MobileOnlineStatus { get; set; }
    }

    public class MIdea : JW_Idea
    {
    }
}
