using System.Windows;
using Editor.Application.Manager;

namespace Editor.Application.Center
{
    public partial class CenterIdea
    {
        /// <summary>The idea screen's own start: nothing is loading yet.</summary>
        private void InitBussiness()
        {
            BusySign.IsBusy = false;
        }
    }

    public partial class CenterKeyword
    {
        /// <summary>Joins the duplicate-keyword filter: its button (after the RK permission) opens the popup with the saved settings; OK saves them and shows only the duplicated keywords (FilterManager).</summary>
        private void CenterKeyword_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= CenterKeyword_Loaded;
            FilterDelKeyword.Content = "重复关键词";
            FilterDelKeyword.Click += (s, a) =>
            {
                // 筛选开着时再点一次即关闭
                if (FilterManager.MainFilter.RepeatKeyword) { ShowRepeatKeyword(false); return; }
                if (!CheckManager.Permission_RepeatKeyword()) return;
                DelKeywordFilter.Setting = EditorSettingManager.LoadDelRepeatKeywordSetting();
                pop.IsOpen = true;
            };
            DelKeywordFilter.Apply += setting =>
            {
                EditorSettingManager.SaveDelRepeatKeywordSetting(setting);
                pop.IsOpen = false;
                ShowRepeatKeyword(true);
            };
        }

        /// <summary>开/关重复关键词筛选：按钮文字随之改变，重新加载列表。</summary>
        private void ShowRepeatKeyword(bool aOn)
        {
            FilterManager.SetRepeatKeyword(aOn);
            FilterDelKeyword.Content = aOn ? "取消重复关键词" : "重复关键词";
            Filter_LabelControl.FilterTextVisibility = aOn || !string.IsNullOrEmpty(Filter_LabelControl.FilterTextContext) ? Visibility.Visible : Visibility.Collapsed;
            MainManager.ToDisplayCenter(MainManager.CurrentDBKey);
        }
    }
}
