/*
 * Runs the upload of an account's local changes as a task in a modal progress dialog, with Work as
 * the body that calls BSync.Upload. Work redisplays the centre list and tree, then reports
 * cancellation, success or partial failure through Complate. Only in the failure case does it open
 * the error list, on the UI thread.
 */
using System.Collections.Generic;
using System.Windows;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.Application.Online.Upload;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;

namespace Editor.Application.Command
{
    /// <summary>上传账户的本地修改（Editor.BLL BSync，批量大小取自 OnlineConfig.Upload）；被拒绝的显示在 UploadWorkErrorWindow 中。</summary>
    public static class UploadCommand
    {
        public static void Upload(DBKey aKey)
        {
            if (aKey == null) return;
            var tc = new TaskCommand(aKey, "上传", Work, ETaskType.Normal, false);
            new TaskProgressBar(tc, true, false, false).ShowDialog(aKey);
        }

        private static void Work(TaskCommand aTask, object[] aParams)
        {
            // The key is read from the first task parameter.
            var key = aParams[0] as DBKey;
            List<UploadWorkErrorItem> errors = BSync.Upload(aTask, key);
            // Both views are redisplayed before the outcome is checked, so they reflect the synced
            // state even after a cancel or a failure.
            MainManager.ToDisplayCenter(key);
            MainManager.ToDisplayTree(key);
            // A null list means the upload was cancelled; an empty list means every change was
            // accepted.
            if (errors == null)
            {
                aTask.Complate(null, null, "用户取消了上传");
                return;
            }
            if (errors.Count == 0)
            {
                aTask.Complate(true, null, "上传成功");
                return;
            }
            aTask.Complate(false, null, "部分数据上传失败");
            InvokeHelper.Invoke(System.Windows.Application.Current, () =>
                new UploadWorkErrorWindow(key, "上传错误列表", errors) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog());
        }
    }
}
