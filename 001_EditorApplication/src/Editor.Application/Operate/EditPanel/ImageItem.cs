/*
 * Button that shows a 60×60 image preview. Clicking it lets the user pick a file, updates the
 * preview, and reports the new path through ValueChanged using the control's name.
 * SetImagePathAsyn also accepts paths or addresses from code, and clears the preview for empty or
 * unusable input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Editor.Domain.Common;
using Microsoft.Win32;
using Pro.Common.LogCenter;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>Windows 面板的图片字段：显示图片，并可选择另一个文件（ValueChanged(其名称, 路径)）。</summary>
    public class ImageItem : Button
    {
        public Func<DBKey> GetDBKey;
        /// <summary>
        /// Receives the control's Name as the first argument, so one handler can serve several
        /// image fields.
        /// </summary>
        public Action<object, string> ValueChanged;
        private readonly Image _Image = new Image { Width = 60, Height = 60 };

        public ImageItem()
        {
            Content = _Image;
            MinWidth = 60;
            MinHeight = 60;
            Click += (s, e) =>
            {
                var dlg = new OpenFileDialog { Filter = "图片|*.jpg;*.jpeg;*.png;*.gif;*.bmp" };
                if (dlg.ShowDialog() != true) return;
                // The preview is updated before listeners are told, and a cancelled dialog changes
                // nothing.
                SetImagePathAsyn(dlg.FileName);
                if (ValueChanged != null) ValueChanged(Name, dlg.FileName);
            };
        }

        public void ClearImagePath()
        {
            _Image.Source = null;
        }

        /// <summary>显示该路径或地址的图片（在后台加载）。</summary>
        public void SetImagePathAsyn(string aPath)
        {
            Uri uri;
            // Null, empty or unparseable input clears the image instead of keeping the old one.
            if (string.IsNullOrEmpty(aPath) || !Uri.TryCreate(aPath, UriKind.RelativeOrAbsolute, out uri))
            {
                ClearImagePath();
                return;
            }
            try
            {
                _Image.Source = new BitmapImage(uri);
            }
            catch (Exception ex)
            {
                // A load error is logged and the preview cleared rather than thrown to the caller.
                LogHelper.Instance.Print.Error(ex);
                ClearImagePath();
            }
        }
    }
}
