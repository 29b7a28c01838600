using System;
using System.Linq;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Domain.Common;

namespace Editor.Application.Operate.Report
{
    /// <summary>The account's last 7 days (views, clicks, cost) from the background report cache.</summary>
    public class AccountReport : UserControl
    {
        public TextBlock TextBlock_Report { get; } = new TextBlock { Margin = new System.Windows.Thickness(5) };

        public AccountReport() { Content = TextBlock_Report; }
    }

    public class AccountReportHelper
    {
        private readonly AccountReport _Control;

        public AccountReportHelper(AccountReport aControl) { _Control = aControl; }

        /// <summary>Shows the cached 7 days of the current account (read again each call; aReload as the callers pass it).</summary>
        public void LoadReportData(bool aReload)
        {
            var key = MainManager.CurrentDBKey;
            if (key == null) { ToClear(); return; }
            var days = ReportCommand.GetAccountReport(key, DateTime.Today.AddDays(-7));
            string text = days.Count == 0 ? "近7天报告：暂无数据"
                : string.Format("近7天：展现 {0:#,##0}  点击 {1:#,##0}  消费 {2:#,##0.00}", days.Sum(d => d.Views), days.Sum(d => d.Clicks), days.Sum(d => d.Cost));
            InvokeHelper.Invoke(_Control, () => _Control.TextBlock_Report.Text = text);
        }

        public void ToClear() { InvokeHelper.Invoke(_Control, () => _Control.TextBlock_Report.Text = ""); }
    }
}
