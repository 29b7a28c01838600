using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Editor.Application.Manager;
using Editor.Application.MainWindow;

namespace Editor.Application.Selector
{
    /// <summary>An account of the host's list, as the account picker shows it.</summary>
    public class MAccountSelect
    {
        public long AccountID { get; set; }
        public string AccountName { get; set; }
    }

    /// <summary>The editor's account picker: the current account's title (AccountTitle: its name, opens the account manager) and a list to switch account.</summary>
    public class AccountSelectComboBox : UserControl
    {
        private readonly ComboBox _Combo = new ComboBox { DisplayMemberPath = "AccountName", MinWidth = 140 };
        private bool _Loading;

        /// <summary>The account title part; AccountTitleHelper drives it.</summary>
        public AccountTitle Title { get; } = new AccountTitle();

        /// <summary>Raised when the user picks another account (its id).</summary>
        public event Action<long> SelectionChanged;

        public MAccountSelect SelectedItem { get { return _Combo.SelectedItem as MAccountSelect; } }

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

        /// <summary>Fills the list and shows the current account, without raising SelectionChanged.</summary>
        public void LoadData(List<MAccountSelect> aAccounts)
        {
            _Loading = true;
            try
            {
                _Combo.ItemsSource = aAccounts;
                long current = MainManager.CurrentUser == null ? 0 : MainManager.CurrentUser.AccID;
                _Combo.SelectedItem = aAccounts.FirstOrDefault(a => a.AccountID == current);
            }
            finally { _Loading = false; }
        }
    }
}
