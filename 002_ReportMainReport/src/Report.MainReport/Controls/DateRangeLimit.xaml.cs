/*
 * Shows a popup telling a free-version user that one export went past the date range allowed for a
 * date type, and offers a way to buy. The constructor stores the date type, loads the XAML, then
 * calls Add, which fills in the message and wires both buttons. The buy button opens a purchase
 * page through the shell, and OK closes the window. Errors in Add and in the buy handler are
 * logged rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Pro.Common;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// DateRangeLimit.xaml 的交互逻辑
    /// </summary>
    public partial class DateRangeLimit : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// Date type whose limit the message describes; the constructor always overwrites this
        /// default with its argument.
        /// </summary>
        Report.Model.CommEnum.EDateType filePermission = Report.Model.CommEnum.EDateType.CustomDate;
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DateRangeLimit(Report.Model.CommEnum.EDateType aPermission)
        {
            // Stored before Add runs because Add builds the message from it; the text is built
            // once, so later changes are not shown.
            filePermission = aPermission;
            // Must come before Add, which writes to TextBlock_Desc and subscribes to Button_Add
            // and Button_OK, controls that exist only after the XAML loads.
            this.InitializeComponent();
            this.Add(); 
        } 
        #region Event

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Add()
        {
            try
            {
                // Both placeholders take the same GetAttachBinderData result for the stored date
                // type.
                TextBlock_Desc.Text = string.Format("免费版单次导出文件不能超过 {0}。如果需要导出更大的{1}，请购买完整版。", filePermission.GetAttachBinderData(), filePermission.GetAttachBinderData());

                Button_Add.Click += new RoutedEventHandler(Button_Add_Click);
                Button_OK.Click += new RoutedEventHandler(Button_OK_Click);
            }
            catch (Exception ex)
            {
               Log.ReportLog.Report.Print.Error(ex);
            }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {

            this.Close();
        }
        /// <summary>
        /// 打开购买页面
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Values other than MonthDate, CustomDate and WeekDate reach the default case, so
                // every date type gets a page.
                switch (filePermission)
                {
                    case Report.Model.CommEnum.EDateType.MonthDate:
                        // UseShellExecute passes the address to the system's default handler
                        // instead of running it as a program.
                        Process.Start(new ProcessStartInfo(string.Format("{0}", "https://shop.example/buy.html")) { UseShellExecute = true });
                        break;
                    case Report.Model.CommEnum.EDateType.CustomDate:
                        Process.Start(new ProcessStartInfo(string.Format("{0}", "https://shop.example/buy.html")) { UseShellExecute = true });
                        break;
                    case Report.Model.CommEnum.EDateType.WeekDate:
                        Process.Start(new ProcessStartInfo(string.Format("{0}", "https://shop.example/buy.html")) { UseShellExecute = true });
                        break;
                    default:
                        Process.Start(new ProcessStartInfo(string.Format("{0}", "https://shop.example/buy.html")) { UseShellExecute = true });
                        break;
                }
            }
            catch (Exception ee)
            {
                // If the handler cannot start, the error is logged and the popup stays open.
                Log.ReportLog.Report.Print.Error(ee);
            }
        }
        #endregion
    }
}
