/*
 * Setup specific to two list screens. The idea screen clears its busy indicator. On first load,
 * the keyword screen wires a repeated-keyword filter button to a popup that shows the saved
 * settings.
 */
using System.Windows;
using Editor.Application.Manager;

namespace Editor.Application.Center
{
    public partial class CenterIdea
    {
        /// <summary>创意界面自己的初始化：此时还没有在加载。</summary>
        private void InitBussiness()
        {
            BusySign.IsBusy = false;
        }
    }

    public partial class CenterKeyword
    {
        /// <summary>接入重复关键词筛选：其按钮（先检查 RK 权限）打开带已保存设置的弹窗；点确定后保存设置，只显示重复的关键词（FilterManager）。</summary>
        private void CenterKeyword_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed first, so the handlers are attached only once even if the control is
            // loaded again.
            Loaded -= CenterKeyword_Loaded;
            FilterDelKeyword.Content = "重复关键词";
            FilterDelKeyword.Click += (s, a) =>
            {
                // 筛选开着时再点一次即关闭
                if (FilterManager.MainFilter.RepeatKeyword)
                {
                    ShowRepeatKeyword(false);
                    return;
                }
                if (!CheckManager.Permission_RepeatKeyword()) return;
                // The saved settings are reloaded every time the popup opens, so it shows the last
                // applied values.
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
            // The filter label stays visible while this filter is on, or while the label still
            // holds other filter text.
            Filter_LabelControl.FilterTextVisibility = aOn || !string.IsNullOrEmpty(Filter_LabelControl.FilterTextContext) ? Visibility.Visible : Visibility.Collapsed;
            // Redisplays the centre list so the changed filter takes effect.
            MainManager.ToDisplayCenter(MainManager.CurrentDBKey);
        }
    }
}
