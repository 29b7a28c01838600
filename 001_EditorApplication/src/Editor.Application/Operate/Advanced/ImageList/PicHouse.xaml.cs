/*
 * Lets the user browse the image records stored under one database key, narrow them by aspect
 * ratio or tag search, sort them, delete or re-download them, open and copy an image address, and
 * hand the selected images back to the caller. The full list from BImage.GetListById is kept as
 * the source, while a second list holds what ImageListView shows. Type filters rebuild the shown
 * list from the source, while sorting and tag search replace it. Every change ends in Display,
 * which prepares each item and binds the list. Delete and refresh run as TaskCommand work inside a
 * TaskProgressBar dialog, then reload both lists, call the caller's DisplayImageList and ask
 * MainManager to redraw its center and tree views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Threading;
using Pro.Common; 
using Pro.Common.Tools;
using Pro.ExControls;
using Pro.ExControls.Controls;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

using Editor.Domain;
using Editor.BLL;
using Editor.BLL.EditorDB;
using Editor.Application;
using Editor.Application.Manager;
using Editor.Domain.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.Upload;

namespace Editor.Application.Operate.Advanced.ImageList
{
    /// <summary>
    /// PicHouse.xaml 的交互逻辑
    /// </summary>
    public partial class PicHouse : PopupWindow
    {
        /// <summary>
        /// Key passed to every BImage query, task command and MainManager call in this window.
        /// </summary>
        DBKey _Key = null;

        int _RefreshCount = 0;

        /// <summary>
        /// 回传数据
        /// </summary>
        public List<MImage> returnData = null;

        /// <summary>
        /// 父级的图片资源树Id
        /// 当更新资源
        /// </summary>
        List<long> _ParentId = null;

        /// <summary>
        /// 原始的图片
        /// </summary>
        List<MImage> _SourceMImageList = null;

        /// <summary>
        /// 当前展示的图片列表
        /// </summary>
        List<MImage> _CurrentShowMImageList = null;

        /// <summary>
        /// 选择图片展示后，刷新父级的图片资源树
        /// </summary>
        public Action DisplayImageList;

        /// <summary>
        /// aIsSingle chooses single or extended selection in the list; aParent is only tested for
        /// null, by the delete task, before it calls DisplayImageList.
        /// </summary>
        public PicHouse(DBKey aKey, List<long> aParent, bool aIsSingle = false)
        {
            _Key = aKey;
            _ParentId = aParent;

            // InitializeComponent must come before InitControls, which uses the named controls;
            // _Key must already be set because InitControls ends by loading images with it.
            InitializeComponent();

            InitControls(aIsSingle);
        }

        private void InitControls(bool aIsSingle)
        {
            if (true)
            {
                comboBox_TypeSearch.SelectedValuePath = "Value";
                comboBox_TypeSearch.DisplayMemberPath = "Text";
                comboBox_TypeSearch.ItemsSource = CommonDataSource.ImageSearchSource;
                // SelectedIndex is set before the SelectionChanged handlers are attached further
                // down, so setup picks the first entry without running a filter or a sort.
                comboBox_TypeSearch.SelectedIndex = 0;

                comboBox_Order.SelectedValuePath = "Value";
                comboBox_Order.DisplayMemberPath = "Text";
                comboBox_Order.ItemsSource = CommonDataSource.ImageOrderSource;
                comboBox_Order.SelectedIndex = 0;



                Button_Delete.Click += new RoutedEventHandler(Button_Delete_Click);
                comboBox_Order.SelectionChanged += new SelectionChangedEventHandler(ComboBox_Order_SelectionChanged);
                TextBox_Search.Search += new RoutedEventHandler(Multiple_TextBox_Search_Search);
                comboBox_TypeSearch.SelectionChanged += new SelectionChangedEventHandler(ComboBox_TypeSearch_SelectionChanged);

                Button_Save.Click += new RoutedEventHandler(Button_OK_Click);
                Button_Cancel.Click += new RoutedEventHandler(Button_Cancel_Click);
                Button_CopyUrl.Click += new RoutedEventHandler(Button_CopyUrl_Click);
                Button_Refresh.Click += new RoutedEventHandler(Button_Refresh_Click);


                if (aIsSingle == true)
                {
                    ImageListView.SelectionMode = SelectionMode.Single;
                }
                else
                {
                    ImageListView.SelectionMode = SelectionMode.Extended;
                }                              
                // Loads the full list only after every handler is attached, so the first display
                // uses the default selections.
                DisplayImageGrid1();
            }
        }

        /// <summary>
        /// 展示页面
        /// </summary>
        void DisplayImageGrid1()
        {



            // 一定得分两步执行
            _SourceMImageList  = BImage.GetListById(_Key, 0);
            // Both fields start as the same list instance; sorting and filtering build new lists
            // with ToList, so the source keeps its loaded order and contents.
            _CurrentShowMImageList = _SourceMImageList;
            Display();


        }
        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Delete_Click(object sender, EventArgs e)
        {
            if (true)
            {
                if (ImageListView.SelectedItems == null || ImageListView.SelectedItems.Count == 0)
                {
                    MessageDialog.Show("请选择图片后再尝试删除");
                    return;
                }
                else
                {
                    try
                    {
                        List<MImage> deleteTemp = new List<MImage>();
                        // The selection is copied into its own list before the confirmation, so
                        // the task receives that list rather than the live SelectedItems
                        // collection.
                        foreach (var item in ImageListView.SelectedItems)
                        {
                            MImage image = item as MImage;
                            deleteTemp.Add(image);
                        }

                        if (MessageDialog.Show("您确定要删除吗？", "删除后无法找回，您是否需要在删除前备份一份图片数据?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // CreateCommand can return null; in that case no progress dialog opens
                            // and nothing is deleted.
                            TaskCommand taskDownLoadAndTransform = Editor.Application.Manager.CommandManager.CreateCommand(_Key, "删除语音合成", new TaskCommand.WorkEventHandler(Task_DeleteImage), ETaskType.Normal, false);
                            if (taskDownLoadAndTransform != null)
                            {
                                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar cw = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(taskDownLoadAndTransform, true, false);
                                // The image list is passed after _Key, and Task_DeleteImage reads
                                // it back as aParams[1].
                                cw.ShowDialog(_Key, deleteTemp);
                            }
                        }
                    }
                    catch (Exception err)
                    {

                        // Exceptions while collecting the selection or starting the task are only
                        // logged; the user gets no message.
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error(err);
                    }
                }
            }
        }

        /// <summary>
        /// 搜索图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Multiple_TextBox_Search_Search(object sender, EventArgs e)
        {
            // Each line in the search box is passed to BImage.GetListByTags, and its result
            // replaces the shown list outright, so the current type filter and sort are not
            // applied to it.
            List<string> lines = TextBox_Search.GetLines();
            _CurrentShowMImageList = BImage.GetListByTags(_Key, lines);

            Display();
        }

        /// <summary>
        /// 图片排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ComboBox_Order_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (true)
            {
                // Stays 0, newest first, when nothing is selected or the item is not a
                // CommonControlItem.
                int orderby = 0;
                CommonControlItem commonControlItem = comboBox_Order.SelectedItem as CommonControlItem;
                if (commonControlItem != null)
                {
                    orderby = (int)commonControlItem.Value;
                }

                switch (orderby)
                {
                    case 0:
                        //从新到旧
                        _CurrentShowMImageList = _CurrentShowMImageList.OrderByDescending(i => i.AddTime).ToList();
                        break;
                    case 1:
                        //从旧到新
                        _CurrentShowMImageList = _CurrentShowMImageList.OrderBy(i => i.AddTime).ToList();
                        break;
                    case 2:
                        //清晰度由高至低
                        _CurrentShowMImageList = _CurrentShowMImageList.OrderByDescending(i => i.Width * i.Height).ToList();
                        break;
                    case 3:
                        //清晰度由低至高
                        _CurrentShowMImageList = _CurrentShowMImageList.OrderBy(i => i.Width * i.Height).ToList();
                        break;
                    // Any other value keeps the current order but still redisplays.
                    default:
                        break;
                }
                Display();

            }
        }

        /// <summary>
        /// 图片来源筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ComboBox_TypeSearch_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (true)
            {
                // Holds the chosen filter value, despite its name.
                int orderby = 0;
                CommonControlItem commonControlItem = comboBox_TypeSearch.SelectedItem as CommonControlItem;
                if (commonControlItem != null)
                {
                    orderby = (int)commonControlItem.Value;
                }
                switch (orderby)
                {
                    case 0:
                        {
                            // Keeps ratios that round to 1.60 through 1.63: 1280x800 gives 1.6 and
                            // is kept, 1920x1080 gives 1.78 and is not.
                            var m16Picture = from image in _SourceMImageList
                                             where Math.Round(image.Width / (double)image.Height, 2) >= 1.6 &&
                                             Math.Round(image.Width / (double)image.Height, 2) <= 1.63
                                             select image;
                            _CurrentShowMImageList = m16Picture.ToList<MImage>();
                        }
                        break;
                    case 1:
                        {
                            // Rounding to two places lets near-squares count: 1000x998 gives
                            // 1.002, which rounds to 1.00.
                            var m11Picture = from image in _SourceMImageList
                                             where Math.Round(image.Width / (double)image.Height, 2) == 1
                                             select image;
                            _CurrentShowMImageList = m11Picture.ToList<MImage>();
                        }
                        break;
                    // Value 2 leaves the shown list as it is and only redisplays.
                    case 2:
                        break;
                    case 3:
                        {
                            // Keeps what the two cases above reject; a zero height with a positive
                            // width gives Infinity, which lands here, while 0x0 gives NaN and
                            // matches no case.
                            var mOtherPicture = from image in _SourceMImageList
                                                where (Math.Round(image.Width / (double)image.Height, 2) != 1) && (Math.Round(image.Width / (double)image.Height, 2) < (1.6) || Math.Round(image.Width / (double)image.Height, 2) > (1.63))
                                                select image;
                            _CurrentShowMImageList = mOtherPicture.ToList<MImage>();
                        }
                        break;
                    // Value 99 restores the full source list, dropping any search result or sort.
                    case 99:
                        _CurrentShowMImageList = _SourceMImageList;
                        break;
                    default:
                        break;
                }
                Display();
            }
        }

        /// <summary>
        /// 选择图片并保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            if (true)
            {
                if (ImageListView.SelectedItems == null || ImageListView.SelectedItems.Count == 0)
                {
                    // The prompt goes through InvokeHelper.InvokeOnCheck and the window stays
                    // open.
                    InvokeHelper.InvokeOnCheck(this, (() =>
                        {
                            MessageDialog.Show("请先选择一张图片");
                        }), DispatcherPriority.Normal);
                    return;
                }

                List<MImage> temp = new List<MImage>();
                foreach (var item in ImageListView.SelectedItems)
                {
                    MImage image = item as MImage;
                    temp.Add(image);
                }
                // Only this handler assigns returnData, so closing through Cancel leaves it at its
                // initial null.
                returnData = temp;

                this.Close();
            }
        }

        /// <summary>
        /// 退出选择图片，不保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 复制图片URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_CopyUrl_Click(object sender, RoutedEventArgs e)
        {
            if (true)
            {
                if (ImageListView.SelectedItems == null || ImageListView.SelectedItems.Count == 0)
                {
                    MessageDialog.Show("请先选择一张图片后再复制URL地址");
                    return;
                }

                // Only the first selected item is used, even in extended selection mode.
                MImage image = ImageListView.SelectedItems[0] as MImage;

                if (image != null)
                {
                    string URLBuilder = string.Empty;

                    // OnlineURL wins when present; URL is used when OnlineURL is null or empty.
                    if (string.IsNullOrEmpty(image.OnlineURL))
                    {
                        URLBuilder = image.URL;
                    }
                    else
                    {
                        URLBuilder = image.OnlineURL;
                    }

                    if (URLBuilder.ToLower().StartsWith("http"))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(URLBuilder) { UseShellExecute = true });
                    }
                    else
                    {
                        // Other addresses are opened only if the file exists; the clipboard copy
                        // below happens in either case.
                        if (File.Exists(URLBuilder))
                        {
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(URLBuilder) { UseShellExecute = true });
                        }
                    }
                    // The clipboard write is dispatched through Application.Current.
                    InvokeHelper.Invoke(System.Windows.Application.Current, (() =>
                    {
                        MyClipboard.SetDataObject(URLBuilder);
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }


        /// <summary>
        /// 刷新图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            // Only _Key is passed to the dialog, and Task_RefreshImages reads it back as
            // aParams[0].
            TaskCommand taskDownLoadAndTransform = Editor.Application.Manager.CommandManager.CreateCommand(_Key, "刷新图片", new TaskCommand.WorkEventHandler(Task_RefreshImages), ETaskType.Normal, false);
            if (taskDownLoadAndTransform != null)
            {
                Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar cw = new Editor.Application.CustomControls.CustomProgressBar.TaskProgressBar(taskDownLoadAndTransform, true, false);
                cw.ShowDialog(_Key);
            }
        }

        /// <summary>
        /// 图片展示
        /// </summary>
        void Display()
        {
            try
            {
                // SetView runs on every item before binding; if one throws, ItemsSource is not
                // updated, the previous list stays on screen and the error is logged.
                foreach (MImage item in _CurrentShowMImageList)
                {
                    item.SetView();
                }
                ImageListView.ItemsSource = _CurrentShowMImageList;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("设置图片在图片浏览器展示状态失败！",ex);
            }

        }

        /// <summary>
        /// 删除图片的任务
        /// </summary>
        /// <param name="aTask"></param>
        /// <param name="aParams"></param>
        void Task_DeleteImage(TaskCommand aTask, object[] aParams)
        {
            if (true)
            {
                try
                {
                    // Cancellation is checked once at the start; after that the deletion runs to
                    // the end.
                    if (aTask.IsCancel)
                    {
                        aTask.Complate(null, null, "任务已取消", 0);
                        return;
                    }

                    List<MImage> selectedImages = aParams[1] as List<MImage>;
                    List<long> selectIds = new List<long>();
                    foreach (var item in selectedImages)
                    {
                        selectIds.Add(item.ID);
                    }
                    // The result has three outcomes: null, a non-empty error list, or an empty
                    // list meaning success.
                    List<UploadWorkErrorItem> error = BImage.DeleteImages(aTask, _Key, selectIds);

                    // A null result completes the task and returns at once, skipping the reload,
                    // the parent callback and the MainManager redraw.
                    if (error == null)
                    {
                        aTask.Complate(null, null, "图片已删除", 0);
                        return;
                    }
                    else if (error != null && error.Count > 0)
                    {
                        aTask.Complate(false, null, "图片删除出现问题", 0);

                        // The error list is shown modally over this window with the CSV button
                        // hidden; the reload below still runs afterwards.
                        InvokeHelper.InvokeOnCheck(this, (() =>
                        {
                            new Application.Online.Upload.UploadWorkErrorWindow(_Key, "删除图片出现异常", error)
                            {
                                button_Csv = { Visibility = Visibility.Collapsed },
                                Owner = this,
                                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            }.ShowDialog();
                        }), DispatcherPriority.Normal);
                    }
                    else
                    {
                        aTask.Complate(true, null, "图片已删除", 0);
                    }

                    InvokeHelper.InvokeOnCheck(this, (() =>
                    {
                        // If this changes the index, its handler first filters the old source
                        // list; the next lines then replace both lists with a fresh full load.
                        comboBox_TypeSearch.SelectedIndex = 0;
                        _SourceMImageList = BImage.GetListById(_Key, 0);
                        _CurrentShowMImageList = _SourceMImageList;
                        Display();
                    }), DispatcherPriority.Normal);

                    // The caller's callback runs only when both it and the parent ids are set; the
                    // refresh task checks only the callback.
                    if (DisplayImageList != null && _ParentId != null)
                    {
                        InvokeHelper.InvokeOnCheck(this, (() =>
                        {
                            DisplayImageList();
                        }), DispatcherPriority.Normal);
                    }          

                    MainManager.ToDisplayCenter(_Key);
                    MainManager.ToDisplayTree(_Key);

                }
                catch (Exception ex)
                {
                    // Any exception completes the task with a failure message and is logged.
                    aTask.Complate(null, null, "删除失败", 0);
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                }
            }
        }

        /// <summary>
        ///  刷新图片的任务
        /// </summary>
        /// <param name="aTask"></param>
        /// <param name="aParams"></param>
        void Task_RefreshImages(TaskCommand aTask, object[] aParams)
        {
            if (true)
            {
                try
                {
                    if (aTask.IsCancel)
                    {
                        aTask.Complate(null, null, "任务已取消", 0);
                        return;
                    }

                    DBKey key = aParams[0] as DBKey;

                    // 删除数据
                    try
                    {
                        // Removes the locally stored image rows through a connection for this key;
                        // a failure is only logged and the download is still attempted.
                        BImage.Delete(Editor.BLL.Factory.DalFactory.DBManager.DBConn.GetConn(key), null);
                    }
                    catch (Exception ex)
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("删除本地图片失败\r\n", ex);
                    }

                    // Same three outcomes as the delete call: null is treated as a failure and
                    // ends the task without reloading.
                    List<UploadWorkErrorItem> refreshImagesError = BImage.GetImages(aTask, key);
                    
                    if (refreshImagesError == null)
                    {
                        aTask.Complate(null, null, "数据处理异常", 0);
                        return;
                    }
                    else if (refreshImagesError != null && refreshImagesError.Count > 0)
                    {
                        aTask.Complate(false, null, "数据处理异常", 0);

                        InvokeHelper.InvokeOnCheck(this, (() =>
                        {
                            new Application.Online.Upload.UploadWorkErrorWindow(_Key, "下载图片出现异常", refreshImagesError)
                            {
                                button_Csv = { Visibility = Visibility.Collapsed },
                                Owner = this,
                                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                            }.ShowDialog();
                        }), DispatcherPriority.Normal);
                    }
                    else
                    {
                        aTask.Complate(true, null, "数据处理成功", 0);
                    }
                    // Both lists are reloaded here, on the task's path, and only Display is handed
                    // to InvokeOnCheck.
                    _SourceMImageList = BImage.GetListById(_Key, 0);
                    _CurrentShowMImageList = _SourceMImageList;
                    InvokeHelper.InvokeOnCheck(this, Display);



                    if (DisplayImageList != null)
                    {
                        InvokeHelper.InvokeOnCheck(this, (() =>
                        {
                            DisplayImageList();
                        }), DispatcherPriority.Normal);
                    }

                    // Asks MainManager to redraw the center and tree views for this key once the
                    // images have been re-downloaded.
                    MainManager.ToDisplayCenter(_Key);
                    MainManager.ToDisplayTree(_Key);
                }
                catch (Exception err)
                {
                    // Exceptions here are logged, and this catch does not call Complate.
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(err);
                }
            }
        }
    }
}
