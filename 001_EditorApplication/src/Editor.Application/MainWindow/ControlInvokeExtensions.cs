using System;
using System.Windows.Threading;
using Editor.Domain.Common;

namespace Editor.Application.MainWindow
{
    /// <summary>control.Invoke(...) / control.InvokeOnCheck(...) as AccountTitleHelper and EditorSelectTreeHelper call them: InvokeHelper on the control's dispatcher.</summary>
    public static class ControlInvokeExtensions
    {
        public static void Invoke(this DispatcherObject aControl, Action aAction) { InvokeHelper.Invoke(aControl, aAction); }

        public static void InvokeOnCheck(this DispatcherObject aControl, Action aAction) { InvokeHelper.InvokeOnCheck(aControl, aAction); }
    }
}
