/*
 * Keeps a small table of ids and texts in one shared static dictionary. Callers reach it through
 * the single ResMan instance, and GetString looks each id up there.
 */
using System.Collections.Generic;

namespace Editor.Application
{
    /// <summary>ImageActionHelper 按 id 读取的文字（Res.ResMan.GetString(id)）；未知的 id 返回 id 本身。</summary>
    internal static class Res
    {
        internal static readonly ResTexts ResMan = new ResTexts();

        internal class ResTexts
        {
            private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
            {
                { "185_1449", "解除绑定错误列表" },
            };

            public string GetString(string aId)
            {
                string text;
                return Texts.TryGetValue(aId, out text) ? text : aId;
            }
        }
    }
}
