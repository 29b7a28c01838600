/*
 * Runs an add on a thread-pool thread. It inserts the rows and redisplays the centre list and the
 * tree. Only when all of that succeeds does it pass the new ids to the callback, which therefore
 * runs off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Editor.Application.Manager;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common.LogCenter;

namespace Editor.Application.Command
{
    public static partial class AddCommand
    {
        /// <summary>在非界面线程上把 aModel 添加到 aParents 的每个单元下，刷新表格和树，再以新 UUID 调用 aCallback。</summary>
        public static void CommandAddEditorData<T>(DBKey aKey, List<long> aParents, T aModel, Action<List<long>> aCallback) where T : JW_Base, new()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                List<long> added = new List<long>();
                try
                {
                    added = AddToGroups(aKey, aParents, aModel);
                    MainManager.ToDisplayCenter(aKey);
                    MainManager.ToDisplayTree(aKey);
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Print.Error(ex);
                    // 添加失败：提示原因，不回调，添加窗口留着以便修改后重试
                    MainManager.ShowMessage("添加失败：" + ex.Message);
                    return;
                }
                // The callback runs on the pool thread, so any UI work inside it has to be
                // marshalled by the callback itself.
                if (aCallback != null) aCallback(added);
            });
        }
    }
}
