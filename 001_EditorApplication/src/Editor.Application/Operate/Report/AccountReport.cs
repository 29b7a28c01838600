/*
 * Shows a one-line summary for the current account. AccountReportHelper asks ReportCommand for the
 * account report starting seven days before today and writes the totals into the AccountReport
 * control's text block.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Command;
using Editor.Application.Manager;
using Editor.Domain.Common;

namespace Editor.Application.Operate.Report
{
    /// <summary>账户最近 7 天的数据（展现、点击、消费），取自后台报表缓存。</summary>
    public class AccountReport : UserControl
    {
        public TextBlock TextBlock_Report { get; } = new TextBlock { Margin = new Thickness(5) };

        public AccountReport()
        {
            Content = TextBlock_Report;
        }
    }

    public class AccountReportHelper
    {
        private readonly AccountReport _Control;

        public AccountReportHelper(AccountReport aControl)
        {
            _Control = aControl;
        }

        /// <summary>显示当前账户缓存的 7 天数据（每次调用都重新读取；aReload 只为与调用方一致而保留）。</summary>
        public void LoadReportData(bool aReload)
        {
            var key = MainManager.CurrentDBKey;
            // Without a current account the text is emptied rather than left showing another
            // account's totals.
            if (key == null)
            {
                ToClear();
                return;
            }
            var days = ReportCommand.GetAccountReport(key, DateTime.Today.AddDays(-7));
            // Totals are summed over all returned days. For example, 12345 views and a cost of 3.5
            // show as 12,345 and 3.50. An empty result shows the no-data text instead.
            string text = days.Count == 0 ? "近7天报告：暂无数据"
                : string.Format("近7天：展现 {0:#,##0}  点击 {1:#,##0}  消费 {2:#,##0.00}", days.Sum(d => d.Views), days.Sum(d => d.Clicks), days.Sum(d => d.Cost));
            InvokeHelper.Invoke(_Control, () => _Control.TextBlock_Report.Text = text);
        }

        public void ToClear()
        {
            InvokeHelper.Invoke(_Control, () => _Control.TextBlock_Report.Text = "");
        }
    }
}
