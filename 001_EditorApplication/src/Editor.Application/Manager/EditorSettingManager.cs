/*
 * Persists editor settings as entries in INI files, with most values stored as JSON text written
 * by MyJson and read back by the matching Load method. Remark, common-list and red-point settings
 * go under section ThisIniName of EditorConfig.AppSettingFilePath, and callers may pass a
 * different file path. The other settings go under section EditorSettingIni of
 * EditorConfig.EditorSettingFilePath. Each Load and Save pair must use the same section and key to
 * round-trip. When the path is empty, the key is missing or an exception is thrown, Load methods
 * return null, -1 or false, and Save methods return without writing.
 */
using System;
using System.Runtime.CompilerServices;
using Editor.Domain.Config;
using Pro.Common;
using Pro.Common.FileHelper;
using System.Collections.Generic;
using Editor.Domain.Setting;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 输入框设置、其他设计管理
    /// </summary>
    public class EditorSettingManager
    {
        /// <summary>
        /// 加载标记设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<RemarkSetting> LoadRemarkSetting(string aPath = "")
        {
            // Any exception from opening the file or parsing the JSON is logged and turned into a
            // null result, so a caller cannot tell a corrupt value from a missing one.
            try
            {
                // Null and empty are treated the same, so the default "" makes callers fall back
                // to the application setting file.
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                // Checked again because the configured path may itself be empty, and then nothing
                // is read at all.
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // The default of string.Empty means a missing key comes back as empty text rather
                // than failing.
                string _tempStr = _fileHelp.ReadString(EditorConfig.ThisIniName, EditorConfig.AppSettingRemark, string.Empty);
                // A missing or empty value gives null, not an empty list, so callers must check
                // for null before iterating.
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // The text is expected to be a JSON array of RemarkSetting objects, the same form
                // SaveRemarkSetting writes under this key.
                return MyJson.Deserialize<List<RemarkSetting>>(_tempStr);
            }
            catch (Exception e)
            {
                // The error is only logged and not rethrown; the caller sees only the null result.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存标记设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveRemarkSetting(List<RemarkSetting> aValue, string aPath = "")
        {
            // Save failures are swallowed after logging, so callers get no sign that nothing was
            // stored.
            try
            {
                // Uses the same fallback rule as LoadRemarkSetting, so both methods address the
                // same file when no path is given.
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // The whole list becomes one JSON string under a single key, so saving always
                // stores the full list as passed in and does not merge it with earlier entries.
                string _tempStr = MyJson.SerializeObject(aValue);
                // Section and key must match those read in LoadRemarkSetting, or saved remarks
                // would never be loaded again.
                _fileHelp.WriteString(EditorConfig.ThisIniName, EditorConfig.AppSettingRemark, _tempStr);

            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载我的词包
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<long> LoadIsCommonSetting(string aPath = "")
        {
            try
            {
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the AppSettingIsCommon key from the same section that holds the remark
                // list.
                string _tempStr = _fileHelp.ReadString(EditorConfig.ThisIniName, EditorConfig.AppSettingIsCommon, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    // An absent value gives null, the same as a failed parse, not an empty list.
                    return null;
                }
                // The value is a JSON array of numbers, for example "[3,7]" yields a list holding
                // 3 and 7.
                return MyJson.Deserialize<List<long>>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存我的词包
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveIsCommonSetting(List<long> aValue, string aPath = "")
        {
            try
            {
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Stored in the same JSON array form that LoadIsCommonSetting parses.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.ThisIniName, EditorConfig.AppSettingIsCommon, _tempStr);

            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载文档红点装填
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadHideRedPointSetting(ref bool _SettingValuesPrograms, ref bool _SettingValuesLagel, string aPath = "")
        {
            try
            {
                // Both outputs are reset before anything else, so an empty path or missing keys
                // leave them false whatever the caller passed in.
                _SettingValuesPrograms = false;
                // If parsing the second value throws after the first was set, the first keeps its
                // parsed value and the second stays false.
                _SettingValuesLagel = false;
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // The two flags are read from separate keys, so either may be present without the
                // other.
                string _tempStringPrograms = _fileHelp.ReadString(EditorConfig.ThisIniName, EditorConfig.AppSettingIsPrograms, string.Empty);
                string _tempStringLagel = _fileHelp.ReadString(EditorConfig.ThisIniName, EditorConfig.AppSettingIsLagel, string.Empty);
                // A missing key keeps the false set above rather than being parsed.
                if (!string.IsNullOrEmpty(_tempStringPrograms))
                {
                    // The stored text is a JSON boolean, for example "true" gives true and "false"
                    // gives false.
                    _SettingValuesPrograms = MyJson.Deserialize<bool>(_tempStringPrograms);
                }
                if (!string.IsNullOrEmpty(_tempStringLagel))
                {
                    _SettingValuesLagel = MyJson.Deserialize<bool>(_tempStringLagel);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the outputs keep whatever was set
                // before the failure.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 保存文档红点装填
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveHideRedPointSetting(bool aValue, string RedPointtype, string aPath = "")
        {
            try
            {
                if (string.IsNullOrEmpty(aPath))
                {
                    aPath = EditorConfig.AppSettingFilePath;
                }
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // A bool becomes JSON "true" or "false", the form Deserialize<bool> reads in
                // LoadHideRedPointSetting.
                string _tempStr = MyJson.SerializeObject(aValue);
                // RedPointtype is used directly as the key name, so it has to equal
                // AppSettingIsPrograms or AppSettingIsLagel for the loader to pick the value up;
                // any other key is written but never read by it.
                _fileHelp.WriteString(EditorConfig.ThisIniName, RedPointtype, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载是否显示遇见违禁词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static long LoadIsSelectSetting()
        {
            try
            {
                // Unlike the methods above, this one always uses the editor setting file and
                // cannot be pointed at another path.
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    // -1 stands for "no value": an empty path, a missing key or an exception all
                    // produce it.
                    return -1;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return -1; }
                // Read from section EditorSettingIni, not ThisIniName, so it lives apart from the
                // remark and red-point values.
                string _tempString = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingParentSelectIndex, string.Empty);
                if (string.IsNullOrEmpty(_tempString))
                {
                    return -1;
                }
                // The value is plain decimal text rather than JSON, for example "2" gives 2.
                return MyConvert.ToLong(_tempString);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                // An exception gives the same -1 as a missing value.
                return -1;
            }
        }

        /// <summary>
        /// 保存是否显示遇见违禁词
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveIsSelectSetting(long aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Written as plain digits, for example 5 becomes "5", which is the form
                // LoadIsSelectSetting converts back with MyConvert.ToLong.
                string _tempStr = aValue.ToString();
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingParentSelectIndex, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载快捷键设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HotkeySetting LoadHotkeySetting()
        {
            try
            {
                // Always the editor setting file, with no path override.
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisHotkeySetting key; an absent key gives empty text and so a null
                // result below.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisHotkeySetting, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // The JSON must describe one HotkeySetting object, matching what SaveHotkeySetting
                // writes.
                return MyJson.Deserialize<HotkeySetting>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                // Callers get null both for "never saved" and for "could not be read", so they
                // need their own default hotkeys.
                return null;
            }
        }

        /// <summary>
        /// 保存快捷键设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveHotkeySetting(HotkeySetting aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // The whole object becomes one JSON string and replaces the single key value read
                // by LoadHotkeySetting.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisHotkeySetting, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载上传设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UploadSetting LoadUploadSetting()
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisUploadSetting key from the editor setting section.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisUploadSetting, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // Parses one UploadSetting object from the JSON written by SaveUploadSetting.
                return MyJson.Deserialize<UploadSetting>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存上传设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveUploadSetting(UploadSetting aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Serialized as a whole, so every field of UploadSetting is stored under the one
                // key.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisUploadSetting, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }
        /// <summary>
        /// 编辑器设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EditorConfigSetting LoadEditorConfigSetting()
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisSettingEditorConfig key; empty or missing gives null.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingEditorConfig, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // The JSON must describe one EditorConfigSetting object in the form
                // SaveEditorConfigSetting writes.
                return MyJson.Deserialize<EditorConfigSetting>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存编辑器设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveEditorConfigSetting(EditorConfigSetting aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // The entire object is stored as one JSON value under ThisSettingEditorConfig.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingEditorConfig, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 下载设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DownloadSelectSetting LoadDownloadSelectSetting()
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisSettingDownloadSelect key from the editor setting section.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingDownloadSelect, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // Parses one DownloadSelectSetting object; a parse failure is caught below and
                // gives null.
                return MyJson.Deserialize<DownloadSelectSetting>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存下载设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveDownloadSelectSetting(DownloadSelectSetting aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Serialized as one JSON value, the form LoadDownloadSelectSetting parses.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingDownloadSelect, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载去重关键词设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DelRepeatKeywordSetting LoadDelRepeatKeywordSetting()
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisSettingDelRepeatKeyword key from the editor setting section.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingDelRepeatKeyword, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    return null;
                }
                // Parses one DelRepeatKeywordSetting object from the JSON written by the matching
                // save method.
                return MyJson.Deserialize<DelRepeatKeywordSetting>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存去重关键词设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveDelRepeatKeywordSetting(DelRepeatKeywordSetting aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Stored as one JSON value, replacing the single key value
                // LoadDelRepeatKeywordSetting reads.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingDelRepeatKeyword, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 加载已关闭登录账号设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ClosedLoginAccounts> LoadClosedLoginAccountSetting()
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return null;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return null; }
                // Reads the ThisSettingClosedLoginAccount key from the editor setting section.
                string _tempStr = _fileHelp.ReadString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingClosedLoginAccount, string.Empty);
                if (string.IsNullOrEmpty(_tempStr))
                {
                    // No stored accounts gives null, not an empty list.
                    return null;
                }
                // The text is a JSON array of ClosedLoginAccounts, the whole list being kept under
                // one key.
                return MyJson.Deserialize<List<ClosedLoginAccounts>>(_tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
                return null;
            }
        }

        /// <summary>
        /// 保存已关闭登录账号设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveClosedLoginAccountSetting(List<ClosedLoginAccounts> aValue)
        {
            try
            {
                string aPath = EditorConfig.EditorSettingFilePath;
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // The full list is written each time, so removing an account means saving the list
                // without it.
                string _tempStr = MyJson.SerializeObject(aValue);
                _fileHelp.WriteString(EditorConfig.EditorSettingIni, EditorConfig.ThisSettingClosedLoginAccount, _tempStr);
            }
            catch (Exception e)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }

        /// <summary>
        /// 删除设置信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteSetting(string aPath, string Section, string Ident)
        {
            try
            {
                // No fallback path here; the caller must name the file, for example
                // EditorConfig.AppSettingFilePath or EditorConfig.EditorSettingFilePath, and the
                // section that matches it.
                if (string.IsNullOrEmpty(aPath))
                {
                    return;
                }
                var _fileHelp = new IniFileHelper(aPath);
                if (_fileHelp == null) { return; }
                // Once the key is removed, the matching Load method reads empty text and returns
                // its empty result: null, -1 or false.
                _fileHelp.DeleteKey(Section, Ident);
            }
            catch (Exception e)
            {
                // A failed delete is logged only, so the old value may still be there afterwards.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(e);
            }
        }
    }
}
