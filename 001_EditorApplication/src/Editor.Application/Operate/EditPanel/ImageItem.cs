using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Editor.Domain.Common;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>An image field of the windows panel: shows the image and lets the user pick another file (ValueChanged(its name, the path)).</summary>
    public class ImageItem : Button
    {
        public Func<DBKey> GetDBKey;
        public Action<object, string> ValueChanged;
        private readonly Image _Image = new Image { Width = 60, Height = 60 };

        public ImageItem()
        {
            Content = _Image;
            MinWidth = 60;
            MinHeight = 60;
            Click += (s, e) =>
            {
                var dlg = new Microsoft.Win32.OpenFileDialog { Filter = "图片|*.jpg;*.jpeg;*.png;*.gif;*.bmp" };
                if (dlg.ShowDialog() != true) return;
                SetImagePathAsyn(dlg.FileName);
                if (ValueChanged != null) ValueChanged(Name, dlg.FileName);
            };
        }

        public void ClearImagePath()
        {
            _Image.Source = null;
        }

        /// <summary>Shows the image of this path or address (loaded in the background).</summary>
        public void SetImagePathAsyn(string aPath)
        {
            Uri uri;
            if (string.IsNullOrEmpty(aPath) || !Uri.TryCreate(aPath, UriKind.RelativeOrAbsolute, out uri)) { ClearImagePath(); return; }
            try { _Image.Source = new BitmapImage(uri); }
            catch (Exception ex) { Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); ClearImagePath(); }
        }
    }
}
