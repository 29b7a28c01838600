/*
 * Maps action names to fixed Ctrl shortcuts in a process-wide table that LoadConfig fills and
 * GetHotkey reads. Entries are written through the indexer, so loading again replaces existing
 * entries instead of throwing on duplicates. GetHotkey returns null for any name not loaded, so
 * shortcuts resolve only after LoadConfig has run.
 */
using System;
using System.Windows.Input;
using System.Collections.Concurrent;
using Report.Model.Log;
using Jwsem.MainSDK;
using Pro.Common;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// Pairs a WPF Key with ModifierKeys. Unset properties default to Key.None and
    /// ModifierKeys.None.
    /// </summary>
    public  class HotkeyModel
    {
        public Key Key { get; set; }
        public ModifierKeys Modifier { get; set; }
    }
    public class HotkeyManager
    {
        /// <summary>
        /// Keyed by action name; for example, "Copy" maps to Key.C with ModifierKeys.Control.
        /// </summary>
        public static ConcurrentDictionary<string, HotkeyModel> mDicHotkey = new ConcurrentDictionary<string, HotkeyModel>();

        /// <summary>
        /// 加载热键配置
        /// </summary>
        /// <param name="aUserIndex"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void LoadConfig(string aUserIndex)
        {
            DebugMode();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DebugMode()
        {
            try
            {
                // The indexer inserts or overwrites, so repeated calls leave one entry per name
                // rather than raising a duplicate-key error.
                mDicHotkey["SelectAll"] = new HotkeyModel() {
                    Key = Key.A,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey[""] = new HotkeyModel()
                {
                    Key = Key.Insert,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey[""] = new HotkeyModel()
                {
                    Key = Key.Delete,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey[""] = new HotkeyModel()
                {
                    Key = Key.R,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey["Copy"] = new HotkeyModel()
                {
                    Key = Key.C,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey["Paste"] = new HotkeyModel()
                {
                    Key = Key.V,
                    Modifier = ModifierKeys.Control
                };
                mDicHotkey["Cut"] = new HotkeyModel()
                {
                    Key = Key.X,
                    Modifier = ModifierKeys.Control
                };
            }
            catch(Exception ex)
            {
                // A failure while filling the table is logged and leaves the entries written so
                // far in place.
                MyLog.Log.Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static HotkeyModel GetHotkey(string aName)
        {
            try
            {
                // A null aName makes ContainsKey throw ArgumentNullException, which is logged and
                // gives null, the same result as an unknown name.
                if (mDicHotkey.ContainsKey(aName))
                    return mDicHotkey[aName];
                return null;
            }
            catch(Exception ex)
            {
                MyLog.Log.Print.Error(ex); return null;
            }
        }
    }
}
