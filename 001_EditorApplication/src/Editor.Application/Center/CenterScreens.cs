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
            FilterDelKeyword.Click += (s, a) =>
            {
                if (!CheckManager.Permission_RepeatKeyword()) return;
                DelKeywordFilter.Setting = EditorSettingManager.LoadDelRepeatKeywordSetting();
                pop.IsOpen = true;
            };
            DelKeywordFilter.Apply += setting =>
            {
                EditorSettingManager.SaveDelRepeatKeywordSetting(setting);
                pop.IsOpen = false;
                FilterManager.SetRepeatKeyword(true);
                Filter_LabelControl.FilterTextVisibility = Visibility.Visible;
                MainManager.ToDisplayCenter(MainManager.CurrentDBKey);
            };
        }
    }
}
