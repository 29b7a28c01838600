using System.Collections.Generic;

namespace Editor.Application
{
    /// <summary>The texts ImageActionHelper reads by id (Res.ResMan.GetString(id)); an unknown id answers the id.</summary>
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
