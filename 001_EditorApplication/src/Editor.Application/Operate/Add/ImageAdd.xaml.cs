/*
 * Runs a popup dialog that gathers images on two tabs, PC images (Type 0) and mobile images (Type
 * 1), lets the user edit a list of tags per image, and then imports the images and binds them to
 * the groups in parentIds. Images come either from a PicHouse picker dialog or from a local file
 * that is first copied into the picture-house folder; each source appends to PCImages or
 * AutoMobileImages, and then LoadImages or LoadMobileImages rebuilds the list view. Tag edits are
 * parsed line by line into a JSON string array. Images whose tags are empty or too long are kept
 * in listPCErrorTag or listMobileErrorTag, and these lists block saving. On construction a
 * BackgroundWorker counts the images already in the groups and keeps Save disabled until it
 * finishes; Save then validates and hands the pending list and the changed tags to a
 * TaskProgressBar whose command runs WorkHandler.
 */
using ICSharpCode.AvalonEdit.Document;
using Pro.ExControls.Controls;
using Pro.ExControls.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using System.ComponentModel;
using System.Windows.Threading;
using Editor.Domain.SQL.Model;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.Upload;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using System.Text.RegularExpressions;
using Editor.Application.Manager;
using System.Collections.Concurrent;
using Microsoft.Win32;
using System.IO;
using Editor.Domain.Config;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Application.Operate.Advanced.ImageList;
using Pro.Common;
using Pro.PlatformQH360;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    /// ImageAdd.xaml 的交互逻辑
    /// </summary>
    public partial class ImageAdd : Pro.ExControls.Windows.PopupWindow
    {
        #region 全局变量
        /// <summary>
        /// Index of the selected tab, set by TabControls_SelectionChanged: 0 for the PC tab and 1
        /// for the mobile tab. Button_Save_Click dispatches on this value.
        /// </summary>
        int TabCurrentIndex = 0;
        /// <summary>
        /// Key passed to every data call. It is also used for new UUIDs, for the local copy folder
        /// and for the account checks, and it is set once in the constructor.
        /// </summary>
        DBKey current;
        /// <summary>
        /// Pending PC images shown in ImageListView. It is null until the first image is added, so
        /// the code that adds to it checks for null or creates it first.
        /// </summary>
        List<MImage> PCImages;
        List<MImage> TempPCImage;
        /// <summary>
        /// Pending mobile images shown in MobileImageListView, handled the same way as PCImages.
        /// </summary>
        List<MImage> AutoMobileImages;
        int ToDeviceType = 0;
        /// <summary>
        /// Images whose tag text changed, keyed by database ID. Only images with a nonzero ID are
        /// entered, and a later edit of the same image overwrites its entry. WorkHandler passes the
        /// values to BImage.UpdateTags.
        /// </summary>
        ConcurrentDictionary<long, MImage> PCTags = new ConcurrentDictionary<long, MImage>();
        ConcurrentDictionary<long, MImage> MobileTags = new ConcurrentDictionary<long, MImage>();
        /// <summary>
        /// UUIDs of PC images whose tags are empty or have a line over the byte limit. While it
        /// holds any entry, ToPCValidation fails. Entries are added by local import and by the tag
        /// handler, and removed when the tags become valid or the image is deleted.
        /// </summary>
        List<long> listPCErrorTag = new List<long>();
        List<long> listMobileErrorTag = new List<long>();
        /// <summary>
        /// Group IDs the images are bound to. When this is null or empty, the background count is
        /// skipped.
        /// </summary>
        List<long> parentIds;
        TaskCommand currentCommand;
        #endregion

        #region 回调
        /// <summary>
        /// 导入图片上传验证触发器
        /// </summary>
        public Action<UploadCheckResult> UploadCheck_Upload;
        /// <summary>
        /// 显示图片图库
        /// </summary>
        public Action DisplayImageList;
        #endregion

        #region 构造
        /// <summary>
        /// Counts the images already in the groups in parentIds. It is started at the end of
        /// SetEvent, so the constructor returns before the count is finished.
        /// </summary>
        BackgroundWorker backgroundworkLoadPicHouse = new BackgroundWorker();
        public ImageAdd(DBKey aKey, List<long> aParent)
        {
            // current and parentIds are assigned before InitializeComponent and SetEvent, because
            // the background worker started in SetEvent reads both of them.
            current = aKey; 
            parentIds = aParent;
            InitializeComponent();
            SetEvent(aKey);
        }

        /// <summary>
        /// Wires the handlers for the tabs, the buttons and the background worker. The tag editor
        /// and delete handlers are not attached here, so they must be bound from the XAML template.
        /// The worker is started last, after its handlers are attached.
        /// </summary>
        private void SetEvent(DBKey a)
        {
            TabControls.SelectionChanged += TabControls_SelectionChanged;
            this.Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
            this.Button_PCToImages.Click += new RoutedEventHandler(Button_PCToImages_Click);
            this.Button_MobileToImages.Click += new RoutedEventHandler(Button_MobileToImages_Click);
            this.Button_Save.Click += new RoutedEventHandler(Button_Save_Click);
            Button_PCLocal.Click += Button_PCLocal_Click;
            Button_MobileLocal.Click += Button_MobileLocal_Click;

            // Each record control shows a label and a count. The count is set later by the
            // background worker and by LoadImages and LoadMobileImages.
            this.Record_PCPic.RecordCountTextStr = "当前选中：";
            this.Record_MobilePic.RecordCountTextStr = "当前选中：";
            backgroundworkLoadPicHouse.DoWork += backgroundworkLoadPicHouse_DoWork;
            backgroundworkLoadPicHouse.ProgressChanged += backgroundworkLoadPicHouse_ProgressChanged;
            backgroundworkLoadPicHouse.RunWorkerCompleted += backgroundworkLoadPicHouse_RunWorkerCompleted;
            backgroundworkLoadPicHouse.RunWorkerAsync();
        }

        /// <summary>
        /// 选择图片到列表（i3电脑图管理器）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_PCToImages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<MImage> returnData = null;
                // Shows the picker as a modal dialog owned by this window through
                // InvokeHelper.InvokeOnCheck, and reads returnData after the dialog closes.
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    // The third argument is false here and in the mobile handler, so both buttons
                    // open the picker the same way; which list receives the result depends only on
                    // which button was pressed.
                    PicHouse pic = new PicHouse(current, parentIds, false);
                    pic.DisplayImageList = DisplayImageList;
                    pic.Owner = this;
                    pic.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    pic.ShowDialog();
                    returnData = pic.returnData;
                });
                

                // A null or empty result leaves the list and the view untouched.
                if (returnData != null && returnData.Count > 0)
                {
                    try
                    {
                        if (PCImages == null)
                            PCImages = new List<MImage>();
                        List<MImage> listRepeatItems = new List<MImage>();
                        // Only the picked images whose UUID is not already in PCImages are
                        // collected, so picking an image twice keeps one copy. For example, with A
                        // and B already listed and A, C returned, only C is appended. Unlike local
                        // files, picked images are not entered into listPCErrorTag here.
                        foreach (var item in returnData)
                        {
                            if (PCImages.Find(s => s.UUID == item.UUID) == null)
                                listRepeatItems.Add(item);
                        }
                        PCImages.AddRange(listRepeatItems);
                        LoadImages();
                    }
                    catch (Exception ex)
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_PCToImages_Click", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_PCToImages_Click", ex);
            }
        }
        /// <summary>
        /// 选择图片到列表（i3手机图管理器）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Button_MobileToImages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<MImage> returnData = null;
                InvokeHelper.InvokeOnCheck(this, () =>
                {
                    PicHouse pic = new PicHouse(current, parentIds, false);
                    pic.DisplayImageList = DisplayImageList;
                    pic.Owner = this;
                    pic.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    pic.ShowDialog();
                    returnData = pic.returnData;
                });
                
                if (returnData != null && returnData.Count > 0)
                {
                    try
                    {
                        if (AutoMobileImages == null)
                            AutoMobileImages = new List<MImage>();
                        List<MImage> listRepeatItems = new List<MImage>();
                        // Uses the same UUID filter as the PC handler, applied against
                        // AutoMobileImages.
                        foreach (var item in returnData)
                        {
                            if (AutoMobileImages.Find(s => s.UUID == item.UUID) == null)
                                listRepeatItems.Add(item);
                        }
                        AutoMobileImages.AddRange(listRepeatItems);
                        LoadMobileImages();
                    }
                    catch (Exception ex)
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_MobileToImages_Click", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_MobileToImages_Click", ex);
            }
        }

        void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            // Only the active tab's list is imported; the pending images on the other tab are left
            // as they are.
            switch (TabCurrentIndex)
            {
                case 0:
                    ToDeviceType = 0;
                    ToDevicePC();
                    break;
                case 1:
                    ToDeviceType = 1;
                    ToDeviceMobile();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 打开本地磁盘图片（i3电脑图管理器）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_PCLocal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetLocalFiles returns the path of a copy in the picture-house folder, or an
                // empty string on cancel or error, in which case nothing is added. PCImages is
                // still created even when the dialog was cancelled.
                string filename = GetLocalFiles();
                if (PCImages == null)
                    PCImages = new List<MImage>();
                if (!string.IsNullOrEmpty(filename))
                {
                    MImage image = new MImage();
                    // The UUID comes from GuidFactory for the current key. It is the value
                    // compared by the delete handler, the error list and the duplicate filter.
                    image.UUID = GuidFactory.GetGuid(current);
                    image.Type = 0;
                    image.URL = filename;
                    // VImage is loaded from the copied path, not from the file the user picked.
                    image.VImage = new BitmapImage(new Uri(filename, UriKind.Absolute));
                    PCImages.Add(image);
                    // When the new image has no TagWord, its UUID is recorded as a tag error,
                    // which keeps ToPCValidation failing until tags are typed for it.
                    if (string.IsNullOrEmpty(image.TagWord))
                        listPCErrorTag.Add(image.UUID);
                    LoadImages();
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_PCLocal_Click", ex);
            }
        }
        /// <summary>
        /// 打开本地磁盘图片（i3手机图管理器）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MobileLocal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same flow as the PC local button, but the image gets Type 1 and goes into
                // AutoMobileImages and listMobileErrorTag.
                string filename = GetLocalFiles();
                if (AutoMobileImages == null)
                    AutoMobileImages = new List<MImage>();
                if (!string.IsNullOrEmpty(filename))
                {
                    MImage image = new MImage();
                    image.UUID = GuidFactory.GetGuid(current);
                    image.Type = 1;
                    image.URL = filename;
                    image.VImage = new BitmapImage(new Uri(filename, UriKind.Absolute));
                    AutoMobileImages.Add(image);
                    if (string.IsNullOrEmpty(image.TagWord))
                        listMobileErrorTag.Add(image.UUID);
                    LoadMobileImages();
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("Button_MobileLocal_Click", ex);
            }
        }
        #endregion

        #region TextEditorHelper
        /// <summary>
        /// 处理i3电脑图管理器上标签行数限制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextEditor_Tags_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Return key is intercepted. When the document already has 5 or more
                // lines, the key is marked handled, so Enter cannot start another line.
                if (e.Key == Key.Return)
                {
                    if ((sender as ProTextEditor).TextArea.Document.Lines.Count >= 5)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// i3电脑图管理器标签文本处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextEditor_PCTags_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ProTextEditor avalonEditor = sender as ProTextEditor;
                // The editor sits inside a list item template, so the image it edits is found as
                // the Content of its templated ContentPresenter.
                MImage model = ((avalonEditor.TemplatedParent as ContentPresenter).Content as MImage);
                IList<DocumentLine> lines = avalonEditor.TextArea.Document.Lines;
                // Matches either an ASCII space or a full-width ideographic space. Both are
                // removed from every line, so "a b" becomes "ab".
                string pattern = @" |　";
                List<string> listStr = new List<string>();
                for (int i = 0; i < lines.Count; i++)
                {
                    DocumentLine line = lines[i];
                    // Each document line is read by its offset and length, which leaves out the
                    // line break.
                    string str = avalonEditor.Document.GetText(line.Offset, line.Length);
                    str = Regex.Replace(str, pattern, "");
                    // Blank lines are skipped rather than rejected. For example, the lines "red",
                    // "", "big car" yield the list ["red", "bigcar"].
                    if (!string.IsNullOrEmpty(str))
                    {
                        // A line whose MyTools.Gbk byte count exceeds 40 marks the image as an
                        // error and ends processing. TagWord then keeps its previous value and
                        // nothing is queued in PCTags.
                        if (Pro.Common.MyTools.Gbk.GetByteCount(str) > 40)
                        {
                            if (!listPCErrorTag.Contains(model.UUID))
                                listPCErrorTag.Add(model.UUID);
                            return;
                        }
                        else listStr.Add(str);
                    }
                }
                // Text in which every line is blank is also an error, with the same early return.
                if (listStr.Count == 0)
                {
                    if (!listPCErrorTag.Contains(model.UUID))
                        listPCErrorTag.Add(model.UUID);
                    return;
                }
                // Reaching this point means every nonblank line is within the limit, so the image
                // leaves the error list.
                if (listPCErrorTag.Contains(model.UUID))
                    listPCErrorTag.Remove(model.UUID);
                //显示隐藏错误导入
                if (!model.VIsError)
                    model.VIsError = true;
                // The shared error label is hidden only when no PC image is left in the error
                // list, so fixing one of two bad images keeps the label visible.
                if (listPCErrorTag.Count == 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_PCError.Visibility == Visibility.Visible)
                            Label_PCError.Visibility = Visibility.Collapsed;
                    });
                }
                // Tags are stored as a JSON array of strings. LoadImages deserializes this same
                // format to rebuild the multi-line view text.
                string strTag = MyJson.SerializeObject(listStr);
                // Only images that already have a database ID and whose JSON changed are queued
                // for UpdateTags. Images with ID 0 carry their TagWord into BImage.AddImages
                // instead.
                if (!strTag.Equals(model.TagWord))
                    if (model.ID != 0)
                        PCTags[model.ID] = model;
                model.TagWord = strTag;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("TextEditor_PCTags_TextChanged", ex);
            }
        }

        /// <summary>
        /// i3手机图管理器标签文本处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextEditor_MobileTags_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the same parsing and rules as the PC handler, applied to
                // listMobileErrorTag, Label_MobileError and MobileTags.
                ProTextEditor avalonEditor = sender as ProTextEditor;
                MImage model = ((avalonEditor.TemplatedParent as ContentPresenter).Content as MImage);
                IList<DocumentLine> lines = avalonEditor.TextArea.Document.Lines;
                string pattern = @" |　";
                List<string> listStr = new List<string>();
                for (int i = 0; i < lines.Count; i++)
                {
                    DocumentLine line = lines[i];
                    string str = avalonEditor.Document.GetText(line.Offset, line.Length);
                    str = Regex.Replace(str, pattern, "");
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (Pro.Common.MyTools.Gbk.GetByteCount(str) > 40)
                        {
                            if (!listMobileErrorTag.Contains(model.UUID))
                                listMobileErrorTag.Add(model.UUID);
                            return;
                        }
                        else
                        {
                            listStr.Add(str);
                        }
                    }
                }
                if (listStr.Count == 0)
                {
                    if (!listMobileErrorTag.Contains(model.UUID))
                        listMobileErrorTag.Add(model.UUID);
                    return;
                }
                if (listMobileErrorTag.Contains(model.UUID))
                    listMobileErrorTag.Remove(model.UUID);
                if (!model.VIsError)
                    model.VIsError = true;
                // Label_MobileError is hidden only once no mobile image remains in the error list.
                if (listMobileErrorTag.Count == 0)
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_MobileError.Visibility == Visibility.Visible)
                            Label_MobileError.Visibility = Visibility.Collapsed;
                    });
                }
                string strTag = MyJson.SerializeObject(listStr);
                // As on the PC side, only stored images whose tag JSON changed are queued in
                // MobileTags.
                if (!strTag.Equals(model.TagWord))
                    if (model.ID != 0)
                        MobileTags[model.ID] = model;
                model.TagWord = strTag;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("TextEditor_MobileTags_TextChanged", ex);
            }
        }
        #endregion

        #region 获取本地文件
        /// <summary>
        /// 选择本地图片
        /// </summary>
        /// <returns></returns>
        private String GetLocalFiles()
        {
            try
            {
                string path = "";

                // With DereferenceLinks set to false, a picked shortcut yields the shortcut path
                // itself rather than its target. The filter allows jpg, gif, bmp and png files.
                OpenFileDialog openFileDialog = new OpenFileDialog()
                {
                    DereferenceLinks = false,
                    RestoreDirectory = true,
                    DefaultExt = ".jpg;",
                    Filter = "图片文件|*.jpg;*.gif;*.bmp;*.png"
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    path = openFileDialog.FileName;

                    // The picked file is copied into a subfolder of
                    // EditorConfig.PictureHouseFilePath named by current.Key, and the subfolder is
                    // created if it is missing.
                    string direction = Path.Combine(EditorConfig.PictureHouseFilePath, current.Key);
                    if (!Directory.Exists(direction))
                        Directory.CreateDirectory(direction);
                    // The copy is named by a new GUID with no extension, and File.Copy overwrites
                    // any file of that name. The returned path points to the copy, not to the
                    // user's file.
                    string newFileName = MyTools.NewGuid();
                    string newFilePath = Path.Combine(direction, newFileName);
                    File.Copy(path, newFilePath, true);

                    path = newFilePath;
                }
                else
                    path = "";
                return path;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // Any failure in the dialog, the folder creation or the copy is logged and
                // reported as an empty string, which the callers treat like a cancel.
                return "";
            }
        }


        /// <summary>
        /// 点击删除PC导入的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PCDelete_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The delete icon is inside the item template, so the image is found through the
                // ContentPresenter that templates it.
                ContentPresenter ContentPhoto = (sender as Image).TemplatedParent as ContentPresenter;
                MImage _iamge = ContentPhoto.Content as MImage;
                PCImages.RemoveAll(a => a.UUID == _iamge.UUID);
                // List.Remove on a UUID that is not in the list just returns false, so deleting an
                // image without a tag error leaves the error list unchanged.
                listPCErrorTag.Remove(_iamge.UUID);
                LoadImages();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("PCDelete_Click", ex);
            }
        }
        /// <summary>
        /// 点击删除Mobile导入的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MobileDelete_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ContentPresenter ContentPhoto = (sender as Image).TemplatedParent as ContentPresenter;
                MImage _iamge = ContentPhoto.Content as MImage;
                AutoMobileImages.RemoveAll(a => a.UUID == _iamge.UUID);
                listMobileErrorTag.Remove(_iamge.UUID);
                LoadMobileImages();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("MobileDelete_Click", ex);
            }
        }
        #endregion

        #region TabControl
        /// <summary>
        /// 切换TabControl时记录当前页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void TabControls_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so selections made in the list views inside the
            // tabs also arrive here. Their added items are not TabItem, so the null check ignores
            // them and TabCurrentIndex stays unchanged.
            if (e.AddedItems.Count > 0)
            {
                TabItem item = e.AddedItems[0] as TabItem;
                if (item != null)
                {
                    switch (item.Name)
                    {
                        case "ImagePCAdd":
                            TabCurrentIndex = 0;
                            Button_Save.Visibility = Visibility.Visible;
                            break;
                        case "ImageMobileAdd":
                            TabCurrentIndex = 1;
                            Button_Save.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion

        #region 取消事件
        void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the dialog without importing anything.
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region BackgroundWork
        /// <summary>
        /// Counts of the images already bound to parentIds, split by Type. The background worker
        /// fills them, and LoadImages and LoadMobileImages add them to the pending counts.
        /// </summary>
        int PCImageCount = 0;
        int MobileImageCount = 0;

        #region LoadImageInfoBackgroundWork
        /// <summary>
        /// Runs on a worker thread, so every control update goes through InvokeHelper.Invoke. Save
        /// is disabled first and only re-enabled in RunWorkerCompleted, so a save cannot start
        /// while the counts are loading.
        /// </summary>
        void backgroundworkLoadPicHouse_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                InvokeButtonSaveDisable();
                // With no groups there is nothing to count. The counters stay 0 and the record
                // labels keep their current text.
                if (parentIds == null || parentIds.Count == 0)
                    return;
                // Only the Url and Type columns are requested, which is enough to split the images
                // by Type.
                List<MImage> images = BImage.GetListByGroupUUid(current, parentIds,
                          new SqlColumn() { TableName = JW_Image.TableName, ColumnName = "Url" },
                          new SqlColumn() { TableName = JW_Image.TableName, ColumnName = "Type" });
                if (images != null && images.Count > 0)
                {
                    // Type 0 counts as PC and every other type as mobile. For example, 7 images
                    // with 4 of Type 0 give PCImageCount 4 and MobileImageCount 3.
                    PCImageCount = images.FindAll(t => t.Type == 0).ToList().Count();
                    MobileImageCount = images.Count - PCImageCount;
                    Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                    {
                        this.Record_PCPic.SelectedCountTextStr = PCImageCount.ToString();
                        this.Record_MobilePic.SelectedCountTextStr = MobileImageCount.ToString();
                    });
                }
                else
                {
                    Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
                    {
                        this.Record_PCPic.SelectedCountTextStr = "0";
                        this.Record_MobilePic.SelectedCountTextStr = "0";
                    });
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void InvokeButtonSaveDisable()
        {
            Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
            {
                Button_Save.IsEnabled = false;
            });
        }

        private DBKey GetCurrentKey()
        {
            return current;
        }

        private void backgroundworkLoadPicHouse_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// RunWorkerCompleted is raised after DoWork ends, whether it returned early or caught an
        /// exception, so Save is re-enabled in every case.
        /// </summary>
        private void backgroundworkLoadPicHouse_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.RecordEnable();
        }

        private void RecordEnable()
        {
            Editor.Domain.Common.InvokeHelper.Invoke(this, () =>
            {
                Button_Save.IsEnabled = true;
            });
        }
        #endregion
        #endregion

        #region 上传前验证
        /// <summary>
        /// 上传前验证
        /// </summary>
        /// <returns></returns>
        public bool ToPCValidation()
        {
            try
            {
                // Both CheckClientBanedStatus and CheckClientLoginStatus must report Success or
                // AlreadyLogin for the key parsed from current.Key. If either fails, validation
                // returns false without touching the error label.
                CheckLoginResult qhBanResult = AccountManager.CheckClientBanedStatus(MyConvert.ToLong(current.Key), true);
                if (qhBanResult.ResultType != LoginResultType.Success && qhBanResult.ResultType != LoginResultType.AlreadyLogin)
                    return false;
                CheckLoginResult qhResult = AccountManager.CheckClientLoginStatus(MyConvert.ToLong(current.Key), true);
                if (qhResult.ResultType != LoginResultType.Success && qhResult.ResultType != LoginResultType.AlreadyLogin)
                    return false;

                // Any image in listPCErrorTag blocks the import. Those images get VIsError set to
                // false, the opposite of what the tag handler sets on valid tags, and
                // Label_PCError is shown.
                if (listPCErrorTag != null && listPCErrorTag.Count > 0)
                {
                    if (PCImages != null && PCImages.Count > 0)
                    { PCImages.FindAll(t => listPCErrorTag.Contains(t.UUID)).ForEach(g => { g.VIsError = false; }); }
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_PCError.Visibility == Visibility.Collapsed)
                            Label_PCError.Visibility = Visibility.Visible;
                    });
                    return false;
                }
                else
                {
                    // With no tag errors, the label is hidden and validation passes.
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_PCError.Visibility == Visibility.Visible)
                            Label_PCError.Visibility = Visibility.Collapsed;
                    });
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception in any of the checks is logged and treated as a failed validation.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }
        /// <summary>
        /// Mobile counterpart of ToPCValidation, using listMobileErrorTag, AutoMobileImages and
        /// Label_MobileError.
        /// </summary>
        public bool ToMobileValidation()
        {
            try
            {
                CheckLoginResult qhBanResult = AccountManager.CheckClientBanedStatus(MyConvert.ToLong(current.Key), true);
                if (qhBanResult.ResultType != LoginResultType.Success && qhBanResult.ResultType != LoginResultType.AlreadyLogin)
                    return false;
                CheckLoginResult qhResult = AccountManager.CheckClientLoginStatus(MyConvert.ToLong(current.Key), true);
                if (qhResult.ResultType != LoginResultType.Success && qhResult.ResultType != LoginResultType.AlreadyLogin)
                    return false;

                if (listMobileErrorTag != null && listMobileErrorTag.Count > 0)
                {
                    if (AutoMobileImages != null && AutoMobileImages.Count > 0)
                    { AutoMobileImages.FindAll(t => listMobileErrorTag.Contains(t.UUID)).ForEach(g => { g.VIsError = false; }); }
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_MobileError.Visibility == Visibility.Collapsed)
                            Label_MobileError.Visibility = Visibility.Visible;
                    });
                    return false;
                }
                else
                {
                    InvokeHelper.Invoke(this, () =>
                    {
                        if (Label_MobileError.Visibility == Visibility.Visible)
                            Label_MobileError.Visibility = Visibility.Collapsed;
                    });
                    return true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }
        #endregion

        #region i3导入
        #region 电脑图
        /// <summary>
        /// 电脑图导入方法
        /// </summary>
        void ToDevicePC()
        {
            try
            {
                // Validation comes first, so the account checks run even when the list is empty. A
                // task is created only when PCImages is non-empty.
                if (!ToPCValidation())
                    return;
                if (PCImages != null && PCImages.Count() > 0)
                {
                    // The command is created with WorkHandler as its work callback. When
                    // CreateCommand returns null, nothing further happens.
                    TaskCommand comm = Editor.Application.Manager.CommandManager.CreateCommand(current, "导入电脑图", new TaskCommand.WorkEventHandler(WorkHandler), ETaskType.GeneralTask);
                    if (comm != null)
                    {
                        TaskProgressBar progressBar = new TaskProgressBar(comm, true, false, false);
                        // The pending list, the changed tags and the device type are passed in the
                        // same order that WorkHandler reads them from param: list, dictionary,
                        // EDeviceType.
                        progressBar.ShowDialog(PCImages, PCTags, EDeviceType.PC);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 手机图
        /// <summary>
        /// 手机图导入方法
        /// </summary>
        void ToDeviceMobile()
        {
            try
            {
                if (!ToMobileValidation())
                    return;
                if (AutoMobileImages != null && AutoMobileImages.Count() > 0)
                {
                    // Same as ToDevicePC, but with AutoMobileImages, MobileTags and
                    // EDeviceType.Mobile.
                    TaskCommand comm = Editor.Application.Manager.CommandManager.CreateCommand(current, "导入手机图", new TaskCommand.WorkEventHandler(WorkHandler), ETaskType.GeneralTask);
                    if (comm != null)
                    {
                        TaskProgressBar progressBar = new TaskProgressBar(comm, true, false, false);
                        progressBar.ShowDialog(AutoMobileImages, MobileTags, EDeviceType.Mobile);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region 执行上传
        /// <summary>
        /// Work callback of the import task. It splits the list into new images (ID 0) and stored
        /// ones, adds the new ones, updates the changed tags and binds all resulting images to
        /// parentIds. It reports through com.Complate: true on full success, false when binding
        /// returned errors, and null on cancel or failure.
        /// </summary>
        private void WorkHandler(TaskCommand com, params object[] param)
        {
            try
            {
                // A task cancelled before it starts completes with null and does nothing else.
                if (com.IsCancel)
                {
                    com.Complate(null, null, "用户取消");
                    return;
                }
                List<MImage> iamges = param[0] as List<MImage>;
                ConcurrentDictionary<long, MImage> tags = param[1] as ConcurrentDictionary<long, MImage>;

                // param[2] must be a boxed EDeviceType. Anything else makes .Value throw, which
                // the catch reports as ErrorCode5.
                EDeviceType deviceType = (param[2] as EDeviceType?).Value;
                
                if (iamges == null || iamges.Count == 0)
                {
                    // An empty list completes as a success with nothing to do, but the main views
                    // are still refreshed and the dialog is closed below.
                    com.Complate(true, null, "无操作任意数据");
                }
                else
                {
                    List<UploadWorkErrorItem> _AllError = new List<UploadWorkErrorItem>();
                    // RemoveAll changes the list received in param[0] in place. Afterwards it
                    // holds only images that have an ID, and the successes of AddImages are
                    // appended to it so that binding covers both kinds.
                    List<MImage> localPictures = iamges.FindAll(t => t.ID == 0);//操作数据中本地或是未同步的数据
                    iamges.RemoveAll(t => t.ID == 0);//操作数据中已有数据

                    #region 添加数据(本地或未同步)
                    if (localPictures != null && localPictures.Count > 0)
                    {
                        // A null result from AddImages aborts the whole task. A result that has
                        // ErrorItems only has them collected, and the task continues.
                        UploadImageResult AddResult = BImage.AddImages(current, com,
                            localPictures, deviceType);
                        if (AddResult != null)
                        {
                            if (AddResult.ErrorItems != null && AddResult.ErrorItems.Count > 0)
                            { _AllError.AddRange(AddResult.ErrorItems); }
                            if (AddResult.SuccessImages != null && AddResult.SuccessImages.Count > 0)
                            { iamges.AddRange(AddResult.SuccessImages); }
                        }
                        else
                        {
                            com.Complate(null, null, "添加函数返回异常");
                            return;
                        }
                    }
                    #endregion

                    #region 修改标签数据
                    if (tags != null && tags.Count > 0)
                    {
                        // UpdateTags returns a list of errors. A non-empty list is collected, and
                        // an empty list means success. A null result aborts as ErrorCode2, and so
                        // does a cancel seen at this point; the cancel is checked only when the
                        // list is not non-empty.
                        List<UploadWorkErrorItem> TagsResult = BImage.UpdateTags(com, tags.Values.ToList());
                        if (TagsResult != null && TagsResult.Count > 0)
                        { _AllError.AddRange(TagsResult); }
                        else if (TagsResult == null || com.IsCancel)
                        {
                            com.Complate(null, null, "上传失败ErrorCode2");
                            return;
                        }
                    }
                    #endregion

                    #region 和组绑定
                    if (iamges != null && iamges.Count > 0)
                    {
                        // Binding follows the same null and cancel rule. When it returns errors,
                        // Complate is called with false before those errors are collected, and the
                        // error window is still shown afterwards.
                        List<UploadWorkErrorItem> result = BImage.BindGroupAndPic(com, deviceType,
                            parentIds, iamges);
                        if (result == null || com.IsCancel)
                        {
                            com.Complate(null, null, "上传失败ErrorCode4");
                            return;
                        }
                        if (result != null && result.Count > 0)
                        {
                            com.Complate(false, null, "上传成功");
                            _AllError.AddRange(result);
                        }
                        else
                        {
                            com.Complate(true, null, "上传成功");
                        }
                    }
                    else
                        com.Complate(true, null, "上传成功");

                    #endregion
                    // Errors collected from adding, tag updates and binding are shown together in
                    // one modal window owned by this dialog, with its CSV button hidden.
                    if (_AllError != null && _AllError.Count > 0)
                    {
                        InvokeHelper.InvokeOnCheck(this, () =>
                        {
                            new Online.Upload.UploadWorkErrorWindow(current, "导入错误列表", _AllError)
                            {
                                button_Csv = { Visibility = Visibility.Collapsed },
                                Owner = this,
                                WindowStartupLocation = WindowStartupLocation.CenterOwner
                            }.ShowDialog();
                        });
                    }
                }
                // Every path that reaches this point refreshes the main center and tree views for
                // the key.
                MainManager.ToDisplayCenter(current);

                MainManager.ToDisplayTree(current);

                // The picture list is refreshed and this dialog closed only when DisplayImageList
                // is set. Both steps run through InvokeOnCheck at Normal priority, the refresh
                // first.
                if (DisplayImageList != null)
                {
                    Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        DisplayImageList();
                    }, System.Windows.Threading.DispatcherPriority.Normal);

                    Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, () =>
                    {
                        this.Close();
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                // Any unexpected exception is logged, and the task is completed with null and
                // ErrorCode5.
                com.Complate(null, null, "上传失败ErrorCode5");
            }
        }
        #endregion
        #endregion

        #region 验证
        /// <summary>
        /// 输入值验证
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsNumeric(string value)
        {
            // The digit runs and the point are all optional, so "+1.5", "3." and ".5" match, and
            // so do the empty string and a lone sign. "1.2.3" and "1e5" do not match.
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }
        #endregion

        #region Load ListView
        /// <summary>
        /// Rebuilds the PC list view. A non-empty argument replaces PCImages, while a null or empty
        /// argument keeps the current list.
        /// </summary>
        private void LoadImages(List<MImage> aImages = null)
        {
            try
            {
                if (aImages != null && aImages.Count > 0)
                    PCImages = aImages;
                TempPCImage = PCImages;
                InvokeHelper.Invoke(this, () =>
                {
                    // The count shown is the number of existing images plus the pending ones. For
                    // example, 4 already in the groups and 2 picked show 6.
                    this.Record_PCPic.SelectedCountTextStr = (PCImageCount + PCImages.Count).ToString();
                }, System.Windows.Threading.DispatcherPriority.Normal);
                if (PCImages != null)
                {
                    foreach (MImage item in PCImages)
                    {
                        // Each item refreshes its view data and gets VTagWords, one tag per line,
                        // rebuilt from the TagWord JSON. A TagWord that yields no list gives an
                        // empty string.
                        item.SetView();
                        StringBuilder stb = new StringBuilder();
                        List<string> list = MyJson.Deserialize<List<string>>(item.TagWord);
                        if (list != null && list.Count > 0)
                        {
                            foreach (var tags in list)
                            {
                                stb.AppendLine(tags);
                            }
                        }
                        item.VTagWords = stb.ToString();
                    }
                }
                // ItemsSource is cleared before it is set again because the same list instance is
                // reassigned, and assigning the same value alone would not refresh the view.
                ImageListView.ItemsSource = null;
                ImageListView.ItemsSource = PCImages;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("LoadImages", ex);
            }
        }

        /// <summary>
        /// Mobile counterpart of LoadImages, using AutoMobileImages, MobileImageCount and
        /// MobileImageListView.
        /// </summary>
        private void LoadMobileImages(List<MImage> aImages = null)
        {
            try
            {
                if (aImages != null && aImages.Count > 0)
                    AutoMobileImages = aImages;
                TempPCImage = AutoMobileImages;
                InvokeHelper.Invoke(this, () =>
                {
                    this.Record_MobilePic.SelectedCountTextStr = (MobileImageCount + AutoMobileImages.Count).ToString();
                }, System.Windows.Threading.DispatcherPriority.Normal);
                if (AutoMobileImages != null)
                {
                    foreach (MImage item in AutoMobileImages)
                    {
                        item.SetView();
                        StringBuilder stb = new StringBuilder();
                        List<string> list = MyJson.Deserialize<List<string>>(item.TagWord);
                        if (list != null && list.Count > 0)
                        {
                            foreach (var tags in list)
                            {
                                stb.AppendLine(tags);
                            }
                        }
                        item.VTagWords = stb.ToString();
                    }
                }
                MobileImageListView.ItemsSource = null;
                MobileImageListView.ItemsSource = AutoMobileImages;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("LoadImages", ex);
            }
        }
        #endregion

    }
}
