using System;
using System.Windows;
using System.Windows.Controls;
using Pro.Common;
using Editor.Domain.Setting;
using Editor.Application.Manager;
using Editor.Domain;
using Editor.Domain.Config;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// EditorSetting.xaml 的交互逻辑
    /// </summary>
    public partial class EditorSetting : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                int intCount = 0;

                #region 保存更新配置
                UploadSetting uploadConfig = new UploadSetting();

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

                OnlineConfig.Upload = uploadConfig;

                EditorSettingManager.SaveUploadSetting(uploadConfig);
                #endregion

                #region 保存编辑器设置
                EditorConfigSetting editorConfig = new EditorConfigSetting();
                if (CheckBox_Validate.IsChecked == true)
                    EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = 0;
                else
                    EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = 1;
                editorConfig.IgnoreValidate = EditorConfig.IgnoreValidate;
                intCount = TextBox_ChosedAccount.Text.ToInt();          editorConfig.ChosedAccount = intCount;
                EditorSettingManager.SaveEditorConfigSetting(editorConfig);
                #endregion
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("EditorSetting.SaveConfig():", ex);
            }
        }
    }
}
