/*
 * Holds, for each list type, which generic grid column shows which row field and under what
 * header. Each entry maps a column name to "field|header". A field of the form "Links/n/key"
 * points at one item of a JSON link list, and LinkCell reads that value. The private Map builder
 * assigns fields to numbered columns in list order, so inserting or reordering a field shifts
 * every later column.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Editor.Domain.CommEnum;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Editor.Application.Center
{
    /// <summary>
    /// 列表的通用列：首次提交的 XAML 只给出位置名（Column_Name、Column_Field1、ExtraColumn1、Column01 …），由各类的 Helper 填写。
    /// 每类一张对照表：通用列名 → "实体字段|列头"；JSON 链接列表中的一项写作 "Links/序号/text"。
    /// CenterListHelper.SetColumns 据此绑定并设列头，对照表里没有的通用列隐藏。
    /// </summary>
    public static class CenterColumns
    {
        /// <summary>
        /// Anchored at both ends, so a name matches only when the whole name is one of these
        /// position patterns.
        /// </summary>
        public static readonly Regex Generic = new Regex(@"^(Column_Name|Column_Field\d+|Column_Extra\d+|ExtraColumn\d+|Column_Data\d+|SublinkColumn\d+|Column\d+)$");

        /// <summary>
        /// The pause and status pair is appended last to most types, so it takes the highest column
        /// numbers.
        /// </summary>
        private static readonly string[] State = { "Pause|暂停", "OnlineStatus|状态" };

        /// <summary>
        /// Column counts follow from the field lists. Guides has 3 headings × (1 title + 10
        /// text/url pairs) = 63 fields, plus 2 state fields, giving Column01 to Column65. Links has
        /// 1 + 20 + 2 = 23 fields, giving Column01 to Column23.
        /// </summary>
        private static readonly Dictionary<EDataType, Dictionary<string, string>> Maps = new Dictionary<EDataType, Dictionary<string, string>>
        {
            { EDataType.Plan, Map(null, "ExtraColumn{0}", new[] { "Negative|否定关键词", "ExactNegative|精确否定关键词" }) },
            { EDataType.Idea, Map("Column_Name", "Column_Field{0}", new[] { "Title|创意标题", "Desc1|创意描述1", "Desc2|创意描述2", "VisitUrl|访问URL", "ShowUrl|显示URL", "MobileVisitUrl|移动访问URL", "MobileShowUrl|移动显示URL", "OnlineStatus|状态", "MobileOnlineStatus|移动状态", "Pause|暂停" }) },
            { EDataType.Sublink, Map("Column_Name", "Column_Extra{0}", new[] { "Desc|子链文字", "DescUrl|子链网址", "DeviceType|设备" }.Concat(State)) },
            { EDataType.MobileShortSublinks, Map(null, "Column_Data{0:00}", LinkItems("子链文字", "子链网址").Concat(State)) },
            { EDataType.PCShortSublinks, Map(null, "SublinkColumn{0:00}", LinkItems("子链文字", "子链网址").Concat(State)) },
            { EDataType.ShortGuides, Map(null, "Column{0}", Headings(4, 4).Concat(State)) },
            { EDataType.Guides, Map(null, "Column{0:00}", Headings(3, 10).Concat(State)) },
            { EDataType.Links, Map(null, "Column{0:00}", new[] { "Name|名称" }.Concat(LinkItems("链接文字", "网址")).Concat(State)) },
            { EDataType.Lists, Map(null, "Column_Field{0:00}", Enumerable.Range(1, 6).SelectMany(i => new[] { "Title" + i + "|标题" + i, "Description" + i + "|描述" + i, "Text" + i + "|文字" + i, "Url" + i + "|网址" + i, "ClickTitle" + i + "|点击标题" + i }).Concat(State)) },
        };

        /// <summary>aType 的对照表（没有通用列的类为空表）。</summary>
        public static Dictionary<string, string> Map(EDataType aType)
        {
            Dictionary<string, string> map;
            // A type with no entry gets a new empty map, so none of its generic columns have a
            // field.
            return Maps.TryGetValue(aType, out map) ? map : new Dictionary<string, string>();
        }

        /// <summary>JSON 链接列表（[{"text":…,"url":…}]）中 "Links/序号/键" 所指的值；没有时为空。</summary>
        public static string LinkCell(string aJson, string aPath)
        {
            // aPath needs at least three '/'-separated parts; for example "Links/2/url" reads
            // items[2]["url"].
            string[] p = aPath.Split('/');
            try
            {
                // A null or empty string is parsed as an empty array, so any index then yields
                // null.
                var items = JArray.Parse(string.IsNullOrEmpty(aJson) ? "[]" : aJson);
                int i = int.Parse(p[1]);
                // An index past the end or a missing key gives null.
                return i < items.Count ? (string)items[i][p[2]] : null;
            }
            catch (JsonException)
            {
                // Text that is not a JSON array gives null instead of an exception.
                return null;
            }
        }

        // aName：第一项所占的列名（没有时从 aFormat 的 1 号开始）
        private static Dictionary<string, string> Map(string aName, string aFormat, IEnumerable<string> aFields)
        {
            var fields = aFields.ToList();
            var map = new Dictionary<string, string>();
            // For Idea, Column_Name takes Title and the remaining nine fields go to Column_Field1
            // through Column_Field9.
            if (aName != null)
            {
                map[aName] = fields[0];
                fields.RemoveAt(0);
            }
            // Numbering starts at 1, and the format sets the padding: "Column{0:00}" gives
            // Column01, while "Column{0}" gives Column1.
            for (int i = 0; i < fields.Count; i++) map[string.Format(aFormat, i + 1)] = fields[i];
            return map;
        }

        // 指南/短指南：每个标题后跟它的文字和网址（Text11、Url11 …）
        private static IEnumerable<string> Headings(int aHeadings, int aLinks)
        {
            // Fields come heading by heading: Title1, Text11, Url11, Text12, Url12 and so on, then
            // Title2.
            return Enumerable.Range(1, aHeadings).SelectMany(i => new[] { "Title" + i + "|标题" + i }
                .Concat(Enumerable.Range(1, aLinks).SelectMany(j => new[] { "Text" + i + j + "|文字" + i + j, "Url" + i + j + "|网址" + i + j })));
        }

        // JSON 链接列表的 10 项：每项的文字和网址
        private static IEnumerable<string> LinkItems(string aText, string aUrl)
        {
            // Items are numbered from 0 in the path but from 1 in the header; for example,
            // "Links/0/text" gets the text label followed by 1.
            return Enumerable.Range(0, 10).SelectMany(i => new[] { "Links/" + i + "/text|" + aText + (i + 1), "Links/" + i + "/url|" + aUrl + (i + 1) });
        }
    }
}
