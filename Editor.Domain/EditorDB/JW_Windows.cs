/*
 * Row of table JW_Windows: one window entry under a group, located by plan and group, with four
 * numbered slots. Each slot n has the columns Titlen, Descriptionn, Urln and Imagen. MWindows adds
 * no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Windows 的行：单元下的子域（橱窗）。</summary>
    public class JW_Windows : JW_Base
    {
        public const string TableName = "JW_Windows";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Title1 { get; set; }
        public string Description1 { get; set; }
        public string Url1 { get; set; }
        /// <summary>
        /// Image1 is stored as a string, not as a bitmap. Slots 2 to 4 repeat the same four
        /// columns.
        /// </summary>
        public string Image1 { get; set; }
        public string Title2 { get; set; }
        public string Description2 { get; set; }
        public string Url2 { get; set; }
        public string Image2 { get; set; }
        public string Title3 { get; set; }
        public string Description3 { get; set; }
        public string Url3 { get; set; }
        public string Image3 { get; set; }
        public string Title4 { get; set; }
        public string Description4 { get; set; }
        public string Url4 { get; set; }
        public string Image4 { get; set; }
    }

    public class MWindows : JW_Windows
    {
    }
}
