/*
 * Dialog that lists per-row upload errors in a grid and can export them. The same list is the grid
 * source and the CSV export source. The export writes a header line and then one line per error to
 * a file the user picks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Microsoft.Win32;
using Pro.ExControls.Windows;

namespace Editor.Application.Online.Upload
{
    /// <summary>平台拒绝的行（或某一步骤失败的行）：名称、代码、原因；button_Csv 把它们保存为 CSV。</summary>
    public partial class UploadWorkErrorWindow : PopupWindow
    {
        /// <summary>
        /// Never null: a null argument is replaced with an empty list, so export then writes only
        /// the header.
        /// </summary>
        private readonly List<UploadWorkErrorItem> mErrors;

        public UploadWorkErrorWindow(DBKey aKey, string aTitle, List<UploadWorkErrorItem> aErrors)
        {
            InitializeComponent();
            Title = aTitle;
            mErrors = aErrors ?? new List<UploadWorkErrorItem>();
            DataGrid_Errors.ItemsSource = mErrors;
        }

        private void button_Csv_Click(object sender, RoutedEventArgs e)
        {
            // The suggested file name is the window title followed by .csv.
            var dlg = new SaveFileDialog { Filter = "CSV|*.csv", FileName = Title + ".csv" };
            if (dlg.ShowDialog(this) != true) return;
            // Name and message are quoted; the error code is written unquoted.
            var lines = new[] { "名称,错误码,原因" }.Concat(mErrors.Select(i => string.Join(",", Csv(i.Name), i.ErrorCode, Csv(i.Message))));
            // UTF8Encoding(true) writes a byte order mark before the text.
            File.WriteAllLines(dlg.FileName, lines, new UTF8Encoding(true));
        }

        private static string Csv(string aText)
        {
            // Wraps the text in quotes and doubles any inner quote, so commas and quotes stay
            // inside one field. Example: a"b becomes "a""b". Null becomes "".
            return "\"" + (aText ?? "").Replace("\"", "\"\"") + "\"";
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
