/*
 * Wraps a CustomTreeView in a TreeViewHelper so the editor can load and search the group and plan
 * tree and read back what is selected. The constructor creates the TreeViewHelper and, through
 * _InitControl, picks single or multi selection from EditorConfig.TreeSelectModel and registers
 * the load-complete and selection callbacks. ToLoad, ToLoadAsyn and both ToSearch overloads end in
 * TreeViewHelper.Loading, each after turning the busy sign on; _TreeLoadingComplete turns it off
 * and checks the task's preselected indexes. A lock-guarded flag keeps Begin and End calls on the
 * busy sign from repeating.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Editor.Application.Manager;
using Editor.Application.CustomControls.CustomTreeView;
using Editor.Domain.Common;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 编辑器选择树形图代理 EditorSelectTreeHelper.cs
    /// </summary>
    public class EditorSelectTreeHelper
    {
        EditorSelectTree _Control;
        TreeViewHelper _TreeViewHelper;
        /// <summary>
        /// Whether the busy sign is shown. It is written only inside _StartLoading's lock and read
        /// again in the UI delegate that method queues.
        /// </summary>
        bool _IsStartLoading = false;

        /// <summary>
        /// 编辑器选择树形图代理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditorSelectTreeHelper(EditorSelectTree aControl, params EDataType[] aViewItemTypes)
        {
            // The TreeViewHelper must exist before _InitTree runs, because _InitControl calls into
            // it and sets its callbacks.
            this._TreeViewHelper = new TreeViewHelper();
            this._Control = aControl;
            this._InitTree(aViewItemTypes);
        }
        /// <summary>
        /// 初始化树形图
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _InitTree(params EDataType[] aViewItemTypes)
        {
            try
            {
                // Setup runs through the control's Invoke helper. Failures inside _InitControl are
                // logged there, so the constructor does not throw for them.
                this._Control.Invoke(delegate
                {
                    this._InitControl(this._Control.MyTreeView, this._Control.MyTreeScrollBar, aViewItemTypes);
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 开始加载状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _StartLoading(bool aIsLoading)
        {

            try
            {
                lock (this)
                {
                    // Repeated calls with the same state stop here. Example: ToLoad and then
                    // ToSearch before the first load ends both pass true, so Begin runs once; the
                    // first _TreeLoadingComplete passes false and End runs once.
                    if (this._IsStartLoading == aIsLoading) return;
                    this._IsStartLoading = aIsLoading;

                    // The delegate reads the flag again instead of aIsLoading, so the sign follows
                    // the flag's value at the moment the delegate runs.
                    this._Control.InvokeOnCheck(delegate
                    {
                        try
                        {
                            // A control without a BusySign skips the animation, but the flag above
                            // has already been updated.
                            if (this._Control.BusySign != null)
                            {
                                if (this._IsStartLoading)
                                {
                                    this._Control.BusySign.Begin();
                                }
                                else
                                {
                                   this._Control.BusySign.End();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                        }
                    });
                }


            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 得到选择的推广组(该属性在树形图完全加载后有效)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Int64> GetSelectGroupIndex()
        {
            List<Int64> aIndex = new List<long>();

            try
            {

                // The result is handled as either a single Int64 or a List<Int64>. A null result
                // returns the empty list.
                Object aSelect = this._TreeViewHelper.GetSelectIndex(EDataType.Group);
                if (aSelect == null) return aIndex;


                if (aSelect is Int64)
                {
                    // Only a positive single index counts. A selection of 7 gives [7], while 0 or
                    // a negative value gives an empty list.
                    if ((Int64)aSelect > 0)
                    {
                        aIndex.Add((Int64)aSelect);
                    }
                }
                else
                {
                    // Any non-Int64 result goes through an as-cast, so the caller gets the same
                    // list object the tree helper returned.
                    aIndex = aSelect as List<Int64>;
                }
                return aIndex;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return aIndex;
            }
        }
        /// <summary>
        /// 得到选择的推广计划(该属性在树形图完全加载后有效)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Int64> GetSelectPlanIndex()
        {
            List<Int64> aIndex = new List<long>();

            try
            {

                // Same conversion as GetSelectGroupIndex, applied to plan nodes.
                Object aSelect = this._TreeViewHelper.GetSelectIndex(EDataType.Plan);
                if (aSelect == null) return aIndex;

                if (aSelect is Int64)
                {
                    if ((Int64)aSelect > 0)
                    {
                        aIndex.Add((Int64)aSelect);
                    }
                }
                else
                {
                    aIndex = aSelect as List<Int64>;
                }
                return aIndex;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return aIndex;
            }
        }
        /// <summary>
        /// 加载树形图, 并选择
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToLoad(DBKey aKey, List<Int64> aSelectIndex)
        {
            try
            {
                // The busy sign goes on before Loading starts; only _TreeLoadingComplete turns it
                // off.
                this._StartLoading(true);

                TreeViewSearchTask aKV = new TreeViewSearchTask();
                aKV.Key = aKey;
                // _TreeLoadingComplete checks the nodes listed in the completed task's
                // SelectIndex, so the indexes to preselect travel with the task.
                aKV.SelectIndex = aSelectIndex;
                this._TreeViewHelper.Loading(aKV);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 异步加载树形图, 并选择
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToLoadAsyn(DBKey aKey, List<Int64> aSelectIndex)
        {
            try
            {
                {
                    // This try covers only the queueing. Errors during the load are caught and
                    // logged inside ToLoad. Several queued loads may run in any order on pool
                    // threads.
                    System.Threading.ThreadPool.QueueUserWorkItem(state =>
                    {
                        this.ToLoad(aKey, aSelectIndex);
                    });
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 加载树形图, 并搜索
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToSearch(TreeViewSearchTask aSearchTask)
        {
            try
            {
                this.SearchTree(aSearchTask);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 加载树形图, 并搜索
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToSearch(String aText)
        {
            try
            {
                TreeViewSearchTask aSearch = new TreeViewSearchTask();
                // The search reuses the key of the tree the helper currently holds, not a key
                // supplied by the caller.
                aSearch.Key = this._TreeViewHelper.TreeKey;
                if (!String.IsNullOrEmpty(aText))
                {
                    // Null or empty text adds no Text criterion. Other text is trimmed, so "
                    // shoes " searches for "shoes" and whitespace-only input becomes an empty
                    // string.
                    aSearch.Search[TreeViewSearchType.Text] = aText.Trim();
                }

                this.SearchTree(aSearch);
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SearchTree(TreeViewSearchTask aSearchTask)
        {
            try
            {
                // Same busy-sign step as ToLoad; the sign stays on until _TreeLoadingComplete
                // runs.
                this._StartLoading(true);

                this._TreeViewHelper.Loading(aSearchTask);

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 初始化树形图
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _InitControl(CustomTreeView aTreeView, ScrollBar aScrollBar, params EDataType[] aViewItemTypes)
        {
            try
            {
                TreeViewSelectType aSelType;
                // TreeSelectModel 0 gives native single selection, 1 gives checkbox multi
                // selection, and any other value falls back to single.
                switch (Editor.Domain.Config.EditorConfig.TreeSelectModel)
                {
                    case 0:
                        //原生显示
                        aSelType = TreeViewSelectType.Single;
                        break;
                    case 1:
                        //选框显示
                        aSelType = TreeViewSelectType.Multi;
                        break;
                    default:
                        aSelType = TreeViewSelectType.Single;
                        break;
                }
                this._TreeViewHelper.InitControl(aTreeView, aScrollBar, aSelType,aViewItemTypes);

                // The callbacks are assigned after InitControl. Assignment replaces any callback
                // set before rather than adding to it.
                this._TreeViewHelper.CallbackTreeLoadingComplete = _TreeLoadingComplete;
                this._TreeViewHelper.CallbackTreeSelectChanged = _TreeSelChanged;


            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 树形图加载完成
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _TreeLoadingComplete(TreeViewSearchTask aKV)
        {
            try
            {
                this._StartLoading(false);

                // Each preselected index is checked through the checkbox click path, then the tree
                // scrolls to the first one. Example: SelectIndex [12, 40] checks nodes 12 and 40
                // and brings 12 into view; a null or empty list only stops the busy sign.
                if (aKV != null && aKV.SelectIndex != null && aKV.SelectIndex.Count > 0)
                {
                    foreach (Int64 aIndex in aKV.SelectIndex)
                    {
                        this._TreeViewHelper.ToMultiSelect(TreeViewClickType.Checkbox, aIndex);
                    }
                    this._TreeViewHelper.BringInto(aKV.SelectIndex[0]);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 树形图选择改变
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _TreeSelChanged(Int64 aIndex)
        {

        }
    }
}
