/*
 * Runs actions through a UI dispatcher taken from the target or from the application, and pumps
 * pending UI messages on request.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Report.Model.Common
{
    /// <summary>
    /// 在控件所属的界面线程上执行：目标是 DispatcherObject 时用它的 Dispatcher，否则用程序的 Dispatcher；
    /// 两者都没有（无界面运行）时就地执行。
    /// </summary>
    public static class InvokeHelper
    {
        private static Dispatcher GetDispatcher(object aTarget)
        {
            var obj = aTarget as DispatcherObject;
            // A DispatcherObject's own dispatcher is used ahead of the application's.
            if (obj != null) return obj.Dispatcher;
            var app = Application.Current;
            return app != null ? app.Dispatcher : null;
        }

        /// <summary>同步执行，等它结束。</summary>
        public static void Invoke(this object aTarget, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            var dispatcher = GetDispatcher(aTarget);
            // When already on the dispatcher's thread, the action runs inline instead of
            // dispatching to that same thread.
            if (dispatcher == null || dispatcher.CheckAccess()) aAction();
            else dispatcher.Invoke(aAction, aPriority);
        }

        /// <summary>已在界面线程时直接执行，否则同步转到界面线程。</summary>
        public static void InvokeOnCheck(this object aTarget, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            Invoke(aTarget, aAction, aPriority);
        }

        /// <summary>异步排到界面线程，不等待。</summary>
        public static void BeginInvoke(this object aTarget, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            var dispatcher = GetDispatcher(aTarget);
            // Unlike Invoke, this queues the action even from the UI thread. Only a missing
            // dispatcher makes it run at once.
            if (dispatcher == null) aAction();
            else dispatcher.BeginInvoke(aAction, aPriority);
        }
    }

    /// <summary>让界面线程处理完排队的消息（等待循环里保持窗口响应）。</summary>
    public static class DoEventHelper
    {
        public static void DoEvent()
        {
            var app = Application.Current;
            // Does something only when called on the application's UI thread; from any other
            // thread it returns at once.
            if (app == null || !app.Dispatcher.CheckAccess()) return;
            var frame = new DispatcherFrame();
            app.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f =>
            {
                ((DispatcherFrame)f).Continue = false;
                return null;
            }), frame);
            // PushFrame processes messages until the queued Background callback clears Continue,
            // so work queued at higher priorities runs first.
            Dispatcher.PushFrame(frame);
        }
    }
}
