/*
 * Dialog that shows the current image next to a chosen replacement. The replacement comes either
 * from the image library dialog or from a local file copied into the account's picture folder.
 * Both paths go through Show, which sets mNewImage. Save copies it to mReturnImage and closes.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Editor.Application.Operate.Advanced.ImageList;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Microsoft.Win32;
using Pro.Common;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>选择用来替换创意图片的图片：从图库（PicHouse）中选一张，或选本地文件
    /// （复制到 EditorConfig.PictureHouseFilePath\account，由调用方上传）；确定 → mReturnImage。</summary>
    public partial class ReplaceImage : PopupWindow
    {
        /// <summary>
        /// Stays null when the window closes without a successful Save.
        /// </summary>
        public MImage mReturnImage;
        private readonly DBKey mKey;
        private readonly List<long> mGroups;
        private MImage mNewImage;

        public ReplaceImage(DBKey aKey, List<long> aGroups, MImage aImage)
        {
            InitializeComponent();
            mKey = aKey;
            mGroups = aGroups;
            // With no current image, the old-image area stays blank.
            if (aImage != null)
            {
                aImage.SetView();
                Image_Old.Source = aImage.VImage;
            }
        }

        private void Button_PicHouse_Click(object sender, RoutedEventArgs e)
        {
            var pic = new PicHouse(mKey, mGroups, true) { Owner = this };
            pic.ShowDialog();
            // Only the first image returned is used, and an empty or null result keeps the current
            // choice.
            if (pic.returnData != null && pic.returnData.Count > 0) Show(pic.returnData[0]);
        }

        private void Button_Local_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = "图片文件|*.jpg;*.gif;*.bmp;*.png" };
            if (dlg.ShowDialog(this) != true) return;
            // The account's picture folder is created if it does not exist.
            string folder = Path.Combine(EditorConfig.PictureHouseFilePath, mKey.Key);
            Directory.CreateDirectory(folder);
            // The copy gets a new GUID name, so files with the same name do not collide, and the
            // original file is left in place.
            string file = Path.Combine(folder, MyTools.NewGuid());
            File.Copy(dlg.FileName, file, true);
            // The new image gets a fresh UUID and points to the local copy, not the original path.
            Show(new MImage { UUID = GuidFactory.GetGuid(mKey), URL = file });
        }

        private void Show(MImage aImage)
        {
            mNewImage = aImage;
            mNewImage.SetView();
            Image_New.Source = mNewImage.VImage;
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            // Saving without a choice only shows a message and keeps the window open.
            if (mNewImage == null)
            {
                MessageDialog.Show("请先选择一张图片");
                return;
            }
            mReturnImage = mNewImage;
            Close();
        }
    }
}
