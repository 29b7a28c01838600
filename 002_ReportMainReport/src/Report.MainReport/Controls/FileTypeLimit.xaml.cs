/*
 * Shows a popup telling a free-version user that export is limited to a certain file type, and
 * offers a payment window or a purchase page. The constructor stores the file type, loads the
 * XAML, records the result of CheckManager.CheckPayment(null) in a flag, then calls Add to fill in
 * the message and wire the buttons. The buy handler reads that flag. When the flag is set, it
 * shows the payment window and closes the popup only on a true result. Otherwise it opens the
 * purchase page through the shell.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace Report.MainReport.Controls
{
    /// <summary>
    /// Interaction logic for FileTypeLimit.xaml
    /// </summary>
    public partial class FileTypeLimit : Pro.ExControls.Windows.PopupWindow
    {
        /// <summary>
        /// File type named in the message; the constructor always replaces this default.
        /// </summary>
        Report.Model.FileExtension filePermission = Report.Model.FileExtension.Image;
        /// <summary>
        /// Set once in the constructor and read by Button_Add_Click to choose between the payment
        /// window and the external page.
        /// </summary>
        bool IsPreventPaymentUsageOverLimit = false;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FileTypeLimit(Report.Model.FileExtension aFileExtension)
        {
            filePermission = aFileExtension;
            this.InitializeComponent();

            // Checked only once per popup, so the buy button's behaviour is fixed when the window
            // is built.
            if (Report.MainReport.Manage.CheckManager.CheckPayment(null))
            {
                IsPreventPaymentUsageOverLimit = true;
            }
            else
            {
                IsPreventPaymentUsageOverLimit = false;
            }

            this.Add(); 
        }
        #region Event
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Add()
        {
            try
            {
                // The enum is formatted by name, so FileExtension.Excel puts the text Excel into
                // both placeholders.
                TextBlock_Desc.Text = string.Format("免费版仅支持导出{0}文件。如果需要导出更多的{1}文件格式，请购买完整版。", filePermission, filePermission);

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
        /// 打开购买页面或支付窗口
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>

        private void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Every switch case, default included, assigns this before the shell path can use
                // it.
                string ApiUrl1 = string.Empty;


                switch (filePermission)
                {


                    case Report.Model.FileExtension.Image:
                        ApiUrl1 = string.Format("{0}", "https://shop.example/buy.html");
                        break;
                    case Report.Model.FileExtension.Excel:
                        ApiUrl1 = string.Format("{0}", "https://shop.example/buy.html");
                        break;
                    case Report.Model.FileExtension.PPT:
                        ApiUrl1 = string.Format("{0}", "https://shop.example/buy.html");
                        break;
                    default:
                        ApiUrl1 = string.Format("{0}", "https://shop.example/buy.html");
                        break;
                }

                if (IsPreventPaymentUsageOverLimit)
                {
                    // A false result leaves the popup open, so the user can still close it with
                    // OK.
                    if (Report.MainReport.Manage.CheckManager.ShowPaymentWindow(false))
                    {
                        this.Close();
                    }

                }
                else
                {
                    // UseShellExecute passes the address to the default handler rather than
                    // starting it as a program.
                    Process.Start(new ProcessStartInfo(ApiUrl1) { UseShellExecute = true });
                }
            }
            catch (Exception ee)
            {
                Log.ReportLog.Report.Print.Error(ee);
            }
        }
        #endregion
    }
}
