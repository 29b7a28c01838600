/*
 * Row of table JW_Lists: one list under a group, located by PlanUUID, GroupUUID and GroupID. The
 * list has six numbered entries, and each entry is the same five text columns (title, description,
 * text, URL and click title) with the suffix 1 to 6. MLists adds no members.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Lists 的行：单元下的列表（清单）。</summary>
    public class JW_Lists : JW_Base
    {
        public const string TableName = "JW_Lists";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        /// <summary>
        /// Entry 1 of 6. Title, Description, Text, Url and ClickTitle repeat with suffixes 2 to 6,
        /// so adding an entry means adding all five columns.
        /// </summary>
        public string Title1 { get; set; }
        public string Description1 { get; set; }
        public string Text1 { get; set; }
        public string Url1 { get; set; }
        public string ClickTitle1 { get; set; }
        public string Title2 { get; set; }
        public string Description2 { get; set; }
        public string Text2 { get; set; }
        public string Url2 { get; set; }
        public string ClickTitle2 { get; set; }
        public string Title3 { get; set; }
        public string Description3 { get; set; }
        public string Text3 { get; set; }
        public string Url3 { get; set; }
        public string ClickTitle3 { get; set; }
        public string Title4 { get; set; }
        public string Description4 { get; set; }
        public string Text4 { get; set; }
        public string Url4 { get; set; }
        public string ClickTitle4 { get; set; }
        public string Title5 { get; set; }
        public string Description5 { get; set; }
        public string Text5 { get; set; }
        public string Url5 { get; set; }
        public string ClickTitle5 { get; set; }
        public string Title6 { get; set; }
        public string Description6 { get; set; }
        public string Text6 { get; set; }
        public string Url6 { get; set; }
        public string ClickTitle6 { get; set; }
    }

    public class MLists : JW_Lists
    {
    }
}
