using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Config;
using Pro.Common;
using Pro.Common.FileHelper;

namespace Editor.Application.Manager
{
    /// <summary>The accounts last chosen in the editor (newest first, at most EditorConfig.ChosedAccountCount), kept in EditorSetting.ini.</summary>
    public static class ChosedAccountSetting
    {
        public const string ThisSettingChosedAccount = "ChosedAccount";

        public static List<long> Load()
        {
            var text = new IniFileHelper(EditorConfig.EditorSettingFilePath).ReadString(EditorConfig.EditorSettingIni, ThisSettingChosedAccount, "");
            return MyJson.Deserialize<List<long>>(text) ?? new List<long>();
        }

        /// <summary>Records the switch from aCurrent to aChosed: the chosen account first, the one left next.</summary>
        public static void Save(long aCurrent, long aChosed)
        {
            var list = Load();
            foreach (var id in new[] { aCurrent, aChosed }) { list.Remove(id); if (id > 0) list.Insert(0, id); }
            list = list.Take(System.Math.Max(1, EditorConfig.ChosedAccountCount)).ToList();
            new IniFileHelper(EditorConfig.EditorSettingFilePath).WriteString(EditorConfig.EditorSettingIni, ThisSettingChosedAccount, MyJson.SerializeObject(list));
        }

        /// <summary>The account to open: the last chosen one the host still lists, else the host's first; 0 for none.</summary>
        public static long Choose(IList<long> aHostAccounts)
        {
            if (aHostAccounts == null || aHostAccounts.Count == 0) return 0;
            foreach (var id in Load()) if (aHostAccounts.Contains(id)) return id;
            return aHostAccounts[0];
        }
    }
}
