/*
 * Keeps the idea editing panel in step with the ideas selected elsewhere and turns the panel's
 * inputs into edit commands. ToLoadData stores the key and queues a request; LoadTask then, under
 * a lock, clears the panel or runs LoadData, which reads the selection through GetSelectedUuid and
 * fills either a single-idea view (mSelectedIdea) or a multi-selection view with placeholders
 * (mMutilsIdea). Text commits and pause changes pass EditCheck and go to EditCommand.Idea_Edit for
 * every selected uuid. Image add, delete, tag and replace actions run as task commands whose
 * workers reload the image list, and two restartable timers redraw the text and picture previews.
 */
using Editor.Application.Command;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.Application.Online.Upload;
using Editor.Application.Operate.Add;
using Editor.Application.Operate.Advanced;
using Editor.Application.Operate.Advanced.ImageList;
using Editor.BLL.EditorDB;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Editor.Domain.Common.TaskQueue;
using CommandManager = Editor.Application.Manager.CommandManager;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// 创意编辑辅助类
    /// </summary>
    public class IdeaEditHelper
    {
        /// <summary>
        /// 绑定的控件
        /// </summary>
        private IdeaEdit mControl = null;

        /// <summary>
        /// 获取所选的创意uuid
        /// </summary>
        public Func<List<long>> GetSelectedUuid;

        /// <summary>
        /// 占位文字
        /// </summary>
        private readonly string P_DefaultText = ResourceHelper.FindStringResource(ResourceDic.DefaultText);

        /// <summary>
        /// 设备下拉数据映射
        /// </summary>
        private ObservableCollection<CommonControlItem> mDeviceCombox = null;

        /// <summary>
        /// 原始图片组
        /// </summary>
        private List<MImage> mSourceImages = null;

        /// <summary>
        /// 当前图片组
        /// </summary>
        private List<MImage> mCurImages = null;

        /// <summary>
        /// 单选选中的创意
        /// </summary>
        private MIdea mSelectedIdea = null;

        /// <summary>
        /// 多选标记
        /// </summary>
        private string mMutilsMarked = "";

        /// <summary>
        /// 多选的占位创意
        /// </summary>
        private MIdea mMutilsIdea = null;

        #region 基础参数
        /// <summary>
        /// 编辑权限标记
        /// </summary>
        private bool mEditFlag = false;

        /// <summary>
        /// 当前齿轮
        /// </summary>
        private bool mGearEnable = false;

        /// <summary>
        /// 加载数据
        /// </summary>
        private DBKey mKey = null;

        /// <summary>
        /// 数据加载队列
        /// </summary>
        private LIFOTaskTimer mLoadTask = null;

        /// <summary>
        /// 当前选中的数据
        /// </summary>
        private List<long> mSelectedUuid = new List<long>();
        #endregion

        /// <summary>
        /// 当前锁
        /// </summary>
        private object mObject = MyTools.NewGuid();

        /// <summary>
        /// 延迟刷新预览
        /// </summary>
        DispatcherTimer mTextBoxPreviewTimer = null;
        /// <summary>
        /// 创意预览
        /// </summary>
        private IdeaPreviewModel mIdeaPreviewModel = new IdeaPreviewModel();

        /// <summary>
        /// 延迟刷新预览
        /// </summary>
        DispatcherTimer mPicTextBoxPreviewTimer = null;
        /// <summary>
        /// 创意预览
        /// </summary>
        private PicIdeaPreviewModel mPicIdeaPreviewModel = new PicIdeaPreviewModel();

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aControl">绑定控件</param>
        public IdeaEditHelper( IdeaEdit aControl )
        {
            // The control is stored before BindEvent runs, because every hook attached there reads
            // its child controls through this field.
            mControl = aControl;
            // Handlers are attached once here and this class never detaches any of them.
            BindEvent();
        }

        /// <summary>
        /// 绑定事件
        /// </summary>
        private void BindEvent()
        {
            // In the designer no handler is attached and mGearEnable stays false, so the panel
            // shows its layout without touching data.
            if( DesignerProperties.GetIsInDesignMode(
                                System.Windows.Application.Current.MainWindow ) == true )
                return;

            try
            {
                // Load requests from ToLoadData are queued here and executed by LoadTask; the
                // state object carries the key to load, or no parameters to clear the panel.
                mLoadTask = new LIFOTaskTimer( new Action<LIFOTaskState>( LoadTask ) );

                mControl.MouseLeftButtonDown += Event_MouseLeftButtonDown;

                // Each of the seven text boxes gets the same three hooks: GetDBKey lets it read
                // the key at the moment it needs it, ValueChanged hands a committed value to
                // EditCommandInfo with the field name as first argument, and TextChanged restarts
                // both preview timers.
                mControl.TextBox_Title.GetDBKey = this.GetDBKey;
                mControl.TextBox_Title.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_Title.TextChanged = this.TextChanged;

                mControl.TextBox_Desc1.GetDBKey = this.GetDBKey;
                mControl.TextBox_Desc1.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_Desc1.TextChanged = this.TextChanged;

                mControl.TextBox_Desc2.GetDBKey = this.GetDBKey;
                mControl.TextBox_Desc2.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_Desc2.TextChanged = this.TextChanged;

                mControl.TextBox_VisitUrl.GetDBKey = this.GetDBKey;
                mControl.TextBox_VisitUrl.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_VisitUrl.TextChanged = this.TextChanged;

                mControl.TextBox_ShowUrl.GetDBKey = this.GetDBKey;
                mControl.TextBox_ShowUrl.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_ShowUrl.TextChanged = this.TextChanged;

                mControl.TextBox_MobileVisitUrl.GetDBKey = this.GetDBKey;
                mControl.TextBox_MobileVisitUrl.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_MobileVisitUrl.TextChanged = this.TextChanged;

                mControl.TextBox_MobileShowUrl.GetDBKey = this.GetDBKey;
                mControl.TextBox_MobileShowUrl.ValueChanged = this.EditCommandInfo;
                mControl.TextBox_MobileShowUrl.TextChanged = this.TextChanged;


                // Items are bound through their Value and Text members; the selection is reset
                // before the handler is attached, so this reset cannot raise an edit.
                mControl.ComboBox_Pause.SelectedValuePath = "Value";
                mControl.ComboBox_Pause.DisplayMemberPath = "Text";
                mControl.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                mControl.ComboBox_Pause.SelectedItem = null;
                mControl.ComboBox_Pause.SelectionChanged += this.Event_Pause_SelectionChanged;

                // The device items are put in a collection owned by this helper because
                // SetControlData, SetControlMulti and FreshImages rewrite each item's Text with
                // image counts.
                mControl.PicDeviceCombox.SelectedValuePath = "Value";
                mControl.PicDeviceCombox.DisplayMemberPath = "Text";
                mDeviceCombox = new ObservableCollection<CommonControlItem>( CommonDataSource.PicDeviceTypeSource );
                mControl.PicDeviceCombox.ItemsSource = mDeviceCombox;
                mControl.PicDeviceCombox.SelectedItem = null;
                mControl.PicDeviceCombox.SelectionChanged += this.Event_Pic_DeviceSelectionChanged;

                // The text preview and the picture preview each have their own show and hide
                // buttons; hiding only changes visibility and does not stop the timers.
                mControl.Button_ShowPreview.Click += Event_ShowPreview_Click;
                mControl.Button_HidePreview.Click += Event_HidePreview_Click;

                mControl.Button_ShowPicPreview.Click += Event_PicShowPreview_Click;
                mControl.Button_HidePicPreview.Click += Event_PicHidePreview_Click;

                // Button_Image opens the image browser for the groups of the selected ideas, see
                // Event_Button_SelectIdea_Click.
                mControl.Button_Image.Click += this.Event_Button_SelectIdea_Click;

                // The four image buttons act on the image selected in ImageListView and on the
                // groups of the selected ideas; delete, tags and replace run through task
                // commands.
                mControl.Button_AddPic.Click += this.Event_AddPic_Click;
                mControl.Button_DelPic.Click += this.Event_DelPic_Click;
                mControl.Button_ChangedTags.Click += this.Event_Image_Tags_Click;
                mControl.Button_ReplacePics.Click += this.Event_Image_Replace_Click;

                mControl.Button_MyPicHouse.Click += this.Event_Image_PicHouse_Click;

                // The text preview panel starts hidden until Button_ShowPreview is clicked.
                mControl.DockPanel_Preview.Visibility = Visibility.Hidden;

                // The TimeSpan is built from milliseconds, so a TextPreviewDelay of 500 gives a
                // half-second wait; ToPreviewIdea stops the timer after each tick, making it fire
                // once per restart.
                mTextBoxPreviewTimer = new DispatcherTimer();
                mTextBoxPreviewTimer.Interval = new TimeSpan( 0, 0, 0, 0, EditorConfig.TextPreviewDelay );
                mTextBoxPreviewTimer.Tick += new EventHandler( this.ToPreviewIdea );

                // The three position buttons change only mIdeaPreviewModel.Post and restart the
                // timer; TextBoxPreview is then started once so a first preview appears after the
                // delay.
                mControl.Button_Left.Checked += this.Event_PictureIdeaLeft_Click;
                mControl.Button_Right.Checked += this.Event_PictureIdeaRight_Click;
                mControl.Button_Mobile.Checked += this.Event_PictureIdeaMobile_Click;
                TextBoxPreview();


                // The picture preview has its own timer and model, so restarting one preview does
                // not postpone the other; both use the same delay.
                mPicTextBoxPreviewTimer = new DispatcherTimer();
                mPicTextBoxPreviewTimer.Interval = new TimeSpan( 0, 0, 0, 0, EditorConfig.TextPreviewDelay );
                mPicTextBoxPreviewTimer.Tick += new EventHandler( this.ToPreviewPicIdea );

                mControl.Button_PicLeft.Checked += this.Event_PicturePictureIdeaLeft_Click;
                mControl.Button_PicRight.Checked += this.Event_PicturePictureIdeaRight_Click;
                mControl.Button_PicMobile.Checked += this.Event_PicturePictureIdeaMobile_Click;
                PictureTextBoxPreview();

                // Status labels start empty and the image button shows its prompt text, the same
                // state ClearControlData sets later.
                mControl.Label_Status.Content = "";
                mControl.Label_MobileStatus.Content = "";
                mControl.Button_Image.Content = ResourceHelper.FindStringResource(ResourceDic.SelectImage);
                // Set last: if anything above throws, mGearEnable stays false and the handlers
                // that test it, including EditCommandInfo and the pause, device, delete, tag and
                // replace handlers, do nothing.
                mGearEnable = true;
            }
            catch( Exception ex )
            {
                // Failures are only logged; whatever was wired before the exception stays
                // attached.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        #endregion

        #region 事件响应
        /// <summary>
        /// 响应精简版图片浏览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Button_SelectIdea_Click( object sender, RoutedEventArgs e )
        {
            try
            {

                // EditCheck fails while a load is pending, with no selection or without a key, so
                // the browser opens only for a loaded selection.
                if( EditCheck() == false )
                {
                    return;
                }

                // Browsing images also requires the picture library permission; the check returns
                // false to stop here.
                if( CheckManager.Permission_PicHouse() == false )
                {
                    return;
                }

                // The group ids cover all selected ideas, so in multi mode the dialog spans every
                // group the selection touches.
                List<long> _gidList = BIdea.GetGroupIDList(
                                                        this.mKey, this.mSelectedUuid );

                // The dialog is modal, owned by the main window and centred over it.
                InvokeHelper.Invoke(
                       mControl,
                       () =>
                       {
                           CreativeImage tool = new CreativeImage(
                           mKey,
                           _gidList );
                           tool.Owner = System.Windows.Application.Current.MainWindow;
                           tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                           tool.ShowDialog();
                       },
                       DispatcherPriority.Normal );


            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 响应隐藏预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_HidePreview_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Only visibility changes; the text preview keeps being refreshed by its timer
                // while hidden.
                mControl.DockPanel_Preview.Visibility = Visibility.Hidden;
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应隐藏预览失败！", ex );
            }
        }

        /// <summary>
        /// 响应显示预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ShowPreview_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Shows the text preview panel that BindEvent hid at start.
                mControl.DockPanel_Preview.Visibility = Visibility.Visible;
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应显示预览失败！", ex );
            }
        }

        /// <summary>
        /// 响应选择计划
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Pause_SelectionChanged( object sender,
                                                    SelectionChangedEventArgs e )
        {
            // mGearEnable is false until BindEvent completes, so selection changes raised during
            // setup are ignored.
            if( mGearEnable )
            {
                try
                {
                    // Rejects changes while a load is pending, because ToLoadData clears mEditFlag
                    // until LoadData sets it again, and rejects them while nothing is selected.
                    if( EditCheck() == false )
                    {
                        return;
                    }

                    // A null selection, as set by ClearControlData and SetControlMulti, sends
                    // nothing.
                    if( mControl.ComboBox_Pause.SelectedItem != null )
                    {
                        // Value holds the pause value as an object; the cast expects PauseSource
                        // to supply EPause values.
                        EPause _pause = (EPause)( mControl.ComboBox_Pause.SelectedItem as CommonControlItem ).Value;
                        // In single mode the cached idea is compared first and updated before
                        // sending, so re-selecting the current value sends no edit. In multi mode
                        // there is no cached pause value, so every change is sent for all selected
                        // uuids.
                        if( this.mSelectedIdea != null )
                        {
                            if( mSelectedIdea.Pause != _pause )
                            {
                                mSelectedIdea.Pause = _pause;
                                //执行编辑
                                EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, "Pause", _pause );
                            }
                        }
                        else
                        {
                            //执行编辑
                            EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, "Pause", _pause );
                        }
                    }
                }
                catch( Exception ex )
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
                }
            }
        }

        /// <summary>
        /// 响应鼠标左键点击
        /// 用于取消焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_MouseLeftButtonDown( object sender,
                                                MouseButtonEventArgs e )
        {
            try
            {
                // A left click on the panel moves logical focus up to the nearest focusable
                // ancestor, see CancelFocus.
                CancelFocus( this.mControl );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 预览关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PicHidePreview_Click( object sender,
                                                RoutedEventArgs e )
        {
            try
            {
                // The label and the picture preview panel are shown and hidden together.
                mControl.PicLabel.Visibility = Visibility.Hidden;

                mControl.DockPanel_PicPreview.Visibility = Visibility.Hidden;
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应预览关闭失败！", ex );
            }
        }

        /// <summary>
        /// 预览打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PicShowPreview_Click( object sender,
                                                RoutedEventArgs e )
        {
            try
            {
                mControl.PicLabel.Visibility = Visibility.Visible;

                mControl.DockPanel_PicPreview.Visibility = Visibility.Visible;
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应预览打开失败！", ex );
            }
        }

        /// <summary>
        /// 响应配图选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Pic_DeviceSelectionChanged( object sender,
                                                        SelectionChangedEventArgs e )
        {
            // Runs for user choices and also when SetControlData, SetControlMulti or FreshImages
            // select a device item in code; mGearEnable only blocks it during setup.
            if( mGearEnable )
            {
                try
                {
                    // With no selected item the index stays 0 and is matched against the cases
                    // below like any other value.
                    int _selIndex = 0;
                    CommonControlItem curItem
                        = mControl.PicDeviceCombox.SelectedItem as CommonControlItem;
                    if( curItem != null )
                    {
                        _selIndex = (int)curItem.Value;
                    }

                    //输出表示
                    mControl.Button_PicLeft.IsChecked = true;

                    // The picture preview position was reset to left just above, before this
                    // check, so that reset happens even with no images; with none, the list is not
                    // refreshed.
                    if( mSourceImages == null || mSourceImages.Count == 0 )
                    {
                        return;
                    }
                    //根据下拉框获取真实数据
                    switch( _selIndex )
                    {
                        // Value 2 shows the unfiltered source list; mCurImages then is the same
                        // list instance as mSourceImages.
                        case 2:
                            {
                                this.mCurImages = mSourceImages;

                                break;
                            }
                        // Ratios are rounded to two places before comparing: 1280x800 gives 1.6
                        // and 1000x618 gives 1.618, rounded to 1.62, so both stay; 1200x600 gives
                        // 2.0 and is dropped.
                        case (int)EDeviceType.PC:
                            {
                                IEnumerable<MImage> _list = mSourceImages.Where( image =>
                                                          Math.Round( image.Width / (double)image.Height, 2 ) >= 1.6
                                                           && Math.Round( image.Width / (double)image.Height, 2 ) <= 1.63 );

                                this.mCurImages = _list.ToList();
                                break;
                            }
                        // Only ratios that round to exactly 1 are kept, e.g. 640x640, or 641x640
                        // at 1.0016 rounded to 1.00; choosing this also moves the picture preview
                        // to the mobile position.
                        case (int)EDeviceType.Mobile:
                            {
                                IEnumerable<MImage> _list = mSourceImages.Where( image =>
                                                         Math.Round( image.Width / (double)image.Height, 2 ) == 1 );

                                this.mCurImages = _list.ToList();
                                mControl.Button_PicMobile.IsChecked = true;
                                break;
                            }
                        // Value 3 keeps what both other filters reject, e.g. 1200x600 at 2.0 or
                        // 800x600 at 1.33. A height of 0 gives an infinite ratio, which lands
                        // here; 0x0 gives NaN, which fails every comparison and so appears in none
                        // of the filtered lists.
                        case 3:
                            {
                                IEnumerable<MImage> _list = mSourceImages.Where( image =>
                                        Math.Round( image.Width / (double)image.Height, 2 ) != 1
                                         && ( Math.Round( image.Width / (double)image.Height, 2 ) < 1.6
                                             || Math.Round( image.Width / (double)image.Height, 2 ) > 1.63 ) );


                                this.mCurImages = _list.ToList();
                                break;
                            }
                    }

                    // The filtered list is shown and the picture preview restarts, since that
                    // preview draws the first image of mCurImages.
                    FreshImagesDisplay();

                    PictureTextBoxPreview();
                }
                catch( Exception ex )
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应配图选择失败！", ex );
                }
            }
        }

        /// <summary>
        /// 响应添加图片
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Event_AddPic_Click( object a,
                                        RoutedEventArgs b )
        {
            try
            {
                // Called before the checks, so it runs even when a check below then stops the
                // action.
                AddCommand.TrackingAdd( EDataType.Image );

                if( CheckManager.GeneralCheck() == false )
                {
                    return;
                }

                if( CheckManager.Permission_PicHouse() == false )
                {
                    return;
                }

                // Without a key there is no data set to add images to; unlike the delete, tag and
                // replace handlers, this one is not gated by mGearEnable.
                if( this.mKey == null )
                {
                    return;
                }
                // Target groups are those of the selected ideas; the list is null when nothing is
                // selected.
                List<long> _parents = this.GetCurGroupUidList();

                InvokeHelper.Invoke(
                      System.Windows.Application.Current,
                      () =>
                      {
                          // FreshImages is given as DisplayImageList so the dialog can make this
                          // panel reload its image list and device counts.
                          ImageAdd tool = new ImageAdd( this.mKey, _parents );
                          tool.DisplayImageList = this.FreshImages;
                          tool.Owner = System.Windows.Application.Current.MainWindow;
                          tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                          tool.ShowDialog();
                      },
                      DispatcherPriority.Normal );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应添加图片失败！", ex );
            }
        }

        /// <summary>
        /// 响应删除图片
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Event_DelPic_Click( object a,
                                        RoutedEventArgs b )
        {
            if( mGearEnable )
            {
                try
                {
                    // Called before the checks, as in the add handler.
                    DeleteCommand.TrackingDelete( EDataType.Image );
                    //权限检查
                    if( CheckManager.GeneralCheck() == false )
                    {
                        return;
                    }

                    if( CheckManager.Permission_PicHouse() == false )
                    {
                        return;
                    }

                    // The image to unbind is the one selected in the list; FreshImagesDisplay
                    // selects the first item after each refresh that has images.
                    MImage _image = mControl.ImageListView.SelectedItem as MImage;
                    List<long> _parents = this.GetCurGroupUidList();

                    if( _image == null )
                    {
                        MessageDialog.Show( ResourceHelper.FindStringResource( ResourceDic.LoadSelectImageBeforeDelete ) );
                        return;
                    }

                    // With no groups there is nothing to unbind from; this case is only logged,
                    // with no message to the user.
                    if( _parents == null || _parents.Count == 0 )
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error(
                            ResourceHelper.FindStringResource( ResourceDic.SelectImageAndGroup ) );
                        return;
                    }


                    // Nothing is sent unless the user answers Yes.
                    if( MessageDialog.Show ( ResourceHelper.FindStringResource( ResourceDic.ConfirmDelete ),
                                            ResourceHelper.FindStringResource( ResourceDic.Info ),
                                            System.Windows.MessageBoxButton.YesNo ) == System.Windows.MessageBoxResult.Yes )
                    {
                        // The command runs CommandDelete, which reads the ShowDialog arguments
                        // below by position as key, group ids and a one-element list of image ids,
                        // so their order must match.
                        TaskCommand mCommand = new TaskCommand( mKey, ResourceHelper.FindStringResource( ResourceDic.DeleteImageTask ),
                            new TaskCommand.WorkEventHandler( CommandDelete ), ETaskType.ModelOperate, false );
                        if( mCommand != null )
                        {
                            TaskProgressBar mTaskBox = new TaskProgressBar( mCommand, true, false, false );
                            mTaskBox.ShowDialog( mKey,
                                _parents, new List<long>(){
                                _image.ID
                            } );
                        }
                    }
                }
                catch( Exception ex )
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error( 
                        ResourceHelper.FindStringResource( ResourceDic.DeleteImageFailure ), ex );
                }
            }
        }

        /// <summary>
        /// 响应修改图片标签
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Event_Image_Tags_Click( object a,
                                            RoutedEventArgs b )
        {
            // Returns before tracking and checks while setup is incomplete.
            if( mGearEnable == false )
            {
                return;
            }

            try
            {
                MImage _image = null;
                List<string> _Tags = null;


                // Called before the permission checks, so it runs even when one of them stops the
                // action.
                EditCommand.TrackingEdit( EDataType.Image );

                //权限检查
                if( CheckManager.GeneralCheck() == false )
                {
                    return;
                }

                if( CheckManager.Permission_PicHouse() == false )
                {
                    return;
                }

                // Only the image selected in the list is edited, not every image of the group.
                _image = mControl.ImageListView.SelectedItem as MImage;
                this.GetCurGroupUidList();

                if( _image == null )
                {
                    MessageDialog.Show( System.Windows.Application.Current.MainWindow, "没有选中的图片！" );
                    return;
                }

                _Tags = new List<string>();

                // _Tags is read right after this call, so the code depends on the modal tag dialog
                // having closed and set mReturnData by the time Invoke returns.
                InvokeHelper.Invoke(
                       mControl,
                       () =>
                       {
                           ImageTagEdit _tool = new ImageTagEdit( _image );
                           _tool.Owner = System.Windows.Application.Current.MainWindow;
                           _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                           _tool.ShowDialog();
                           _Tags = _tool.mReturnData;

                       },
                       DispatcherPriority.Normal );

                // Tags are stored on the image as JSON text; if the serialized dialog result
                // equals TagWord nothing changed and only the list is reloaded. A reordered list
                // serializes differently and counts as a change.
                string _newTags = MyJson.SerializeObject( _Tags );
                if( _newTags.Equals( _image.TagWord ) )
                {
                    FreshImages();
                    return;
                }

                // TagWord is set on the in-memory image before the command runs, because
                // CommandUpdateTags passes this same object to BImage.UpdateTags.
                _image.TagWord = _newTags;

                // The result is null-checked before use; CommandUpdateTags reads the key and the
                // image from positions 0 and 1 of the ShowDialog arguments.
                TaskCommand mCommand
                              = CommandManager
                              .CreateCommand( mKey, ResourceHelper.FindStringResource( ResourceDic.UpdateImageTags ),
                              new TaskCommand.WorkEventHandler( CommandUpdateTags ),
                              ETaskType.ModelOperate,
                              false );

                if( mCommand != null )
                {
                    TaskProgressBar mTaskBox = new TaskProgressBar( mCommand, true, false, false );
                    mTaskBox.ShowDialog( mKey, _image );
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ResourceHelper.FindStringResource( 
                    ResourceDic.ExecuteImageChangeTagFailure ), ex );
            }
        }

        /// <summary>
        /// 响应替换图片
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Event_Image_Replace_Click( object a,
                                                RoutedEventArgs b )
        {
            // Returns before tracking and checks while setup is incomplete.
            if( mGearEnable == false )
            {
                return;
            }

            try
            {
                List<long> _GroupIds = null;
                MImage _image = null;
                MImage _ReplaceImage = null;

                EditCommand.TrackingEdit( EDataType.Image );

                //权限检查
                if( CheckManager.GeneralCheck() == false )
                {
                    return;
                }

                if( CheckManager.Permission_PicHouse() == false )
                {
                    return;
                }

                // Group ids are taken before the dialog opens, so the replacement targets the
                // groups of the selection at click time.
                _GroupIds = GetCurGroupUidList();
                _image = mControl.ImageListView.SelectedItem as MImage;

                if( _image == null )
                {
                    MessageDialog.Show( ResourceHelper.FindStringResource( ResourceDic.SelectImageBeforeReplace ) );
                    return;
                }

                // The device type for upload and binding follows the old image: Type 1 maps to
                // Mobile, any other value to PC.
                EDeviceType _Type = EDeviceType.PC;
                if( _image.Type == 1 )
                {
                    _Type = EDeviceType.Mobile;
                }

                // ReplaceImage returns the chosen image in mReturnImage; a null result means
                // nothing was picked and the handler stops below.
                InvokeHelper.Invoke(
                      mControl,
                      () =>
                      {
                          ReplaceImage _tool = new ReplaceImage(
                              this.mKey, _GroupIds, _image );
                          _tool.Owner = System.Windows.Application.Current.MainWindow;
                          _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                          _tool.ShowDialog();

                          _ReplaceImage = _tool.mReturnImage;

                      },
                      DispatcherPriority.Normal );

                if( _ReplaceImage == null )
                {
                    return;
                }

                // CommandReplace reads the ShowDialog arguments by position: group ids, old image,
                // replacement, device type. The key is not passed; the worker uses mKey, so it
                // acts on whatever key is current when it runs.
                TaskCommand mCommand
                              = CommandManager
                              .CreateCommand( mKey,
                              ResourceHelper.FindStringResource( ResourceDic.ImageAttributeChangeTask ),
                              new TaskCommand.WorkEventHandler( CommandReplace ),
                              ETaskType.ModelOperate,
                              false );

                if( mCommand != null )
                {
                    TaskProgressBar mTaskBox = new TaskProgressBar( mCommand, true, false, false );
                    mTaskBox.ShowDialog( _GroupIds,
                                        _image,
                                        _ReplaceImage,
                                        _Type );
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( 
                    ResourceHelper.FindStringResource( ResourceDic.ExecuteImageAttributeChange ), ex );
            }
        }
        /// <summary>
        /// 响应图片库
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        private void Event_Image_PicHouse_Click( object a,
                                                RoutedEventArgs b )
        {
            try
            {
                // Called before the checks, as in the other image handlers.
                EditCommand.TrackingEdit( EDataType.Image );

                //权限检查
                if( CheckManager.GeneralCheck() == false )
                {
                    return;
                }

                if( CheckManager.Permission_PicHouse() == false )
                {
                    return;
                }

                // The library dialog is scoped to the groups of the selection and, like ImageAdd,
                // reports back through FreshImages.
                List<long> _GroupIds = GetCurGroupUidList();


                InvokeHelper.Invoke(
                      System.Windows.Application.Current,
                      () =>
                      {
                          PicHouse _tool = new PicHouse( this.mKey, _GroupIds, false );
                          // The library dialog's save button is hidden when opened from this
                          // panel.
                          _tool.Button_Save.Visibility = Visibility.Collapsed;
                          _tool.DisplayImageList = this.FreshImages;
                          _tool.Owner = System.Windows.Application.Current.MainWindow;
                          _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                          _tool.ShowDialog();
                      },
                      DispatcherPriority.Normal );

            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应图片域操作失败！", ex );
            }
        }


        /// <summary>
        /// 响应文本修改
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void TextChanged( object arg1, string arg2 )
        {
            try
            {
                // Every keystroke restarts both timers, so each preview redraws once, a delay
                // after typing stops, rather than on every character.
                TextBoxPreview();
                PictureTextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 响应文本框失去焦点
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void EditCommandInfo( object arg1, string arg2 )
        {
            // Called when a text box commits a value; the first argument names the field and the
            // second is its new text.
            if( mGearEnable )
            {
                try
                {
                    // Edits are refused until LoadData has finished and while nothing is selected.
                    if( EditCheck() == false )
                    {
                        return;
                    }

                    // The names are kept as they stand: _key holds the new text and _value the
                    // field name, which is also the property name passed to Idea_Edit.
                    string _key = arg2;
                    string _value = "";

                    // A null first argument leaves the name empty, which matches no case, so
                    // nothing is sent.
                    if( arg1 != null )
                    {
                        _value = arg1.ToString();
                    }

                    // Each case follows one pattern: compare with the cached value, update the
                    // cache, then send Idea_Edit for all selected uuids. Names outside the seven
                    // cases fall through without effect.
                    switch( _value )
                    {
                        //标题
                        case "Title":
                            {
                                // mSelectedIdea is cleared when LoadData takes the multi branch,
                                // so null here means several ideas are selected and the
                                // placeholder is used instead.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).Title != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).Title = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    // With several ideas selected the placeholder mMutilsIdea
                                    // holds the last value sent, so committing the same text twice
                                    // sends it once; a new placeholder is made whenever the
                                    // selection mark changes.
                                    if( ( this.mMutilsIdea as JW_Idea ).Title != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).Title = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }
                        //描述一
                        case "Desc1":
                            {
                                // Same compare, cache and send pattern as Title, for the first
                                // description line.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).Desc1 != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea).Desc1 = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).Desc1 != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).Desc1 = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }
                        //描述二
                        case "Desc2":
                            {
                                // Same pattern as Title, for the second description line.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).Desc2 != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).Desc2 = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).Desc2 != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).Desc2 = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }

                        //访问url
                        case "VisitUrl":
                            {
                                // Same pattern as Title, for the visit URL.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).VisitUrl != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).VisitUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).VisitUrl != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).VisitUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }


                        //显示url
                        case "ShowUrl":
                            {
                                // Same pattern as Title, for the display URL.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).ShowUrl != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).ShowUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).ShowUrl != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).ShowUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }
                        //手机访问url
                        case "MobileVisitUrl":
                            {
                                // Same pattern as Title, for the mobile visit URL.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).MobileVisitUrl != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).MobileVisitUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).MobileVisitUrl != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).MobileVisitUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }

                        //手机显示url
                        case "MobileShowUrl":
                            {
                                // Same pattern as Title, for the mobile display URL.
                                if( this.mSelectedIdea != null )
                                {
                                    if( ( this.mSelectedIdea as JW_Idea ).MobileShowUrl != _key )
                                    {
                                        ( this.mSelectedIdea as JW_Idea ).MobileShowUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                else
                                {
                                    if( ( this.mMutilsIdea as JW_Idea ).MobileShowUrl != _key )
                                    {
                                        ( this.mMutilsIdea as JW_Idea ).MobileShowUrl = _key;
                                        //执行编辑
                                        EditCommand.Idea_Edit( this.mKey, this.mSelectedUuid, _value, _key );
                                    }
                                }
                                break;
                            }

                    }
                }
                catch( Exception ex )
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "响应文本编辑失败！", ex );
                }
            }
        }

        /// <summary>
        /// 获得当前编辑Key
        /// </summary>
        /// <returns></returns>
        private DBKey GetDBKey()
        {
            // Handed to each text box so it reads the key when it needs it; the value is null
            // before the first load and after ToClear.
            return this.mKey;
        }

        #endregion

        #region  公开方法

        /// <summary>
        /// 响应树选择变化
        /// </summary>
        /// <param name="aKey"></param>
        public void ToLoadData( DBKey aKey )
        {
            try
            {
                // Edits are blocked from now until LoadData finishes, so nothing typed against the
                // previous selection is sent while the new one loads.
                this.mEditFlag = false;

                // The key is stored at once, before the queued load runs, so GetDBKey and the
                // handlers already see the new key.
                this.mKey = aKey;

                // A null key queues a state without parameters, which LoadTask treats as a request
                // to clear and disable the panel.
                if( aKey == null )
                {
                    LIFOTaskState _taskState = new LIFOTaskState( null );
                    mLoadTask.AddTask( _taskState );
                }
                else
                {
                    LIFOTaskState _taskState = new LIFOTaskState( this.mKey );
                    mLoadTask.AddTask( _taskState );
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 编辑检查
        /// </summary>
        /// <returns></returns>
        public bool EditCheck()
        {
            try
            {
                // True only when a load has completed (mEditFlag), setup succeeded (mGearEnable),
                // at least one uuid is selected and a key is set; after ToClear, for example, the
                // empty selection alone makes it false.
                if( this.mEditFlag == false
                    || ( this.mEditFlag && mGearEnable == false )
                    || ( this.mSelectedUuid == null
                        || this.mSelectedUuid.Count <= 0 )
                    || ( this.mKey == null ) )
                {
                    return false;
                }
                return true;
            }
            catch( Exception ex )
            {
                // Any exception counts as a refusal.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
                return false;
            }
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ToClear()
        {
            // Returns the state to a fresh start: no key, empty selection, neither mode cached,
            // error list emptied, controls cleared. Resetting mMutilsMarked makes the next multi
            // selection rebuild its placeholder view.
            this.mKey = null;
            // The list is cleared in place; it may be the instance returned by GetSelectedUuid.
            if( mSelectedUuid != null )
            {
                mSelectedUuid.Clear();
            }
            this.mSelectedIdea = null;
            this.mMutilsMarked = "";
            this.mMutilsIdea = null;
            //设计信息
            this.ShowStatusInfo( null );
            //清空控件
            ClearControlData();
        }

        /// <summary>
        /// 处理控件副本
        /// </summary>
        /// <param name="value"></param>
        public void EnableControl( bool value )
        {
            try
            {
                // Disabling the whole IdeaEdit control blocks input on all its children; LoadData
                // enables it for any non-empty selection and LoadTask disables it on a clear
                // request.
                InvokeHelper.Invoke( mControl,
                                        () =>
                {
                    //是否有编辑权限
                    mControl.IsEnabled = value;
                },
                                        DispatcherPriority.Normal
                    );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        ///对话框错误信息 
        /// </summary>
        /// <param name="aIdea"></param>
        private void ShowStatusInfo( MIdea aIdea )
        {
            // Skipped in the designer, where there is no data.
            if( DesignerProperties.GetIsInDesignMode( System.Windows.Application.Current.MainWindow ) )
                return;
            try
            {
                InvokeHelper.Invoke( mControl,
                                        () =>
                {
                    // A null idea empties the error list, as used in multi mode and by ToClear.
                    if( aIdea == null )
                    {
                        mControl.Record_Error.ErrorSource = new List<string>();
                        return;
                    }

                    List<string> errors = new List<string>();
                    // Non-zero conflict and repeat codes are looked up in ErrorManager; zero means
                    // no error of that kind.
                    if( ( aIdea as JW_Idea ).ConflictsStatus != 0 )
                    {
                        errors.Add( ErrorManager.GetValidationResult( (long)( aIdea as JW_Idea ).ConflictsStatus ).Message );
                    }
                    if( ( aIdea as JW_Idea ).RepeatStatus != 0 )
                    {
                        errors.Add( ErrorManager.GetValidationResult( (long)( aIdea as JW_Idea ).RepeatStatus ).Message );
                    }


                    // LocalStatus holds a JSON array of LocalStatusModel and each entry adds one
                    // message, so an idea with a conflict code and two local entries shows three
                    // lines.
                    List<LocalStatusModel> list = MyJson.Deserialize<List<LocalStatusModel>>( ( aIdea as JW_Idea ).LocalStatus );
                    if( list != null && list.Count > 0 )
                    {
                        foreach( LocalStatusModel item in list )
                        {
                            errors.Add( ErrorManager.GetValidationResult( item.ErrorCode ).Message );
                        }
                    }

                    mControl.Record_Error.ErrorSource = errors;
                },
                                        DispatcherPriority.Normal );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 清空当前数据
        /// </summary>
        public void ClearControlData()
        {
            try
            {
                // Resets every text and placeholder to empty, clears the status labels, pause and
                // device selections and empties the image list; ToClear relies on it.
                InvokeHelper.Invoke( mControl,
                                        () =>
                {
                    //详细信息
                    mControl.TextBox_Title.Text = "";
                    mControl.TextBox_Desc1.Text = "";
                    mControl.TextBox_Desc2.Text = "";

                    mControl.TextBox_VisitUrl.Text = "";
                    mControl.TextBox_ShowUrl.Text = "";
                    mControl.TextBox_MobileVisitUrl.Text = "";
                    mControl.TextBox_MobileShowUrl.Text = "";

                    // Placeholders are emptied too, undoing what SetControlMulti shows in multi
                    // mode.
                    mControl.TextBox_Title.DefaultText = "";
                    mControl.TextBox_Desc1.DefaultText = "";
                    mControl.TextBox_Desc2.DefaultText = "";

                    mControl.TextBox_VisitUrl.DefaultText = "";
                    mControl.TextBox_ShowUrl.DefaultText = "";
                    mControl.TextBox_MobileVisitUrl.DefaultText = "";
                    mControl.TextBox_MobileShowUrl.DefaultText = "";

                    mControl.Label_Status.Content = "";
                    mControl.Label_MobileStatus.Content = "";
                    mControl.Button_Image.Content = ResourceHelper.FindStringResource( ResourceDic.SelectImage );
                    mControl.ComboBox_Pause.SelectedItem = null;
                    mControl.PicDeviceCombox.SelectedItem = null;
                    // Dropping mCurImages and redrawing leaves the image list empty; mSourceImages
                    // is not touched here.
                    if( this.mCurImages != null )
                    {
                        this.mCurImages = null;
                    }
                    FreshImagesDisplay();
                },
                                        DispatcherPriority.Normal
                    );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 设置信息
        /// </summary>
        public void SetControlMulti()
        {
            try
            {
                // Builds the multi-selection view; LoadData calls it only when the selection mark
                // changes.
                InvokeHelper.Invoke( mControl,
                                        () =>
                {
                    //详细信息
                    mControl.TextBox_Title.Text = "";
                    // Texts are emptied and placeholders shown because the selected ideas may
                    // differ field by field; a value committed here is sent to every selected
                    // idea.
                    mControl.TextBox_Desc1.Text = "";
                    mControl.TextBox_Desc2.Text = "";

                    mControl.TextBox_VisitUrl.Text = "";
                    mControl.TextBox_ShowUrl.Text = "";
                    mControl.TextBox_MobileVisitUrl.Text = "";
                    mControl.TextBox_MobileShowUrl.Text = "";

                    mControl.TextBox_Title.DefaultText = P_DefaultText;
                    mControl.TextBox_Desc1.DefaultText = P_DefaultText;
                    mControl.TextBox_Desc2.DefaultText = P_DefaultText;

                    mControl.TextBox_VisitUrl.DefaultText = P_DefaultText;
                    mControl.TextBox_ShowUrl.DefaultText = P_DefaultText;
                    mControl.TextBox_MobileVisitUrl.DefaultText = P_DefaultText;
                    mControl.TextBox_MobileShowUrl.DefaultText = P_DefaultText;

                    // Status labels and the image button show the same placeholder in multi mode.
                    mControl.Label_Status.Content = P_DefaultText;
                    mControl.Label_MobileStatus.Content = P_DefaultText;
                    mControl.Button_Image.Content = P_DefaultText;
                    mControl.ComboBox_Pause.SelectedItem = null;

                    // Images are loaded for all groups of the selected ideas, with only the
                    // columns shown in the image grid.
                    List<long> _gidList = BIdea.GetGroupIDList( this.mKey, this.mSelectedUuid );
                    this.mSourceImages = BImage.GetListByGroupUUid(
                            this.mKey, _gidList, DataGridConfig.Image.GridShowColumns.ToArray() );
                    this.mCurImages = mSourceImages;
                    // With no images every device entry reads its name followed by [0].
                    if( this.mCurImages == null || this.mCurImages.Count() == 0 )
                    {
                        foreach( CommonControlItem item in this.mDeviceCombox )
                        {
                            item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData() + " [0]";
                        }
                    }
                    else
                    {

                        // Square shows the total, PC the images whose Type equals PC, and every
                        // other entry the rest: 7 images with 3 PC give [7], [3] and [4].
                        // Selecting Square raises the device handler, which filters and redraws.
                        int pcCount = this.mCurImages.FindAll( image => image.Type == (int)EDeviceType.PC ).Count;

                        foreach( CommonControlItem item in this.mDeviceCombox )
                        {
                            if( (EDeviceType)( item.Value ) == EDeviceType.Square )
                            {
                                item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                    + " [" + this.mCurImages.Count.ToString() + "]";
                                mControl.PicDeviceCombox.SelectedItem = item;
                            }
                            else if( (EDeviceType)( item.Value ) == EDeviceType.PC )
                            {
                                item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                    + " [" + pcCount.ToString() + "]";
                            }
                            else
                            {
                                item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                    + " [" + ( this.mCurImages.Count - pcCount ).ToString() + "]";
                            }
                        }
                    }

                    // Shows mCurImages, which here is the whole source list unless the device
                    // handler has filtered it.
                    FreshImagesDisplay();
                },
                                        DispatcherPriority.Normal
                    );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }


        }

        #endregion

        #region 辅助方法
        /// <summary>
        /// 执行加载任务
        /// </summary>
        /// <param name="aState"></param>
        private void LoadTask( LIFOTaskState aState )
        {
            try
            {
                // A state with parameters carries the key to load; one without means clear.
                if( aState != null && aState.TaskParam != null )
                {
                    // Cancellation is checked before and after unpacking so a request marked
                    // cancelled stops without touching the panel.
                    if( aState.TaskCancel )
                    {
                        return;
                    }

                    // TaskParam is expected to be an object array whose first element is the key;
                    // the key comes from the state, not from mKey, which may have changed since
                    // the request was queued.
                    DBKey _key = ( (object[])aState.TaskParam )[0] as DBKey;

                    if( aState.TaskCancel )
                    {
                        return;
                    }

                    // The lock keeps a load and a clear from interleaving if they run on different
                    // threads.
                    lock( mObject )
                    {
                        LoadData( _key );
                    }
                    return;
                }

                if (aState != null && aState.TaskCancel )
                {
                    return;
                }

                // Clear requests empty the panel and disable it.
                lock( mObject )
                {
                    ToClear();
                    EnableControl( false );
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="aKey"></param>
        private void LoadData( DBKey aKey )
        {
            try
            {
                // Starts from an empty list so a missing GetSelectedUuid delegate reads as no
                // selection.
                this.mSelectedUuid = new List<long>();
                if( GetSelectedUuid != null )
                {
                    this.mSelectedUuid = GetSelectedUuid();
                }

                // No selection: the panel is cleared and disabled and mEditFlag stays false from
                // ToLoadData.
                if( this.mSelectedUuid == null || this.mSelectedUuid.Count == 0 )
                {
                    ToClear();
                    EnableControl( false );
                    return;
                }

                // Multi mode: the placeholder view is rebuilt only when the selection mark
                // changes, so reloading the same multi-selection keeps what is shown.
                if( this.mSelectedUuid.Count > 1 )
                {
                    EnableControl( true );
                    string _marked = GetMutilsMarked( this.mSelectedUuid );
                    if( _marked != this.mMutilsMarked )
                    {
                        this.mMutilsMarked = _marked;
                        this.mMutilsIdea = new MIdea();
                        SetControlMulti();
                    }
                    ShowStatusInfo( null );
                    // mSelectedIdea is cleared so EditCommandInfo and the pause handler treat
                    // edits as multi-mode edits.
                    this.mSelectedIdea = null;
                    // Edits are allowed again only after the view has been set for the new
                    // selection.
                    this.mEditFlag = true;
                }
                else if( this.mSelectedUuid.Count == 1 )
                {
                    EnableControl( true );
                    // Single mode reads the one selected idea by its uuid under the given key.
                    MIdea _idea = BIdea.GetByIndex( aKey, this.mSelectedUuid[0], new SqlColumn[0] );
                    if( _idea != null )
                    {
                        // SetControlData gets the previous idea as aSource before mSelectedIdea is
                        // replaced, so only fields that differ from it are rewritten; if the
                        // lookup returns null, the old idea and view stay.
                        ShowStatusInfo( _idea );
                        SetControlData( this.mSelectedIdea, _idea );
                        this.mSelectedIdea = _idea;
                    }
                    // Leaving multi mode resets the mark, so returning later to the same
                    // multi-selection rebuilds its view.
                    this.mMutilsMarked = "";
                    this.mMutilsIdea = null;
                    this.mEditFlag = true;
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 获取多选标记
        /// </summary>
        /// <param name="aSelectedUuid"></param>
        /// <returns></returns>
        private string GetMutilsMarked( List<long> aSelectedUuid )
        {
            // The mark is the count followed by a few ids, joined without separators; it only
            // tells whether the multi-selection changed.
            string result = "";
            try
            {
                // A null or empty list throws on the first access, is caught below and leaves the
                // empty mark.
                int _count = aSelectedUuid.Count;
                switch( _count )
                {
                    case 1:
                        {
                            // One id: [42] gives "142".
                            result = string.Concat( _count, "", aSelectedUuid[0].ToString() );
                            break;
                        }
                    case 2:
                        {
                            // Two ids: [5, 9] gives "259".
                            result = string.Concat( _count, "", aSelectedUuid[0].ToString(),
                                                    "", aSelectedUuid[1].ToString() );
                            break;
                        }
                    default:
                        {
                            // Three or more: the count plus the first, middle (index count/2) and
                            // last ids; [10, 20, 30, 40] uses index 2 and gives "4103040".
                            // Selections that agree on these values give the same mark and are
                            // treated as unchanged.
                            int _middle = _count / 2;
                            result = string.Concat( _count, "", aSelectedUuid[0].ToString(),
                                                    "", aSelectedUuid[_middle].ToString(),
                                                    "", aSelectedUuid[_count - 1].ToString() );
                            break;
                        }
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
            return result;
        }

        /// <summary>
        /// 设置单选信息
        /// </summary>
        /// <param name="aSource">原创意</param>
        /// <param name="aTarget">新创意</param>
        private void SetControlData( MIdea aSource, MIdea aTarget )
        {
            try
            {
                // Fills the single-idea view from aTarget, comparing with aSource to skip fields
                // that are unchanged.
                InvokeHelper.Invoke( mControl,
                                        () =>
                {
                    // Placeholders are removed because a single idea has real values.
                    mControl.TextBox_Title.DefaultText = "";
                    mControl.TextBox_Desc1.DefaultText = "";
                    mControl.TextBox_Desc2.DefaultText = "";

                    mControl.TextBox_VisitUrl.DefaultText = "";
                    mControl.TextBox_ShowUrl.DefaultText = "";
                    mControl.TextBox_MobileVisitUrl.DefaultText = "";
                    mControl.TextBox_MobileShowUrl.DefaultText = "";

                    // Each field is written only when aSource is null or differs from aTarget, so
                    // reloading the same idea leaves matching fields, and any text in them,
                    // untouched.
                    if( aSource == null || aSource.Title != aTarget.Title )
                    {
                        mControl.TextBox_Title.Text = aTarget.Title;
                    }
                    if( aSource == null || aSource.Desc1 != aTarget.Desc1 )
                    {
                        mControl.TextBox_Desc1.Text = aTarget.Desc1;
                    }
                    if( aSource == null || aSource.Desc2 != aTarget.Desc2 )
                    {
                        mControl.TextBox_Desc2.Text = aTarget.Desc2;
                    }
                    if( aSource == null || aSource.VisitUrl != aTarget.VisitUrl )
                    {
                        mControl.TextBox_VisitUrl.Text = aTarget.VisitUrl;
                    }
                    if( aSource == null || aSource.ShowUrl != aTarget.ShowUrl )
                    {
                        mControl.TextBox_ShowUrl.Text = aTarget.ShowUrl;
                    }
                    if( aSource == null || aSource.MobileVisitUrl != aTarget.MobileVisitUrl )
                    {
                        mControl.TextBox_MobileVisitUrl.Text = aTarget.MobileVisitUrl;
                    }
                    if( aSource == null || aSource.MobileShowUrl != aTarget.MobileShowUrl )
                    {
                        mControl.TextBox_MobileShowUrl.Text = aTarget.MobileShowUrl;
                    }
                    // Online status values are shown through their attached display text.
                    if( aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus )
                    {
                        mControl.Label_Status.Content = aTarget.OnlineStatus.GetAttachBinderData();
                    }
                    if( aSource == null || aSource.MobileOnlineStatus != aTarget.MobileOnlineStatus )
                    {
                        mControl.Label_MobileStatus.Content = aTarget.MobileOnlineStatus.GetAttachBinderData();
                    }

                    // GroupID 0 is treated as having no images: all counts read [0], the first
                    // device entry is selected and both image lists are dropped.
                    if( aTarget.GroupID == 0 )
                    {
                        foreach( CommonControlItem item in this.mDeviceCombox )
                        {
                            item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData() + " [0]";
                        }
                        mControl.PicDeviceCombox.SelectedItem = this.mDeviceCombox[0];
                        this.mCurImages = null;
                        this.mSourceImages = null;
                    }
                    else
                    {
                        // The group row is read by GroupUUID to obtain its ImageIDs.
                        MGroup _group = BGroup.GetByIndex( this.mKey, aTarget.GroupUUID, new SqlColumn[]
                        {
                            new SqlColumn() { TableName = JW_Group.TableName, ColumnName = "" },
                            new SqlColumn() { TableName = JW_Group.TableName, ColumnName = "" }
                        } );

                        List<long> _ids = null;
                        if( _group != null )
                        {
                            // ImageIDs is a JSON array of image ids.
                            _ids = MyJson.Deserialize<List<long>>( _group.ImageIDs );
                        }

                        // A missing group or an empty id list is handled like GroupID 0.
                        if( _group == null || _ids == null || _ids.Count == 0 )
                        {
                            foreach( CommonControlItem item in this.mDeviceCombox )
                            {
                                item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData() + " [0]";
                            }
                            mControl.PicDeviceCombox.SelectedItem = this.mDeviceCombox[0];
                            this.mCurImages = null;
                            this.mSourceImages = null;
                        }
                        else
                        {
                            // Images are fetched by id; mCurImages and mSourceImages share this
                            // list until the device filter replaces mCurImages.
                            List<MImage> _images = BImage.GetListByIdList( this.mKey, _ids, null );
                            this.mCurImages = _images;
                            this.mSourceImages = _images;

                            // Square shows the id count, PC the images whose Type equals PC, and
                            // every other entry the id count minus that: 5 ids with 2 PC images
                            // give [5], [2] and [3]. Selecting Square raises the device handler.
                            int pcCount = _images.FindAll( image => image.Type == (int)EDeviceType.PC ).Count;

                            foreach( CommonControlItem item in this.mDeviceCombox )
                            {
                                if( (EDeviceType)( item.Value ) == EDeviceType.Square )
                                {
                                    item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                        + " [" + _ids.Count.ToString() + "]";
                                    mControl.PicDeviceCombox.SelectedItem = item;
                                }
                                else if( (EDeviceType)( item.Value ) == EDeviceType.PC )
                                {
                                    item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                        + " [" + pcCount.ToString() + "]";
                                }
                                else
                                {
                                    item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                        + " [" + ( _ids.Count - pcCount ).ToString() + "]";
                                }
                            }
                        }
                    }

                    // Redraws the list, selecting the first image if there is one.
                    FreshImagesDisplay();

                    // The pause item is matched by integer value; the return only leaves this
                    // invocation once the match is selected, as this is its last step. With no
                    // match the previous selection stays.
                    if( aSource == null || aSource.Pause != aTarget.Pause )
                    {
                        foreach( CommonControlItem item in mControl.ComboBox_Pause.ItemsSource )
                        {
                            if( Convert.ToInt32( item.Value ) == (int)aTarget.Pause )
                            {
                                mControl.ComboBox_Pause.SelectedItem = item;
                                return;
                            }
                        }
                    }
                },
                                        DispatcherPriority.Normal );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 延迟刷新预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToPreviewIdea( object sender, EventArgs e )
        {
            try
            {
                // Only a single selection gets a real preview from the text boxes; zero or several
                // selections pass null to PreviewHelper.
                if( this.mSelectedUuid.Count == 1 )
                {
                    this.FreshTextPreview( mIdeaPreviewModel );

                    PreviewHelper.PreviewIdea( mIdeaPreviewModel, mControl.TextBlock_Preview );
                }
                else
                {
                    PreviewHelper.PreviewIdea( null, mControl.TextBlock_Preview );
                }
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
            finally
            {
                // Stopping in finally makes each timer start yield one tick, even when the preview
                // throws.
                mTextBoxPreviewTimer.Stop();
            }
        }

        /// <summary>
        /// 取预览结果
        /// </summary>
        internal void FreshTextPreview( IdeaPreviewModel value )
        {
            try
            {
                // Copies the current text box contents, including text not yet committed, into the
                // model; Post is left as set by the position buttons.
                value.Title = mControl.TextBox_Title.Text;
                value.Desc1 = mControl.TextBox_Desc1.Text;
                value.Desc2 = mControl.TextBox_Desc2.Text;
                value.VisitUrl = mControl.TextBox_VisitUrl.Text;

                value.ShowUrl = mControl.TextBox_ShowUrl.Text;

                value.MobileVisitUrl = mControl.TextBox_MobileVisitUrl.Text;
                value.MobileShowUrl = mControl.TextBox_MobileShowUrl.Text;
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 预览文本
        /// </summary>
        private void TextBoxPreview()
        {

            try
            {
                // Stop then Start restarts the countdown: with a delay of 300 ms, keystrokes at 0,
                // 100 and 200 ms give a single tick at 500 ms.
                if( mTextBoxPreviewTimer.IsEnabled )
                {
                    mTextBoxPreviewTimer.Stop();
                }
                mTextBoxPreviewTimer.Start();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PictureIdeaMobile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Only the layout position changes; the texts are reread when the timer ticks.
                this.mIdeaPreviewModel.Post = IdeaPreviewPost.Mobile;

                TextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }

        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PictureIdeaRight_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Sets the right-hand layout and restarts the text preview timer.
                this.mIdeaPreviewModel.Post = IdeaPreviewPost.Right;

                TextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PictureIdeaLeft_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Sets the left-hand layout and restarts the text preview timer.
                this.mIdeaPreviewModel.Post = IdeaPreviewPost.Left;

                TextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 取消焦点
        /// </summary>
        /// <param name="a"></param>
        private void CancelFocus( FrameworkElement a )
        {
            // The parent walk below starts from the element passed in, here always the panel
            // itself.
            if( mControl != null )
            {
                InvokeHelper.Invoke( mControl,
                                () =>
                                {
                                    // Walks up the logical parents until one is focusable; if none
                                    // is, parent ends as null.
                                    FrameworkElement parent = (FrameworkElement)a.Parent;
                                    while( parent != null && !( (IInputElement)parent ).Focusable )
                                    {
                                        parent = (FrameworkElement)parent.Parent;
                                    }

                                    // The focused element of a's focus scope is set to that
                                    // ancestor, or to null when none was found, which takes
                                    // logical focus off any text box inside the panel.
                                    DependencyObject scope = FocusManager.GetFocusScope( a );
                                    FocusManager.SetFocusedElement( scope, parent as IInputElement );
                                },
                                DispatcherPriority.Normal );
            }
        }

        /// <summary>
        /// 刷新图片列表
        /// </summary>
        private void FreshImagesDisplay( List<MImage> aImages = null )
        {
            try
            {
                // A non-empty argument replaces both lists; null or empty keeps the current ones.
                if( aImages != null && aImages.Count > 0 )
                {
                    this.mCurImages = aImages;
                    this.mSourceImages = aImages;
                }

                if( this.mCurImages != null )
                {
                    // SetView is called on each image before it is bound to the list.
                    foreach( MImage item in this.mCurImages )
                    {
                        item.SetView();
                    }
                }
                InvokeHelper.Invoke( mControl,
                                () =>
                                {
                                    // ItemsSource is cleared first so the view rebinds even when
                                    // the same list instance is assigned again.
                                    mControl.ImageListView.ItemsSource = null;
                                    mControl.ImageListView.ItemsSource = this.mCurImages;
                                    // The first image is selected so the delete, tag and replace
                                    // handlers have a target.
                                    if( this.mCurImages != null
                                         && this.mCurImages.Count > 0 )
                                    {
                                        mControl.ImageListView.SelectedIndex = 0;
                                    }
                                },
                                DispatcherPriority.Normal
                    );
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "刷新配图列表失败！", ex );
            }
        }

        /// <summary>
        /// 获取当前编组
        /// </summary>
        /// <returns></returns>
        private List<long> GetCurGroupUidList()
        {
            List<long> result = null;
            try
            {
                // Returns null when nothing is selected; the delete handler and the workers treat
                // null and empty alike as no group.
                if( this.mSelectedUuid != null && this.mSelectedUuid.Count > 0 )
                {
                    result = new List<long>();
                    if( this.mSelectedUuid.Count == 0 )
                    {
                        result.Add( ( this.mSelectedIdea as JW_Idea).GroupUUID );
                    }
                    else
                    {
                        // Group ids of all selected ideas come from BIdea, so one call covers
                        // single and multi mode.
                        result = BIdea.GetGroupIDList( this.mKey, this.mSelectedUuid );
                    }
                }
            }
            catch( Exception ex )
            {
                // On failure null is returned, which the delete handler and CommandReplace report
                // as no group.
                result = null;
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "获取当前编组失败！", ex );
            }
            return result;
        }


        /// <summary>
        /// 指令-配图解绑
        /// </summary>
        /// <param name="aCommand"></param>
        /// <param name="aEventArgs"></param>
        private void CommandDelete( TaskCommand aCommand, object[] aEventArgs )
        {
            try
            {
                // A cancelled command completes with the cancel text before any work; the first
                // Complate argument is null here, as in the other neutral outcomes.
                if( aCommand.IsCancel == true )
                {
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskCancel ), 0 );
                    return;
                }

                // Arguments arrive in the order Event_DelPic_Click passed them to
                // TaskProgressBar.ShowDialog.
                DBKey _Key = aEventArgs[0] as DBKey;
                List<long> _gidList = aEventArgs[1] as List<long>;
                List<long> _delUidList = aEventArgs[2] as List<long>;

                // Each list must hold at least one entry, otherwise the task completes as failed
                // with a message.
                if( _gidList == null || _gidList.Count == 0 )
                {
                    aCommand.Complate( false, null, "没有要移入的组！", 0 );
                    return;
                }

                if( _delUidList == null || _delUidList.Count == 0 )
                {
                    aCommand.Complate( false, null, "没有所选中的图片！", 0 );
                    return;
                }

                //执行删除
                List<UploadWorkErrorItem> _deleteError
                    = BImage.UnBindGroupAndPic( aCommand, _Key, _gidList, _delUidList );

                //树刷新
                MainManager.ToDisplayCenter( _Key );
                // The centre view and the tree are refreshed before the outcome is reported,
                // whatever the unbind returned.
                MainManager.ToDisplayTree( _Key );

                //结果显示
                if( _deleteError == null )
                {
                    // Three outcomes: a null error list completes with the plain done text, a
                    // non-empty one reports partial failure and opens the error window, an empty
                    // one reports full success.
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskComplate ), 0 );
                }
                else if( _deleteError != null && _deleteError.Count > 0 )
                {
                    aCommand.Complate( false, null, ResourceHelper.FindStringResource( ResourceDic.SomeFailureTaskComplate ), 0 );
                    // The report window lists each failed item, with its CSV button hidden, and is
                    // owned by the main window.
                    InvokeHelper.InvokeOnCheck( System.Windows.Application.Current,
                                                () =>
                                                {
                                                    UploadWorkErrorWindow _tool
                                                        = new UploadWorkErrorWindow(
                                                            _Key,
                                                            "配图解绑失败报告！",
                                                            _deleteError );

                                                    _tool.button_Csv.Visibility = Visibility.Collapsed;
                                                    _tool.Owner = System.Windows.Application.Current.MainWindow;
                                                    _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                                    _tool.ShowDialog();
                                                }, DispatcherPriority.Normal );
                }
                else
                {
                    aCommand.Complate( true, null, ResourceHelper.FindStringResource( ResourceDic.AllSuccessTaskComplate ), 0 );
                }


            }
            catch( Exception ex )
            {
                // Exceptions complete the command as failed with the tag-change failure text and
                // are logged.
                aCommand.Complate( false, null, ResourceHelper.FindStringResource( 
                    ResourceDic.ExecuteImageChangeTagFailure ), 0 );
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( 
                    ResourceHelper.FindStringResource( ResourceDic.ExecuteImageChangeTagFailure ), ex );
            }
            finally
            {
                // The image list is reloaded whatever happened, including after cancellation or an
                // exception.
                FreshImages();
            }

        }


        /// <summary>
        /// 指令-修改标签
        /// </summary>
        /// <param name="aCommand"></param>
        /// <param name="aEventArgs"></param>
        private void CommandUpdateTags( TaskCommand aCommand, object[] aEventArgs )
        {
            try
            {
                // A cancelled command completes with the cancel text before any work.
                if( aCommand.IsCancel == true )
                {
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskCancel ), 0 );
                    return;
                }

                // Position 0 is the key and 1 the image, as passed by Event_Image_Tags_Click; the
                // error window below uses mKey rather than this key.
                DBKey _mKey = aEventArgs[0] as DBKey;
                MImage _image = aEventArgs[1] as MImage;

                if( _image != null )
                {
                    // The image already carries the new TagWord; UpdateTags receives it as a
                    // one-element list.
                    List<UploadWorkErrorItem> _errorMessage
                        = BImage.UpdateTags( aCommand, new List<MImage>() { _image } );
                    //结果显示
                    if( _errorMessage != null && _errorMessage.Count > 0 )
                    {
                        aCommand.Complate( false, null, ResourceHelper.FindStringResource( ResourceDic.SomeFailureTaskComplate ), 0 );

                        InvokeHelper.InvokeOnCheck( mControl,
                                                    () =>
                                                    {
                                                        UploadWorkErrorWindow _tool
                                                            = new UploadWorkErrorWindow(
                                                                mKey,
                                                                "更改标签报告！",
                                                                _errorMessage );

                                                        _tool.button_Csv.Visibility = Visibility.Collapsed;
                                                        _tool.Owner = System.Windows.Application.Current.MainWindow;
                                                        _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                                        _tool.ShowDialog();
                                                    }, DispatcherPriority.Normal );
                    }
                    else
                    {
                        aCommand.Complate( true, null, ResourceHelper.FindStringResource( 
                            ResourceDic.AllSuccessTaskComplate ), 0 );
                    }
                }
                else
                {
                    // A missing image completes with the plain done text.
                    aCommand.Complate( true, null, ResourceHelper.FindStringResource( ResourceDic.TaskComplate ), 0 );
                }
            }
            catch( Exception ex )
            {
                aCommand.Complate( false, null, ResourceHelper.FindStringResource( 
                    ResourceDic.ExecuteImageChangeTagFailure ), 0 );
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( 
                    ResourceHelper.FindStringResource( ResourceDic.ExecuteImageChangeTagFailure ), ex );
            }
            finally
            {
                // The image list is reloaded whatever happened, as in CommandDelete.
                FreshImages();
            }

        }

        /// <summary>
        /// 指令-替换配图
        /// </summary>
        /// <param name="aCommand"></param>
        /// <param name="aEventArgs"></param>
        private void CommandReplace( TaskCommand aCommand, object[] aEventArgs )
        {
            try
            {
                // A cancelled command completes with the cancel text before any work.
                if( aCommand.IsCancel == true )
                {
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskCancel ), 0 );
                    return;
                }

                // Positions are group ids, old image, replacement and device type; the device type
                // arrives boxed and is unboxed through a nullable.
                List<long> _GroupIds = aEventArgs[0] as List<long>;
                MImage _image = aEventArgs[1] as MImage;
                MImage _ReplaceImage = aEventArgs[2] as MImage;
                EDeviceType _Type = (EDeviceType)( aEventArgs[3] as Nullable<EDeviceType> ).Value;

                // Without groups there is nothing to rebind, so the task fails with a message.
                if( _GroupIds == null || _GroupIds.Count == 0 )
                {
                    aCommand.Complate( false, null, 
                        ResourceHelper.FindStringResource( ResourceDic.NoSelectedGroupAndIdea ), 0 );
                    return;
                }

                // Both the old and the replacement image are required.
                if( _image == null || _ReplaceImage == null )
                {
                    aCommand.Complate( false, null, ResourceHelper.FindStringResource( ResourceDic.NoSelectedImage ), 0 );
                    return;
                }

                // A replacement without an OnlineURL is uploaded first and inherits the old
                // image's TagWord; one that already has a URL goes straight to unbinding.
                if( string.IsNullOrEmpty( _ReplaceImage.OnlineURL ) )
                {

                    _ReplaceImage.TagWord = _image.TagWord;

                    UploadImageResult _uploadImage
                        = BImage.AddImages( this.mKey,
                                            aCommand,
                                            new List<MImage>() { _ReplaceImage },
                                            _Type );

                    // Upload errors stop the replace before anything is unbound, so the old image
                    // stays bound. On success the first returned image replaces _ReplaceImage, and
                    // the bind below uses that uploaded record.
                    if( _uploadImage != null )
                    {
                        if( _uploadImage.ErrorItems != null && _uploadImage.ErrorItems.Count > 0 )
                        {
                            aCommand.Complate( false, null, 
                                ResourceHelper.FindStringResource( ResourceDic.SomeFailureTaskComplate ), 0 );
                            InvokeHelper.InvokeOnCheck( mControl,
                                                    () =>
                                                    {
                                                        UploadWorkErrorWindow _tool
                                                            = new UploadWorkErrorWindow(
                                                                mKey,
                                                                "上传失败报告！",
                                                                _uploadImage.ErrorItems );

                                                        _tool.button_Csv.Visibility = Visibility.Collapsed;
                                                        _tool.Owner = System.Windows.Application.Current.MainWindow;
                                                        _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                                        _tool.ShowDialog();
                                                    }, DispatcherPriority.Normal );
                            return;
                        }
                        else
                        {
                            if( _uploadImage.SuccessImages != null && _uploadImage.SuccessImages.Count > 0 )
                            {
                                _ReplaceImage
                                    = _uploadImage.SuccessImages[0];
                            }
                        }
                    }
                    else
                    {
                        // A null upload result ends the task as done without unbinding or binding.
                        aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskComplate ), 0 );
                        return;
                    }
                }
                //执行解绑
                List<UploadWorkErrorItem> _deleteError
                    = BImage.UnBindGroupAndPic( aCommand,
                                                this.mKey,
                                                _GroupIds,
                                                new List<long>() { _image.ID } );

                //结果显示
                if( _deleteError == null && aCommand.IsCancel == true )
                {
                    // If unbinding returns null and the command was cancelled, the task ends as
                    // done; a non-empty error list ends it before binding; otherwise binding
                    // follows.
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskComplate ), 0 );
                    return;
                }
                else if( _deleteError != null && _deleteError.Count > 0 )
                {
                    aCommand.Complate( false, null, ResourceHelper.FindStringResource( ResourceDic.SomeFailureTaskComplate ), 0 );
                    InvokeHelper.InvokeOnCheck( System.Windows.Application.Current,
                                                () =>
                                                {
                                                    UploadWorkErrorWindow _tool
                                                        = new UploadWorkErrorWindow(
                                                            mKey,
                                                            "图片解绑失败报告！",
                                                            _deleteError );

                                                    _tool.button_Csv.Visibility = Visibility.Collapsed;
                                                    _tool.Owner = System.Windows.Application.Current.MainWindow;
                                                    _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                                    _tool.ShowDialog();
                                                }, DispatcherPriority.Normal );
                    return;
                }


                //执行绑定
                List<UploadWorkErrorItem> _BindError
                    = BImage.BindGroupAndPic(
                                                aCommand,
                                                _Type,
                                                _GroupIds,
                                                new List<MImage>() { _ReplaceImage } );

                //结果显示
                if( _BindError == null || aCommand.IsCancel == true )
                {
                    // After binding, a null result or cancellation ends as done, errors open the
                    // report window, and an empty list is full success.
                    aCommand.Complate( null, null, ResourceHelper.FindStringResource( ResourceDic.TaskComplate ), 0 );
                    return;
                }
                else if( _BindError != null && _BindError.Count > 0 )
                {
                    aCommand.Complate( false, null, ResourceHelper.FindStringResource( ResourceDic.SomeFailureTaskComplate ), 0 );
                    InvokeHelper.InvokeOnCheck( System.Windows.Application.Current,
                                                () =>
                                                {
                                                    UploadWorkErrorWindow _tool
                                                        = new UploadWorkErrorWindow(
                                                            mKey,
                                                            "图片绑定失败报告！",
                                                            _BindError );

                                                    _tool.button_Csv.Visibility = Visibility.Collapsed;
                                                    _tool.Owner = System.Windows.Application.Current.MainWindow;
                                                    _tool.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                                                    _tool.ShowDialog();
                                                }, DispatcherPriority.Normal );
                    return;
                }
                else
                {
                    aCommand.Complate( true, null, ResourceHelper.FindStringResource( ResourceDic.AllSuccessTaskComplate ), 0 );
                }
                // Reached only through the full-success branch; the early returns above leave the
                // list as it was.
                FreshImages();
            }
            catch( Exception ex )
            {
                // Exceptions complete the command as failed and are logged, without reloading the
                // list.
                aCommand.Complate( false, null, ResourceHelper.FindStringResource( 
                    ResourceDic.ExecuteImageChangeTagFailure ), 0 );
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( 
                    ResourceHelper.FindStringResource( ResourceDic.ExecuteImageChangeTagFailure ), ex );
            }

        }

        /// <summary>
        /// 刷新图片
        /// </summary>
        private void FreshImages()
        {
            try
            {
                // Reloads the images of the current selection's groups from the database, with the
                // grid's columns, and resets the filter so mCurImages is the whole list again.
                List<long> _gids = GetCurGroupUidList();
                this.mSourceImages = BImage.GetListByGroupUUid( this.mKey, _gids,
                                                            DataGridConfig.Image.GridShowColumns.ToArray() );
                this.mCurImages = mSourceImages;
                InvokeHelper.Invoke( mControl,
                                        () =>
                                        {
                                            // Device counts follow the same rule as in
                                            // SetControlMulti: total on Square, PC count on PC,
                                            // remainder elsewhere.
                                            if( ( this.mCurImages == null || this.mCurImages.Count == 0 ) )
                                            {
                                                foreach( CommonControlItem item in this.mDeviceCombox )
                                                {
                                                    item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData() + " [0]";
                                                }
                                            }
                                            else
                                            {

                                                int pcCount = this.mCurImages.FindAll( image => image.Type == (int)EDeviceType.PC ).Count;

                                                foreach( CommonControlItem item in this.mDeviceCombox )
                                                {
                                                    if( (EDeviceType)( item.Value ) == EDeviceType.Square )
                                                    {
                                                        item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                                            + " [" + this.mCurImages.Count.ToString() + "]";
                                                        // Selecting Square raises the device handler, which
                                                        // filters mCurImages and redraws; FreshImagesDisplay
                                                        // below redraws as well.
                                                        mControl.PicDeviceCombox.SelectedItem = item;
                                                    }
                                                    else if( (EDeviceType)( item.Value ) == EDeviceType.PC )
                                                    {
                                                        item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                                            + " [" + pcCount.ToString() + "]";
                                                    }
                                                    else
                                                    {
                                                        item.Text = ( (EDeviceType)( item.Value ) ).GetAttachBinderData()
                                                            + " [" + ( this.mCurImages.Count - pcCount ).ToString() + "]";
                                                    }
                                                }
                                            }
                                        },
                                        DispatcherPriority.Normal
                                );

                // Redraws the list from mCurImages and selects its first image.
                FreshImagesDisplay();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( "刷新配图列表失败！", ex );
            }
        }
        #endregion

        #region 预览配图
        /// <summary>
        /// 延迟刷新预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToPreviewPicIdea( object sender, EventArgs e )
        {
            try
            {
                // No selection clears the picture preview.
                if( this.mSelectedUuid == null || this.mSelectedUuid.Count == 0 )
                {
                    mControl.TextBlock_PicPreview.LoadIdea( null );
                }
                else if( this.mSelectedUuid.Count == 1 )
                {
                    // One selection previews the text boxes exactly as they are.
                    this.FreshPictureTextPreview( mPicIdeaPreviewModel, true );

                    mControl.TextBlock_PicPreview.LoadIdea( mPicIdeaPreviewModel );
                }
                else
                {
                    // Several selections fill empty fields with PreviewConfig sample texts, since
                    // the text boxes are empty in multi mode.
                    this.FreshPictureTextPreview( mPicIdeaPreviewModel, false );

                    mControl.TextBlock_PicPreview.LoadIdea( mPicIdeaPreviewModel );
                }

            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
            finally
            {
                // Stopping in finally makes each start of the picture timer yield one tick.
                mPicTextBoxPreviewTimer.Stop();
            }
        }

        /// <summary>
        /// 取预览结果
        /// </summary>
        internal void FreshPictureTextPreview( PicIdeaPreviewModel value, bool aIsSelected )
        {

            try
            {
                // The URL is reset first so a list without images previews without a picture;
                // DeviceType then keeps its last value.
                value.OnlineUrl = string.Empty;

                if( this.mCurImages != null && this.mCurImages.Count > 0 )
                {
                    // The picture is the first image of the filtered list, so changing the device
                    // filter changes which image is previewed.
                    value.OnlineUrl = this.mCurImages[0].OnlineURL;
                    value.DeviceType = (EDeviceType)this.mCurImages[0].Type;
                }

                value.Title = mControl.TextBox_Title.Text;
                value.Desc1 = mControl.TextBox_Desc1.Text;
                value.Desc2 = mControl.TextBox_Desc2.Text;
                value.VisitUrl = mControl.TextBox_VisitUrl.Text;

                value.ShowUrl = mControl.TextBox_ShowUrl.Text;

                value.MobileVisitUrl = mControl.TextBox_MobileVisitUrl.Text;
                value.MobileShowUrl = mControl.TextBox_MobileShowUrl.Text;

                // Defaults fill only empty fields: a typed title stays, while an empty Desc1
                // becomes PreviewConfig.Idea_Desc1.
                if( aIsSelected == false )
                {
                    if( string.IsNullOrEmpty( value.Title ) )
                    {
                        value.Title = PreviewConfig.Idea_Title;
                    }
                    if( string.IsNullOrEmpty( value.Desc1 ) )
                    {
                        value.Desc1 = PreviewConfig.Idea_Desc1;
                    }
                    if( string.IsNullOrEmpty( value.Desc2 ) )
                    {
                        value.Desc2 = PreviewConfig.Idea_Desc2;
                    }
                    if( string.IsNullOrEmpty( value.VisitUrl ) )
                    {
                        value.VisitUrl = PreviewConfig.Idea_VisitUrl;
                    }
                    //显示URL
                    if( string.IsNullOrEmpty( value.ShowUrl ) )
                    {
                        value.ShowUrl = PreviewConfig.Idea_ShowUrl;
                    }
                    //手机访问URL
                    if( string.IsNullOrEmpty( value.MobileVisitUrl ) )
                    {
                        value.MobileVisitUrl = PreviewConfig.Idea_MobileVisitUrl;
                    }
                    //手机显示URL
                    if( string.IsNullOrEmpty( value.MobileShowUrl ) )
                    {
                        value.MobileShowUrl = PreviewConfig.Idea_MobileShowUrl;
                    }
                }

            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }

        /// <summary>
        /// 预览文本
        /// </summary>
        private void PictureTextBoxPreview()
        {

            try
            {
                // Same restart as TextBoxPreview, on the picture preview timer.
                if( mPicTextBoxPreviewTimer.IsEnabled )
                {
                    mPicTextBoxPreviewTimer.Stop();
                }
                mPicTextBoxPreviewTimer.Start();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PicturePictureIdeaMobile_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Sets the picture preview's position; Event_Pic_DeviceSelectionChanged also
                // checks these buttons in code, which reaches these handlers when a button becomes
                // checked.
                this.mPicIdeaPreviewModel.Post = IdeaPreviewPost.Mobile;

                PictureTextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }

        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PicturePictureIdeaRight_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Sets the right-hand layout and restarts the picture preview timer.
                this.mPicIdeaPreviewModel.Post = IdeaPreviewPost.Right;

                PictureTextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        /// <summary>
        /// 响应预览无图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PicturePictureIdeaLeft_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                // Sets the left-hand layout and restarts the picture preview timer.
                this.mPicIdeaPreviewModel.Post = IdeaPreviewPost.Left;

                PictureTextBoxPreview();
            }
            catch( Exception ex )
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error( ex );
            }
        }
        #endregion
    }
}
