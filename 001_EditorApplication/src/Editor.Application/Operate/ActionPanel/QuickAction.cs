using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>The editor window's quick-action strip (top right); the first commit gives it no buttons of its own.</summary>
    public class QuickAction : UserControl
    {
        public StackPanel Panel_Actions { get; } = new StackPanel { Orientation = Orientation.Horizontal };

        public QuickAction() { Content = Panel_Actions; }
    }

    public class QuickActionHelper
    {
        private readonly QuickAction _Control;

        public QuickActionHelper(QuickAction aControl) { _Control = aControl; }
    }

    /// <summary>Action strip of the account screen: refreshes the account panel (刷新).</summary>
    public class AccountAction : UserControl
    {
        public Button Button_Refresh { get; } = new Button { Content = "刷新账户信息", Margin = new System.Windows.Thickness(2) };

        public AccountAction() { var p = new StackPanel { Orientation = Orientation.Horizontal }; p.Children.Add(Button_Refresh); Content = p; }
    }

    public class AccountActionHelper
    {
        public AccountActionHelper(AccountAction aControl)
        {
            aControl.Button_Refresh.Click += (s, e) =>
            {
                var key = Editor.Application.Manager.MainManager.CurrentDBKey;
                if (key != null) Editor.Application.Manager.AccountInfoManager.ToGetInfo(key, true);
            };
        }
    }
}
