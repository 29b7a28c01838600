/*
 * Copies data to the clipboard so it stays there after the program exits (the true argument). When
 * another process holds the clipboard and the call throws COMException, it retries.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Pro.Common.Tools
{
    /// <summary>写剪贴板；剪贴板被别的程序占用时重试几次。</summary>
    public static class MyClipboard
    {
        public static bool SetDataObject(object data)
        {
            // It makes up to five attempts, 50 ms apart. Only COMException is retried; any other
            // exception reaches the caller. A result of false means every attempt failed.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    Clipboard.SetDataObject(data, true);
                    return true;
                }
                catch (COMException)
                {
                    Thread.Sleep(50);
                }
            }
            return false;
        }
    }
}
