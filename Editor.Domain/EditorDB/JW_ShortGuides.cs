/*
 * Row of table JW_ShortGuides: one short guide under a group, located by plan and group. It has
 * four titles and sixteen text/URL pairs named Textnm and Urlnm, where n and m each run from 1 to
 * 4 and n matches a title number. MShortGuides adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_ShortGuides 的行：单元下的短指南。</summary>
    public class JW_ShortGuides : JW_Base
    {
        public const string TableName = "JW_ShortGuides";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string Title3 { get; set; }
        public string Title4 { get; set; }
        /// <summary>
        /// The two-digit suffix works like this: the first digit, 1 to 4, is the title number, and
        /// the second digit, 1 to 4, is the position under it. For example, Text23 and Url23 are
        /// the third pair under Title2.
        /// </summary>
        public string Text11 { get; set; }
        public string Url11 { get; set; }
        public string Text12 { get; set; }
        public string Url12 { get; set; }
        public string Text13 { get; set; }
        public string Url13 { get; set; }
        public string Text14 { get; set; }
        public string Url14 { get; set; }
        public string Text21 { get; set; }
        public string Url21 { get; set; }
        public string Text22 { get; set; }
        public string Url22 { get; set; }
        public string Text23 { get; set; }
        public string Url23 { get; set; }
        public string Text24 { get; set; }
        public string Url24 { get; set; }
        public string Text31 { get; set; }
        public string Url31 { get; set; }
        public string Text32 { get; set; }
        public string Url32 { get; set; }
        public string Text33 { get; set; }
        public string Url33 { get; set; }
        public string Text34 { get; set; }
        public string Url34 { get; set; }
        /// <summary>
        /// This is the last block, pairs 41 to 44 under Title4. Adding a pair to any block means
        /// adding both a Text and a Url column.
        /// </summary>
        public string Text41 { get; set; }
        public string Url41 { get; set; }
        public string Text42 { get; set; }
        public string Url42 { get; set; }
        public string Text43 { get; set; }
        public string Url43 { get; set; }
        public string Text44 { get; set; }
        public string Url44 { get; set; }
    }

    public class MShortGuides : JW_ShortGuides
    {
    }
}
