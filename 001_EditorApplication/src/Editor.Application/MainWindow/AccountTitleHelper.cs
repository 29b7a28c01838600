/*
 * Drives the account title bar: it takes an AccountTitle control, attaches a click handler to its
 * account button that asks MainManager to show the account window, and offers two methods that
 * replace or blank the button's text. The constructor must run first, because it stores the
 * control that ToClear and ToSetTile read later. Every step catches its own exceptions and sends
 * them to the shared log, so neither construction, a click, nor a text update throws to the
 * caller.
 */
using System;
using System.Windows.Controls;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Editor.Application.Manager;
using System.Runtime.CompilerServices;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// 账户标题栏 AccountTitleHelper.cs
    /// </summary>
    public class AccountTitleHelper
    {
        /// <summary>
        /// Set once by the constructor. ToClear and ToSetTile do nothing while it is null.
        /// </summary>
        AccountTitle _Control;
        /// <summary>
        /// 账户标题栏
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AccountTitleHelper(AccountTitle aControl)
        {



            try
            {
                this._Control = aControl;

                #region "初始账户按钮"

                // Each helper built on the same control adds its own click handler, so two helpers
                // on one control would answer a single click twice.
                this._OpenLoginWindow();
                #endregion

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 登录用户
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _OpenLoginWindow()
        {
            try
            {
                this._Control.Button_AccountManage.Click += (sender, e) =>
                {
                    try
                    {
                        Int64 aSelectIndex = 0;

                        // The index returned through the out parameter is not used here; the call
                        // is made only to show the account window.
                        Manager.MainManager.ToShowAccountWindow(out aSelectIndex);
                    }
                    catch (Exception ex)
                    {
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                    }
                };
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 清空用户名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToClear()
        {
            try
            {
                if (this._Control != null)
                {
                    this._Control.Invoke(delegate
                    {
                        // Clearing writes an empty string rather than null, so the button keeps
                        // string content.
                        this._Control.Button_AccountManage.Content = "";
                    });
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        /// <summary>
        /// 修改用户名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ToSetTile(String aName)
        {
            try
            {
                if (this._Control != null)
                {
                    this._Control.Invoke(delegate
                    {
                        // A null aName is passed straight to Content; no check is made on the
                        // value.
                        this._Control.Button_AccountManage.Content = aName;
                    });
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
    }
}
