/*
 * Two code-built action bars, each split into a control that only lays out buttons and a helper
 * that attaches the click handlers. QuickAction and QuickActionHelper provide batch edit and
 * advanced search. AccountAction and AccountActionHelper provide refresh and export. Every handler
 * reads MainManager.CurrentDBKey when the button is clicked rather than when it is wired, so the
 * bars follow account switches. Each handler does nothing while no account is selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Application.MainWindow;
using Editor.Application.Manager;
using Editor.Application.Search;
using Editor.BLL.ImportExport.Export;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Microsoft.Win32;
using Report.ExControls.Windows;

namespace Editor.Application.Operate.ActionPanel
{
    /// <summary>编辑器窗口的快捷操作栏（右上角）：当前账户的批量修改（BatchCommand.OpenBatchWindowBy*）。</summary>
    public class QuickAction : UserControl
    {
        /// <summary>
        /// The buttons appear left to right in the order the constructor adds them.
        /// </summary>
        public StackPanel Panel_Actions { get; } = new StackPanel { Orientation = Orientation.Horizontal };
        public Button Button_BatchKeyword { get; } = new Button { Content = "批量修改关键词", Margin = new Thickness(2) };
        public Button Button_BatchIndustry { get; } = new Button { Content = "批量修改行业", Margin = new Thickness(2) };
        public Button Button_BatchAccount { get; } = new Button { Content = "批量修改账户", Margin = new Thickness(2) };
        public Button Button_AdSearch { get; } = new Button { Content = "高级搜索", Margin = new Thickness(2) };

        public QuickAction()
        {
            Panel_Actions.Children.Add(Button_BatchKeyword);
            Panel_Actions.Children.Add(Button_BatchIndustry);
            Panel_Actions.Children.Add(Button_BatchAccount);
            Panel_Actions.Children.Add(Button_AdSearch);
            Content = Panel_Actions;
        }
    }

    public class QuickActionHelper
    {
        private readonly QuickAction _Control;

        /// <summary>
        /// The constructor is the only place handlers are attached, so a QuickAction without a
        /// helper has buttons that do nothing.
        /// </summary>
        public QuickActionHelper(QuickAction aControl)
        {
            _Control = aControl;
            Batch(aControl.Button_BatchKeyword, BatchCommand.OpenBatchWindowByKeyword);
            Batch(aControl.Button_BatchIndustry, BatchCommand.OpenBatchWindowByIndustry);
            Batch(aControl.Button_BatchAccount, BatchCommand.OpenBatchWindowByAccount);
            // 高级搜索：当前列表界面的搜索面板（先检查模板搜索授权 TS）。
            aControl.Button_AdSearch.Click += (s, e) =>
            {
                // With no current grid the type falls back to Account, and that is treated the
                // same as the account page.
                var type = CenterGridHelper.Current?.ShownType() ?? EDataType.Account;
                if (type == EDataType.Account)
                {
                    MessageDialog.Show("请先打开要搜索的列表页。");
                    return;
                }
                // Both a selected account and the template-search permission are required before
                // the dialog opens; it opens as a modal child of the bar's window.
                if (MainManager.CurrentDBKey != null && CheckManager.Permission_TemplateSearch())
                    new MySearchPanel(type) { Owner = Window.GetWindow(aControl) }.ShowDialog();
            };
        }

        /// <summary>按钮为当前账户打开批量窗口（先检查批量修改授权 BE）。</summary>
        private static void Batch(Button aButton, Action<DBKey> aOpen)
        {
            // The key is read at click time, not captured when the handler is attached.
            aButton.Click += (s, e) =>
            {
                var key = MainManager.CurrentDBKey;
                // The batch window opens only when an account is selected and the batch-edit
                // permission check passes.
                if (key != null && CheckManager.Permission_BatchEdit()) aOpen(key);
            };
        }
    }

    /// <summary>账户界面的操作栏：刷新账户面板（刷新），导出整个账户（导出）。</summary>
    public class AccountAction : UserControl
    {
        /// <summary>
        /// Like QuickAction, this control only lays out its buttons; AccountActionHelper attaches
        /// the handlers.
        /// </summary>
        public Button Button_Refresh { get; } = new Button { Content = "刷新账户信息", Margin = new Thickness(2) };
        public Button Button_Export { get; } = new Button { Content = "导出账户", Margin = new Thickness(2) };

        public AccountAction()
        {
            var p = new StackPanel { Orientation = Orientation.Horizontal };
            p.Children.Add(Button_Refresh);
            p.Children.Add(Button_Export);
            Content = p;
        }
    }

    public class AccountActionHelper
    {
        public AccountActionHelper(AccountAction aControl)
        {
            aControl.Button_Refresh.Click += (s, e) =>
            {
                var key = MainManager.CurrentDBKey;
                // Refreshes the currently selected account; the click is ignored when no account
                // is selected.
                if (key != null) AccountInfoManager.ToGetInfo(key, true);
            };
            aControl.Button_Export.Click += (s, e) =>
            {
                var key = MainManager.CurrentDBKey;
                var dlg = new SaveFileDialog { Filter = "CSV|*.csv", FileName = "Account.csv" };
                // Because of the && order, the save dialog is shown only after the key and
                // export-permission checks pass. A cancelled dialog exports nothing.
                if (key != null && CheckManager.Permission_Export() && dlg.ShowDialog() == true) ExportCommand.ProcessExportAccount(key, new ExportSelectModel { FilePath = dlg.FileName });
            };
        }
    }
}
