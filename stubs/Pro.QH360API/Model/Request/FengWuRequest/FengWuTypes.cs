// 替身：代替 360 推广平台接口（Pro.QH360API）：添加窗口填写的凤舞（富样式推广物料）内容。
using System.Collections.Generic;

namespace Pro.QH360API.Model.Request.FengWuRequest
{
    /// <summary>一个链接：文字和目标地址。</summary>
    public class LinksType
    {
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>一个子链（PC 或移动短子链）：文字和目标地址。</summary>
    public class SublinksType
    {
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>一个短指南标题及其链接（最多 4 个）。</summary>
    public class ShortGuidesType
    {
        public string title { get; set; }
        public List<LinksType> links { get; set; }
    }

    /// <summary>一个指南标题及其链接（最多 10 个）。</summary>
    public class GuidesType
    {
        public string title { get; set; }
        public List<LinksType> links { get; set; }
    }

    /// <summary>一个列表项：标题、描述、链接文字和地址。</summary>
    public class ListsType
    {
        public string title { get; set; }
        public string desc { get; set; }
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>一个子域项：标题、描述、图片地址和目标地址。</summary>
    public class WindowsType
    {
        public string title { get; set; }
        public string desc { get; set; }
        public string image { get; set; }
        public string url { get; set; }
    }
}
