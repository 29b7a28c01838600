/*
 * Business classes for each editor table, most of which add nothing to the generic BTable<T>
 * operations they inherit. Keywords add two bulk updates: copying rank or price query results onto
 * rows, and marking duplicate words in groups. Both load rows through the inherited GetList and
 * write back only named columns. Ideas and phones add validators that return a list of error
 * ValidResults, empty when the row passes. The rich-content classes turn a platform item list into
 * one table row by handing it to FengWuConvert.ToModel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Editor.BLL.CheckRank;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.Domain.Setting;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.EditorDB
{
    public class BPlan : BTable<MPlan> { }

    public class BGroup : BTable<MGroup> { }

    public class BKeyword : BTable<MKeyword>
    {
        /// <summary>
        /// 把查价格的结果（按关键词 UUID）存入关键词的 PCLeftPrice / PCLeftThreePrice /
        /// PCLowestPrice；查排名的结果存入 TargetRank / RankRegion / RankTime。这些列是平台给的
        /// 数据，不算本地修改。任务被取消时返回 false。
        /// </summary>
        public static bool _EditRank(TaskCommand aTask, DBKey aKey, ConcurrentDictionary<long, QueryResult> aResults, EQueryType aType)
        {
            // A null result set means there is nothing to write, which counts as success rather
            // than cancellation.
            if (aResults == null) return true;
            // Rows are loaded by the dictionary's own keys, so each loaded row has an entry and
            // the indexer below finds it.
            var rows = GetList(aKey, aResults.Keys.ToList());
            foreach (MKeyword k in rows)
            {
                CheckRank.QueryResult r = aResults[k.UUID];
                // All six fields are set in memory, but only the three columns that belong to
                // aType are written below. A rank query therefore leaves the stored prices as they
                // were, and a price query leaves the stored rank.
                k.PCLeftPrice = r.LeftPrice;
                k.PCLeftThreePrice = r.LeftThreePrice;
                k.PCLowestPrice = r.LowestPrice;
                k.TargetRank = r.Rank;
                k.RankRegion = r.Region;
                k.RankTime = DateTime.Now;
            }
            // Cancellation is checked after the in-memory changes but before the write, so a
            // cancelled task leaves the database unchanged.
            if (aTask != null && aTask.IsCancel) return false;
            Dal.Update(Conn(aKey), rows.Cast<object>(), aType == EQueryType.Rank ? new[] { "TargetRank", "RankRegion", "RankTime" } : new[] { "PCLeftPrice", "PCLeftThreePrice", "PCLowestPrice" });
            return true;
        }

        /// <summary>
        /// 按重复关键词筛选的设置（null 为默认：账户范围、不论匹配方式）给账户的关键词打重复标记，删除中的词不算：
        /// 范围内同一个词（IsSameMode 时还须匹配方式相同）出现多次即为一组，组内已上传的优先、再按 UUID 最小者为[保留关键词]。
        /// KeywordGroupSN 记组序号（组内每个词），KeywordGroup 只记在保留词上（该组的词；筛选条件 KeywordGroup <> ETagType.Word 按文字与 '1' 比较）；其余为可选关键词：OptionKeyword 记保留词的 UUID，
        /// ExcludeKeyId 记自己的平台 ID（未上传的为空）。无重复的词四项皆空。返回重复组数。
        /// </summary>
        public static int UpdateRepeat(DBKey aKey, DelRepeatKeywordSetting aSetting)
        {
            // A null setting falls back to a default-constructed one.
            var setting = aSetting ?? new DelRepeatKeywordSetting();
            var conn = Conn(aKey);
            var columns = new[] { "KeywordGroup", "KeywordGroupSN", "OptionKeyword", "ExcludeKeyId" };
            // Clearing the four columns up front lets keywords that are no longer duplicates lose
            // the marks from an earlier run.
            foreach (string c in columns) Dal.SetValue(conn, c, null, null);
            // The key is scope, then trimmed lower-case word, then match type when IsSameMode.
            // Scope is the plan or group UUID, or 0 so the whole account shares one scope. With
            // TargetType Plan, " Shoes" and "shoes" in plan 12 both key to "12|shoes". Only keys
            // with more than one keyword are kept.
            var sets = GetList(aKey, new List<SqlWhere>()).Where(k => k.OperateStatus != EOperateStatus.Delete && !string.IsNullOrWhiteSpace(k.Word))
                .GroupBy(k => (setting.TargetType == EDataType.Plan ? k.PlanUUID : setting.TargetType == EDataType.Group ? k.GroupUUID : 0) + "|" + k.Word.Trim().ToLowerInvariant() + (setting.IsSameMode ? "|" + k.MatchType : ""))
                .Where(g => g.Count() > 1).ToList();
            // Group numbers are i + 1, so the first group is "1".
            for (int i = 0; i < sets.Count; i++)
            {
                // OrderBy on ID == 0 puts uploaded words (false) before local-only ones (true),
                // then the smallest UUID wins. For example, UUID 3 (ID 0), UUID 5 (ID 0) and UUID
                // 9 (ID 777) order as 9, 3, 5. UUID 9 is kept, and 3 and 5 get OptionKeyword "9"
                // with a null ExcludeKeyId.
                var words = sets[i].OrderBy(k => k.ID == 0).ThenBy(k => k.UUID).ToList();
                foreach (MKeyword k in words)
                {
                    k.KeywordGroupSN = (i + 1).ToString();
                    // The keeper stores its trimmed word in its original case, not the lower-cased
                    // grouping form.
                    if (k == words[0]) k.KeywordGroup = k.Word.Trim();
                    else
                    {
                        k.OptionKeyword = words[0].UUID.ToString();
                        k.ExcludeKeyId = k.ID == 0 ? (long?)null : k.ID;
                    }
                }
                // Each group is written separately and only the four repeat columns change.
                Dal.Update(conn, words.Cast<object>(), columns);
            }
            // The count is of groups, not of marked keywords.
            return sets.Count;
        }
    }

    public class BSublink : BTable<MSublink> { }

    public class BIdea : BTable<MIdea>
    {
        /// <summary>这些创意所属的单元（UUID），每个只出现一次。</summary>
        public static List<long> GetGroupIDList(DBKey aKey, List<long> aIdeaUuids)
        {
            // A null or empty UUID list returns an empty result without a query, because GetList
            // checks for that first.
            return GetList(aKey, aIdeaUuids).Select(i => i.GroupUUID).Distinct().ToList();
        }

        /// <summary>
        /// 创意违反的规则（空列表：有效）：标题 9-50，描述1 9-80，描述2 最多 80，访问
        /// 地址必填，显示地址 1-36，移动地址可不填但须格式正确。给了 aSameGroup（同
        /// 单元的其他创意）时，标题和描述都相同的出现两次算错误，除非 aIgnoreRepeat。
        /// </summary>
        public static List<ValidResult> ToValid(DBKey aKey, MIdea aModel, List<MIdea> aSameGroup, bool aIgnoreRepeat)
        {
            var msgs = new List<string>
            {
                ValidateRules.Text(aModel.Title, "创意标题", 9, 50),
                ValidateRules.Text(aModel.Desc1, "创意描述1", 9, 80),
                ValidateRules.Text(aModel.Desc2, "创意描述2", 0, 80),
                ValidateRules.Url(aModel.VisitUrl, "访问URL", true),
                ValidateRules.Text(aModel.ShowUrl, "显示URL", 1, 36),
                ValidateRules.Url(aModel.MobileVisitUrl, "移动访问URL", false),
                ValidateRules.Text(aModel.MobileShowUrl, "移动显示URL", 0, 36),
            };
            // Others are compared by UUID, so the idea itself may be in aSameGroup without
            // flagging itself. Only title and both descriptions are compared; URLs play no part.
            if (!aIgnoreRepeat && aSameGroup != null && aSameGroup.Any(i => i.UUID != aModel.UUID && Same(i.Title, aModel.Title) && Same(i.Desc1, aModel.Desc1) && Same(i.Desc2, aModel.Desc2)))
                msgs.Add("同一单元下已有相同的创意");
            // Rules that pass yield null, and those are dropped here, so each remaining message
            // becomes one error.
            return msgs.Where(m => m != null).Select(m => new ValidResult { IsError = true, Message = m }).ToList();
        }

        /// <summary>
        /// Null counts as empty, whitespace is trimmed and case is ignored. Null equals "  ", and
        /// "Abc" equals "abc ".
        /// </summary>
        private static bool Same(string a, string b)
        {
            return string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public class BPhone : BTable<MPhone>
    {
        /// <summary>
        /// Anchored at both ends, with hyphens optional. Matching forms include "1" followed by ten
        /// digits, "010-1234567" and "400-123-4567" or "4001234567".
        /// </summary>
        private static readonly Regex PhoneNumber = new Regex(@"^(1\d{10}|0\d{2,3}-?\d{7,8}|[48]00-?\d{3}-?\d{4})$");

        /// <summary>
        /// 号码违反的规则（空列表：有效）：须为手机号（1xxxxxxxxxx）、带区号的固定电话
        /// （0xx(x)-xxxxxxx(x)）或 400/800 号码。给了 aSameGroup 时，同一号码出现两次算错误，除非 aIgnoreRepeat。
        /// </summary>
        public static List<ValidResult> ToValid(DBKey aKey, MPhone aModel, List<MPhone> aSameGroup, bool aIgnoreRepeat)
        {
            string num = (aModel.Num ?? "").Trim();
            // At most one message results: emptiness is checked first, then format.
            string msg = num.Length == 0 ? "电话号码不能为空" : !PhoneNumber.IsMatch(num) ? "电话号码格式不正确，应为手机号、带区号的固定电话或400/800电话" : null;
            // The duplicate check runs only for a well-formed number and compares trimmed text
            // exactly, so "0101234567" and "010-1234567" count as different.
            if (msg == null && !aIgnoreRepeat && aSameGroup != null && aSameGroup.Any(p => p.UUID != aModel.UUID && (p.Num ?? "").Trim() == num))
                msg = "同一单元下已有相同的电话号码";
            return msg == null ? new List<ValidResult>() : new List<ValidResult> { new ValidResult { IsError = true, Message = msg } };
        }
    }

    public class BGuides : BTable<MGuides>
    {
        /// <summary>标题 1-3 存入 Title1-3，其下链接存入 Text{heading}{n} / Url{heading}{n}（n 为 1-10）。</summary>
        public static MGuides ConvertToDBModel(List<GuidesType> aData)
        {
            // The field layout comes from FengWuConvert.ToModel, chosen by the target type.
            return FengWuConvert.ToModel<MGuides>(aData);
        }
    }

    public class BShortGuides : BTable<MShortGuides>
    {
        /// <summary>标题 1-4 存入 Title1-4，其下链接存入 Text{heading}{n} / Url{heading}{n}（n 为 1-4）。</summary>
        public static MShortGuides ConvertToDBModel(List<ShortGuidesType> aData)
        {
            return FengWuConvert.ToModel<MShortGuides>(aData);
        }
    }

    public class BLists : BTable<MLists>
    {
        /// <summary>第 1-6 项存入 Title/Description/Text/Url 1-6。</summary>
        public static MLists ConvertToDBModel(List<ListsType> aData)
        {
            return FengWuConvert.ToModel<MLists>(aData);
        }
    }

    public class BWindows : BTable<MWindows>
    {
        /// <summary>第 1-4 项存入 Title/Description/Image/Url 1-4。</summary>
        public static MWindows ConvertToDBModel(List<WindowsType> aData)
        {
            return FengWuConvert.ToModel<MWindows>(aData);
        }
    }

    public class BLinks : BTable<MLinks>
    {
        /// <summary>链接以 JSON 列表存入 Links；第一个链接的文字作为该行的名称。</summary>
        public static MLinks ConvertToDBModel(List<LinksType> aData)
        {
            return FengWuConvert.ToModel<MLinks>(aData);
        }
    }

    public class BPCShortSublinks : BTable<MPCShortSublinks>
    {
        /// <summary>子链以 JSON 列表存入 Links。</summary>
        public static MPCShortSublinks ConvertToDBModel(List<SublinksType> aData)
        {
            return FengWuConvert.ToModel<MPCShortSublinks>(aData);
        }
    }

    public class BMobileShortSublinks : BTable<MMobileShortSublinks>
    {
        /// <summary>子链以 JSON 列表存入 Links。</summary>
        public static MMobileShortSublinks ConvertToDBModel(List<SublinksType> aData)
        {
            return FengWuConvert.ToModel<MMobileShortSublinks>(aData);
        }
    }
}
