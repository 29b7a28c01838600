/*
 * Account editing center: the CenterAccount user control hands its named parts to
 * CenterAccountHelper, which builds action, edit and report helpers over them. Display and clear
 * requests are not run at once. They are wrapped in LIFOTaskState objects and queued on a
 * LIFOTaskTimer, whose callback then either loads the edit and report panels for a key or clears
 * them. The current key is held in _CurEditKey, which is read and written under a lock on the
 * helper instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using log4net;
using System.ComponentModel;
using Pro.ExControls.UserControls.Filter;
using Editor.Domain.Common.TaskQueue;
using Editor.Application.Operate.ActionPanel;
using Editor.Application.Operate.EditPanel;
using System.Windows.Controls.Primitives;


namespace Editor.Application.Center
{
	public partial class CenterAccount : UserControl
	{
		public CenterAccount()
		{
			InitializeComponent();
		}

	}

	public class CenterAccountHelper 
	{
        private Editor.Application.Operate.ActionPanel.AccountActionHelper _ActionHelper;
		private Editor.Application.Operate.EditPanel.AccountEditHelper _EditHelper;
		private Editor.Application.Operate.Report.AccountReportHelper _ReportHelper;
		private CenterAccount _ParentControl;
        /// <summary>
        /// Key of the account shown in the edit panel. It is null after a clear; otherwise it is
        /// one instance that the timer callback updates in place.
        /// </summary>
        private Editor.Domain.Common.DBKey _CurEditKey;
        private LIFOTaskTimer _LIFOTaskTimer;
        public CenterAccountHelper(CenterAccount aControl)
        {
            _ParentControl = aControl;
            Init();
        }
        /// <summary>
        /// Init reads the ActionPanel_Account, Edit_Account and Report_Account parts of the given
        /// control. Any exception here is logged rather than rethrown, so the helper can exist with
        /// some helpers left null.
        /// </summary>
        private void Init()
        {
            try
            {
                _LIFOTaskTimer = new LIFOTaskTimer(LIFOTaskTimer_TimerCallback);
                _ActionHelper = new Editor.Application.Operate.ActionPanel.AccountActionHelper(_ParentControl.ActionPanel_Account);
                _EditHelper = new Editor.Application.Operate.EditPanel.AccountEditHelper(_ParentControl.Edit_Account);
                _ReportHelper = new Editor.Application.Operate.Report.AccountReportHelper(_ParentControl.Report_Account);
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); 
			}
		}
        /// <summary>
        /// 清空编辑界面
        /// </summary>
        public void ToClearDisplayCenter()
        {
            try
            {
                if (_ParentControl != null)
                {
                    //添加缓存 
                    LIFOTaskState taskstate = new LIFOTaskState(null);
                    // A task with a null parameter is the clear signal, which the callback routes
                    // to ClearCenter instead of a load.
                    _LIFOTaskTimer.AddTask(taskstate);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); 
            }
        }
        /// <summary>
        /// 显示到编辑界面
        /// </summary>
        /// <param name="akey">key</param>
        public void ToDisplayCenter(Editor.Domain.Common.DBKey akey )
        {
            try
            {
                if (_ParentControl != null)
                {
                    //添加缓存
                    if (akey == null)
                    {
                        LIFOTaskState taskstate = new LIFOTaskState(null);
                        _LIFOTaskTimer.AddTask(taskstate);
                    }
                    else
                    {
                        LIFOTaskState taskstate = new LIFOTaskState(new object[] { akey });
                        _LIFOTaskTimer.AddTask(taskstate);
                    }
                 
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); 
            }
        }
        /// <summary>
        /// Clears at once on the calling thread, unlike ToClearDisplayCenter, which goes through
        /// the timer queue.
        /// </summary>
        public void ToClearCenter()
        {
            try
            {
                ClearCenter();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        private void ClearCenter()
        {
            try
            {
                // Only the key reset is locked; the edit and report panels are cleared outside the
                // lock.
                lock(this)
                {
                    _CurEditKey = null;
                }
                _EditHelper.ToClear();
                _ReportHelper.ToClear();
            }
            catch (Exception ex )
            {
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); 
            }
        }

        /// <summary>
        /// aReload is passed straight to the report helper, and the timer callback always calls
        /// this with the default false.
        /// </summary>
        public void ToLoadReportData(bool aReload=false)
        {
            _ReportHelper.LoadReportData(aReload);
        }
        public void ToLoadEditData(Editor.Domain.Common.DBKey aKey)
        {
            _EditHelper.ToLoadData(aKey);
        }
        public void ToSetStatus(Editor.Domain.Common.DBKey aKey, EOnlineStatus aStatus)
        {
            _EditHelper.ToSetStatus(aKey, aStatus);
        }
        /// <summary>
        /// Runs each queued task: a parameter means load and none means clear. A task marked
        /// cancelled does nothing in either branch.
        /// </summary>
        void LIFOTaskTimer_TimerCallback(LIFOTaskState Data)
        {
            try
            {
                if (Data != null && Data.TaskParam != null)
                {
                    if (Data.TaskCancel)
                    {
                        return;//取消执行
                    }

                    // The as cast gives null if the first element is not a DBKey, and the stored
                    // key then keeps its earlier values.
                    Editor.Domain.Common.DBKey aKey = ((object[])Data.TaskParam)[0] as Editor.Domain.Common.DBKey;
                    lock (this)
                    {
                        // After a clear the field is null, so a new DBKey is made. Later loads
                        // copy DBType and Key into that same object rather than keeping the
                        // caller's key.
                        if (_CurEditKey == null)
                        {
                            _CurEditKey = new Editor.Domain.Common.DBKey();
                        }

                        if (aKey != null)
                        {
                            _CurEditKey.DBType = aKey.GetDBType();
                            _CurEditKey.Key = aKey.Key;
                        }
                    }

                    // Both calls run outside the lock and receive the shared _CurEditKey instance
                    // itself. Edit data is loaded before report data.
                    ToLoadEditData(_CurEditKey);
                    ToLoadReportData();
                }
                else
                {
                    if (Data.TaskCancel)
                    {
                        return;//取消执行
                    }

                    ClearCenter();
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        public void ToBindingDataAddDelete(DBKey aKey, List<long> aAddDatas, List<long> aDeleteUuids)
        {
        }
	}
}
