/*
 * A small settings panel for the repeated-keyword filter: a scope combo box (Account, Plan or
 * Group) and two check boxes, stacked above an OK button. The button raises Apply with a
 * DelRepeatKeywordSetting built from the current control values. The Setting property reads and
 * writes the same controls, so a caller can preload a saved setting and get the edited one back
 * through Apply.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using Editor.Domain.Setting;

namespace Editor.Application.ExControls.UserControls.Filter
{
    /// <summary>重复关键词筛选的设置（范围、相同匹配方式、精确匹配模式），带一个确定按钮。</summary>
    public class DelRepeatKeywordFilter : UserControl
    {
        /// <summary>
        /// SelectedIndex 0 makes Account the starting scope, so the getter's cast has a selected
        /// item from the start.
        /// </summary>
        private readonly ComboBox _Target = new ComboBox { ItemsSource = new[] { EDataType.Account, EDataType.Plan, EDataType.Group }, SelectedIndex = 0 };
        private readonly CheckBox _SameMode = new CheckBox { Content = "匹配方式相同才算重复" };
        private readonly CheckBox _SamePhrash = new CheckBox { Content = "精确匹配模式（排除可选关键词）" };

        /// <summary>点击确定时触发，带上所选的设置。</summary>
        public event Action<DelRepeatKeywordSetting> Apply;

        public DelRepeatKeywordFilter()
        {
            var ok = new Button { Content = "确定" };
            ok.Click += (s, e) => { if (Apply != null) Apply(Setting); };
            var panel = new StackPanel { Margin = new Thickness(6) };
            foreach (UIElement c in new UIElement[] { _Target, _SameMode, _SamePhrash, ok }) panel.Children.Add(c);
            Content = panel;
        }

        public DelRepeatKeywordSetting Setting
        {
            get
            {
                // A new object is built on every read; IsSaveAllInGroup has no control here and is
                // always set to true.
                return new DelRepeatKeywordSetting { TargetType = (EDataType)_Target.SelectedItem, IsSameMode = _SameMode.IsChecked == true, IsSamePhrash = _SamePhrash.IsChecked == true, IsSaveAllInGroup = true };
            }
            set
            {
                // A null setting leaves the controls as they are.
                if (value == null) return;
                _Target.SelectedItem = value.TargetType;
                _SameMode.IsChecked = value.IsSameMode;
                _SamePhrash.IsChecked = value.IsSamePhrash;
            }
        }
    }
}
