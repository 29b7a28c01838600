using System;
using System.Windows;
using System.Windows.Threading;

namespace Editor.Domain.Common
{
    /// <summary>Runs UI work on the dispatcher of a control (null: the application's), synchronously; directly when already on it or when there is no dispatcher.</summary>
    public static class InvokeHelper
    {
        public static void Invoke(DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            if (aAction == null) return;
            Dispatcher dispatcher = aObject != null ? aObject.Dispatcher : (Application.Current != null ? Application.Current.Dispatcher : null);
            if (dispatcher == null || dispatcher.CheckAccess())
                aAction();
            else
                dispatcher.Invoke(aAction, aPriority);
        }

        public static void InvokeOnCheck(DispatcherObject aObject, Action aAction, DispatcherPriority aPriority = DispatcherPriority.Normal)
        {
            Invoke(aObject, aAction, aPriority);
        }
    }
}
