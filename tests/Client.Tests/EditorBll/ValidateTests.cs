/*
 * Checks the validators for sublinks, links, guides, short guides, lists, windows, ideas and
 * phones by feeding them small inputs and reading IsError or a fragment of Message. Sub and Links
 * build inputs from alternating text and url arguments. The idea and phone checks also pass a list
 * of existing rows to test duplicate detection.
 */
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.QH360API.Model.Request.FengWuRequest;
using Xunit;

namespace Client.Tests.EditorBll
{
    public class ValidateTests
    {
        private static readonly DBKey Key = new DBKey { Key = "1" };

        private static List<SublinksType> Sub(params string[] aTextUrl)
        {
            var list = new List<SublinksType>();
            // Steps by two, reading (text, url) pairs. An odd number of arguments throws on the
            // last url.
            for (int i = 0; i < aTextUrl.Length; i += 2) list.Add(new SublinksType { text = aTextUrl[i], url = aTextUrl[i + 1] });
            return list;
        }

        private static List<LinksType> Links(params string[] aTextUrl)
        {
            return Sub(aTextUrl).Select(s => new LinksType { text = s.text, url = s.url }).ToList();
        }

        [Fact]
        public void Sublinks_AndLinks_CountTextUrlAndRepeats()
        {
            Assert.False(PCShortSublinksValidate.Validate(Key, Sub("官网", "http://a.cn", "课程", "https://a.cn/c")).IsError);
            Assert.Contains("至少需要2个", PCShortSublinksValidate.Validate(Key, Sub("官网", "http://a.cn")).Message);
            // Eleven pairs, t0 to t10, exceed the maximum of ten.
            Assert.Contains("最多10个", MobileShortSublinksValidate.Validate(Key, Sub(Enumerable.Range(0, 11).SelectMany(i => new[] { "t" + i, "http://a.cn" }).ToArray())).Message);
            // A text of a single space counts as empty.
            Assert.Contains("不能为空", PCShortSublinksValidate.Validate(Key, Sub("官网", "http://a.cn", " ", "http://a.cn")).Message);
            Assert.Contains("网址格式不正确", MobileShortSublinksValidate.Validate(Key, Sub("官网", "www.a.cn", "课程", "http://a.cn")).Message);
            // Nine Chinese characters must fall outside 1-16, so each counts as more than one
            // unit; at two per character, that is 18.
            Assert.Contains("长度应为1-16", PCShortSublinksValidate.Validate(Key, Sub("一二三四五六七八九", "http://a.cn", "课程", "http://a.cn")).Message);
            // "官网 " repeats "官网" after trimming, even though the url differs.
            Assert.Contains("不能重复", PCShortSublinksValidate.Validate(Key, Sub("官网", "http://a.cn", "官网 ", "http://b.cn")).Message);
            Assert.True(MobileShortSublinksValidate.Validate(Key, null).IsError);

            Assert.False(LinksValidate.Validate(Key, Links("合作", "http://a.cn")).IsError);
            // An empty list is an error, not a pass.
            Assert.True(LinksValidate.Validate(Key, Links()).IsError);
        }

        [Fact]
        public void Headings_GuidesAndShortGuides()
        {
            var two = new List<ShortGuidesType>
            {
                new ShortGuidesType { title = "课程", links = Links("初级", "http://a.cn/1") },
                new ShortGuidesType { title = "师资", links = Links("名师", "http://a.cn/2", "团队", "http://a.cn/3") },
            };
            Assert.False(ShortGuidesValidate.Validate(Key, two).IsError);
            // A single short guide is fewer than the required two.
            Assert.Contains("至少需要2个", ShortGuidesValidate.Validate(Key, two.Take(1).ToList()).Message);
            two[1].links = Links("a", "http://a.cn", "b", "http://a.cn", "c", "http://a.cn", "d", "http://a.cn", "e", "http://a.cn");
            // Five links under one title exceed the limit of four.
            Assert.Contains("最多4个", ShortGuidesValidate.Validate(Key, two).Message);
            two[1].title = "课程";
            two[1].links = Links("a", "http://a.cn");
            // The second title is set equal to the first, with one link so that no other rule
            // fires.
            Assert.Contains("标题不能重复", ShortGuidesValidate.Validate(Key, two).Message);

            var guides = new List<GuidesType> { new GuidesType { title = "报名", links = Links(Enumerable.Range(0, 10).SelectMany(i => new[] { "l" + i, "http://a.cn" }).ToArray()) } };
            // Ten links under one guide pass, and adding an eleventh fails.
            Assert.False(GuidesValidate.Validate(Key, guides).IsError);
            guides[0].links.Add(new LinksType { text = "x", url = "http://a.cn" });
            Assert.Contains("最多10个", GuidesValidate.Validate(Key, guides).Message);
            // Four guides exceed the limit of three.
            Assert.Contains("最多3个", GuidesValidate.Validate(Key, Enumerable.Range(0, 4).Select(i => new GuidesType { title = "g" + i, links = Links("a", "http://a.cn") }).ToList()).Message);
        }

