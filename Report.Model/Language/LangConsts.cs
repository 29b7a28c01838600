namespace Report.Model.Language
{
    /// <summary>界面语言代号（统计和客服链接带上）。</summary>
    public static class LangConsts
    {
        /// <summary>简体中文</summary>
        public const string NLangtype0 = "0";
    }
}
