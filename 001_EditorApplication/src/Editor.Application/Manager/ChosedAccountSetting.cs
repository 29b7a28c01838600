/*
 * Keeps a most-recent-first list of account IDs as JSON in an INI setting and uses it to pick
 * which account to open. Save reads the list, reorders it, trims it and writes it back. Choose
 * prefers the newest saved ID that the host still lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Config;
using Pro.Common;
using Pro.Common.FileHelper;

namespace Editor.Application.Manager
{
    /// <summary>编辑器中最近选择的账户（最新的在前，最多 EditorConfig.ChosedAccountCount 个），保存在 EditorSetting.ini 中。</summary>
    public static class ChosedAccountSetting
    {
        public const string ThisSettingChosedAccount = "ChosedAccount";

        public static List<long> Load()
        {
            var text = new IniFileHelper(EditorConfig.EditorSettingFilePath).ReadString(EditorConfig.EditorSettingIni, ThisSettingChosedAccount, "");
            // A null result from deserialization becomes an empty list.
            return MyJson.Deserialize<List<long>>(text) ?? new List<long>();
        }

        /// <summary>记录从 aCurrent 切换到 aChosed：所选账户排第一，离开的账户排其后。</summary>
        public static void Save(long aCurrent, long aChosed)
        {
            var list = Load();
            // Order matters: aCurrent moves to the front first, then aChosed goes ahead of it. For
            // example, the list [5,7] with current 7 and chosed 9 gives [9,7,5]. IDs of 0 or less
            // are removed but never re-added.
            foreach (var id in new[] { aCurrent, aChosed })
            {
                list.Remove(id);
                if (id > 0) list.Insert(0, id);
            }
            // Math.Max keeps at least one entry even when the configured count is zero or
            // negative.
            list = list.Take(Math.Max(1, EditorConfig.ChosedAccountCount)).ToList();
            new IniFileHelper(EditorConfig.EditorSettingFilePath).WriteString(EditorConfig.EditorSettingIni, ThisSettingChosedAccount, MyJson.SerializeObject(list));
        }

        /// <summary>要打开的账户：宿主仍列出的最近选择的账户，否则为宿主的第一个账户；没有时为 0。</summary>
        public static long Choose(IList<long> aHostAccounts)
        {
            if (aHostAccounts == null || aHostAccounts.Count == 0) return 0;
            foreach (var id in Load()) if (aHostAccounts.Contains(id)) return id;
            return aHostAccounts[0];
        }
    }
}
