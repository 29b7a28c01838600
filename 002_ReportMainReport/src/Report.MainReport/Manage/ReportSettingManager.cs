/*
 * Reads and writes user settings as INI keys, with each load paired with a matching save. The
 * remark list and the common-account list go to the app settings file. The selected account, the
 * create-report flag and the hotkeys go to the report settings file. List and object values are
 * stored as one JSON string per key; plain numbers are stored as decimal text. Every method opens
 * a new IniFileHelper, logs any exception instead of throwing it, and on failure or missing data
 * returns null for objects and -1 for numbers.
 */
using System;
using System.Collections.Generic;
using Pro.Common;
using Pro.Common.FileHelper;
using Report.Model.Common;
using Report.Model.Config;
using Report.Model.Log;
using Report.Model.Setting;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// 报表设置管理器
    /// </summary>
    public class ReportSettingManager
    {
        #region 备注及常用号设置

        /// <summary>
        /// 读取备注数据
        /// </summary>
        /// <returns></returns>
        public static List<RemarkSetting> LoadRemarkSetting()
        {
            // Returns null when the path is empty, when the key is absent or empty, or when
            // anything throws. Callers therefore cannot tell "nothing saved" from "unreadable".
            try
            {
                string appSettingFilePath = ReportConfig.AppSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return null;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return null;
                }

                // The whole remark list is kept as one JSON string in section RemarkSetting, key
                // ValueList. The empty default turns an absent key into a null result.
                string sValue = aIni.ReadString("RemarkSetting", "ValueList", string.Empty);
                if (string.IsNullOrEmpty(sValue))
                {
                    return null;
                }

                return MyJson.Deserialize<List<RemarkSetting>>(sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存备注数据
        /// </summary>
        /// <param name="aValue"></param>
        public static void SaveRemarkSetting(List<RemarkSetting> aValue)
        {
            try
            {
                string appSettingFilePath = ReportConfig.AppSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return;
                }

                // The stored list is replaced as a whole, so callers must pass the complete list
                // rather than just the changes.
                string sValue = MyJson.SerializeObject(aValue);
                aIni.WriteString("RemarkSetting", "ValueList", sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        
        /// <summary>
        /// 读取常用号数据
        /// </summary>
        /// <returns></returns>
        public static List<long> LoadIsCommonSetting()
        {
            // The common account ids are stored as a JSON array under CommonSetting/accid. For
            // example, [12,34] loads as a list holding 12 and 34.
            try
            {
                string appSettingFilePath = ReportConfig.AppSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return null;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return null;
                }

                string sValue = aIni.ReadString("CommonSetting", "accid", string.Empty);
                if (string.IsNullOrEmpty(sValue))
                {
                    return null;
                }

                return MyJson.Deserialize<List<long>>(sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存常用号数据
        /// </summary>
        /// <param name="aValue"></param>
        public static void SaveIsCommonSetting(List<long> aValue)
        {
            try
            {
                string appSettingFilePath = ReportConfig.AppSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return;
                }

                // Overwrites the whole id list in one write, using the same section and key that
                // LoadIsCommonSetting reads.
                string sValue = MyJson.SerializeObject(aValue);
                aIni.WriteString("CommonSetting", "accid", sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion

        #region 当前账号

        /// <summary>
        /// 读取当前选中账号
        /// </summary>
        /// <returns></returns>
        public static long LoadIsSelectSetting()
        {
            // Uses the report settings file, not the app settings file. -1 means "no selection"
            // and is returned for a missing path, a missing key and any error. It is also the
            // value SaveIsSelectSetting writes when the selection is cleared, and MainManager then
            // falls back to the first account by name.
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return -1;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return -1;
                }

                string sValue = aIni.ReadString("OnlineAccountSetting", "onlineaccountvalue", string.Empty);
                if (string.IsNullOrEmpty(sValue))
                {
                    return -1;
                }

                return MyConvert.ToLong(sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return -1;
            }
        }

        /// <summary>
        /// 保存当前选中账号
        /// </summary>
        /// <param name="aValue"></param>
        public static void SaveIsSelectSetting(long aValue)
        {
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return;
                }

                // Stored as plain decimal text rather than JSON, for example 42 becomes "42",
                // which is the form LoadIsSelectSetting parses back with MyConvert.ToLong.
                string sValue = aValue.ToString();
                aIni.WriteString("OnlineAccountSetting", "onlineaccountvalue", sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }
        #endregion

        #region 即时报表生成

      
        /// <summary>
        /// 保存按钮是否选中
        /// </summary>
        /// <param name="aValue"></param>
        public static void SaveIsCreateReportSetting(long aValue)
        {
            // Stores the flag as a long in CreateReportSetting/createreportvalue. Which values
            // mean checked or unchecked is decided by the callers.
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return;
                }

                string sValue = aValue.ToString();
                aIni.WriteString("CreateReportSetting", "createreportvalue", sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        /// <summary>
        /// 读取按钮是否选中
        /// </summary>
        /// <returns></returns>
        public static long LoadIsCreateReportSetting()
        {
            // Returns -1 when nothing is saved or reading fails, so callers should avoid storing
            // -1 as a real value.
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return -1;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return -1;
                }

                string sValue = aIni.ReadString("CreateReportSetting", "createreportvalue", string.Empty);
                if (string.IsNullOrEmpty(sValue))
                {
                    return -1;
                }

                return MyConvert.ToLong(sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return -1;
            }
        }

        #endregion

        #region 快捷键设置


        /// <summary>
        /// 读取快捷键数据
        /// </summary>
        /// <returns></returns>
        public static HotkeySetting LoadHotkeySetting()
        {
            // Uses the same key name, ValueList, as the remark list, but a different section in a
            // different file, so the two never overwrite each other.
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return null;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return null;
                }

                string sValue = aIni.ReadString("HotkeySetting", "ValueList", string.Empty);
                if (string.IsNullOrEmpty(sValue))
                {
                    return null;
                }

                // The whole HotkeySetting object is rebuilt from the single JSON string.
                return MyJson.Deserialize<HotkeySetting>(sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// 保存快捷键数据
        /// </summary>
        /// <param name="aValue"></param>
        public static void SaveHotkeySetting(HotkeySetting aValue)
        {
            try
            {
                string appSettingFilePath = ReportConfig.ReportSettingFilePath;
                if (string.IsNullOrEmpty(appSettingFilePath))
                {
                    return;
                }

                var aIni = new IniFileHelper(appSettingFilePath);
                if (aIni == null)
                {
                    return;
                }

                // The full object is serialized each time, so any field left unset on aValue
                // replaces the stored one.
                string sValue = MyJson.SerializeObject(aValue);
                aIni.WriteString("HotkeySetting", "ValueList", sValue);
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }


        #endregion
    }
}
