// Stand-in for the 360 ad platform API (Pro.QH360API): the FengWu (rich ad item) contents that the add windows fill.
using System.Collections.Generic;

namespace Pro.QH360API.Model.Request.FengWuRequest
{
    /// <summary>One link: text and target address.</summary>
    public class LinksType
    {
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>One sublink (PC or mobile short sublinks): text and target address.</summary>
    public class SublinksType
    {
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>One short-guide heading with its links (at most 4).</summary>
    public class ShortGuidesType
    {
        public string title { get; set; }
        public List<LinksType> links { get; set; }
    }

    /// <summary>One guide heading with its links (at most 10).</summary>
    public class GuidesType
    {
        public string title { get; set; }
        public List<LinksType> links { get; set; }
    }

    /// <summary>One list entry: title, description, link text and address.</summary>
    public class ListsType
    {
        public string title { get; set; }
        public string desc { get; set; }
        public string text { get; set; }
        public string url { get; set; }
    }

    /// <summary>One window entry: title, description, picture address and target address.</summary>
    public class WindowsType
    {
        public string title { get; set; }
        public string desc { get; set; }
        public string image { get; set; }
        public string url { get; set; }
    }
}
