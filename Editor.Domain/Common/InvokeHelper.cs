/*
 * Runs a UI action synchronously on the appropriate dispatcher; both extension methods take the
 * same path.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Editor.Domain.Common
{
    /// <summary>在控件的 Dispatcher（null 时用应用程序的）上同步执行界面操作；已在其线程上或没有 Dispatcher 时直接执行。</summary>
    public static class InvokeHelper
    {
        public static void Invoke(this DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            if (aAction == null) return;
            Dispatcher dispatcher = aObject != null ? aObject.Dispatcher : (Application.Current != null ? Application.Current.Dispatcher : null);
            // CheckAccess is true when the caller is already on the dispatcher's thread, so the
            // action runs inline; otherwise Invoke blocks until the action has run, and an
            // exception thrown by it reaches the caller.
            if (dispatcher == null || dispatcher.CheckAccess())
                aAction();
            else
                dispatcher.Invoke(aAction, aPriority);
        }

        public static void InvokeOnCheck(this DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            // Behaves exactly like Invoke; it only forwards its arguments.
            Invoke(aObject, aAction, aPriority);
        }
    }
}
