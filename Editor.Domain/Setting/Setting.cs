/*
 * Option objects saved from the settings page. UploadSetting gives per-request row limits for each
 * object type and operation: 50 for groups and 200 for everything else. EditorConfigSetting holds
 * editor options and DelRepeatKeywordSetting holds the duplicate-keyword filter options. The last
 * three classes have no members.
 */
using Editor.Domain.CommEnum;

namespace Editor.Domain.Setting
{
    /// <summary>每次上传请求的行数，按类型和操作区分（设置页的默认值）。</summary>
    public class UploadSetting
    {
        /// <summary>
        /// Initializers apply only when an instance is constructed. A deserializer that builds the
        /// object and then sets only the properties present in the data keeps these defaults for
        /// the missing ones.
        /// </summary>
        public int GroupAddCount { get; set; } = 50;
        public int GroupUpdateCount { get; set; } = 50;
        public int KeywordAddCount { get; set; } = 200;
        public int KeywordUpdateCount { get; set; } = 200;
        public int KeywordDeleteCount { get; set; } = 200;
        public int IdeaAddCount { get; set; } = 200;
        public int IdeaUpdateCount { get; set; } = 200;
        public int IdeaDeleteCount { get; set; } = 200;
        public int SublinkAddCount { get; set; } = 200;
        public int SublinkUpdateCount { get; set; } = 200;
        public int SublinkDeleteCount { get; set; } = 200;
        public int PhoneAddCount { get; set; } = 200;
        public int PhoneUpdateCount { get; set; } = 200;
        public int PhoneDeleteCount { get; set; } = 200;
        /// <summary>
        /// FengWu has update and delete limits but no add limit, unlike the other object types.
        /// </summary>
        public int FengWuUpdateCount { get; set; } = 200;
        public int FengWuDeleteCount { get; set; } = 200;
    }

    /// <summary>设置页保存的编辑器选项。</summary>
    public class EditorConfigSetting
    {
        /// <summary>0 上传前检查，1 跳过（EditorConfig.IgnoreValidate）。</summary>
        public int IgnoreValidate { get; set; }
        /// <summary>一次最多可选的账户数。</summary>
        public int ChosedAccount { get; set; }
    }

    /// <summary>重复关键词筛选的选项。</summary>
    public class DelRepeatKeywordSetting
    {
        /// <summary>仅匹配方式相同时才算重复。</summary>
        public bool IsSameMode { get; set; }
        /// <summary>精确匹配模式：排除可选关键词（FilterManager.GetFilterWhere_RepeatKey 的注释）。</summary>
        public bool IsSamePhrash { get; set; }
        /// <summary>比较范围：Account、Plan 或 Group。</summary>
        public EDataType TargetType { get; set; }
        /// <summary>
        /// The three flags below carry no documented meaning here; use them only as the filter code
        /// that reads them does.
        /// </summary>
        public bool IsUnShowDeleatedKeyword { get; set; }
        public bool IsUnShowPausedKeyword { get; set; }
        public bool IsSaveAllInGroup { get; set; }
    }

    /// <summary>程序全局设置中的备注（存为 JSON 列表；编辑器部分不读取任何字段）。</summary>
    public class RemarkSetting { }

    /// <summary>编辑器的快捷键（存为 JSON；编辑器部分不读取任何字段）。</summary>
    public class HotkeySetting { }

    /// <summary>账户下载所获取的内容（存为 JSON；编辑器部分不读取任何字段）。</summary>
    public class DownloadSelectSetting { }
}