        [Fact]
        public void ListsAndWindows_DescriptionAndFields()
        {
            var lists = new List<ListsType> { new ListsType { title = "功能", desc = "", text = "查看", url = "http://a.cn" } };
            Assert.False(ListsValidate.Validate(Key, lists, false).IsError);
            // The third argument true makes an empty description an error; with false, the same
            // list passes.
            Assert.Contains("描述不能为空", ListsValidate.Validate(Key, lists, true).Message);
            lists.AddRange(Enumerable.Range(0, 6).Select(i => new ListsType { title = "t" + i, text = "x", url = "http://a.cn" }));
            // One entry plus six more makes seven, which is over the limit of six.
            Assert.Contains("最多6个", ListsValidate.Validate(Key, lists, false).Message);

            var windows = new List<WindowsType> { new WindowsType { title = "课程", desc = "全部课程", url = "http://a.cn" } };
            Assert.False(WindowsValidate.Validate(Key, windows).IsError);
            // Twenty-one characters fail 1-40, which is consistent with each Chinese character
            // counting double (42).
            windows[0].desc = new string('长', 21);
            Assert.Contains("长度应为1-40", WindowsValidate.Validate(Key, windows).Message);
            windows[0].desc = "d";
            // The ftp scheme is rejected.
            windows[0].url = "ftp://a.cn";
            Assert.Contains("网址格式不正确", WindowsValidate.Validate(Key, windows).Message);
        }

        [Fact]
        public void IdeaAndPhone_ToValid()
        {
            var idea = new MIdea { Title = "推广助手官方下载", Desc1 = "批量编辑账户一键上传", VisitUrl = "http://www.example.com/", ShowUrl = "www.example.com" };
            Assert.Empty(BIdea.ToValid(Key, idea, null, false));
            idea.Title = "短";
            idea.MobileVisitUrl = "m.example.com";
            var errors = BIdea.ToValid(Key, idea, null, false);
            // "短" is too short for the title, and "m.example.com" lacks a scheme, so two errors
            // come back in that order.
            Assert.Equal(2, errors.Count);
            Assert.Contains("创意标题", errors[0].Message);
            Assert.Contains("移动访问URL", errors[1].Message);
            idea.Title = "推广助手官方下载";
            idea.MobileVisitUrl = "";
            // A row with another UUID and the same title (apart from a trailing space) and
            // description counts as the same idea. With the last argument true, the same list
            // gives no error.
            var same = new List<MIdea> { new MIdea { UUID = 99, Title = "推广助手官方下载 ", Desc1 = "批量编辑账户一键上传" } };
            Assert.Contains("相同的创意", BIdea.ToValid(Key, idea, same, false).Single().Message);
            Assert.Empty(BIdea.ToValid(Key, idea, same, true));

            // Mobile numbers, area-code numbers with or without a dash, and 400 numbers pass;
            // "0755 1234567" becomes "07551234567" before the check.
            foreach (string ok in new[] { "13800138000", "010-12345678", "0755 1234567".Replace(" ", ""), "400-123-4567" })
                Assert.Empty(BPhone.ToValid(Key, new MPhone { Num = ok }, null, false));
            // Each bad number gives exactly one error.
            foreach (string bad in new[] { "", "12345", "1380013800a", "010-123" })
                Assert.Single(BPhone.ToValid(Key, new MPhone { Num = bad }, null, false));
            // The same number under another UUID is reported once as a duplicate.
            Assert.Single(BPhone.ToValid(Key, new MPhone { Num = "13800138000" }, new List<MPhone> { new MPhone { UUID = 5, Num = "13800138000" } }, false));
        }
    }
}
