/*
 * Connects the three buttons of an ImageAction control to image operations: opening an add dialog,
 * unbinding selected images from selected groups, and opening a picture library dialog. The host
 * supplies the key, selections and a list-refresh callback through the public delegate fields.
 * Unbinding asks for confirmation, then runs the worker overload of DeleteFrCenter inside a
 * TaskProgressBar. Each entry point stops early when the general check fails or no key is
 * available, and logs exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Editor.Domain.Common;
using System.Windows.Threading;
using Editor.Domain.CommEnum;
using Editor.Domain.Common.Upload;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.Application.Online.Upload;

namespace Editor.Application.Operate.ActionPanel
{
    public class ImageActionHelper
    {
        /// <summary>
        /// DisplayImageList is null-checked in the unbind worker. The other callbacks are invoked
        /// with no null check, so an unassigned one throws, and the calling action's catch block
        /// only logs it.
        /// </summary>
        public Func<List<long>> GetSelectedUuid; //获取选择的组件的UUID
        public Func<List<long>> GetAllUuid; //获取所有组件的UUUID
        public Func<List<long>> GetGroupIds; //获取选择的组ID
        public Action DisplayImageList; //刷新组件列表
        public Func<DBKey> GetKey; //获取项目设置

        private ImageAction Control;

        /// <summary>
        /// The handlers are subscribed at construction, and a failure is logged rather than thrown.
        /// </summary>
        public ImageActionHelper(ImageAction aControl)
        {
            try
            {
                Control = aControl;

                RegisterEvent();
            }
            catch (Exception ex)
            {

                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            
        }

        private void RegisterEvent()
        {
            try
            {
                //操作
                Control.Button_Add.Click += new RoutedEventHandler(Button_AddToCenter_Click);
                Control.Button_Delete.Click += new RoutedEventHandler(Button_DeleteFrCenter_Click);
                Control.Button_MyPicHouse.Click += new RoutedEventHandler(Button_MyPicHouse_Click);
            }
            catch (Exception ex)
            {

                
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        void Button_AddToCenter_Click(object sender, RoutedEventArgs e)
        {
            AddToCenter();
        }

        void Button_DeleteFrCenter_Click(object sender, RoutedEventArgs e)
        {
            DeleteFrCenter();
        }

        void Button_MyPicHouse_Click(object sender, RoutedEventArgs e)
        {
            MyPicHouse();
        }

        internal void AddToCenter()
        {
            try
            {
                // The groups from GetGroupIds go to the dialog unchanged, even when null or empty;
                // only the delete path rejects an empty group list.
                if (!CheckManager.GeneralCheck()) return; //设置检查
                DBKey _Key = GetKey.Invoke();
                if (_Key == null) return;
                List<long> _parents = GetGroupIds.Invoke();
                // The add dialog is shown modally, owned by and centred on the main window, and
                // receives the same DisplayImageList callback.
                InvokeHelper.Invoke(System.Windows.Application.Current, () =>
                {
                    new Operate.Add.ImageAdd(_Key, _parents)
                    {
                        DisplayImageList = DisplayImageList,
                        Owner = System.Windows.Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Validation runs in this order: general check, key, image selection through SelectCheck,
        /// then a non-empty group list. A missing group only writes an error message to the log.
        /// </summary>
        internal void DeleteFrCenter()
        {
            try
            {
                if (!CheckManager.GeneralCheck()) return; //设置检查

                DBKey _Key = GetKey.Invoke();
                if (_Key == null) return;

                List<long> _ImageIds = GetSelectedUuid.Invoke();
                List<long> _parents = GetGroupIds.Invoke();
                if (!CheckManager.SelectCheck(_ImageIds)) return;
                if (_parents == null || _parents.Count == 0)
                {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error("请选择素材所在的分组");
                    return;
                }

                MessageBoxResult _result = global::Report.ExControls.Windows.MessageDialog.Show("确定要解除选中的素材和箭头所在的分组之间的关系吗？", "", MessageBoxButton.YesNo);
                if (_result == MessageBoxResult.Yes)
                {
                    // The worker overload is the task body. The three ShowDialog arguments reach
                    // it as parameters [0] key, [1] groups and [2] image ids, the same order in
                    // which it reads them.
                    TaskCommand _tc = new TaskCommand(_Key, "解除绑定", DeleteFrCenter, ETaskType.Normal, false);
                    if (_tc != null)
                    {
                        var work = new TaskProgressBar(_tc, true, false, false);
                        work.ShowDialog(_Key, _parents, _ImageIds);
                    }
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// This task body checks the received ids and groups again, unbinds them, refreshes the
        /// image list, centre and tree views, and ends the task through Complate.
        /// </summary>
        private void DeleteFrCenter(TaskCommand _tc, object[] _parms)
        {
            // A cancellation requested before the work starts ends the task with no result value.
            if (_tc.IsCancel)
            {
                _tc.Complate(null, null, "用户取消了操作");
                return;
            }

            DBKey _Key = _parms[0] as DBKey;
            List<long> _ImageIds = _parms[2] as List<long>;
            List<long> _parents = _parms[1] as List<long>;
            if (_ImageIds == null || _ImageIds.Count == 0)
            {
                _tc.Complate(false, null, "请选择素材");
                return;
            }
            if (_parents == null || _parents.Count == 0)
            {
                _tc.Complate(false, null, "请选择素材具体分组");
                return;
            }

            //解除分组和素材之间的绑定关系
            List<UploadWorkErrorItem> _deleteError = Editor.BLL.EditorDB.BImage.UnBindGroupAndPic(_tc, _Key, _ImageIds, _parents);

            // The refreshes run whether or not the unbind reported errors.
            InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
            {
                if (DisplayImageList != null)
                    DisplayImageList();
            }, System.Windows.Threading.DispatcherPriority.Normal);

            //接收返回，更新界面
            MainManager.ToDisplayCenter(_Key);
            MainManager.ToDisplayTree(_Key);

            // The outcome depends on the error list. A null list ends with a null result and a
            // success message. A list with items ends with false and opens the error window. An
            // empty, non-null list falls through to the final true completion.
            if (_deleteError == null)
            {
                _tc.Complate(null, null, "解除绑定成功");
                return;
            }

            

            if (_deleteError != null && _deleteError.Count > 0)
            {
                _tc.Complate(false, null, "删除失败");

                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,
                 () =>
                 {
                     // The error window's CSV button is hidden, and its title comes from a
                     // resource string.
                     new UploadWorkErrorWindow(_Key, Res.ResMan.GetString("185_1449"), _deleteError) { button_Csv = { Visibility = Visibility.Collapsed }, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
                 }, System.Windows.Threading.DispatcherPriority.Normal);
                return;
            }

            _tc.Complate(true, null, "所有选中的素材都解除和项目的绑定系");
        }

        /// <summary>
        /// Opens the picture library modally for the current groups, with its save button hidden;
        /// no image selection is required.
        /// </summary>
        internal void MyPicHouse()
        {
            try
            {
                if (!CheckManager.GeneralCheck()) return; //设置检查

                DBKey _Key = GetKey.Invoke();
                if (_Key == null) return;

                List<long> _parent = GetGroupIds.Invoke();

                InvokeHelper.Invoke(System.Windows.Application.Current, () =>
                {
                    new Operate.Advanced.ImageList.PicHouse(_Key, _parent, false)
                    {
                        Button_Save = { Visibility = Visibility.Collapsed },
                        DisplayImageList = DisplayImageList,
                        Owner = System.Windows.Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    }.ShowDialog();
                }, System.Windows.Threading.DispatcherPriority.Normal);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        } 
    }
}
