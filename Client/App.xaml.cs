/*
 * Runs Host.Start first, before base.OnStartup raises the Startup event.
 */
using System.Windows;

namespace Client
{
    /// <summary>程序入口：先把宿主 SDK 交给两个模块，再打开主窗口。</summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            Host.Start();
            base.OnStartup(e);
        }
    }
}
