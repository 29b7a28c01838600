using System.Windows.Controls;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>编辑器窗口的快捷操作栏（右上角）：当前账户的批量修改（BatchCommand.OpenBatchWindowBy*）。</summary>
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
            // 高级搜索：当前列表界面的搜索面板（先检查模板搜索授权 TS）。
            aControl.Button_AdSearch.Click += (s, e) =>
            {
                var type = Editor.Application.MainWindow.CenterGridHelper.Current?.ShownType() ?? Editor.Domain.CommEnum.EDataType.Account;
                if (type == Editor.Domain.CommEnum.EDataType.Account) { global::Report.ExControls.Windows.MessageDialog.Show("请先打开要搜索的列表页。"); return; }
                if (Editor.Application.Manager.MainManager.CurrentDBKey != null && Editor.Application.Manager.CheckManager.Permission_TemplateSearch())
                    new Editor.Application.Search.MySearchPanel(type) { Owner = System.Windows.Window.GetWindow(aControl) }.ShowDialog();
            };
        }

        /// <summary>按钮为当前账户打开批量窗口（先检查批量修改授权 BE）。</summary>
        private static void Batch(Button aButton, System.Action<Editor.Domain.Common.DBKey> aOpen)
        {
            aButton.Click += (s, e) =>
            {
                var key = Editor.Application.Manager.MainManager.CurrentDBKey;
                if (key != null && Editor.Application.Manager.CheckManager.Permission_BatchEdit()) aOpen(key);
            };
        }
    }

    /// <summary>账户界面的操作栏：刷新账户面板（刷新），导出整个账户（导出）。</summary>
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
                if (key != null && Editor.Application.Manager.CheckManager.Permission_Export() && dlg.ShowDialog() == true) Editor.Application.Command.ExportCommand.ProcessExportAccount(key, new Editor.BLL.ImportExport.Export.ExportSelectModel { FilePath = dlg.FileName });
            };
        }
    }
}
