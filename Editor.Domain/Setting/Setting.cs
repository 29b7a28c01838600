using Editor.Domain.CommEnum;

namespace Editor.Domain.Setting
{
    /// <summary>Rows per upload request, per kind and operation (the settings page's defaults).</summary>
    public class UploadSetting
    {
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
        public int FengWuUpdateCount { get; set; } = 200;
        public int FengWuDeleteCount { get; set; } = 200;
    }

    /// <summary>Editor options saved by the settings page.</summary>
    public class EditorConfigSetting
    {
        /// <summary>0 check before upload, 1 skip (EditorConfig.IgnoreValidate).</summary>
        public int IgnoreValidate { get; set; }
        /// <summary>How many accounts may be chosen at once.</summary>
        public int ChosedAccount { get; set; }
    }

    /// <summary>Options of the duplicate-keyword filter.</summary>
    public class DelRepeatKeywordSetting
    {
        /// <summary>Same match type counts as duplicate only.</summary>
        public bool IsSameMode { get; set; }
        /// <summary>精确匹配模式：排除可选关键词（FilterManager.GetFilterWhere_RepeatKey 的注释）。</summary>
        public bool IsSamePhrash { get; set; }
        /// <summary>Range compared: Account, Plan or Group.</summary>
        public EDataType TargetType { get; set; }
        public bool IsUnShowDeleatedKeyword { get; set; }
        public bool IsUnShowPausedKeyword { get; set; }
        public bool IsSaveAllInGroup { get; set; }
    }

    /// <summary>A remark of the program-wide settings (stored as JSON list; no field is read by the editor part).</summary>
    public class RemarkSetting { }

    /// <summary>Hotkeys of the editor (stored as JSON; no field is read by the editor part).</summary>
    public class HotkeySetting { }

    /// <summary>What the account download fetches (stored as JSON; no field is read by the editor part).</summary>
    public class DownloadSelectSetting { }
}
