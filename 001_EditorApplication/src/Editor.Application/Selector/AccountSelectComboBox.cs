/*
 * Puts the AccountTitle next to a ComboBox of MAccountSelect items that shows AccountName. A user
 * pick raises SelectionChanged with the account id. LoadData refills the list and preselects
 * MainManager's current account under the _Loading flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Application.MainWindow;

namespace Editor.Application.Selector
{
    /// <summary>宿主列表中的一个账户，按账户选择器的显示方式。</summary>
    public class MAccountSelect
    {
        public long AccountID { get; set; }
        public string AccountName { get; set; }
    }

    /// <summary>编辑器的账户选择器：当前账户的标题（AccountTitle：账户名，点击打开账户管理）和用于切换账户的列表。</summary>
    public class AccountSelectComboBox : UserControl
    {
        private readonly ComboBox _Combo = new ComboBox { DisplayMemberPath = "AccountName", MinWidth = 140 };
        /// <summary>
        /// True while LoadData replaces the items, so programmatic selection changes are not
        /// reported as user picks.
        /// </summary>
        private bool _Loading;

        /// <summary>账户标题部分，由 AccountTitleHelper 驱动。</summary>
        public AccountTitle Title { get; } = new AccountTitle();

        /// <summary>用户选择另一个账户时触发（参数为其 id）。</summary>
        public event Action<long> SelectionChanged;

        public MAccountSelect SelectedItem
        {
            get { return _Combo.SelectedItem as MAccountSelect; }
        }

        public AccountSelectComboBox()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(Title);
            panel.Children.Add(_Combo);
            Content = panel;
            _Combo.SelectionChanged += (s, e) =>
            {
                var sel = SelectedItem;
                if (!_Loading && sel != null && SelectionChanged != null) SelectionChanged(sel.AccountID);
            };
        }

        /// <summary>填充列表并显示当前账户，不触发 SelectionChanged。</summary>
        public void LoadData(List<MAccountSelect> aAccounts)
        {
            _Loading = true;
            try
            {
                _Combo.ItemsSource = aAccounts;
                // With no current user, 0 is searched. If no account has id 0, the selection
                // becomes null.
                long current = MainManager.CurrentUser == null ? 0 : MainManager.CurrentUser.AccID;
                _Combo.SelectedItem = aAccounts.FirstOrDefault(a => a.AccountID == current);
            }
            finally
            {
                // Reset in finally so that an exception while loading does not leave events
                // suppressed.
                _Loading = false;
            }
        }
    }
}
