/*
 * Declares the JW_Keyword row class, the field-name constants the keyword panel passes when
 * editing, and the computed WordLength column; MKeyword adds nothing. Besides the bid Price, the
 * row keeps PCLowestPrice, PCLeftPrice and PCLeftThreePrice, the repeat-group marks and the result
 * of the latest rank query.
 */
using System;
using Editor.Domain.CommEnum;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Keyword 的行：单元下的关键词。</summary>
    public class JW_Keyword : JW_Base
    {
        public const string TableName = "JW_Keyword";
        /// <summary>关键词面板传给 EditCommand.Keyword_Edit 的字段名；*_MULTI：选中多行时的同一字段。</summary>
        // 多选分支与单选分支比较的是同一个输入框的名字（EditorTextBox 去掉 "TextBox_" 的 x:Name），故 *_MULTI 与列名同名
        public const string C_WORD = "Word", C_WORD_MULTI = "Word";
        public const string C_VISITURL = "VisitUrl", C_PC_VISITURL_MULTI = "VisitUrl";
        public const string C_MOBILE_VISITURL = "MobileVisitUrl", C_MOBILE_VISITURL_MULTI = "MobileVisitUrl";
        public const string C_PRICE = "Price", C_PRICE_MULTI = "Price";
        public const string C_MATCH_TYPE = "MatchType", C_MATCH_TYPE_MULTI = "MatchType";
        public const string C_PAUSE = "Pause", C_PAUSE_MULTI = "Pause";
        public const string C_TAB = "Tab", C_TAB_MULTI = "Tab";
        /// <summary>EditCommand.Keyword_UseLowestPrice 复制到 Price 的价格列：左侧首位价与左侧前三价。</summary>
        public const string C_ONPRICEPIONEER = "PCLeftPrice", C_ONTHREEPRICEPIONEER = "PCLeftThreePrice";

        public long PlanUUID { get; set; }
        public long GroupUUID { get; set; }
        public long GroupID { get; set; }
        public long Tab { get; set; }
        public string Word { get; set; }
        public string VisitUrl { get; set; }
        public string MobileVisitUrl { get; set; }
        public double Price { get; set; }
        public double PCLowestPrice { get; set; }
        public double PCLeftPrice { get; set; }
        public double PCLeftThreePrice { get; set; }
        public EMatchType MatchType { get; set; }
        public ETagType Tag { get; set; }
        public EOnlineStatus MobileOnlineStatus { get; set; }
        /// <summary>重复词标记（BKeyword.UpdateRepeat 按重复关键词筛选的设置填写，FilterManager.GetFilterWhere_RepeatKey 读取）：
        /// KeywordGroupSN 为重复组序号（组内每个词都记），KeywordGroup 只记在组的[保留关键词]上，为该组的词，
        /// OptionKeyword 为可选关键词（组内其余的词）所对应保留词的 UUID，ExcludeKeyId 为已排除的可选关键词自己的平台 ID。</summary>
        public string KeywordGroup { get; set; }
        public string KeywordGroupSN { get; set; }
        public string OptionKeyword { get; set; }
        public long? ExcludeKeyId { get; set; }
        /// <summary>最近一次查排名的结果（BKeyword._EditRank）：查到的排名、查询地域和时间。</summary>
        public int TargetRank { get; set; }
        public string RankRegion { get; set; }
        public DateTime? RankTime { get; set; }

        /// <summary>列表的“字数”列。</summary>
        public int WordLength
        {
            // A null Word counts as 0; Length counts UTF-16 units, so a common Chinese character
            // counts 1, while a character outside the basic plane counts 2.
            get { return (Word ?? "").Length; }
        }
    }

    /// <summary>
    /// No members of its own; it has the same columns as JW_Keyword.
    /// </summary>
    public class MKeyword : JW_Keyword
    {
    }
}
