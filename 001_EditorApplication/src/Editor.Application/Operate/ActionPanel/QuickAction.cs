using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>The editor window's quick-action strip (top right): the batch edits of the current account (BatchCommand.OpenBatchWindowBy*).</summary>
    public class QuickAction : UserControl
    {
        public StackPanel Panel_Actions { get; } = new StackPanel { Orientation = Orientation.Horizontal };
        public Button Button_BatchKeyword { get; } = new Button { Content = "批量修改关键词", Margin = new System.Windows.Thickness(2) };
        public Button Button_BatchIndustry { get; } = new Button { Content = "批量修改行业", Margin = new System.Windows.Thickness(2) };
        public Button Button_BatchAccount { get; } = new Button { Content = "批量修改账户", Margin = new System.Windows.Thickness(2) };
        public Button Button_AdSearch { get; } = new Button { Content = "高级搜索", Margin = new System.Windows.Thickness(2) };

        public QuickAction()
        {
            Panel_Actions.Children.Add(Button_BatchKeyword); Panel_Actions.Children.Add(Button_BatchIndustry); Panel_Actions.Children.Add(Button_BatchAccount); Panel_Actions.Children.Add(Button_AdSearch);
            Content = Panel_Actions;
        }
    }

    public class QuickActionHelper
    {
        private readonly QuickAction _Control;

        public QuickActionHelper(QuickAction aControl)
        {
            _Control = aControl;
            Batch(aControl.Button_BatchKeyword, Editor.Application.Command.BatchCommand.OpenBatchWindowByKeyword);
            Batch(aControl.Button_BatchIndustry, Editor.Application.Command.BatchCommand.OpenBatchWindowByIndustry);
            Batch(aControl.Button_BatchAccount, Editor.Application.Command.BatchCommand.OpenBatchWindowByAccount);
            // 高级搜索: the search panel of the shown list screen (after the template-search licence, TS).
            aControl.Button_AdSearch.Click += (s, e) =>
            {
                var type = Editor.Application.MainWindow.CenterGridHelper.Current?.ShownType() ?? Editor.Domain.CommEnum.EDataType.Account;
                if (type == Editor.Domain.CommEnum.EDataType.Account) { global::Report.ExControls.Windows.MessageDialog.Show("请先打开要搜索的列表页。"); return; }
                if (Editor.Application.Manager.MainManager.CurrentDBKey != null && Editor.Application.Manager.CheckManager.Permission_TemplateSearch())
                    new Editor.Application.Search.MySearchPanel(type) { Owner = System.Windows.Window.GetWindow(aControl) }.ShowDialog();
            };
        }

        /// <summary>The button opens the batch window on the current account (after the batch-edit licence, BE).</summary>
        private static void Batch(Button aButton, System.Action<Editor.Domain.Common.DBKey> aOpen)
        {
            aButton.Click += (s, e) =>
            {
                var key = Editor.Application.Manager.MainManager.CurrentDBKey;
                if (key != null && Editor.Application.Manager.CheckManager.Permission_BatchEdit()) aOpen(key);
            };
        }
    }

    /// <summary>Action strip of the account screen: refreshes the account panel (刷新), exports the whole account (导出).</summary>
    public class AccountAction : UserControl
    {
        public Button Button_Refresh { get; } = new Button { Content = "刷新账户信息", Margin = new System.Windows.Thickness(2) };
        public Button Button_Export { get; } = new Button { Content = "导出账户", Margin = new System.Windows.Thickness(2) };

        public AccountAction() { var p = new StackPanel { Orientation = Orientation.Horizontal }; p.Children.Add(Button_Refresh); p.Children.Add(Button_Export); Content = p; }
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
            aControl.Button_Export.Click += (s, e) =>
            {
                var key = Editor.Application.Manager.MainManager.CurrentDBKey;
                var dlg = new Microsoft.Win32.SaveFileDialog { Filter = "CSV|*.csv", FileName = "Account.csv" };
                if (key != null && dlg.ShowDialog() == true) Editor.Application.Command.ExportCommand.ProcessExportAccount(key, new Editor.BLL.ImportExport.Export.ExportSelectModel { FilePath = dlg.FileName });
            };
        }
    }
}
