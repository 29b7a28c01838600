/*
 * Lets the user edit per-batch upload counts and editor options, and moves them between the text
 * boxes and the shared static settings. LoadConfig copies the current values from EditorConfig and
 * OnlineConfig.Upload into the controls. While the user types, a single LostFocus handler shared
 * by every count box clamps the typed value into a per-box range. SaveConfig reads the boxes back,
 * writes the results into the same static settings, and hands them to EditorSettingManager to be
 * persisted. The Default button only refills the controls, so SaveConfig must still run for the
 * defaults to take effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Config;
using Pro.Common;
using Editor.Domain.Setting;
using Editor.Application.Manager;
using Editor.Domain;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// EditorSetting.xaml 的交互逻辑
    /// </summary>
    public partial class EditorSetting : System.Windows.Controls.UserControl
    {
        #region     加载
        /// <summary>
        /// Builds the XAML control tree and then wires the input handlers.
        /// </summary>
        public EditorSetting()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named controls it subscribes to are
            // created there; before that call they are still null.
            RegisterEvent();
        }
        /// <summary>
        /// Subscribes the Default button and all seventeen count boxes, the ChosedAccount box
        /// included, to their handlers. Each box gets the same LostFocus handler, which tells the
        /// boxes apart by their Name.
        /// </summary>
        private void RegisterEvent()
        {
            try
            {
                Button_Default.Click += Button_Default_Click;
                // A box added to the XAML also needs a line here, and a matching case in
                // TextBox_Count_LostFocus; without them its value is never clamped.
                TextBox_ChosedAccount.LostFocus += TextBox_Count_LostFocus;
                TextBox_GroupAdd.LostFocus += TextBox_Count_LostFocus;
                TextBox_GroupUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_KeywordAdd.LostFocus += TextBox_Count_LostFocus;
                TextBox_KeywordUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_KeywordDelete.LostFocus += TextBox_Count_LostFocus;
                TextBox_IdeaAdd.LostFocus += TextBox_Count_LostFocus;
                TextBox_IdeaUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_IdeaDelete.LostFocus += TextBox_Count_LostFocus;
                TextBox_SublinkAdd.LostFocus += TextBox_Count_LostFocus;
                TextBox_SublinkUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_SublinkDelete.LostFocus += TextBox_Count_LostFocus;
                TextBox_PhoneAdd.LostFocus += TextBox_Count_LostFocus;
                TextBox_PhoneUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_PhoneDelete.LostFocus += TextBox_Count_LostFocus;
                TextBox_FengWuUpdate.LostFocus += TextBox_Count_LostFocus;
                TextBox_FengWuDelete.LostFocus += TextBox_Count_LostFocus;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure part-way leaves the
                // remaining boxes unsubscribed while the control still loads.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("RegisterEvent():", ex);
            }
        }
        /// <summary>
        /// 加载配置
        /// </summary>
        public void LoadConfig()
        {
            // Nothing here enforces the LostFocus ranges, so values that arrive from the settings
            // outside a box's range are shown unchanged until that box loses focus.
            try
            {
                #region 更新配置
                // ChosedAccountCount comes from EditorConfig, while every other count comes from
                // the OnlineConfig.Upload object.
                TextBox_ChosedAccount.Text      = EditorConfig.ChosedAccountCount.ToString();
                TextBox_GroupAdd.Text           = OnlineConfig.Upload.GroupAddCount.ToString();
                TextBox_GroupUpdate.Text        = OnlineConfig.Upload.GroupUpdateCount.ToString();
                TextBox_KeywordAdd.Text         = OnlineConfig.Upload.KeywordAddCount.ToString();
                TextBox_KeywordUpdate.Text      = OnlineConfig.Upload.KeywordUpdateCount.ToString();
                TextBox_KeywordDelete.Text      = OnlineConfig.Upload.KeywordDeleteCount.ToString();
                TextBox_IdeaAdd.Text            = OnlineConfig.Upload.IdeaAddCount.ToString();
                TextBox_IdeaUpdate.Text         = OnlineConfig.Upload.IdeaUpdateCount.ToString();
                TextBox_IdeaDelete.Text         = OnlineConfig.Upload.IdeaDeleteCount.ToString();
                TextBox_SublinkAdd.Text         = OnlineConfig.Upload.SublinkAddCount.ToString();
                TextBox_SublinkUpdate.Text      = OnlineConfig.Upload.SublinkUpdateCount.ToString();
                TextBox_SublinkDelete.Text      = OnlineConfig.Upload.SublinkDeleteCount.ToString();
                TextBox_PhoneAdd.Text           = OnlineConfig.Upload.PhoneAddCount.ToString();
                TextBox_PhoneUpdate.Text        = OnlineConfig.Upload.PhoneUpdateCount.ToString();
                TextBox_PhoneDelete.Text        = OnlineConfig.Upload.PhoneDeleteCount.ToString();
                TextBox_FengWuUpdate.Text       = OnlineConfig.Upload.FengWuUpdateCount.ToString();
                TextBox_FengWuDelete.Text       = OnlineConfig.Upload.FengWuDeleteCount.ToString();
                // Only the value 0 means validation is on; any other value, not just 1, checks the
                // ignore box instead. The two check boxes are always set to opposite states.
                if (EditorConfig.IgnoreValidate == 0)
                {
                    CheckBox_Validate.IsChecked = true;
                    CheckBox_IgnoreValidate.IsChecked = false;
                }
                else
                {
                    CheckBox_Validate.IsChecked = false;
                    CheckBox_IgnoreValidate.IsChecked = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("EditorSetting.LoadConfig():", ex);
            }
        }
        #endregion  加载"更新"配置
        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                // One scratch variable is reused for every parse; each line parses a box and
                // stores the result into the matching property.
                int intCount = 0;

                #region 保存更新配置
                // A new settings object is filled from the boxes, not edited in place, and it
                // becomes the shared instance below.
                UploadSetting uploadConfig = new UploadSetting();

                // No range check happens here. The values are saved as the boxes hold them, so
                // they fit the ranges only if each box has already been through
                // TextBox_Count_LostFocus.
                intCount = TextBox_GroupAdd.Text.ToInt();               uploadConfig.GroupAddCount = intCount;
                intCount = TextBox_GroupUpdate.Text.ToInt();            uploadConfig.GroupUpdateCount = intCount;
                intCount = TextBox_KeywordAdd.Text.ToInt();             uploadConfig.KeywordAddCount = intCount;
                intCount = TextBox_KeywordUpdate.Text.ToInt();          uploadConfig.KeywordUpdateCount = intCount;
                intCount = TextBox_KeywordDelete.Text.ToInt();          uploadConfig.KeywordDeleteCount = intCount;
                intCount = TextBox_IdeaAdd.Text.ToInt();                uploadConfig.IdeaAddCount = intCount;
                intCount = TextBox_IdeaUpdate.Text.ToInt();             uploadConfig.IdeaUpdateCount = intCount;
                intCount = TextBox_IdeaDelete.Text.ToInt();             uploadConfig.IdeaDeleteCount = intCount;
                intCount = TextBox_SublinkAdd.Text.ToInt();             uploadConfig.SublinkAddCount = intCount;
                intCount = TextBox_SublinkUpdate.Text.ToInt();          uploadConfig.SublinkUpdateCount = intCount;
                intCount = TextBox_SublinkDelete.Text.ToInt();          uploadConfig.SublinkDeleteCount = intCount;
                intCount = TextBox_PhoneAdd.Text.ToInt();               uploadConfig.PhoneAddCount = intCount;
                intCount = TextBox_PhoneUpdate.Text.ToInt();            uploadConfig.PhoneUpdateCount = intCount;
                intCount = TextBox_PhoneDelete.Text.ToInt();            uploadConfig.PhoneDeleteCount = intCount;
                intCount = TextBox_FengWuUpdate.Text.ToInt();           uploadConfig.FengWuUpdateCount = intCount;
                intCount = TextBox_FengWuDelete.Text.ToInt();           uploadConfig.FengWuDeleteCount = intCount;

                // The in-memory settings are replaced before persisting, so the rest of the editor
                // sees the new counts even if the save call that follows throws.
                OnlineConfig.Upload = uploadConfig;

                // The ChosedAccount count is not part of this object; it is saved with the editor
                // settings further down.
                EditorSettingManager.SaveUploadSetting(uploadConfig);
                #endregion

                #region 保存编辑器设置
                EditorConfigSetting editorConfig = new EditorConfigSetting();
                // IsChecked is a nullable bool, so an indeterminate state (null) is treated the
                // same as unchecked and gives 1. Only CheckBox_Validate is read; the state of
                // CheckBox_IgnoreValidate plays no part in what is saved.
                if (CheckBox_Validate.IsChecked == true)
                    EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = 0;
                else
                    EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = 1;
                // IgnoreRepeatCheck always receives the same value as IgnoreValidate, but only
                // IgnoreValidate is copied into the persisted object.
                editorConfig.IgnoreValidate = EditorConfig.IgnoreValidate;
                intCount = TextBox_ChosedAccount.Text.ToInt();
                // The chained assignment updates the static count and the object to be saved with
                // one parsed value.
                editorConfig.ChosedAccount = EditorConfig.ChosedAccountCount = intCount;
                EditorSettingManager.SaveEditorConfigSetting(editorConfig);
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("EditorSetting.SaveConfig():", ex);
            }
        }

        #region     输入
        /// <summary>
        /// Normalises a count box when it loses focus: the text is parsed, clamped to that box's
        /// range, and written back. For example, typing 750 into the keyword add box leaves 500,
        /// and typing 0 or clearing it leaves 1.
        /// </summary>
        private void TextBox_Count_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                #region 每次更新条数 取值检测
                // The handler is only subscribed to TextBox controls, so the cast is expected to
                // succeed.
                TextBox textBox = sender as TextBox;
                string strTxtBoxName = textBox.Name;
                string strTxtBoxText = textBox.Text;
                int intCount = 0;
                // Empty text skips parsing, so intCount stays 0 and is then raised to each box's
                // minimum of 1.
                if (!string.IsNullOrEmpty(strTxtBoxText))
                    intCount = strTxtBoxText.ToInt();
                // Cases match the controls' Name strings, so renaming a box in XAML silently stops
                // its clamping. A name with no case falls through with its parsed value unclamped.
                switch (strTxtBoxName)
                {
                    #region 组
                    case "TextBox_GroupAdd":
                        {
                            // Group counts are limited to 1 through 100; for example, 150 becomes
                            // 100.
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 100)
                                intCount = 100;
                            break;
                        }
                    case "TextBox_GroupUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 100)
                                intCount = 100;
                            break;
                        }
                    #endregion
                    #region 关键词
                    // Keyword, idea, sublink and phone counts, and FengWu delete, share the range
                    // 1 through 500.
                    case "TextBox_KeywordAdd":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_KeywordUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_KeywordDelete":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    #endregion
                    #region 创意
                    case "TextBox_IdeaAdd":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_IdeaUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_IdeaDelete":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    #endregion
                    #region 子链接
                    case "TextBox_SublinkAdd":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_SublinkUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_SublinkDelete":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    #endregion
                    #region 电话
                    case "TextBox_PhoneAdd":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_PhoneUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    case "TextBox_PhoneDelete":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    #endregion
                    #region 蜂舞
                    // FengWu update has a lower ceiling than FengWu delete: 1 through 200 instead
                    // of 1 through 500.
                    case "TextBox_FengWuUpdate":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 200)
                                intCount = 200;
                            break;
                        }
                    case "TextBox_FengWuDelete":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 500)
                                intCount = 500;
                            break;
                        }
                    #endregion
                    #region 选择账户
                    // The chosen-account count is limited to 1 through 5; for example, 8 becomes
                    // 5.
                    case "TextBox_ChosedAccount":
                        {
                            if (intCount < 1)
                                intCount = 1;
                            if (intCount > 5)
                                intCount = 5;
                            break;
                        }
                        #endregion
                }
                // The text is rewritten even when nothing was clamped, so input such as "007" is
                // shown again as "7".
                textBox.Text = intCount.ToString();
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("EditorSetting.UpdateAllWut():", ex);
            }
        }
        /// <summary>
        /// Fills the controls with preset values; nothing is saved until SaveConfig runs.
        /// </summary>
        private void Button_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                #region
                // Setting Text from code does not move focus, so the LostFocus clamping does not
                // run on these values. Each preset is already within its box's range, and 5 and
                // the FengWu update value of 200 are exactly at their maximums.
                TextBox_ChosedAccount.Text      = "5";
                TextBox_GroupAdd.Text           = "50";
                TextBox_GroupUpdate.Text        = "50";
                TextBox_KeywordAdd.Text         = "200";
                TextBox_KeywordUpdate.Text      = "200";
                TextBox_KeywordDelete.Text      = "200";
                TextBox_IdeaAdd.Text            = "200";
                TextBox_IdeaUpdate.Text         = "200";
                TextBox_IdeaDelete.Text         = "200";
                TextBox_SublinkAdd.Text         = "200";
                TextBox_SublinkUpdate.Text      = "200";
                TextBox_SublinkDelete.Text      = "200";
                TextBox_PhoneAdd.Text           = "200";
                TextBox_PhoneUpdate.Text        = "200";
                TextBox_PhoneDelete.Text        = "200";
                TextBox_FengWuUpdate.Text       = "200";
                TextBox_FengWuDelete.Text       = "200";
                // Only the validate box is set here. CheckBox_IgnoreValidate keeps its current
                // state, which SaveConfig ignores anyway.
                CheckBox_Validate.IsChecked     = true;
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("EditorSetting.Button_Default_Click():", ex);
            }
        }

        #endregion  响应用户输入
    }
}
