/*
 * Validates the editor's extension types before they are saved. ValidateRules holds field checks
 * that each return a message, or null when the field passes. Each per-type validator yields these
 * messages lazily in form order. First takes the earliest non-null message, so only one problem is
 * reported and the rules after it are never evaluated. Links and Headings combine the field checks
 * for link lists and for headings that carry nested links, and they are shared by the link,
 * sublink and guide validators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.Error;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.Validate
{
    /// <summary>
    /// 各校验器共用的字段规则。长度按平台的方式计算字符：一个中文（非 ASCII）
    /// 字符算 2 个，ASCII 字符算 1 个。
    /// </summary>
    public static class ValidateRules
    {
        /// <summary>
        /// This limit is in weighted length, so a URL made only of non-ASCII characters is capped
        /// at 512 characters.
        /// </summary>
        public const int UrlMax = 1024;

        public static int Length(string aText)
        {
            // The count is per UTF-16 unit: "ab中" gives 1+1+2 = 4, and a character stored as a
            // surrogate pair counts 4.
            return string.IsNullOrEmpty(aText) ? 0 : aText.Sum(c => c > 0x7F ? 2 : 1);
        }

        /// <summary>文字不在 min..max 范围内时的提示（min 为 0：可为空），否则为 null。</summary>
        public static string Text(string aValue, string aWhat, int aMin, int aMax)
        {
            // The value is trimmed before it is measured, so a value made only of spaces counts as
            // empty.
            int len = Length((aValue ?? "").Trim());
            // With aMin 0 an empty value passes; with aMin 1 it gets the "cannot be empty" message
            // instead of the range message.
            if (len == 0) return aMin > 0 ? aWhat + "不能为空" : null;
            // Example with the range 1–16: nine Chinese characters weigh 18, so the value is
            // rejected although it is only nine characters long.
            if (len < aMin || len > aMax) return string.Format("{0}长度应为{1}-{2}个字符（一个汉字算两个字符）", aWhat, aMin, aMax);
            return null;
        }

        /// <summary>地址缺失（必填时）、不是 http(s)://host... 或过长时的提示；否则为 null。</summary>
        public static string Url(string aValue, string aWhat, bool aRequired)
        {
            // Presence is checked on the trimmed value, so "   " counts as missing.
            string v = (aValue ?? "").Trim();
            if (v.Length == 0) return aRequired ? aWhat + "不能为空" : null;
            Uri uri;
            if (!Uri.TryCreate(v, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || uri.Host.IndexOf('.') < 0)
                return aWhat + "格式不正确，应以http://或https://开头";
            // Length is checked only after the format check passes, and it uses the same weighted
            // count as the text rules.
            if (Length(v) > UrlMax) return string.Format("{0}长度不能超过{1}个字符", aWhat, UrlMax);
            return null;
        }

        /// <summary>文字出现两次时的提示（忽略大小写和首尾空白），否则为 null。</summary>
        public static string Unique(IEnumerable<string> aTexts, string aWhat)
        {
            // Texts are compared trimmed and case-insensitively, so "Abc" and " abc " count as
            // duplicates.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Blank entries are skipped, so several empty texts are not reported as duplicates
            // here; Text reports them as empty instead.
            foreach (string t in aTexts.Where(t => !string.IsNullOrWhiteSpace(t)))
                if (!seen.Add(t.Trim())) return aWhat + "不能重复：" + t.Trim();
            return null;
        }

        /// <summary>数量不在 min..max 范围内时的提示，否则为 null。</summary>
        public static string Count(int aCount, string aWhat, int aMin, int aMax)
        {
            // The lower bound is checked first; the ranges passed in always have min ≤ max, so at
            // most one of the two messages can apply.
            if (aCount < aMin) return string.Format("{0}至少需要{1}个", aWhat, aMin);
            if (aCount > aMax) return string.Format("{0}最多{1}个", aWhat, aMax);
            return null;
        }

        /// <summary>第一条不为 null 的提示，作为错误；没有时为通过的结果。</summary>
        public static ValidResult First(IEnumerable<string> aMessages)
        {
            // FirstOrDefault pulls from the lazy iterator only until it meets a message, so the
            // later rules in the sequence do not run.
            string msg = aMessages.FirstOrDefault(m => m != null);
            // When every rule passes, the result is not an error and its Message is the empty
            // string rather than null.
            return new ValidResult { IsError = msg != null, Message = msg ?? "" };
        }

        /// <summary>一组链接（文字 + 地址）的规则，提示中按序号称呼。</summary>
        internal static IEnumerable<string> Links(IList<string> aTexts, IList<string> aUrls, string aWhat, int aMin, int aMax, int aTextMax)
        {
            // The count message comes first, so too few or too many links is reported before any
            // problem with a single link.
            yield return Count(aTexts.Count, aWhat, aMin, aMax);
            for (int i = 0; i < aTexts.Count; i++)
            {
                yield return Text(aTexts[i], string.Format("第{0}个{1}的文字", i + 1, aWhat), 1, aTextMax);
                // aUrls is read at the same index as aTexts; every caller builds both lists from
                // one source list, so they have the same length.
                yield return Url(aUrls[i], string.Format("第{0}个{1}的网址", i + 1, aWhat), true);
            }
            // The duplicate check runs last, after every link has passed its own text and URL
            // rules.
            yield return Unique(aTexts, aWhat + "文字");
        }
    }

    /// <summary>电脑短子链（PCShortSublinksAdd）：2-10 个链接，文字 1-16，地址必填。</summary>
    public static class PCShortSublinksValidate
    {
        public static ValidResult Validate(DBKey aKey, List<SublinksType> aData)
        {
            // A null list gets a single fixed message through First, without running the count
            // rule.
            if (aData == null) return ValidateRules.First(new[] { "请填写子链" });
            // A null entry becomes a null text and a null URL, which Text and Url report as empty
            // for that position.
            return ValidateRules.First(ValidateRules.Links(aData.Select(d => d?.text).ToList(), aData.Select(d => d?.url).ToList(), "子链", 2, 10, 16));
        }
    }

    /// <summary>移动短子链（MobileShortSublinksAdd）：2-10 个链接，文字 1-16，地址必填。</summary>
    public static class MobileShortSublinksValidate
    {
        public static ValidResult Validate(DBKey aKey, List<SublinksType> aData)
        {
            if (aData == null) return ValidateRules.First(new[] { "请填写移动子链" });
            return ValidateRules.First(ValidateRules.Links(aData.Select(d => d?.text).ToList(), aData.Select(d => d?.url).ToList(), "移动子链", 2, 10, 16));
        }
    }

    /// <summary>链接（LinksAdd）：1-10 个链接，文字 1-16，地址必填。</summary>
    public static class LinksValidate
    {
        public static ValidResult Validate(DBKey aKey, List<LinksType> aData)
        {
            if (aData == null) return ValidateRules.First(new[] { "请填写链接" });
            return ValidateRules.First(ValidateRules.Links(aData.Select(d => d?.text).ToList(), aData.Select(d => d?.url).ToList(), "链接", 1, 10, 16));
        }
    }

    /// <summary>短指南（ShortGuidesAdd）：2-4 个标题，每个 1-16，各带 1-4 个链接（文字 1-16，地址）。</summary>
    public static class ShortGuidesValidate
    {
        public static ValidResult Validate(DBKey aKey, List<ShortGuidesType> aData)
        {
            // A null list is passed on as null, so Headings produces the "please fill in" message.
            return ValidateRules.First(Headings(aData == null ? null : aData.Select(d => Tuple.Create(d?.title, d?.links)).ToList(), "短指南", 2, 4, 4));
        }

        /// <summary>各自带链接的标题的规则（短指南、指南）。</summary>
        internal static IEnumerable<string> Headings(List<Tuple<string, List<LinksType>>> aData, string aWhat, int aMin, int aMax, int aLinksMax)
        {
            // For a null list, one message is yielded and the iterator ends, so no count or
            // per-heading rules run.
            if (aData == null)
            {
                yield return "请填写" + aWhat;
                yield break;
            }
            yield return ValidateRules.Count(aData.Count, aWhat + "标题", aMin, aMax);
            for (int i = 0; i < aData.Count; i++)
            {
                string heading = string.Format("第{0}个{1}标题", i + 1, aWhat);
                yield return ValidateRules.Text(aData[i].Item1, heading, 1, 16);
                // A missing link list is treated as empty, so the count rule inside Links reports
                // that at least one link is needed.
                var links = aData[i].Item2 ?? new List<LinksType>();
                // Link messages are prefixed with the heading's position, for example
                // "第2个短指南标题下的链接", so the user can tell which heading they belong to.
                foreach (string m in ValidateRules.Links(links.Select(l => l?.text).ToList(), links.Select(l => l?.url).ToList(), heading + "下的链接", 1, aLinksMax, 16))
                    yield return m;
            }
            // Every entry is a tuple created by the caller, so Item1 can be read directly even
            // when the original item was null.
            yield return ValidateRules.Unique(aData.Select(d => d.Item1), aWhat + "标题");
        }
    }

    /// <summary>指南（GuidesAdd）：1-3 个标题，每个 1-16，各带 1-10 个链接（文字 1-16，地址）。</summary>
    public static class GuidesValidate
    {
        public static ValidResult Validate(DBKey aKey, List<GuidesType> aData)
        {
            // This uses the same heading rules as the short guides, but with 1–3 headings and up
            // to 10 links under each.
            return ValidateRules.First(ShortGuidesValidate.Headings(aData == null ? null : aData.Select(d => Tuple.Create(d?.title, d?.links)).ToList(), "指南", 1, 3, 10));
        }
    }

    /// <summary>列表（ListsAdd）：1-6 项；标题 1-20，链接文字 1-16，地址；列表带描述时描述 1-40。</summary>
    public static class ListsValidate
    {
        public static ValidResult Validate(DBKey aKey, List<ListsType> aData, bool aHasDesc)
        {
            return ValidateRules.First(Rules(aData, aHasDesc));
        }

        private static IEnumerable<string> Rules(List<ListsType> aData, bool aHasDesc)
        {
            if (aData == null)
            {
                yield return "请填写列表";
                yield break;
            }
            yield return ValidateRules.Count(aData.Count, "列表项", 1, 6);
            for (int i = 0; i < aData.Count; i++)
            {
                // A null item is replaced with an empty ListsType, so its fields are checked as a
                // blank item instead of causing an exception.
                var d = aData[i] ?? new ListsType();
                yield return ValidateRules.Text(d.title, string.Format("第{0}个列表项的标题", i + 1), 1, 20);
                // The description is checked only when the list type has one; when it does, the
                // description is required and may weigh 1–40.
                if (aHasDesc) yield return ValidateRules.Text(d.desc, string.Format("第{0}个列表项的描述", i + 1), 1, 40);
                yield return ValidateRules.Text(d.text, string.Format("第{0}个列表项的链接文字", i + 1), 1, 16);
                yield return ValidateRules.Url(d.url, string.Format("第{0}个列表项的网址", i + 1), true);
            }
            // Only titles must be unique; equal link texts or URLs in different items are allowed.
            yield return ValidateRules.Unique(aData.Select(d => d?.title), "列表项标题");
        }
    }

    /// <summary>子域（WindowsAdd）：1-4 项；标题 1-16，描述 1-40，地址。</summary>
    public static class WindowsValidate
    {
        public static ValidResult Validate(DBKey aKey, List<WindowsType> aData)
        {
            return ValidateRules.First(Rules(aData));
        }

        private static IEnumerable<string> Rules(List<WindowsType> aData)
        {
            if (aData == null)
            {
                yield return "请填写子域";
                yield break;
            }
            yield return ValidateRules.Count(aData.Count, "子域", 1, 4);
            for (int i = 0; i < aData.Count; i++)
            {
                // A null entry is checked as a blank WindowsType, so each of its three fields is
                // reported in turn as empty.
                var d = aData[i] ?? new WindowsType();
                yield return ValidateRules.Text(d.title, string.Format("第{0}个子域的标题", i + 1), 1, 16);
                yield return ValidateRules.Text(d.desc, string.Format("第{0}个子域的描述", i + 1), 1, 40);
                yield return ValidateRules.Url(d.url, string.Format("第{0}个子域的网址", i + 1), true);
            }
            // Titles are compared trimmed and case-insensitively, and blank titles are skipped.
            yield return ValidateRules.Unique(aData.Select(d => d?.title), "子域标题");
        }
    }
}
